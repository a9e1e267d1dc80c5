/*
 * Exercises the three native stages that CalcLetterGUI imports: text to TeX, TeX calculation, and
 * TeX to label layout. Each stage follows the same protocol: Init, one SetCode call per character,
 * a run call, then results pulled one code or one label at a time. Text2Tex, TexCalc and Layout
 * wrap these sequences so each Fact only compares strings or box coordinates. Every wrapper begins
 * with Init, and the cancel test reads a result left over from an earlier Convert, so the native
 * state lasts between calls.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace CalcLetter.Tests
{
    /// <summary>
    /// The rules of the native engine, through the entry points that CalcLetterGUI imports.
    /// </summary>
    public class EngineTests
    {
        /// <summary>
        /// Each char goes in as its UTF-16 code, and GetResultCodeSize tells how many GetResultCode
        /// calls read the whole output, each call giving the next code.
        /// </summary>
        static string Text2Tex(string text)
        {
            CalcLetterGUI.DLL_text2tex_Init();
            foreach (char c in text) CalcLetterGUI.DLL_text2tex_SetCode(c);
            CalcLetterGUI.DLL_text2tex_Convert();
            var sb = new StringBuilder();
            for (int i = CalcLetterGUI.DLL_text2tex_GetResultCodeSize(); i > 0; i--) sb.Append((char)CalcLetterGUI.DLL_text2tex_GetResultCode());
            return sb.ToString();
        }

        /// <summary>
        /// note adds the ※ remark to lines that cannot be computed, and output_all also lists lines
        /// that the default output leaves out; compare the two asserts of the top-to-bottom test.
        /// </summary>
        static string TexCalc(string tex, int digit = 15, int max = 10, int min = 7, bool e = true, bool output_all = false, bool note = true)
        {
            CalcLetterGUI.DLL_texcalc_Init();
            foreach (char c in tex) CalcLetterGUI.DLL_texcalc_SetCode(c);
            // A false return means Convert did not finish, as when cancelled, and the wrapper
            // gives null without reading any result.
            if (!CalcLetterGUI.DLL_texcalc_Convert(digit, max, min, e, output_all, 2, 100, note)) return null;
            var sb = new StringBuilder();
            for (int i = CalcLetterGUI.DLL_texcalc_GetResultCodeSize(); i > 0; i--) sb.Append((char)CalcLetterGUI.DLL_texcalc_GetResultCode());
            return sb.ToString();
        }

        [Fact]
        public void Text2Tex_WritesTheFormsThatCalculationAndLayoutRead()
        {
            Assert.Equal(@"y=\frac{x+1}{x-1}", Text2Tex("y=(x+1)/(x-1)"));
            Assert.Equal(@"a=x^{2}+\sqrt{b}", Text2Tex("a=x^2+√(b)"));
            Assert.Equal(@"s=\sin{30°}", Text2Tex("s=sin30°"));
            Assert.Equal(@"t=\sum_{i=1}^{10}{i^{2}}", Text2Tex("t=Σ_(i=1)^10(i^2)"));
            Assert.Equal(@"u=\int_{0}^{1}{x^{2}}{dx}", Text2Tex("u=∫_0^1(x^2)dx"));
            Assert.Equal(@"v=\frac{∂{x^{2}}}{∂x}", Text2Tex("v=∂(x^2)/∂x"));
            Assert.Equal(@"h=\frac{v_{0}^{2}}{2g}", Text2Tex("h=v_0^2/(2g)"));
            // Division groups from the left: a/b is formed first and becomes the numerator over c.
            Assert.Equal(@"\frac{\frac{a}{b}}{c}", Text2Tex("a/b/c"));
            // A number before parentheses is kept as written, with no fraction or multiplication
            // sign added.
            Assert.Equal("2(a+b)", Text2Tex("2(a+b)"));
        }

        [Fact]
        public void Text2Tex_KeepsLinesCommentsAndUnits()
        {
            // Lines stay separated by \r\n, the [m/s] unit is left alone, and text after ※ passes
            // unconverted, so a/b and x^2 in the remarks stay as typed.
            Assert.Equal("w=3[m/s]\r\n※ メモ a/b\r\n" + @"z=\frac{1}{2} ※ x^2", Text2Tex("w=3[m/s]\r\n※ メモ a/b\r\nz=1/2 ※ x^2"));
        }

        [Fact]
        public void Text2Tex_ClosesWhatIsStillBeingTyped()
        {
            Assert.Equal(@"\frac{a}{}", Text2Tex("a/"));
            // The unclosed parenthesis of the denominator becomes the fraction's braces, and the
            // outer parenthesis is closed at the end.
            Assert.Equal(@"y=(x+\frac{1}{x-1})", Text2Tex("y=(x+1/(x-1"));
            Assert.Equal(@"\sum_{}^{}{}", Text2Tex("Σ"));
        }

        [Fact]
        public void TexCalc_WorksLinesTopToBottomAndLeavesPlainInputsOut()
        {
            string sheet = "a=3\nb=a×2+1[m]\n" + @"c=b^{2}+\frac{1}{4}" + "\n" + @"q=\sqrt{4}" + "\n" + @"s=\sin{30°}" + "\n\n1+2×3=";
            // By default a=3 and q=2 are left out while b, c and s are shown, the blank line is
            // dropped, the unit [m] carries into b's answer, and a line ending in = gets its value
            // appended: 1+2×3 gives 7.
            Assert.Equal("b=7[m]\nc=49.25\ns=0.5\n1+2×3=7", TexCalc(sheet));
            Assert.Equal("a=3\nb=7[m]\nc=49.25\nq=2\ns=0.5\n1+2×3=7", TexCalc(sheet, output_all: true));
        }

        [Fact]
        public void TexCalc_ReadsOperatorsFunctionsAndConstants()
        {
            // digit: 13 gives √2 as thirteen significant digits; -2^{2} is -4, so the power binds
            // before the minus sign; 5!÷3! is 120÷6 = 20.
            Assert.Equal("x=0.5\ny=3\nz=2\nw=-4\nf=20\nr=1.4142135623731",
                TexCalc(@"x=\sin{30°}" + "\n" + @"y=\log{1000}" + "\n" + @"z=\ln{e^{2}}" + "\n" + "w=-2^{2}\nf=5!÷3!\n" + @"r=\sqrt{2}", digit: 13, output_all: true));
            // 2b and 3(a+1) are products: 2×10 + 3×3 = 29.
            Assert.Equal("a=2\nb=10\n2b+3(a+1)=29", TexCalc("a=2\nb=10\n2b+3(a+1)=", output_all: true));
            Assert.Equal(@"\sum_{i=1}^{10}{i^{2}}=385", TexCalc(@"\sum_{i=1}^{10}{i^{2}}="));
            Assert.Equal("y=2e", TexCalc("y=2e", e: false, note: false));
            // With x=3 the derivative of x² is evaluated at that x: 2×3 = 6.
            Assert.Equal("x=3\nd=6", TexCalc("x=3\n" + @"d=\frac{∂{x^{2}}}{∂x}", output_all: true));
        }

        [Fact]
        public void TexCalc_WritesNumbersByDigitsAndExponentLimits()
        {
            Assert.Equal("1÷3=0.333", TexCalc("1÷3=", digit: 3));
            // 2^40 = 1099511627776; with max 10 it is written as 1.099511627776×10^{12}, with max
            // 13 in full.
            Assert.Equal("2^{40}=1.099511627776×10^{12}", TexCalc("2^{40}=", max: 10));
            Assert.Equal("2^{40}=1099511627776", TexCalc("2^{40}=", max: 13));
            Assert.Equal("0.000000001=1×10^{-9}", TexCalc("0.000000001=", min: 7));
            Assert.Equal("0.000000001=0.000000001", TexCalc("0.000000001=", digit: 60, max: 60, min: 60));
            // At 15 digits 0.1+0.2 shows as exactly 0.3, so binary rounding does not appear.
            Assert.Equal("0.1+0.2=0.3", TexCalc("0.1+0.2="));
            // An answer read back as an input gives the same value.
            Assert.Equal("y=-0.0000015", TexCalc("x=-1.5×10^{-7}\ny=x×10", digit: 60, max: 60, min: 60));
        }

        [Fact]
        public void TexCalc_AnswersWhatCannotBeComputedWithItsRightSide()
        {
            // An undefined name leaves the line as written, followed by a full-width space and a ※
            // note; with note false the line and the line depending on it, z=y+1, are echoed bare.
            Assert.Equal("y=k×2　※ k の値が未定です", TexCalc("y=k×2"));
            Assert.Equal("y=k×2\nz=y+1", TexCalc("y=k×2\nz=y+1", note: false));
            // Division by zero and a broken expression both get a note, and only its start is
            // fixed by the test.
            Assert.StartsWith(@"q=\frac{1}{0}　※ ", TexCalc(@"q=\frac{1}{0}", output_all: true));
            Assert.StartsWith("r=2+*3　※ ", TexCalc("r=2+*3", output_all: true));
        }

        [Fact]
        public void TexCalc_FindsSelfSubstitution()
        {
            // x=x+1 reads the previous x, so the lines give 0, 1, 2; the flag then reads true, and
            // the next sheet without such a line turns it false, so it reflects the last Convert.
            Assert.Equal("x=0\nx=1\nx=2", TexCalc("x=0\nx=x+1\nx=x+1", output_all: true));
            Assert.True(Dialog_Graph.DLL_texcalc_ExistSelfSubstitution());
            TexCalc("x=0\ny=x+1");
            Assert.False(Dialog_Graph.DLL_texcalc_ExistSelfSubstitution());
        }

        [Fact]
        public async Task TexCalc_CancelStopsARunningConvert()
        {
            Assert.Equal("a=1", TexCalc("a=1", output_all: true));
            // A sum up to 3000000000 runs long enough for Cancel to arrive while Convert is busy.
            Task<string> run = Task.Run(() => TexCalc(@"s=\sum_{i=1}^{3000000000}{i}"));
            await Task.Delay(200);
            // As the callers do: cancel until the running task ends.
            for (int ms = 0; !run.IsCompleted && ms < 5000; ms += 10)
            {
                // Cancel is repeated because one call may land before Convert has started; after
                // 5000 ms the loop stops and the next assert fails instead of hanging.
                CalcLetterGUI.DLL_texcalc_Cancel();
                await Task.Delay(10);
            }
            Assert.True(run.IsCompleted);
            Assert.Null(await run);
            // The previous answer is kept, and a new Convert runs again.
            var sb = new StringBuilder();
            for (int i = CalcLetterGUI.DLL_texcalc_GetResultCodeSize(); i > 0; i--) sb.Append((char)CalcLetterGUI.DLL_texcalc_GetResultCode());
            Assert.Equal("a=1", sb.ToString());
            Assert.Equal("b=2", TexCalc("b=2", output_all: true));
        }

        /// <summary>
        /// InitLabel splits the fed TeX into text pieces; each piece's text is fetched into a
        /// native buffer and its measured size sent back, then ConstructLabel places the pieces and
        /// reports the total size. The returned array holds x, y, width and height for each piece
        /// in order, then total width and height, so piece i starts at i*4 and the totals sit at
        /// n*4 and n*4+1.
        /// </summary>
        static int[] Layout(string tex, Func<string, int, int[]> size, out string[] texts, out int[][] lines)
        {
            CalcLetterGUI.DLL_tex2label_Init();
            foreach (char c in tex) CalcLetterGUI.DLL_tex2label_SetCode(c);
            CalcLetterGUI.DLL_tex2label_InitLabel();
            int n = CalcLetterGUI.DLL_tex2label_GetLabelNum();
            texts = new string[n];
            // 200 bytes hold the 100 UTF-16 characters that GetLabelText may write; len is how
            // many it wrote.
            IntPtr p = Marshal.AllocCoTaskMem(200);
            for (uint i = 0; i < n; i++)
            {
                int sup = 0, sub = 0;
                int len = CalcLetterGUI.DLL_tex2label_GetLabelText(i, p, 100, ref sup, ref sub);
                texts[i] = Marshal.PtrToStringUni(p, len);
                // sup+sub is the nesting level of a piece; FakeSize gives any raised or lowered
                // piece a smaller height.
                int[] wh = size(texts[i], sup + sub);
                CalcLetterGUI.DLL_tex2label_SetLabelSize(i, wh[0], wh[1]);
            }
            Marshal.FreeCoTaskMem(p);
            int total_width = 0, total_height = 0;
            CalcLetterGUI.DLL_tex2label_ConstructLabel(ref total_width, ref total_height);
            lines = new int[CalcLetterGUI.DLL_tex2label_GetLabelLineNum()][];
            for (uint i = 0; i < lines.Length; i++)
            {
                int x = 0, y = 0, w = 0;
                CalcLetterGUI.DLL_tex2label_GetLabelLineData(i, ref x, ref y, ref w);
                lines[i] = new[] { x, y, w };
            }
            var boxes = new int[n * 4 + 2];
            for (uint i = 0; i < n; i++)
            {
                int w = 0, h = 0, x = 0, y = 0;
                CalcLetterGUI.DLL_tex2label_GetLabelData(i, ref w, ref h, ref x, ref y);
                boxes[i * 4] = x; boxes[i * 4 + 1] = y; boxes[i * 4 + 2] = w; boxes[i * 4 + 3] = h;
            }
            boxes[n * 4] = total_width;
            boxes[n * 4 + 1] = total_height;
            return boxes;
        }

        /// <summary>
        /// 9 pixels per character, 20 high at level 0 and 12 at any other level, so positions in
        /// the tests can be worked out by hand.
        /// </summary>
        static int[] FakeSize(string text, int level)
        {
            return new[] { 9 * text.Length, level == 0 ? 20 : 12 };
        }

        [Fact]
        public void Tex2Label_PutsNumeratorOverLineOverDenominator()
        {
            string[] t;
            int[][] lines;
            int[] b = Layout(@"y=\frac{x+1}{2}", FakeSize, out t, out lines);
            Assert.Equal(new[] { "y=", "x+1", "2" }, t);
            Assert.Single(lines);
            int line_y = lines[0][1];
            // Pieces are y= at b[0..3], x+1 at b[4..7] and 2 at b[8..11], with the totals at b[12]
            // and b[13]; lines[0] is x, y and width of the single fraction line.
            Assert.True(b[4 + 1] + b[4 + 3] <= line_y && line_y < b[8 + 1]);  // x+1 above the line, 2 below
            Assert.True(lines[0][0] <= b[4] && b[4] + b[4 + 2] <= lines[0][0] + lines[0][2]);  // the line spans x+1
            Assert.True(b[8] > b[4] && b[0] + b[2] <= lines[0][0]);  // 2 centred, y= before
            // With FakeSize both x+1 and 2 are 20 high, so the total height must be at least 40.
            Assert.True(b[13] >= b[4 + 3] + b[8 + 3]);  // the total height holds both
        }

        [Fact]
        public void Tex2Label_RaisesPowersAndStacksRows()
        {
            string[] t;
            int[][] lines;
            int[] b = Layout("a=x^{2}\r\nb=7[m]", FakeSize, out t, out lines);
            Assert.Equal(new[] { "a=x", "2", "b=7[m]" }, t);
            // b[5] is the y of 2 and b[1] that of a=x; a smaller y is higher on screen.
            Assert.True(b[5] < b[1]);  // the power is raised
            Assert.True(b[8 + 1] >= b[1] + b[3]);  // the second row is under the first
            // The total height ends exactly at the bottom of the last row, b[9] + b[11].
            Assert.Equal(b[8 + 1] + b[8 + 3], b[13]);
        }

        [Fact]
        public void Tex2Label_SplitsLongRunsAndGivesNothingForEmptyInput()
        {
            string[] t;
            int[][] lines;
            Layout(new string('あ', 250), FakeSize, out t, out lines);
            // 250 characters come back as pieces of 100, 100 and 50, no longer than the
            // 100-character buffer given to GetLabelText.
            Assert.Equal(new[] { 100, 100, 50 }, Array.ConvertAll(t, s => s.Length));
            int[] b = Layout("", FakeSize, out t, out lines);
            Assert.Empty(t);
            // Empty input gives no pieces, so the array holds only the two totals, both zero.
            Assert.Equal(new[] { 0, 0 }, b);
        }
    }
}
