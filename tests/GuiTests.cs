/*
 * Runs xUnit tests that drive the calculator's main window and its graph dialog much as a user
 * would. Each test body runs inside Child.Run and opens the window with Gui.Start. It then types
 * into the input box, presses buttons, or calls protected handlers through reflection, and asserts
 * on control text, layout, the values Gui.Ini reads back, and files written to disk. Private
 * members are reached by name through Get, so renaming a field in the window makes these tests
 * fail at run time rather than at compile time. Before asserting, tests wait through Gui.Pump for
 * the window's or dialog's timers to stop.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Xunit;

namespace CalcLetter.Tests
{
    /// <summary>
    /// The jobs, each through the main window as the program starts it (Child.cs). Gated jobs are
    /// reached by calling the code behind the licence check.
    /// </summary>
    public class GuiTests
    {
        /// <summary>
        /// Forwards to Gui.Get with the member name as a string, so the name must match the field
        /// in the window or dialog exactly.
        /// </summary>
        static T Get<T>(object o, string name) => Gui.Get<T>(o, name);

        /// <summary>
        /// Labels and panels have no PerformClick, so this calls Control's protected OnClick (or
        /// OnDoubleClick, passed as handler) to raise the event. A misspelt handler name makes
        /// GetMethod return null, and the Invoke then throws.
        /// </summary>
        static void Click(Control control, string handler = "OnClick")
        {
            typeof(Control).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty });
        }

        /// <summary>
        /// Turns CRLF into LF, so "a\r\nb" from a text box compares equal to "a\nb" in an expected
        /// string.
        /// </summary>
        static string Unify(string text) => text.Replace("\r\n", "\n");

        [Fact]
        public void Start_ShowsKeyDialogFirstAndRunsAsTrial() => Child.Run(this, () =>
        {
            CalcLetterGUI gui = Gui.Start();

            // Gui.Dialogs keeps the dialogs in the order they opened; with no key stored, the key
            // dialog is the first of them.
            Assert.StartsWith("Dialog_Password", Gui.Dialogs[0]);
            Assert.Equal("Calc Letter  2.1.3 - 試用版", gui.Text);
            // An empty Key under KEY means no licence key was saved, which matches the trial title
            // asserted just above.
            Assert.Equal("", Gui.Ini("KEY", "Key"));
        });

        [Fact]
        public void Close_SavesWindowBoundsAndNextStartRestoresThem() => Child.Run(this, () =>
        {
            CalcLetterGUI gui = Gui.Start();
            // The new bounds must be set before Close, because the second Start reads them back
            // from the ini file.
            gui.SetBounds(40, 50, 950, 520);
            gui.Close();
            Assert.Equal("950", Gui.Ini("WINDOW", "WindowWidth"));

            Assert.Equal(new Rectangle(40, 50, 950, 520), Gui.Start().Bounds);
        });

        [Fact]
        public void Typing_IsTypesetOnTheCanvas() => Child.Run(this, () =>
        {
            CalcLetterGUI gui = Gui.Start();
            // "(x+1)/(x-1)" becomes a \frac, which is laid out as three labels plus one fraction
            // bar.
            Gui.Type(gui, "y=(x+1)/(x-1)");

            Assert.Equal(@"y=\frac{x+1}{x-1}", gui.tex_query_rmcomment);
            var query = Get<CalcLetterGUI.LABEL_LIST>(gui, "label_query");
            Assert.Equal(new[] { "y=", "x+1", "x-1" }, query.objLabel.Select(l => l.Text));
            Label bar = Assert.Single(query.objLine);
            Assert.Contains(bar, Get<Panel>(gui, "Panel_Canvas").Controls.Cast<Control>());
            // The numerator must end above the bar and the denominator must start below it, so the
            // fraction reads top to bottom.
            Assert.True(query.objLabel[1].Bottom <= bar.Top && bar.Bottom <= query.objLabel[2].Top);
        });

        [Fact]
        public void Keypad_TypesAtTheCaretAndBackDeletesBeforeIt() => Child.Run(this, () =>
        {
            CalcLetterGUI gui = Gui.Start();
            gui.Width = 1400;  // wide enough for every key to show
            Gui.Type(gui, "a=2");
            // The caret sits after "a=", so each key inserts before "2": Root gives "a=√2", Begin
            // gives "a=√(2", and the caret ends at 4.
            gui.TextBox_Input.SelectionStart = 2;

            Get<Button>(gui, "Button_Root").PerformClick();
            Get<Button>(gui, "Button_Begin").PerformClick();
            Assert.Equal("a=√(2", gui.TextBox_Input.Text);
            // Back removes the character left of the caret, the "(", which gives "a=√2" and moves
            // the caret back to 3.
            Get<Button>(gui, "Button_Back").PerformClick();
            Assert.Equal("a=√2", gui.TextBox_Input.Text);
            Assert.Equal(3, gui.TextBox_Input.SelectionStart);
            gui.TextBox_Input.SelectionStart = 4;
            // With the caret at the end (4), Pow and Num2 append "^2".
            Get<Button>(gui, "Button_Pow").PerformClick();
            Get<Button>(gui, "Button_Num2").PerformClick();
            Assert.Equal("a=√2^2", gui.TextBox_Input.Text);
        });

        [Fact]
        public void Calc_DrawsTheAnswerUnderTheSeparatorAndLogsIt() => Child.Run(this, () =>
        {
            // Any old log is removed, and the Log path is written to setting.ini before Start, so
            // the log holds only this run's answer.
            File.Delete("log.txt");
            CalcLetterGUI.WritePrivateProfileString("SETTING", "Log", "log.txt", ".\\setting.ini");
            CalcLetterGUI gui = Gui.Start();
            Gui.Type(gui, "a=3\nb=a×2+1[m]\nc=b^2+1/4\ny=k×2");

            // The plain assignment a=3 is left out of the answer. b=3×2+1=7 keeps its [m] unit,
            // c=7^2+1/4=49.25, and y=k×2 stays unsolved with a note because k is never assigned.
            string answer = Gui.Calc(gui);
            Assert.Equal("b=7[m]\nc=49.25\ny=k×2　※ k の値が未定です", answer);
            var query = Get<CalcLetterGUI.LABEL_LIST>(gui, "label_query");
            var separator = Get<CalcLetterGUI.LABEL_LIST>(gui, "label_separator");
            var labels = Get<CalcLetterGUI.LABEL_LIST>(gui, "label_answer");
            Assert.Equal("b=7[m]", labels.objLabel[0].Text);
            // There is one separator line, and it must lie between the bottom of the lowest query
            // label and the top of the first answer label.
            Assert.Equal(1, separator.line_num);
            Assert.True(query.objLabel.Max(l => l.Bottom) <= separator.objLine[0].Top && separator.objLine[0].Bottom <= labels.objLabel[0].Top);
            // The log receives the answer text followed by a newline.
            Assert.Equal(answer + "\n", File.ReadAllText("log.txt"));

            // Auto recalculates on each change.
            Get<CheckBox>(gui, "CheckBox_DirectCalc").Checked = true;
            // With auto calculation on, no Calc is needed: b=4×2+1=9 has to appear by itself.
            Gui.Type(gui, "a=4\nb=a×2+1[m]");
            Gui.Pump(() => Get<string>(gui, "tex_answer") == "b=9[m]");
            File.Delete("log.txt");
        });

        [Fact]
        public void Calc_ShowsBusyWhileRunningAndAChangeOfInputStopsIt() => Child.Run(this, () =>
        {
            CalcLetterGUI gui = Gui.Start();
            // A sum to three billion runs long enough to still be busy when the next input
            // arrives.
            Gui.Type(gui, "s=Σ_(i=1)^3000000000(i)");
            Get<Button>(gui, "Button_Calculate").PerformClick();
            // Label_Limit shows the busy text while the calculation is running.
            Gui.Pump(() => Get<Label>(gui, "Label_Limit").Text == "計算中 …");

            var sw = Stopwatch.StartNew();
            // Typing new input has to return within five seconds, so the long sum must be stopped
            // rather than waited out.
            Gui.Type(gui, "1+1=");
            Assert.True(sw.ElapsedMilliseconds < 5000);
            Assert.Equal("1+1=2", Gui.Calc(gui));
            // Once the new result is in, the busy text is cleared.
            Assert.Equal("", Get<Label>(gui, "Label_Limit").Text);
        });

        [Fact]
        public void TrialGates_ShowTheirMessagesAndGoNoFurther() => Child.Run(this, () =>
        {
            CalcLetterGUI gui = Gui.Start();
            // This drops the key dialog from startup, so the indexes below count only the gate
            // messages.
            Gui.Dialogs.Clear();

            Gui.Type(gui, "u=∫_0^1(x^2)dx");
            // An integral or a derivative in the trial gives no answer, only a message.
            Assert.Equal("", Gui.Calc(gui));
            Gui.Type(gui, "v=∂(x^2)/∂x");
            Assert.Equal("", Gui.Calc(gui));
            Get<Button>(gui, "Button_Config").PerformClick();
            Assert.False(gui.conf_dlg.Visible);
            Get<ToolStripMenuItem>(gui, "Input_Font").PerformClick();
            Get<ToolStripMenuItem>(gui, "Canvas_Font").PerformClick();
            Get<Button>(gui, "Button_Info").PerformClick();

            // The six messages arrive in the order of the actions above: two for the calculations,
            // one for Config, two for the font menus and one for Info, which shows the version.
            Assert.Equal(6, Gui.Dialogs.Count);
            Assert.Contains("積分（∫）と微分（∂）の計算は正式版", Gui.Dialogs[0]);
            Assert.Contains("積分（∫）と微分（∂）の計算は正式版", Gui.Dialogs[1]);
            Assert.Contains("動作設定は正式版", Gui.Dialogs[2]);
            Assert.Contains("フォントの変更は正式版", Gui.Dialogs[3]);
            Assert.Contains("フォントの変更は正式版", Gui.Dialogs[4]);
            Assert.Contains("2.1.3 試用版", Gui.Dialogs[5]);
        });

        [Fact]
        public void Examples_BrowseThemesTitlesAndSubThemesAndAreRemembered() => Child.Run(this, () =>
        {
            CalcLetterGUI gui = Gui.Start();
            var theme = Get<ComboBox>(gui, "ComboBox_Theme");
            var title = Get<ComboBox>(gui, "ComboBox_Title");

            // There are two themes, and the tutorial theme with its three titles is chosen at
            // start.
            Assert.Equal(new object[] { "チュートリアル", "応用" }, theme.Items.Cast<object>());
            Assert.Equal("チュートリアル", theme.Text);
            Assert.Equal(new object[] { "01 四則演算", "02 変数と単位", "03 関数" }, title.Items.Cast<object>());
            Assert.Equal(0, title.SelectedIndex);
            // Next moves to the second title and loads its text from sample/<theme>/<title>.txt.
            Get<Button>(gui, "Button_TitleNext").PerformClick();
            Assert.Equal(1, title.SelectedIndex);
            string file = Path.Combine("sample", "チュートリアル", title.Text + ".txt");
            // The sample files are UTF-16 LE (Encoding.Unicode), and line endings are unified
            // before the comparison.
            Assert.Equal(Unify(Encoding.Unicode.GetString(File.ReadAllBytes(file))), Unify(gui.TextBox_Input.Text));
            // The chosen title is saved under SETTING/Title, which the restart below depends on.
            Assert.Equal(title.Text, Gui.Ini("SETTING", "Title"));

            // A theme holding folders lists them as sub-themes; choosing one goes into it.
            theme.SelectedIndex = theme.Items.IndexOf("応用");
            // 応用 holds only the folder グラフ, so that folder is listed as its single title, and the
            // input box shows a notice naming the theme.
            Assert.Equal(new object[] { "グラフ" }, title.Items.Cast<object>());
            Assert.StartsWith("※ テーマは「応用」です。", gui.TextBox_Input.Text);
            // Picking the sub-theme makes it the current theme, and its two files become the
            // titles.
            title.SelectedIndex = 0;
            Assert.Equal("グラフ", theme.Text);
            Assert.Equal(2, title.Items.Count);
            file = Path.Combine("sample", "応用", "グラフ", title.Text + ".txt");
            Assert.Equal(Unify(Encoding.Unicode.GetString(File.ReadAllBytes(file))), Unify(gui.TextBox_Input.Text));
            // The title chosen after Next is the one the restart must bring back.
            Get<Button>(gui, "Button_TitleNext").PerformClick();
            string chosen = title.Text;
            gui.Close();

            gui = Gui.Start();
            theme = Get<ComboBox>(gui, "ComboBox_Theme");
            title = Get<ComboBox>(gui, "ComboBox_Title");
            Assert.Equal("グラフ", theme.Text);
            Assert.Equal(chosen, title.Text);
            // Inside a sub-theme the up button is visible; pressing it returns to the parent theme
            // and hides the button again.
            Button up = Get<Button>(gui, "Button_ThemeUp");
            Assert.True(up.Visible);
            up.PerformClick();
            Assert.Equal("応用", theme.Text);
            Assert.False(up.Visible);
        });

        [Fact]
        public void FreeEdit_ShowsTheSavedTextSavesAndReturnsToTheExample() => Child.Run(this, () =>
        {
            string save = Path.Combine("sample", "save.txt");
            // save.txt is written as UTF-16 before Start, and free edit shows it when turned on.
            File.WriteAllBytes(save, Encoding.Unicode.GetBytes("x=5"));
            CalcLetterGUI gui = Gui.Start();
            string example = gui.TextBox_Input.Text;
            var edit = Get<CheckBox>(gui, "CheckBox_Edit");
            var auto = Get<CheckBox>(gui, "CheckBox_DirectCalc");

            // Turning free edit on loads the saved text and also switches auto calculation on.
            edit.Checked = true;
            Assert.Equal("x=5", gui.TextBox_Input.Text);
            Assert.True(auto.Checked);
            Gui.Type(gui, "a=1+1");
            Get<Button>(gui, "Button_Save").PerformClick();
            Assert.Equal("a=1+1", Encoding.Unicode.GetString(File.ReadAllBytes(save)));
            // A text that can't be written says so in a message box.
            File.Delete(save);
            Directory.CreateDirectory(save);
            Gui.Dialogs.Clear();
            Get<Button>(gui, "Button_Save").PerformClick();
            Directory.Delete(save);
            Assert.StartsWith("MessageBoxForm", Assert.Single(Gui.Dialogs));

            // Leaving free edit brings back the example text and switches auto calculation off.
            edit.Checked = false;
            Assert.Equal(example, gui.TextBox_Input.Text);
            Assert.False(auto.Checked);
            File.Delete(save);
        });

        [Fact]
        public void Config_BadEntryBlocksGoodOnesAreSavedAndRecalculate() => Child.Run(this, () =>
        {
            CalcLetterGUI gui = Gui.Start();
            Dialog_Config conf = gui.conf_dlg;
            Gui.Type(gui, "a=1\nx=a/3\ny=e");
            conf.Show();  // what the Config button opens behind its licence check

            // Zero effective digits is invalid, so the box turns pink.
            conf.TextBox_EffectiveDigit.Text = "0";
            Assert.Equal(Color.Pink, conf.TextBox_EffectiveDigit.BackColor);
            // While one entry is invalid, even a valid entry elsewhere is not written to the ini
            // file.
            conf.TextBox_MaxFixedpoint.Text = "5";
            Assert.Equal("", Gui.Ini("CONFIG", "MaxFixedpoint"));

            // Once the bad entry is fixed, both values are saved together.
            conf.TextBox_EffectiveDigit.Text = "3";
            Assert.Equal("3", Gui.Ini("CONFIG", "EffectiveDigit"));
            Assert.Equal("5", Gui.Ini("CONFIG", "MaxFixedpoint"));
            // The settings trigger a recalculation. With 3 digits, 1/3 gives 0.333 and e gives
            // 2.718, while a=1 is left out.
            Gui.Pump(() => !Get<Timer>(gui, "Timer_Calc").Enabled);
            Assert.Equal("x=0.333\ny=2.718", Get<string>(gui, "tex_answer"));

            // After these two changes, a=1 appears in the answer and e is treated as unassigned,
            // with the note.
            conf.CheckBox_Napier.Checked = false;
            conf.CheckBox_NoErase.Checked = true;
            Gui.Pump(() => !Get<Timer>(gui, "Timer_Calc").Enabled);
            Assert.Equal("a=1\nx=0.333\ny=e　※ e の値が未定です", Get<string>(gui, "tex_answer"));

            // Each integral method and the step count reach the calculation.
            conf.TextBox_Resolution.Text = "10";
            // With 10 steps, the exact value 1/3 comes out as 0.3325 and 0.335, which match the
            // midpoint rule (error −1/1200) and the trapezoid rule (error +1/600). 0.3333 matches
            // Simpson's rule, which is exact for x^2 at 4 digits.
            var expected = new[] { "u=0.3325", "u=0.335", "u=0.3333" };
            var methods = new[] { conf.RadioButton1, conf.RadioButton2, conf.RadioButton3 };
            for (int m = 0; m < 3; m++)
            {
                methods[m].Checked = true;
                // Checking a radio button sets integral_method to that button's index, 0 to 2.
                Assert.Equal(m, Get<int>(gui, "integral_method"));
                Assert.Equal(expected[m], gui.Calculate_Sync(@"u=\int_{0}^{1}{x^{2}}{dx}", 4, 4, 3, false, true));
            }
            conf.Close();
        });

        [Fact]
        public void Fonts_ApplyIsSavedAndRestoredAtTheNextStart() => Child.Run(this, () =>
        {
            CalcLetterGUI gui = Gui.Start();
            Gui.Type(gui, "a=1");
            // What the font menus' dialogs do behind the licence check, on Apply or OK.
            Get<FontDialog>(gui, "font_canvas").Font = new Font(FontFamily.GenericSerif, 20);
            // The apply handlers are called with a null sender and null args, just after the
            // dialog fonts are set.
            Gui.Call(gui, "Panel_Canvas_ApplyFont", null, null);
            Get<FontDialog>(gui, "font_text").Font = new Font(FontFamily.GenericMonospace, 12);
            Gui.Call(gui, "TextBox_Input_ApplyFont", null, null);
            // The wait for Timer_InputUpdate to stop lets the canvas relayout finish before its
            // label fonts are checked.
            Gui.Pump(() => !Get<Timer>(gui, "Timer_InputUpdate").Enabled);

            Assert.Equal(20f, Get<CalcLetterGUI.LABEL_LIST>(gui, "label_query").objLabel[0].Font.Size);
            Assert.Equal(12f, gui.TextBox_Input.Font.Size);
            // The canvas font size goes to FONT/ViewFontSize, which the next Start reads back.
            Assert.Equal("20", Gui.Ini("FONT", "ViewFontSize"));
            gui.Close();

            gui = Gui.Start();
            // After the restart, the canvas font and the input font, both size and family, are
            // restored from the ini file.
            Assert.Equal(20f, Get<Font>(gui, "FONT_NORMAL").Size);
            Assert.Equal(12f, gui.TextBox_Input.Font.Size);
            Assert.Equal(FontFamily.GenericMonospace.Name, gui.TextBox_Input.Font.Name);
        });

        [Fact]
        public void Canvas_ClickCopiesALabelDoubleClickTogglesFullCanvasMenusCopyAndPaste() => Child.Run(this, () =>
        {
            CalcLetterGUI gui = Gui.Start();
            // b=a+1 makes "b=2" the first answer label.
            Gui.Type(gui, "a=1\nb=a+1");
            Gui.Calc(gui);
            Label answer = Get<CalcLetterGUI.LABEL_LIST>(gui, "label_answer").objLabel[0];
            var copy_box = Get<TextBox>(gui, "TextBox_CopyBox");

            // A single click on an answer label puts its text into the copy box and shows the box;
            // the box's Copy item then places it on the clipboard.
            Click(answer);
            Assert.Equal("b=2", copy_box.Text);
            Assert.True(copy_box.Visible);
            Get<ToolStripMenuItem>(gui, "CopyBox_Copy").PerformClick();
            Assert.Equal("b=2", Clipboard.GetText());

            // A double click on a label enters full canvas mode. The input is disabled and the
            // canvas moves left to where the input box starts.
            Click(answer, "OnDoubleClick");
            Assert.True(Get<bool>(gui, "full_canvas_mode"));
            Assert.False(gui.TextBox_Input.Enabled);
            Assert.Equal(gui.TextBox_Input.Left, Get<Panel>(gui, "Panel_Canvas").Left);
            // A double click on the canvas panel itself leaves the mode again.
            Click(Get<Panel>(gui, "Panel_Canvas"), "OnDoubleClick");
            Assert.False(Get<bool>(gui, "full_canvas_mode"));
            Assert.True(gui.TextBox_Input.Enabled);

            // The first three characters "a=1" are copied, then pasted at the end of the text.
            gui.TextBox_Input.Select(0, 3);
            Get<ToolStripMenuItem>(gui, "Input_Copy").PerformClick();
            Assert.Equal("a=1", Clipboard.GetText());
            gui.TextBox_Input.Select(gui.TextBox_Input.TextLength, 0);
            Get<ToolStripMenuItem>(gui, "Input_Paste").PerformClick();
            Assert.Equal("a=1\nb=a+1a=1", Unify(gui.TextBox_Input.Text));
        });

        [Fact]
        public void View_WritesTheBrowserPage() => Child.Run(this, () =>
        {
            // BROWSER is set before Start; the test checks only the page written to
            // tmp/browser.html, not any browser.
            Environment.SetEnvironmentVariable("BROWSER", "true");
            CalcLetterGUI gui = Gui.Start();
            Gui.Type(gui, "※ 例\na=1\ny=(a+1)/2 ※ 半分");
            Gui.Calc(gui);
            // The old page is removed, so the file read below can only come from this click.
            File.Delete(Path.Combine("tmp", "browser.html"));

            Get<Button>(gui, "Button_Browser").PerformClick();

            string page = File.ReadAllText(Path.Combine("tmp", "browser.html"));
            Assert.StartsWith("<!DOCTYPE html>", page);
            Assert.Contains("inlineMath", page);
            // A line starting with ※ becomes plain text ending in <br>. Each formula goes into a
            // <P> with $\displaystyle…$, and a trailing ※ comment follows its formula.
            Assert.Contains(" 例<br>\r\n<P>&emsp;$\\displaystyle a=1$&emsp;&emsp;</P>\r\n<P>&emsp;$\\displaystyle y=\\frac{a+1}{2} $&emsp;&emsp; 半分</P>", page);
            // The answer section follows under an Ans. heading.
            Assert.Contains("<P><B>Ans.</B></P><P>&emsp;$\\displaystyle y=1$</P>", page);
            Assert.EndsWith("</body>\r\n</html>\r\n", page);
        });

        /// <summary>
        /// Opens the graph dialog and waits until it is visible and its first calculation timer has
        /// stopped, so its lists are filled.
        /// </summary>
        static Dialog_Graph OpenGraph(CalcLetterGUI gui)
        {
            Get<Button>(gui, "Button_Graph").PerformClick();
            Dialog_Graph graph = Get<Dialog_Graph>(gui, "graph_dlg");
            Gui.Pump(() => graph.Visible && !Get<Timer>(graph, "Timer_Init_Calc").Enabled);
            return graph;
        }

        /// <summary>
        /// Division is the number of steps, so from 0 to 4 with division 4 gives five points, one
        /// unit apart.
        /// </summary>
        static void CreateGraph(Dialog_Graph graph, string from, string to, string division)
        {
            Get<TextBox>(graph, "TextBox_StartValue").Text = from;
            Get<TextBox>(graph, "TextBox_EndValue").Text = to;
            Get<TextBox>(graph, "TextBox_Division").Text = division;
            Get<Button>(graph, "Button_CreateGraph").PerformClick();
        }

        /// <summary>
        /// Flattens each point to its X and first Y value, so whole series compare as arrays.
        /// </summary>
        static double[][] Points(Series series) => series.Points.Select(p => new[] { p.XValue, p.YValues[0] }).ToArray();

        [Fact]
        public void Graph_SweepsAnInputAndPlotsTheOutputOverlappingThePrevious() => Child.Run(this, () =>
        {
            CalcLetterGUI gui = Gui.Start();
            Gui.Type(gui, "x=1\ny=x^2-2x+1");
            Dialog_Graph graph = OpenGraph(gui);

            // Inputs are listed by bare name, while outputs carry a trailing space ("y "); later
            // tests select outputs with that space.
            Assert.Equal(new object[] { "x" }, Get<ComboBox>(graph, "ComboBox_VariableNameInput").Items.Cast<object>());
            Assert.Equal(new object[] { "y " }, Get<ComboBox>(graph, "ComboBox_VariableNameY").Items.Cast<object>());
            // The repeat checkbox stays hidden because no line assigns a variable from itself.
            Assert.False(Get<CheckBox>(graph, "CheckBox_Simulation").Visible);
            CreateGraph(graph, "0", "4", "4");

            Chart chart = Get<Chart>(graph, "Chart_Graph");
            Assert.True(Get<Label>(graph, "Label_Blind").Visible);  // the trial's cover over the chart
            // y=x^2-2x+1 at x=0..4 gives 1, 0, 1, 4, 9.
            Assert.Equal(new[] { new[] { 0.0, 1 }, new[] { 1.0, 0 }, new[] { 2.0, 1 }, new[] { 3.0, 4 }, new[] { 4.0, 9 } }, Points(Assert.Single(chart.Series)));
            Assert.Equal("x", chart.ChartAreas["Area1"].AxisX.Title);

            // With Overlap on, the earlier series stays, and x=-2, -1, 0 add 9, 4, 1 as a second
            // series.
            Get<CheckBox>(graph, "CheckBox_Overlap").Checked = true;
            CreateGraph(graph, "-2", "0", "2");
            Assert.Equal(2, chart.Series.Count);
            Assert.Equal(new[] { new[] { -2.0, 9 }, new[] { -1.0, 4 }, new[] { 0.0, 1 } }, Points(chart.Series[1]));
            Assert.False(Get<Button>(graph, "Button_Excel").Visible);

            // A run with more curves than the earlier ones shows them all.
            Gui.Type(gui, "x=1\ny=x^2-2x+1\ny=x");
            Gui.Pump(() => !Get<Timer>(graph, "Timer_Init_Calc").Enabled);
            CreateGraph(graph, "0", "1", "1");
            Assert.Equal(4, chart.Series.Count);
            graph.Close();
        });

        [Fact]
        public void Graph_StopEndsARunningSweep() => Child.Run(this, () =>
        {
            CalcLetterGUI gui = Gui.Start();
            Gui.Type(gui, "x=1\ny=x^2");
            Dialog_Graph graph = OpenGraph(gui);
            Button create = Get<Button>(graph, "Button_CreateGraph");
            // The button reads 中断 while the sweep runs; a click on it then stops the sweep.
            var stop = new Timer { Interval = 300 };
            stop.Tick += (s, e) => { stop.Stop(); create.PerformClick(); };
            stop.Start();
            CreateGraph(graph, "0", "1", "1000000");

            Assert.Equal("処理をキャンセルしました。", Get<Label>(graph, "Label_Msg").Text);
            // After cancelling, the button goes back to its create caption.
            Assert.Equal("グラフ作成", create.Text);
            graph.Close();
        });

        [Fact]
        public void Graph_ParametricModeTakesXFromAnOutput() => Child.Run(this, () =>
        {
            CalcLetterGUI gui = Gui.Start();
            Gui.Type(gui, "t=1\nx=2t\ny=t^2");
            Dialog_Graph graph = OpenGraph(gui);
            // Mode switches to taking X from an output: t=0, 1, 2 gives x=2t as 0, 2, 4 and y=t^2
            // as 0, 1, 4.
            Get<Button>(graph, "Button_Mode").PerformClick();
            Get<ComboBox>(graph, "ComboBox_VariableNameX").SelectedItem = "x ";
            Get<ComboBox>(graph, "ComboBox_VariableNameY").SelectedItem = "y ";
            CreateGraph(graph, "0", "2", "2");

            Chart chart = Get<Chart>(graph, "Chart_Graph");
            Assert.Equal(new[] { new[] { 0.0, 0 }, new[] { 2.0, 1 }, new[] { 4.0, 4 } }, Points(Assert.Single(chart.Series)));

            // An X that is never computable gives no point, and says so.
            Gui.Type(gui, "t=1\nx=1/(t-t)\ny=t^2");
            Gui.Pump(() => !Get<Timer>(graph, "Timer_Init_Calc").Enabled);
            CreateGraph(graph, "0", "2", "2");
            Assert.Equal("計算できません。数式を見直してください。", Get<Label>(graph, "Label_Msg").Text);
            graph.Close();
        });

        [Fact]
        public void Graph_RepeatModeRunsSelfAssigningLines() => Child.Run(this, () =>
        {
            CalcLetterGUI gui = Gui.Start();
            // n=n+1 assigns n from itself, so the repeat checkbox is shown, and the label lists
            // only the starting line n=0.
            Gui.Type(gui, "n=0\nn=n+1\ns=n^2");
            Dialog_Graph graph = OpenGraph(gui);
            var repeat = Get<CheckBox>(graph, "CheckBox_Simulation");
            Assert.True(repeat.Visible);
            Assert.Equal("n=0\n", Get<Label>(graph, "Label_Input").Text);

            repeat.Checked = true;
            Get<ComboBox>(graph, "ComboBox_VariableNameY").SelectedItem = "s ";
            // With division 3, the repeat runs three times; n becomes 1, 2, 3, so s=n^2 is 1, 4, 9
            // against the run count.
            CreateGraph(graph, "0", "0", "3");

            Chart chart = Get<Chart>(graph, "Chart_Graph");
            Assert.Equal(new[] { new[] { 1.0, 1 }, new[] { 2.0, 4 }, new[] { 3.0, 9 } }, Points(Assert.Single(chart.Series)));
            Assert.Equal("実行回数", chart.ChartAreas["Area1"].AxisX.Title);

            // A fraction whose numerator is still open reads as far as it goes.
            Assert.Equal("n=1", ParseTex.TexToText("n=\\frac{1"));
            graph.Close();
        });
    }
}
