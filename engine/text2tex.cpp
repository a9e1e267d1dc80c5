// text2tex.cpp: the text2tex part of the formula engine. It turns what the user types into the
// TeX that tex2label draws and texcalc computes, line by line: a/b -> \frac{a}{b}, x^2 -> x^{2},
// x_1 -> x_{1}, √2 -> \sqrt{2}, sin x -> \sin{x}, Σ and ∫ with their limits, body and dx, and
// ∂(f) -> ∂{f}. Comments (※ to the end of the line) and units ([...]) are copied unchanged.
#include "codebuf.h"

#include <cstdint>

namespace {

CodeBuffer text2tex;

// Characters that end a name: ParseTex's nonvariable_separator and the signs read here.
const std::u16string name_separators =
    u" 　1234567890１２３４５６７８９０.,°+＋-－*×/÷!！^(){}π\t\r\n∫∂=＝≒<＜≦>＞≧_※[]Σ√";

const char16_t* const functions[] = { u"sin", u"cos", u"tan", u"log", u"ln" };

bool IsNameChar(char16_t c) { return c != 0 && name_separators.find(c) == std::u16string::npos; }
bool IsDigit(char16_t c) { return (c >= u'0' && c <= u'9') || (c >= u'０' && c <= u'９') || c == u'.'; }
bool IsSpace(char16_t c) { return c == u' ' || c == u'　' || c == u'\t'; }
bool IsPostfix(char16_t c) { return c == u'°' || c == u'!' || c == u'！'; }
bool IsMinus(char16_t c) { return c == u'-' || c == u'－'; }
bool StartsOperand(char16_t c)
{
    return IsDigit(c) || IsNameChar(c) || std::u16string(u"(π√∂Σ∫").find(c) != std::u16string::npos;
}

// One operand as TeX. A bare group "( ... )" also keeps its inside, which becomes the braces
// when the group is the operand of / ^ _ √ ∂ or a function.
struct Piece
{
    std::u16string tex;
    bool group = false;
    std::u16string inner;

    const std::u16string& Braced() const { return group ? inner : tex; }
    void Append(const std::u16string& t) { tex += t; group = false; }
};

// How much an operator takes as its operand: an atom (number, name, prefix sign or group, with
// its ° and !), a whole operand (an atom with its ^ and _ parts), or, for prefix signs, a group
// alone when one follows ("sin(x)^2" is "\sin{x}^{2}") and a whole operand otherwise.
enum class Take { Atom, Operand, Argument };

// Converts one line (without its line break and comment).
class LineParser
{
public:
    explicit LineParser(const std::u16string& line) : s(line) {}

    // Converts up to the end of the line, or, in a group, up to its closing ")".
    std::u16string Sequence(bool in_group)
    {
        std::u16string out;
        // The last operand written to out, [last, last_end), which a following "/" takes.
        size_t last = std::u16string::npos, last_end = 0;
        Piece last_piece;
        while (pos < s.size()) {
            char16_t c = s[pos];
            if (c == u')' && in_group)
                break;
            if (c == u'/') {
                pos++;
                std::u16string num;
                if (last != std::u16string::npos) {
                    num = last_piece.group ? last_piece.inner : out.substr(last, last_end - last);
                    out.resize(last);
                }
                last = out.size();
                Piece den = Expect(Take::Operand);
                out += u"\\frac{" + num + u"}{" + den.Braced() + u"}";
                last_end = out.size();
                last_piece = Piece();
            }
            else if (StartsOperand(c)) {
                last = out.size();
                last_piece = Expect(Take::Operand);
                out += last_piece.tex;
                last_end = out.size();
            }
            else if (c == u'^' || c == u'_' || IsPostfix(c)) {
                // Not next to an operand (e.g. after a space): it still belongs to the last one.
                out += IsPostfix(c) ? std::u16string(1, s[pos++]) : Script();
                if (last != std::u16string::npos) {
                    last_end = out.size();
                    last_piece.group = false;
                }
            }
            else if (c == u'[') {
                size_t end = s.find(u']', pos);
                end = end == std::u16string::npos ? s.size() : end + 1;
                out += s.substr(pos, end - pos);
                pos = end;
                last = std::u16string::npos;
            }
            else {
                out += s[pos++];
                if (!IsSpace(c))
                    last = std::u16string::npos;
            }
        }
        return out;
    }

private:
    const std::u16string& s;
    size_t pos = 0;

    char16_t Peek() const { return pos < s.size() ? s[pos] : 0; }

    void SkipSpaces()
    {
        while (pos < s.size() && IsSpace(s[pos]))
            pos++;
    }

    // Moves past the spaces before c when c follows them; otherwise stays where it was.
    bool SkipTo(char16_t c)
    {
        size_t p = pos;
        while (p < s.size() && IsSpace(s[p]))
            p++;
        if (p >= s.size() || s[p] != c)
            return false;
        pos = p;
        return true;
    }

