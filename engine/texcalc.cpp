// texcalc.cpp: the "texcalc" part of the formula engine. It works a worksheet of TeX lines
// (text2tex output, comments removed) top to bottom: assignments keep their values for later
// lines, and every computed line is answered as "name=value[unit]" or "expression=value".
#include "codebuf.h"

#include <algorithm>
#include <atomic>
#include <charconv>
#include <cmath>
#include <map>
#include <memory>
#include <set>
#include <string>
#include <vector>

typedef std::u16string ustr;

namespace {

CodeBuffer g_buf;
std::atomic<bool> g_cancel(false);
bool g_self_sub = false;

const double PI = 3.14159265358979323846;
const double NAPIER = 2.71828182845904523536;

enum ErrKind { UNDEF, DIVZERO, NOCALC, SYNTAX, CANCEL };
struct CalcError { ErrKind kind; ustr name; };

// ParseTex's nonvariable_separator, plus '\' '[' ']' so that names stop at commands and units.
const char16_t SEP[] = u" \u30001234567890１２３４５６７８９０.,°+＋-－*×/÷!！^(){}π\t\r\n∫∂=＝≒<＜≦>＞≧_\\[]";
bool IsSep(char16_t c) { for (const char16_t* p = SEP; *p; p++) if (*p == c) return true; return false; }
bool IsSpace(char16_t c) { return c == u' ' || c == u'\u3000' || c == u'\t' || c == u'\r' || c == u'\n'; }
bool IsDigit(char16_t c) { return c >= u'0' && c <= u'9'; }

ustr Trim(const ustr& s)
{
    size_t a = 0, b = s.size();
    while (a < b && IsSpace(s[a])) a++;
    while (b > a && IsSpace(s[b - 1])) b--;
    return s.substr(a, b - a);
}

// Full-width digits and signs to ASCII, one unit for one unit, so positions stay the same.
ustr Normalize(ustr s)
{
    for (auto& c : s) {
        if (c >= u'０' && c <= u'９') c = u'0' + (c - u'０');
        else if (c == u'＋') c = u'+';
        else if (c == u'－' || c == u'−') c = u'-';
        else if (c == u'！') c = u'!';
        else if (c == u'＝') c = u'=';
    }
    return s;
}

// s[i] is '{': the index just after its matching '}' (or the end).
size_t GroupEnd(const ustr& s, size_t i)
{
    int depth = 0;
    for (; i < s.size(); i++) {
        if (s[i] == u'{') depth++;
        else if (s[i] == u'}' && --depth == 0) return i + 1;
    }
    return s.size();
}

// End of the name starting at i: a run outside the separators, plus a "_{...}".
size_t NameEnd(const ustr& s, size_t i)
{
    while (i < s.size() && !IsSep(s[i])) i++;
    if (i + 1 < s.size() && s[i] == u'_' && s[i + 1] == u'{') i = GroupEnd(s, i + 1);
    return i;
}

bool IsSingleName(const ustr& s)
{
    return !s.empty() && !IsSep(s[0]) && NameEnd(s, 0) == s.size();
}

// ParseTex.EraseUnitSyntax: each "[...]" removed, one left open up to and with the line break.
ustr EraseUnits(ustr s)
{
    for (size_t p; (p = s.find(u'[')) != ustr::npos;) {
        size_t q = p + 1;
        while (q < s.size() && s[q] != u']' && s[q] != u'\r' && s[q] != u'\n') q++;
        s.erase(p, std::min(q + 1, s.size()) - p);
    }
    return s;
}

// ParseTex.IsValueString: once \frac and \sqrt are taken out, only its isvalue characters.
bool IsValueString(const ustr& s)
{
    static const ustr VALUE = u" \u30001234567890１２３４５６７８９０.,°+＋-－*×/÷!！^(){}π\t\r\n";
    for (size_t i = 0; i < s.size(); i++) {
        if (s.compare(i, 5, u"\\frac") == 0 || s.compare(i, 5, u"\\sqrt") == 0) i += 4;
        else if (VALUE.find(s[i]) == ustr::npos) return false;
    }
    return true;
}

// The names that ParseTex.GetVariables finds: units erased, a sum's "i=" and an integral's
// "{dx}" removed, command words skipped.
std::vector<ustr> TexNames(ustr s)
{
    s = EraseUnits(s);
    for (size_t p = 0; (p = s.find(u"\\sum_{", p)) != ustr::npos; p += 6) {
        size_t e = GroupEnd(s, p + 5), eq = s.find(u'=', p + 6);
        if (eq < e) s.erase(p + 6, eq - p - 5);
    }
    for (size_t p = 0; (p = s.find(u"\\int_", p)) != ustr::npos; p += 5) {
        size_t q = p + 5, st = 0;
        int g = 0;
        for (; g < 4; g++) {
            if (g == 1) { if (q < s.size() && s[q] == u'^') q++; else break; }
            if (q >= s.size() || s[q] != u'{') break;
            st = q;
            q = GroupEnd(s, q);
        }
        if (g == 4 && s[st + 1] == u'd') s.erase(st, q - st);
    }
    std::vector<ustr> names;
    for (size_t i = 0; i < s.size();) {
        if (s[i] == u'\\') { i++; while (i < s.size() && !IsSep(s[i])) i++; }
        else if (IsSep(s[i])) i++;
        else { size_t e = NameEnd(s, i); names.push_back(s.substr(i, e - i)); i = e; }
    }
    return names;
}

// ---- expression tree ----
// op: 'n' number, 'v' name, '~' negate, '+' '-' '*' '/' '^', '!' factorial,
// 'f' function (v: 0 sin 1 cos 2 tan 3 log 4 ln 5 sqrt), 'S' sum, 'I' integral, 'D' derivative
// (name: the bound variable; a, b: limits; c: body).
struct Node { char op; double v; ustr name; int a, b, c; };
struct Expr { std::vector<Node> n; int root = -1; };

struct Parser
{
    const ustr& s;
    bool napier;
    std::vector<Node>& n;
    size_t i = 0;

