// tex2label.cpp: the tex2label part of the formula engine. It parses TeX (as written by text2tex
// and texcalc) into labels, runs of text drawn with one font, lets the caller measure them, then
// lays them out with a box model (width, height above and below a centre axis) and reports each
// label's position and the lines of fractions and roots. Each TeX line is one row.
#include "codebuf.h"
#include <algorithm>
#include <array>
#include <cstdint>
#include <vector>

namespace {

const size_t MAX_LABEL_LEN = 100;
const int GAP = 2;    // space between a fraction's line or a root's line and its contents
const int PAD = 2;    // extra width on each side of a fraction line

struct Label
{
    std::u16string text;
    int sup = 0, sub = 0;       // superscript and subscript level
    int mw = 0, mh = 0;         // measured size (SetLabelSize)
    int w = 0, h = 0, x = 0, y = 0; // laid-out size and top left
};

struct Line { int x, y, w; };

struct Box
{
    int w = 0, a = 0, d = 0; // width, height above and below the axis
    int h() const { return a + d; }
};

struct Item;
struct Row { std::vector<Item> items; Box box; };

// One element of a row. Children rows are placed with their axis at `at[i]` relative to the
// item's left edge and the row's axis; the symbol label (√ Σ ∫) at sx, sy (its top left).
struct Item
{
    enum Kind { TEXT, SCRIPT, FRAC, SQRT, SUM, INT } kind;
    int label = -1;         // TEXT: its label; SQRT/SUM/INT: the symbol label
    std::vector<Row> kids;  // SCRIPT: sup, sub; FRAC: num, den; SQRT: radicand;
                            // SUM: lower, upper, body; INT: lower, upper, body, dx
    Box box;
    std::vector<std::array<int, 2>> at;
    int sx = 0, sy = 0, sw = 0, sh = 0;
    int lx = 0, ly = 0, lw = 0; // the line, if lw > 0
    Item(Kind k, size_t nkids) : kind(k), kids(nkids), at(nkids) {}
};

CodeBuffer buf;
std::vector<Label> labels;
std::vector<Row> rows;
std::vector<Line> lines;

// ---- parsing ----

// Collects one row's items; plain text is gathered in `pending` until a structure starts.
struct Builder
{
    Row& row;
    int sup, sub;
    std::u16string pending;

    void Flush()
    {
        size_t pos = 0;
        while (pos < pending.size()) {
            size_t n = std::min(MAX_LABEL_LEN, pending.size() - pos);
            if (pos + n < pending.size() && n > 1 && pending[pos + n - 1] >= 0xD800 && pending[pos + n - 1] < 0xDC00)
                n--; // keep a surrogate pair together
            Label l;
            l.text = pending.substr(pos, n);
            l.sup = sup;
            l.sub = sub;
            labels.push_back(l);
            row.items.emplace_back(Item::TEXT, 0);
            row.items.back().label = (int)labels.size() - 1;
            pos += n;
        }
        pending.clear();
    }
    // Adds a structure item and returns its index in the row.
    size_t Add(Item::Kind k, size_t nkids, const char16_t* symbol = nullptr)
    {
        Flush();
        row.items.emplace_back(k, nkids);
        if (symbol) {
            Label l;
            l.text = symbol;
            l.sup = sup;
            l.sub = sub;
            labels.push_back(l);
            row.items.back().label = (int)labels.size() - 1;
        }
        return row.items.size() - 1;
    }
};

struct Parser
{
    const std::u16string& s;
    size_t pos, end;

