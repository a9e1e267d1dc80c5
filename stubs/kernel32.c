/*
 * kernel32.c - a stand-in written for this project. It replaces the INI-file
 * functions of Windows' KERNEL32.DLL, which cannot be had under Mono on Linux,
 * with only the three that CalcLetterGUI.cs imports:
 *   GetPrivateProfileString, GetPrivateProfileInt, WritePrivateProfileString.
 * Strings are UTF-8 (as Mono marshals them); "\" in a path means "/".
 *
 * Build: gcc -O2 -shared -fPIC -o libkernel32ini.so stubs/kernel32.c
 * App.config maps it: <dllmap dll="KERNEL32.DLL" target="libkernel32ini.so" os="!windows"/>
 *
 * File format: "[SECTION]" lines and "key=value" lines. Section and key names
 * match ASCII case-insensitively, the first occurrence wins, names and values
 * are trimmed of blanks, a value in matching quotes loses them, lines starting
 * with ';' or '#' are comments. Writing keeps every other line as it was and
 * keeps the file's line ending (CRLF for a new file, as Windows writes).
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define EXPORT __attribute__((visibility("default")))

static int blank(char c) { return c == ' ' || c == '\t' || c == '\r' || c == '\n' || c == '\f' || c == '\v'; }
static char lower(char c) { return (c >= 'A' && c <= 'Z') ? (char)(c - 'A' + 'a') : c; }

/* Compares the span [s, s+n) to the NUL-terminated name, ASCII case-insensitively. */
static int same(const char *s, size_t n, const char *name)
{
    size_t m = strlen(name);
    if (m != n) return 0;
    for (size_t i = 0; i < n; i++)
        if (lower(s[i]) != lower(name[i])) return 0;
    return 1;
}

static void trim(const char *d, size_t *a, size_t *b)
{
    while (*a < *b && blank(d[*a])) (*a)++;
    while (*b > *a && blank(d[*b - 1])) (*b)--;
}

/* ".\setting.ini" -> "./setting.ini" */
static char *fix_path(const char *p)
{
    char *q = strdup(p ? p : "");
    for (char *c = q; q && *c; c++)
        if (*c == '\\') *c = '/';
    return q;
}

/* Reads the whole file; NULL when it can't be opened. */
static char *load(const char *file, size_t *len)
{
    char *path = fix_path(file);
    FILE *f = path ? fopen(path, "rb") : NULL;
    free(path);
    *len = 0;
    if (!f) return NULL;
    size_t cap = 4096, n = 0, r;
    char *d = malloc(cap + 1);
    while (d && (r = fread(d + n, 1, cap - n, f)) > 0) {
        n += r;
        if (n == cap) {
            char *e = realloc(d, cap * 2 + 1);
            if (!e) { free(d); d = NULL; break; }
            d = e; cap *= 2;
        }
    }
    fclose(f);
    if (d) d[n] = 0;
    *len = n;
    return d;
}

/* Where a section and a key of it lie in the file text. */
struct hit {
    int sec_found;
    size_t sec_start, sec_stop; /* header line .. start of the next header (or end) */
    size_t sec_end;             /* just after the section's last non-blank line */
    int key_found;
    size_t key_start, key_end;  /* the key's line, with its line ending */
    size_t eq;                  /* offset of its '=' */
    size_t val_a, val_b;        /* trimmed value */
};

static void scan(const char *d, size_t n, const char *sec, const char *key, struct hit *h)
{
    int in_sec = 0;
    size_t pos = 0;
    memset(h, 0, sizeof *h);
    if (n >= 3 && (unsigned char)d[0] == 0xEF && (unsigned char)d[1] == 0xBB && (unsigned char)d[2] == 0xBF)
        pos = 3; /* UTF-8 BOM */
    while (pos < n) {
        size_t ls = pos, le = pos;
        while (le < n && d[le] != '\n') le++;
        size_t next = le < n ? le + 1 : n;
        size_t a = ls, b = le;
        trim(d, &a, &b);
        if (a < b && d[a] == '[') {
            if (in_sec) { h->sec_stop = ls; in_sec = 0; }
            if (!h->sec_found) {
                size_t na = a + 1, nb = na;
                while (nb < b && d[nb] != ']') nb++;
                trim(d, &na, &nb);
                if (same(d + na, nb - na, sec)) {
                    h->sec_found = in_sec = 1;
                    h->sec_start = ls;
                    h->sec_end = next;
                }
            }
        } else if (in_sec && a < b) {
            h->sec_end = next;
            if (!h->key_found && key && d[a] != ';' && d[a] != '#') {
                const char *e = memchr(d + a, '=', b - a);
                if (e) {
                    size_t ka = a, kb = (size_t)(e - d);
                    trim(d, &ka, &kb);
                    if (same(d + ka, kb - ka, key)) {
                        h->key_found = 1;
                        h->key_start = ls;
                        h->key_end = next;
                        h->eq = (size_t)(e - d);
                        h->val_a = h->eq + 1;
                        h->val_b = b;
                        trim(d, &h->val_a, &h->val_b);
                    }
                }
            }
        }
        pos = next;
    }
    if (in_sec) h->sec_stop = n;
}

/* Copies len bytes into out (size bytes), NUL-terminated, not cutting a UTF-8 character. */
static unsigned copy_out(char *out, unsigned size, const char *s, size_t len)
{
    if (!out || size == 0) return 0;
    if (len > size - 1) {
        len = size - 1;
        while (len > 0 && ((unsigned char)s[len] & 0xC0) == 0x80) len--;
    }
    memcpy(out, s, len);
    out[len] = 0;
    return (unsigned)len;
}