    int Add(char op, int a = -1, int b = -1, double v = 0, const ustr& name = ustr(), int c = -1)
    {
        n.push_back(Node{op, v, name, a, b, c});
        return (int)n.size() - 1;
    }
    [[noreturn]] void Fail() { throw CalcError{SYNTAX, ustr()}; }

    // Next unit after spaces and "[unit]" groups (0 at the end).
    char16_t Peek()
    {
        for (;;) {
            while (i < s.size() && IsSpace(s[i])) i++;
            if (i < s.size() && s[i] == u'[') {
                while (i < s.size() && s[i] != u']') i++;
                if (i < s.size()) i++;
            } else break;
        }
        return i < s.size() ? s[i] : 0;
    }
    bool Eat(char16_t c) { if (Peek() != c) return false; i++; return true; }
    void Expect(char16_t c) { if (!Eat(c)) Fail(); }

    int Parse() { int r = Sum(); if (Peek()) Fail(); return r; }

    int Sum()
    {
        int r = Term();
        for (;;) {
            if (Eat(u'+')) r = Add('+', r, Term());
            else if (Eat(u'-')) r = Add('-', r, Term());
            else return r;
        }
    }

    bool StartsFactor(char16_t c)
    {
        return c && (IsDigit(c) || c == u'.' || c == u'(' || c == u'{' || c == u'\\' || c == u'π' || !IsSep(c));
    }

    int Term()
    {
        int r = Unary();
        for (;;) {
            char16_t c = Peek();
            if (c == u'×' || c == u'*') { i++; r = Add('*', r, Unary()); }
            else if (c == u'÷' || c == u'/') { i++; r = Add('/', r, Unary()); }
            else if (StartsFactor(c)) r = Add('*', r, Postfix());   // implicit product
            else return r;
        }
    }