    // The operand that an operator expects next; empty when there is none.
    Piece Expect(Take take)
    {
        SkipSpaces();
        if (IsMinus(Peek())) {
            char16_t minus = s[pos++];
            Piece p = Expect(take);
            p.tex = minus + p.tex;
            p.group = false;
            return p;
        }
        if (take == Take::Atom || (take == Take::Argument && Peek() == u'('))
            return Atom();
        Piece p = Atom();
        while (Peek() == u'^' || Peek() == u'_')
            p.Append(Script());
        return p;
    }

    Piece Atom()
    {
        Piece p = Primary();
        while (IsPostfix(Peek()))
            p.Append(std::u16string(1, s[pos++]));
        return p;
    }

    // "^" or "_" and its operand; a "^" on a superscript nests: x^2^3 -> x^{2^{3}}.
    std::u16string Script()
    {
        bool sup = s[pos++] == u'^';
        Piece p = Expect(Take::Atom);
        if (sup && Peek() == u'^')
            p.Append(Script());
        return (sup ? u"^{" : u"_{") + p.Braced() + u"}";
    }

    Piece Primary()
    {
        Piece p;
        char16_t c = Peek();
        size_t start = pos;
        if (c == u'(') {
            pos++;
            p.inner = Sequence(true);
            if (pos < s.size())
                pos++;
            p.tex = u"(" + p.inner + u")";
            p.group = true;
        }
        else if (IsDigit(c)) {
            while (pos < s.size() && IsDigit(s[pos]))
                pos++;
            p.tex = s.substr(start, pos - start);
        }
        else if (c == u'π') {
            p.tex = s[pos++];
        }
        else if (c == u'√') {
            pos++;
            p.tex = u"\\sqrt{" + Expect(Take::Argument).Braced() + u"}";
        }
        else if (c == u'∂') {
            pos++;
            Piece a = Expect(Take::Argument);
            p.tex = a.group ? u"∂{" + a.inner + u"}" : u"∂" + a.tex;
        }
        else if (c == u'Σ' || c == u'∫') {
            pos++;
            p.tex = c == u'Σ' ? u"\\sum" : u"\\int";
            p.tex += SkipTo(u'_') ? Script() : u"_{}";
            p.tex += SkipTo(u'^') ? Script() : u"^{}";
            p.tex += u"{" + Expect(Take::Argument).Braced() + u"}";
            if (c == u'∫')
                p.tex += Differential();
        }
        else if (IsNameChar(c)) {
            size_t end = pos;
            while (end < s.size() && IsNameChar(s[end]))
                end++;
            for (const char16_t* f : functions) {
                std::u16string name(f);
                if (s.compare(pos, name.size(), name) == 0 && end - pos >= name.size()) {
                    pos += name.size();
                    p.tex = u"\\" + name + u"{" + Expect(Take::Argument).Braced() + u"}";
                    return p;
                }
            }
            pos = end;
            p.tex = s.substr(start, end - start);
            if (Peek() == u'_')
                p.tex += Script();
        }
        return p;
    }

    // The "dx" after an integral's body, as "{dx}"; empty when there is none.
    std::u16string Differential()
    {
        size_t p = pos;
        while (p < s.size() && IsSpace(s[p]))
            p++;
        if (p + 1 >= s.size() || s[p] != u'd' || !IsNameChar(s[p + 1]))
            return u"";
        pos = p;
        return u"{" + Primary().tex + u"}";
    }
};

std::u16string ConvertLine(const std::u16string& line)
{
    // The comment starts at the first "※" outside a unit.
    size_t cut = 0;
    bool in_unit = false;
    for (; cut < line.size(); cut++) {
        if (line[cut] == u'[')
            in_unit = true;
        else if (line[cut] == u']')
            in_unit = false;
        else if (line[cut] == u'※' && !in_unit)
            break;
    }
    std::u16string formula = line.substr(0, cut);
    return LineParser(formula).Sequence(false) + line.substr(cut);
}

}  // namespace

DLLEXPORT void DLL_text2tex_Init() { text2tex.Init(); }

DLLEXPORT void DLL_text2tex_SetCode(uint16_t c) { text2tex.SetCode((char16_t)c); }

DLLEXPORT BOOL32 DLL_text2tex_Convert()
{
    const std::u16string& in = text2tex.input;
    std::u16string out;
    size_t i = 0;
    while (i < in.size()) {
        size_t j = i;
        while (j < in.size() && in[j] != u'\r' && in[j] != u'\n')
            j++;
        out += ConvertLine(in.substr(i, j - i));
        if (j < in.size())
            out += in[j++];
        i = j;
    }
    text2tex.SetResult(out);
    return 1;
}

DLLEXPORT int DLL_text2tex_GetResultCodeSize() { return text2tex.GetResultCodeSize(); }

DLLEXPORT uint16_t DLL_text2tex_GetResultCode() { return text2tex.GetResultCode(); }