    bool More() const { return pos < end; }
    bool IsLetter(char16_t c) const { return (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z'); }

    // Parses up to the end of the line, or up to and including a closing brace when `group`.
    // Returns true if that brace was found.
    bool Items(Builder& b, bool group)
    {
        while (More()) {
            if (s[pos] == '}') {
                pos++;
                if (group) return true;
                b.pending += u'}';
            } else {
                Atom(b);
            }
        }
        return false;
    }

    // A command or script argument: a brace group (drawn without parentheses) or one atom.
    // It is built in a row of its own, which the caller moves into its item.
    Row Arg(int sup, int sub)
    {
        Row r;
        Builder b{r, sup, sub, u""};
        if (More() && s[pos] == '{') {
            pos++;
            Items(b, true);
        } else if (More() && s[pos] != '}') {
            Atom(b);
        }
        b.Flush();
        return r;
    }

    // `^` or `_` (and the other one right after it) attached to the previous item.
    void Script(Builder& b)
    {
        size_t at = b.Add(Item::SCRIPT, 2);
        for (int n = 0; n < 2 && More() && (s[pos] == '^' || s[pos] == '_'); n++) {
            int k = s[pos] == '^' ? 0 : 1;
            if (n == 1 && !b.row.items[at].kids[k].items.empty()) break;
            pos++;
            Row r = Arg(b.sup + (k == 0), b.sub + (k == 1));
            b.row.items[at].kids[k] = std::move(r);
        }
    }

    // Limits `_{}` / `^{}` of Σ and ∫, in either order.
    void Limits(Builder& b, size_t at)
    {
        while (More() && (s[pos] == '_' || s[pos] == '^')) {
            int k = s[pos] == '_' ? 0 : 1;
            pos++;
            Row r = Arg(b.sup + (k == 1), b.sub + (k == 0));
            b.row.items[at].kids[k] = std::move(r);
        }
    }

    void Command(Builder& b)
    {
        pos++; // the backslash
        size_t start = pos;
        while (More() && IsLetter(s[pos])) pos++;
        std::u16string name = s.substr(start, pos - start);
        if (name.empty()) { // `\{` and the like: the character itself
            if (More()) b.pending += s[pos++];
            return;
        }
        size_t at;
        if (name == u"frac") {
            at = b.Add(Item::FRAC, 2);
            for (int k = 0; k < 2; k++) {
                Row r = Arg(b.sup, b.sub);
                b.row.items[at].kids[k] = std::move(r);
            }
        } else if (name == u"sqrt") {
            at = b.Add(Item::SQRT, 1, u"√");
            Row r = Arg(b.sup, b.sub);
            b.row.items[at].kids[0] = std::move(r);
        } else if (name == u"sum" || name == u"int") {
            bool integral = name == u"int";
            at = b.Add(integral ? Item::INT : Item::SUM, integral ? 4 : 3, integral ? u"∫" : u"Σ");
            Limits(b, at);
            Row body = Arg(b.sup, b.sub);
            b.row.items[at].kids[2] = std::move(body);
            if (integral && More() && s[pos] == '{') {
                Row dx = Arg(b.sup, b.sub);
                b.row.items[at].kids[3] = std::move(dx);
            }
        } else {
            b.pending += name; // \sin \cos \tan \log \ln and unknown commands: their name
        }
    }

    void Atom(Builder& b)
    {
        char16_t c = s[pos];
        if (c == '{') { // a user group: drawn in parentheses, text runs on through it
            pos++;
            b.pending += u'(';
            if (Items(b, true)) b.pending += u')';
        } else if (c == '^' || c == '_') {
            Script(b);
        } else if (c == '\\') {
            Command(b);
        } else {
            b.pending += c;
            pos++;
            if (c >= 0xD800 && c < 0xDC00 && More() && s[pos] >= 0xDC00 && s[pos] < 0xE000)
                b.pending += s[pos++];
        }
    }
};

void Parse(const std::u16string& s)
{
    size_t start = 0;
    while (true) {
        size_t end = start;
        while (end < s.size() && s[end] != '\n' && s[end] != '\r') end++;
        rows.emplace_back();
        Parser p{s, start, end};
        Builder b{rows.back(), 0, 0, u""};
        p.Items(b, false);
        b.Flush();
        if (end >= s.size()) break;
        start = end + ((s[end] == '\r' && end + 1 < s.size() && s[end + 1] == '\n') ? 2 : 1);
    }
}

// ---- layout ----

void MeasureRow(Row& r);

// Keeps a raised box (axis uy) and a lowered box (axis ly) from overlapping.
void Separate(int& uy, const Box& u, int& ly, const Box& l)
{
    int ov = (uy + u.d) - (ly - l.a);
    if (u.h() > 0 && l.h() > 0 && ov > 0) {
        uy -= ov / 2;
        ly += ov - ov / 2;
    }
}

// Sets the symbol of √ Σ ∫ to height `H` (at least its own), its width scaled alike.
void Symbol(Item& it, int H)
{
    const Label& l = labels[it.label];
    it.sh = std::max(l.mh, H);
    it.sw = l.mh > 0 ? (int)(((int64_t)l.mw * it.sh + l.mh / 2) / l.mh) : l.mw;
}

void MeasureItem(Item& it, const Box* base)
{
    for (Row& r : it.kids) MeasureRow(r);
    Box& b = it.box;
    switch (it.kind) {
    case Item::TEXT: {
        const Label& l = labels[it.label];
        b.w = l.mw;
        b.a = l.mh / 2;
        b.d = l.mh - b.a;
        break;
    }
    case Item::SCRIPT: {
        const Box &u = it.kids[0].box, &l = it.kids[1].box;
        int uy = base ? -base->a : 0, ly = base ? base->d : 0;
        Separate(uy, u, ly, l);
        it.at[0] = {0, uy};
        it.at[1] = {0, ly};
        b.w = std::max(u.w, l.w);
        b.a = std::max({0, u.h() ? u.a - uy : 0, l.h() ? l.a - ly : 0});
        b.d = std::max({0, u.h() ? uy + u.d : 0, l.h() ? ly + l.d : 0});
        break;
    }
    case Item::FRAC: {
        const Box &n = it.kids[0].box, &dn = it.kids[1].box;
        b.w = std::max(n.w, dn.w) + 2 * PAD;
        it.at[0] = {(b.w - n.w) / 2, -(GAP + n.d)};
        it.at[1] = {(b.w - dn.w) / 2, 1 + GAP + dn.a};
        it.lx = 0, it.ly = 0, it.lw = b.w;
        b.a = GAP + n.h();
        b.d = 1 + GAP + dn.h();
        break;
    }
    case Item::SQRT: {
        const Box& r = it.kids[0].box;
        int need = r.a + GAP + r.d;
        Symbol(it, need);
        it.sx = 0;
        it.sy = -(r.a + GAP) - (it.sh - need) / 2;
        it.at[0] = {it.sw, 0};
        it.lx = it.sw, it.ly = it.sy, it.lw = r.w;
        b.w = it.sw + r.w;
        b.a = -it.sy;
        b.d = std::max(it.sy + it.sh, r.d);
        break;
    }
    case Item::SUM: {
        const Box &lo = it.kids[0].box, &up = it.kids[1].box, &body = it.kids[2].box;
        Symbol(it, body.h());
        int top = -body.a - (it.sh - body.h()) / 2;
        int cw = std::max({it.sw, lo.w, up.w});
        it.sx = (cw - it.sw) / 2;
        it.sy = top;
        it.at[0] = {(cw - lo.w) / 2, top + it.sh + lo.a};
        it.at[1] = {(cw - up.w) / 2, top - up.d};
        it.at[2] = {cw, 0};
        b.w = cw + body.w;
        b.a = std::max(up.h() - top, body.a);
        b.d = std::max(top + it.sh + lo.h(), body.d);
        break;
    }
    case Item::INT: {
        const Box &lo = it.kids[0].box, &up = it.kids[1].box, &body = it.kids[2].box, &dx = it.kids[3].box;
        Symbol(it, body.h());
        int top = -body.a - (it.sh - body.h()) / 2;
        int uy = top, ly = top + it.sh, lw = std::max(lo.w, up.w);
        Separate(uy, up, ly, lo);
        it.sx = 0;
        it.sy = top;
        it.at[0] = {it.sw, ly};
        it.at[1] = {it.sw, uy};
        it.at[2] = {it.sw + lw, 0};
        it.at[3] = {it.sw + lw + body.w, 0};
        b.w = it.sw + lw + body.w + dx.w;
        b.a = std::max({-top, up.h() ? up.a - uy : 0, body.a, dx.a});
        b.d = std::max({top + it.sh, lo.h() ? ly + lo.d : 0, body.d, dx.d});
        break;
    }
    }
}

void MeasureRow(Row& r)
{
    r.box = Box();
    const Box* prev = nullptr;
    for (Item& it : r.items) {
        MeasureItem(it, prev);
        r.box.w += it.box.w;
        r.box.a = std::max(r.box.a, it.box.a);
        r.box.d = std::max(r.box.d, it.box.d);
        prev = &it.box;
    }
}

void PlaceRow(Row& r, int x, int y);

void PlaceItem(Item& it, int x, int y)
{
    if (it.kind == Item::TEXT) {
        Label& l = labels[it.label];
        l.w = l.mw, l.h = l.mh, l.x = x, l.y = y - it.box.a;
        return;
    }
    if (it.label >= 0) {
        Label& l = labels[it.label];
        l.w = it.sw, l.h = it.sh, l.x = x + it.sx, l.y = y + it.sy;
    }
    for (size_t i = 0; i < it.kids.size(); i++) PlaceRow(it.kids[i], x + it.at[i][0], y + it.at[i][1]);
    if (it.lw > 0) lines.push_back({x + it.lx, y + it.ly, it.lw});
}

void PlaceRow(Row& r, int x, int y)
{
    for (Item& it : r.items) {
        PlaceItem(it, x, y);
        x += it.box.w;
    }
}

} // namespace

// ---- entry points ----

DLLEXPORT void DLL_tex2label_Init() { buf.Init(); }

DLLEXPORT BOOL32 DLL_tex2label_SetCode(uint16_t c)
{
    buf.SetCode((char16_t)c);
    return 1;
}

DLLEXPORT BOOL32 DLL_tex2label_InitLabel()
{
    labels.clear();
    rows.clear();
    lines.clear();
    if (!buf.input.empty()) Parse(buf.input);
    return 1;
}

DLLEXPORT int DLL_tex2label_GetLabelNum() { return (int)labels.size(); }

DLLEXPORT int DLL_tex2label_GetLabelText(uint32_t index, uint16_t* text, int size, int* sup_lv, int* sub_lv)
{
    if (index >= labels.size()) return 0;
    const Label& l = labels[index];
    int n = std::max(0, std::min(size, (int)l.text.size()));
    for (int i = 0; i < n; i++) text[i] = (uint16_t)l.text[i];
    *sup_lv = l.sup;
    *sub_lv = l.sub;
    return n;
}

DLLEXPORT BOOL32 DLL_tex2label_SetLabelSize(uint32_t index, int width, int height)
{
    if (index >= labels.size()) return 0;
    labels[index].mw = width;
    labels[index].mh = height;
    return 1;
}

DLLEXPORT BOOL32 DLL_tex2label_ConstructLabel(int* total_width, int* total_height)
{
    lines.clear();
    // An empty row keeps the height of the row before it; before any, a normal label's height.
    int prev_h = 0;
    for (const Label& l : labels)
        if (l.sup + l.sub == 0 && l.text != u"√" && l.text != u"Σ" && l.text != u"∫") { prev_h = l.mh; break; }
    if (prev_h == 0 && !labels.empty()) prev_h = labels[0].mh;
    int y = 0;
    for (Row& r : rows) {
        MeasureRow(r);
        int h = r.box.h();
        if (h > 0) {
            PlaceRow(r, 0, y + r.box.a);
            prev_h = h;
        } else {
            h = prev_h;
        }
        y += h;
    }
    int w = 0, h = 0;
    for (const Label& l : labels) w = std::max(w, l.x + l.w), h = std::max(h, l.y + l.h);
    for (const Line& l : lines) w = std::max(w, l.x + l.w), h = std::max(h, l.y + 1);
    *total_width = w;
    *total_height = h;
    return 1;
}

DLLEXPORT BOOL32 DLL_tex2label_GetLabelData(uint32_t index, int* width, int* height, int* posx, int* posy)
{
    if (index >= labels.size()) return 0;
    const Label& l = labels[index];
    *width = l.w, *height = l.h, *posx = l.x, *posy = l.y;
    return 1;
}

DLLEXPORT int DLL_tex2label_GetLabelLineNum() { return (int)lines.size(); }

DLLEXPORT BOOL32 DLL_tex2label_GetLabelLineData(uint32_t index, int* posx, int* posy, int* width)
{
    if (index >= lines.size()) return 0;
    *posx = lines[index].x, *posy = lines[index].y, *width = lines[index].w;
    return 1;
}