    int Unary()
    {
        if (Eat(u'+')) return Unary();
        if (Eat(u'-')) return Add('~', Unary());
        return Postfix();
    }

    int Degrees(int r) { return Add('*', r, Add('n', -1, -1, PI / 180)); }

    int Postfix()
    {
        int r = Primary();
        for (;;) {
            if (Eat(u'!')) r = Add('!', r);
            else if (Eat(u'°')) r = Degrees(r);
            else if (Eat(u'^')) r = Add('^', r, Operand());
            else return r;
        }
    }

    int Group() { Expect(u'{'); int r = Sum(); Expect(u'}'); return r; }

    // A braced group or a single (signed) atom: exponents, roots, limits.
    int Operand()
    {
        if (Peek() == u'{') return Group();
        if (Eat(u'-')) return Add('~', Primary());
        return Primary();
    }

    // A sum's or integral's body: a group, or one signed factor with its postfixes.
    int Body() { return Peek() == u'{' ? Group() : Unary(); }

    ustr Name()
    {
        if (!Peek() || IsSep(s[i])) Fail();
        size_t e = NameEnd(s, i);
        ustr r = s.substr(i, e - i);
        i = e;
        return r;
    }

    int Primary()
    {
        char16_t c = Peek();
        if (IsDigit(c) || c == u'.') {
            std::string t;
            while (i < s.size() && (IsDigit(s[i]) || s[i] == u'.')) t += (char)s[i++];
            double v = 0;
            auto r = std::from_chars(t.data(), t.data() + t.size(), v);
            if (r.ec != std::errc() || r.ptr != t.data() + t.size()) Fail();
            return Add('n', -1, -1, v);
        }
        if (c == u'(') { i++; int r = Sum(); Expect(u')'); return r; }
        if (c == u'{') return Group();
        if (c == u'π') { i++; return Add('n', -1, -1, PI); }
        if (c == u'\\') return Command();
        ustr name = Name();
        if (napier && name == u"e") return Add('n', -1, -1, NAPIER);
        return Add('v', -1, -1, 0, name);
    }

    int Command()
    {
        size_t st = ++i;
        while (i < s.size() && ((s[i] >= u'a' && s[i] <= u'z') || (s[i] >= u'A' && s[i] <= u'Z'))) i++;
        ustr cmd = s.substr(st, i - st);
        if (cmd == u"frac") {
            Expect(u'{');
            if (Eat(u'∂')) {                                 // \frac{∂{f}}{∂x}
                int body = Body();
                Expect(u'}');
                Expect(u'{');
                Expect(u'∂');
                ustr var = Name();
                Expect(u'}');
                return Add('D', -1, -1, 0, var, body);
            }
            int a = Sum();
            Expect(u'}');
            return Add('/', a, Group());
        }
        if (cmd == u"sqrt") return Add('f', Operand(), -1, 5);
        static const char16_t* funcs[] = {u"sin", u"cos", u"tan", u"log", u"ln"};
        for (int f = 0; f < 5; f++) {
            if (cmd != funcs[f]) continue;
            int arg;
            if (Peek() == u'{') {
                arg = Group();
                if (f < 3 && Eat(u'°')) arg = Degrees(arg);   // "\sin{30}°" means sin 30°
            } else arg = Unary();
            return Add('f', arg, -1, f);
        }
        if (cmd == u"sum") {                                 // \sum_{i=a}^{b}{body}
            Expect(u'_');
            Expect(u'{');
            ustr var = Name();
            Expect(u'=');
            int lo = Sum();
            Expect(u'}');
            Expect(u'^');
            int hi = Operand();
            return Add('S', lo, hi, 0, var, Body());
        }
        if (cmd == u"int") {                                 // \int_{a}^{b}{body}{dx}
            Expect(u'_');
            int lo = Operand();
            Expect(u'^');
            int hi = Operand();
            int body = Body();
            Expect(u'{');
            ustr d = Name();
            Expect(u'}');
            if (d.size() < 2 || d[0] != u'd') Fail();
            return Add('I', lo, hi, 0, d.substr(1), body);
        }
        Fail();
    }
};

// ---- evaluation ----
struct Var { double v; std::shared_ptr<Expr> def; std::set<ustr> deps; };

void Digits(double v, int sig, std::string& d, int& exp);

// A central difference is good to about 10 significant digits; the rest is noise.
double Round10(double v)
{
    if (v == 0 || !std::isfinite(v)) return v;
    std::string d;
    int exp;
    Digits(v, 10, d, exp);
    d = (v < 0 ? "-" : "") + d + "e" + std::to_string(exp - (int)d.size() + 1);
    std::from_chars(d.data(), d.data() + d.size(), v);
    return v;
}

struct Calc
{
    std::map<ustr, Var> vars;
    std::vector<std::pair<const ustr*, double>> locals;   // sum, integral and derivative variables
    std::vector<const ustr*> expanding;
    int method = 2, resolution = 100;