/* Finds the value; returns 1 and its span (quotes removed) when the key exists. */
static int lookup(const char *sec, const char *key, const char *file, char **data, size_t *va, size_t *vb)
{
    size_t n;
    struct hit h;
    *data = load(file, &n);
    if (!*data || !sec || !key) return 0;
    scan(*data, n, sec, key, &h);
    if (!h.key_found) return 0;
    *va = h.val_a; *vb = h.val_b;
    char q = (*data)[*va];
    if (*vb - *va >= 2 && (q == '"' || q == '\'') && (*data)[*vb - 1] == q) { (*va)++; (*vb)--; }
    return 1;
}

EXPORT unsigned GetPrivateProfileString(const char *lpAppName, const char *lpKeyName, const char *lpDefault,
                                        char *lpReturnedString, unsigned nSize, const char *lpFileName)
{
    char *d;
    size_t va, vb;
    unsigned r;
    if (lookup(lpAppName, lpKeyName, lpFileName, &d, &va, &vb)) {
        r = copy_out(lpReturnedString, nSize, d + va, vb - va);
    } else {
        const char *def = lpDefault ? lpDefault : "";
        size_t len = strlen(def);
        while (len > 0 && (def[len - 1] == ' ' || def[len - 1] == '\t')) len--; /* as Windows */
        r = copy_out(lpReturnedString, nSize, def, len);
    }
    free(d);
    return r;
}

EXPORT unsigned GetPrivateProfileInt(const char *lpAppName, const char *lpKeyName, int nDefault, const char *lpFileName)
{
    char *d;
    size_t va, vb;
    long long v = 0;
    if (!lookup(lpAppName, lpKeyName, lpFileName, &d, &va, &vb) || va == vb) {
        free(d);
        return (unsigned)nDefault;
    }
    const char *p = d + va, *e = d + vb;
    int neg = 0;
    if (p < e && (*p == '-' || *p == '+')) neg = (*p++ == '-');
    if (e - p > 2 && p[0] == '0' && (p[1] == 'x' || p[1] == 'X')) {
        for (p += 2; p < e; p++) {
            int c = lower(*p);
            if (c >= '0' && c <= '9') v = v * 16 + (c - '0');
            else if (c >= 'a' && c <= 'f') v = v * 16 + (c - 'a' + 10);
            else break;
            v &= 0xFFFFFFFFLL;
        }
    } else {
        for (; p < e && *p >= '0' && *p <= '9'; p++) v = (v * 10 + (*p - '0')) & 0xFFFFFFFFLL;
    }
    free(d);
    return (unsigned)(neg ? -v : v); /* "-8" comes back as (uint)-8, as on Windows */
}

EXPORT unsigned WritePrivateProfileString(const char *lpAppName, const char *lpKeyName, const char *lpString,
                                          const char *lpFileName)
{
    size_t n;
    struct hit h;
    if (!lpAppName || !lpFileName) return 0;
    char *d = load(lpFileName, &n);
    if (!d) d = calloc(1, 1);
    if (!d) return 0;
    scan(d, n, lpAppName, lpKeyName, &h);

    const char *first_nl = memchr(d, '\n', n);
    const char *nl = (!first_nl || (first_nl > d && first_nl[-1] == '\r')) ? "\r\n" : "\n";
    size_t cut_a = n, cut_b = n;     /* span of the old text to replace */
    const char *pre = "", *mid = ""; /* new text: pre + mid + value + line end */
    const char *val = lpString ? lpString : "";
    int add = 0;                     /* whether a "key=value" line goes in */

    if (!lpKeyName) {                /* no key: the whole section goes */
        if (h.sec_found) { cut_a = h.sec_start; cut_b = h.sec_stop; }
    } else if (h.key_found) {
        if (lpString) { cut_a = h.eq + 1; cut_b = h.val_b; mid = lpString; val = ""; }
        else { cut_a = h.key_start; cut_b = h.key_end; }  /* NULL value: delete the key */
    } else if (lpString) {
        add = 1;
        if (h.sec_found) cut_a = cut_b = h.sec_end;
        if (cut_a > 0 && d[cut_a - 1] != '\n') pre = nl;
    }

    char *path = fix_path(lpFileName);
    FILE *f = path ? fopen(path, "wb") : NULL;
    free(path);
    if (!f) { free(d); return 0; }
    int ok = fwrite(d, 1, cut_a, f) == cut_a;
    fputs(pre, f);
    if (add && !h.sec_found) fprintf(f, "[%s]%s", lpAppName, nl);
    if (add) fprintf(f, "%s=%s%s", lpKeyName, val, nl);
    fputs(mid, f);
    ok &= fwrite(d + cut_b, 1, n - cut_b, f) == n - cut_b;
    ok &= fclose(f) == 0;
    free(d);
    return ok ? 1 : 0;
}

/* Mono may also look for the ANSI-suffixed names. */
EXPORT unsigned GetPrivateProfileStringA(const char *a, const char *k, const char *def, char *out, unsigned size,
                                         const char *file) __attribute__((alias("GetPrivateProfileString")));
EXPORT unsigned GetPrivateProfileIntA(const char *a, const char *k, int def, const char *file)
    __attribute__((alias("GetPrivateProfileInt")));
EXPORT unsigned WritePrivateProfileStringA(const char *a, const char *k, const char *s, const char *file)
    __attribute__((alias("WritePrivateProfileString")));