    double Lookup(const ustr& name)
    {
        for (auto it = locals.rbegin(); it != locals.rend(); ++it)
            if (*it->first == name) return it->second;
        auto f = vars.find(name);
        if (f == vars.end()) throw CalcError{UNDEF, name};
        Var& var = f->second;
        // Inside a sum, integral or derivative, a variable defined from the bound variable is
        // worked again from its definition (y=x^{2} then \frac{∂y}{∂x}).
        if (!locals.empty() && var.def &&
            std::find(expanding.begin(), expanding.end(), &f->first) == expanding.end()) {
            for (auto& l : locals) {
                if (!var.deps.count(*l.first)) continue;
                expanding.push_back(&f->first);
                double r = Eval(*var.def, var.def->root);
                expanding.pop_back();
                return r;
            }
        }
        return var.v;
    }

    double Eval(const Expr& e, int k)
    {
        if (g_cancel.load(std::memory_order_relaxed)) throw CalcError{CANCEL, ustr()};
        const Node& n = e.n[k];
        switch (n.op) {
        case 'n': return n.v;
        case 'v': return Lookup(n.name);
        case '~': return -Eval(e, n.a);
        case '+': { double x = Eval(e, n.a); return x + Eval(e, n.b); }
        case '-': { double x = Eval(e, n.a); return x - Eval(e, n.b); }
        case '*': { double x = Eval(e, n.a); return x * Eval(e, n.b); }
        case '/': {
            double x = Eval(e, n.a), y = Eval(e, n.b);
            if (y == 0) throw CalcError{DIVZERO, ustr()};
            return x / y;
        }
        case '^': { double x = Eval(e, n.a); return std::pow(x, Eval(e, n.b)); }
        case '!': {
            double x = Eval(e, n.a);
            if (x != std::floor(x)) return std::tgamma(x + 1);
            if (x < 0) return NAN;
            if (x > 170) return INFINITY;
            double r = 1;
            for (int j = 2; j <= (int)x; j++) r *= j;
            return r;
        }
        case 'f': {
            double x = Eval(e, n.a);
            switch ((int)n.v) {
            case 0: return std::sin(x);
            case 1: return std::cos(x);
            case 2: return std::tan(x);
            case 3: return std::log10(x);
            case 4: return std::log(x);
            default: return std::sqrt(x);
            }
        }
        case 'S': {
            double lo = Eval(e, n.a), hi = Eval(e, n.b), sum = 0;
            if (!std::isfinite(lo) || !std::isfinite(hi)) throw CalcError{NOCALC, ustr()};
            size_t slot = locals.size();
            locals.push_back({&n.name, lo});
            for (double j = lo; j <= hi; j += 1) {
                locals[slot].second = j;
                sum += Eval(e, n.c);
            }
            locals.pop_back();
            return sum;
        }
        case 'I': {
            double lo = Eval(e, n.a), hi = Eval(e, n.b), sum = 0;
            if (!std::isfinite(lo) || !std::isfinite(hi)) throw CalcError{NOCALC, ustr()};
            int steps = std::max(1, resolution);
            if (method == 2 && steps % 2) steps++;
            double h = (hi - lo) / steps;
            size_t slot = locals.size();
            locals.push_back({&n.name, lo});
            for (int j = 0; j <= steps; j++) {
                if (method == 0 && j == steps) break;
                locals[slot].second = method == 0 ? lo + (j + 0.5) * h : j == steps ? hi : lo + j * h;
                double w = 1;
                if (method == 1) w = (j == 0 || j == steps) ? 0.5 : 1;
                else if (method == 2) w = (j == 0 || j == steps) ? 1 : (j % 2 ? 4 : 2);
                sum += w * Eval(e, n.c);
            }
            locals.pop_back();
            return method == 2 ? sum * h / 3 : sum * h;
        }
        case 'D': {
            double x0 = Lookup(n.name);
            if (!std::isfinite(x0)) throw CalcError{NOCALC, ustr()};
            // A power-of-two step scaled to |x| keeps x0±h exact.
            double h = std::ldexp(1.0, std::ilogb(std::max(1.0, std::fabs(x0))) - 17);
            size_t slot = locals.size();
            locals.push_back({&n.name, x0 + h});
            double f1 = Eval(e, n.c);
            locals[slot].second = x0 - h;
            double f2 = Eval(e, n.c);
            locals.pop_back();
            return Round10((f1 - f2) / (2 * h));
        }
        }
        throw CalcError{SYNTAX, ustr()};
    }
};

// ---- number format ----
// |v| as decimal digits (no point, no trailing zeros) and the exponent of the first digit,
// correctly rounded to sig significant digits (1..15).
void Digits(double v, int sig, std::string& d, int& exp)
{
    char b[64];
    auto r = std::to_chars(b, b + sizeof b, std::fabs(v), std::chars_format::scientific, sig - 1);
    std::string t(b, r.ptr);
    size_t ep = t.find('e');
    exp = std::atoi(t.c_str() + ep + 1);
    d.clear();
    for (size_t j = 0; j < ep; j++) if (t[j] != '.') d += t[j];
    while (d.size() > 1 && d.back() == '0') d.pop_back();
}

ustr Ascii(const std::string& s) { return ustr(s.begin(), s.end()); }

ustr FormatNumber(double v, int digit, int max, int min)
{
    if (v == 0) return u"0";
    digit = std::max(0, std::min(digit, 400));
    std::string d;
    int exp;
    Digits(v, 15, d, exp);
    bool sci = exp + 1 > max || (exp < 0 && -exp - 1 > min);
    if (!sci) {
        int keep = std::min(15, exp + 1 + digit);   // digits down to the 10^-digit place
        if (keep < 0 || (keep == 0 && d[0] < '5')) return u"0";
        if (keep == 0) { d = "1"; exp = -digit; }
        else Digits(v, keep, d, exp);
        sci = exp + 1 > max;
    }
    std::string out = v < 0 ? "-" : "";
    if (sci) {
        Digits(v, 1 + std::min(digit, 14), d, exp);
        out += d.substr(0, 1);
        if (d.size() > 1) out += "." + d.substr(1);
        return Ascii(out) + u"×10^{" + Ascii(std::to_string(exp)) + u"}";
    }
    if (exp >= 0) {
        if ((int)d.size() <= exp + 1) out += d + std::string(exp + 1 - d.size(), '0');
        else out += d.substr(0, exp + 1) + "." + d.substr(exp + 1);
    } else out += "0." + std::string(-exp - 1, '0') + d;
    return Ascii(out);
}

ustr Remark(const CalcError& err)
{
    switch (err.kind) {
    case UNDEF: return u"\u3000※ " + err.name + u" の値が未定です";
    case DIVZERO: return u"\u3000※ 0 で割っています";
    case SYNTAX: return u"\u3000※ 式が読めません";
    default: return u"\u3000※ 計算できません";
    }
}

} // namespace

DLLEXPORT void DLL_texcalc_Init()
{
    g_buf.Init();
    g_cancel = false;
}

DLLEXPORT BOOL32 DLL_texcalc_SetCode(uint16_t c)
{
    g_buf.SetCode((char16_t)c);
    return 1;
}

DLLEXPORT BOOL32 DLL_texcalc_Convert(int digit, int max, int min, BOOL32 e, BOOL32 output_all, int method, int resolution, BOOL32 note)
{
    g_cancel = false;
    Calc calc;
    calc.method = method;
    calc.resolution = resolution;
    ustr out;
    bool self_sub = false;
    const ustr& in = g_buf.input;
    for (size_t pos = 0; pos <= in.size();) {
        if (g_cancel) return 0;
        size_t nl = std::min(in.find(u'\n', pos), in.size());
        ustr line = Trim(in.substr(pos, nl - pos));
        pos = nl + 1;
        if (line.empty()) continue;

        // Split at the first '=' outside braces.
        ustr norm = Normalize(line);
        size_t eq = ustr::npos;
        int depth = 0;
        for (size_t j = 0; j < norm.size() && eq == ustr::npos; j++) {
            if (norm[j] == u'{') depth++;
            else if (norm[j] == u'}') depth--;
            else if (norm[j] == u'=' && depth == 0) eq = j;
        }
        ustr left = Trim(eq == ustr::npos ? line : line.substr(0, eq));
        ustr right = eq == ustr::npos ? ustr() : Trim(line.substr(eq + 1));
        ustr unit, rexpr = right;
        if (!right.empty() && right.back() == u']') {
            size_t b = right.rfind(u'[');
            unit = right.substr(b);
            rexpr = Trim(right.substr(0, b));
        }
        ustr name = Normalize(left);
        bool assign = eq != ustr::npos && IsSingleName(name) && !rexpr.empty();
        bool shown = true;
        if (assign) {
            std::vector<ustr> names = TexNames(right);
            shown = output_all || !IsValueString(EraseUnits(right));
            for (auto& nm : names) if (Normalize(nm) == name) self_sub = true;
        } else if (!rexpr.empty()) unit.clear();   // "expr=something": only the left side counts

        Expr ex;
        try {
            ustr text = Normalize(assign ? rexpr : left);
            Parser p{text, e != 0, ex.n};
            ex.root = p.Parse();
            calc.locals.clear();
            calc.expanding.clear();
            double v = calc.Eval(ex, ex.root);
            if (!std::isfinite(v)) throw CalcError{NOCALC, ustr()};
            if (assign) {
                Var var{v, std::make_shared<Expr>(std::move(ex)), {}};
                for (auto& n : var.def->n) {
                    if (n.op != 'v') continue;
                    var.deps.insert(n.name);
                    auto f = calc.vars.find(n.name);
                    if (f != calc.vars.end()) var.deps.insert(f->second.deps.begin(), f->second.deps.end());
                }
                calc.vars[name] = std::move(var);
            }
            if (shown) out += (out.empty() ? u"" : u"\n") + left + u"=" + FormatNumber(v, digit, max, min) + unit;
        } catch (const CalcError& err) {
            if (err.kind == CANCEL) return 0;
            if (assign) calc.vars.erase(name);
            if (shown) out += (out.empty() ? u"" : u"\n") + line + (note ? Remark(err) : ustr());
        }
    }
    g_buf.SetResult(out);
    g_self_sub = self_sub;
    return 1;
}

DLLEXPORT int DLL_texcalc_GetResultCodeSize() { return g_buf.GetResultCodeSize(); }

DLLEXPORT uint16_t DLL_texcalc_GetResultCode() { return g_buf.GetResultCode(); }

DLLEXPORT uint16_t DLL_texcalc_Cancel()
{
    g_cancel = true;
    return 0;
}

DLLEXPORT BOOL32 DLL_texcalc_ExistSelfSubstitution() { return g_self_sub ? 1 : 0; }
