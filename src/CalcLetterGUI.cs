/*
 * Runs the main calculator window. Typed formula text is turned into LaTeX by the native text2tex
 * routines, laid out as Label controls on a scrolling canvas by the tex2label routines, and
 * evaluated on a worker task by the texcalc routines. Each edit enables Timer_InputUpdate, whose
 * tick redraws the query and, in Auto mode, starts a calculation; Timer_Calc then polls that task
 * and draws the answer under a separator line. A shared Mutex keeps texcalc calls from the UI
 * thread and from tasks one at a time, and loops that call DLL_texcalc_Cancel wait out any running
 * task before a new one starts. Window bounds, fonts, configuration, the example folder and the
 * mode persist in setting.ini, and examples are UTF-16 text files under theme folders.
 */
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace CalcLetter
{
    public partial class CalcLetterGUI : Form
    {
        /// <summary>
        /// Size used when setting.ini holds no stored window size; a stored value of zero or less
        /// counts as missing.
        /// </summary>
        private const int FORM_WIDTH_INI = 900;
        private const int FORM_HEIGHT_INI = 500;
        /// <summary>
        /// Minimum window size at the design scale; CalcLetterGUI_InitFormSize multiplies it by
        /// Width / W_FORM.
        /// </summary>
        private const int FORM_WIDTH_MIN = 600;
        private const int FORM_HEIGHT_MIN = 350;
        /// <summary>
        /// Reference width for that scale: at a form width of 605 the ratio is 1 and the minimum
        /// stays 600 by 350.
        /// </summary>
        private const int W_FORM = 605;
        private const int H_FORM = 400;
        private const int W_COMBO = 405;
        /// <summary>
        /// Longest label text, in UTF-16 code units, requested from DLL_tex2label_GetLabelText; 100
        /// units exactly fill the 200-byte buffer in ShowTexLabel. The same value is also the
        /// Timer_Calc interval in milliseconds.
        /// </summary>
        private const int MAX_LABEL_LEN = 100;
        /// <summary>
        /// Gap in pixels between the query and the separator line. It is also the step size of
        /// Panel_Canvas_ScrollAnimation, the canvas scroll margin and the gap between the ThemeNext
        /// and Graph buttons.
        /// </summary>
        private const int SEPARATORMARGIN = 20;

        /// <summary>
        /// Shown in the window title; the native DLL name in the imports carries the same number.
        /// </summary>
        public const string VERSION = "2.1.3";
        /// <summary>
        /// These are relative paths; CalcLetterGUI_Load sets the current directory to the
        /// executable's folder, so they resolve there.
        /// </summary>
        private const string INIFILE = ".\\setting.ini";
        /// <summary>
        /// Page written by Button_Browser_Click inside the tmp folder that CalcLetterGUI_Load
        /// creates.
        /// </summary>
        private const string HTMLFILE = "tmp\\browser.html";
        /// <summary>
        /// Root of the example folders. When theme_path equals this string, the Up button is hidden
        /// and does nothing. The folder also holds save.txt for FreeEdit text.
        /// </summary>
        private const string SAMPLE_DIR = ".\\sample";
        private const int MAX_LIMITCNT = 300;
        /// <summary>
        /// Capacity of the shared sb buffer, matching the size 1024 passed to each
        /// GetPrivateProfileString call.
        /// </summary>
        private const int SBLEN = 1024;

        /// <summary>
        /// Canvas fonts, chosen by the summed superscript and subscript depth of a label: depth 0
        /// uses FONT_NORMAL, depths 1 and 2 use SMALL1 and SMALL2, and anything deeper uses SMALL3.
        /// The small sizes are size/2+1, size/3+1 and size/4+1, so a 14 pt base gives 8, about 5.7
        /// and 4.5 pt. FONT_SQRT supplies only the face name for √.
        /// </summary>
        private Font FONT_NORMAL = null;
        private Font FONT_SMALL1 = null;
        private Font FONT_SMALL2 = null;
        private Font FONT_SMALL3 = null;
        private Font FONT_SQRT = null;

        /// <summary>
        /// One calculation task and one graph-initialisation task are tracked. Each start path
        /// first calls DLL_texcalc_Cancel in a loop until the relevant task reports completion.
        /// </summary>
        private Task<string> task_calc = null;
        private Task<string> task_graph_init = null;

        /// <summary>
        /// Reusable Label sets for the query, the separator line and the answer. ShowTexLabel keeps
        /// and repositions existing controls and creates or removes only the difference.
        /// </summary>
        private LABEL_LIST label_query;
        private LABEL_LIST label_separator;
        private LABEL_LIST label_answer;

        /// <summary>
        /// tex_query is the LaTeX made from the input box. tex_query_rmcomment is that text with ※
        /// comments stripped, and it is what gets calculated. tex_answer is the last result and is
        /// emptied when the example or mode changes.
        /// </summary>
        private string tex_answer = "";
        private string tex_query = "";
        public string tex_query_rmcomment = "";

        /// <summary>
        /// Integration method 0, 1 or 2, taken from the config dialog's radio buttons, and its
        /// resolution. The values here are also the fallbacks after a parse error.
        /// </summary>
        private int integral_method = 2;
        private int integral_resolution = 100;

        /// <summary>
        /// Screen Y of the cursor at the last drag step, used to turn mouse movement into
        /// scrolling.
        /// </summary>
        private int mouse_enterpos_y;
        /// <summary>
        /// When true, the canvas takes over the input box's area; a double click toggles it.
        /// </summary>
        private bool full_canvas_mode = false;

        /// <summary>
        /// Seconds spent in the last DLL_texcalc_Convert call, computed as Stopwatch ticks divided
        /// by Stopwatch.Frequency.
        /// </summary>
        public double calc_time = 0.0;
        /// <summary>
        /// Timer_Calc ticks counted since the calculation began; the placeholder appears on the
        /// tenth.
        /// </summary>
        private double calc_timer_count = 0.0;

        /// <summary>
        /// Dialogs created once in the constructor and reused; conf_dlg and graph_dlg receive this
        /// form so they can call back into it.
        /// </summary>
        public Dialog_Password pswd_dlg;
        public Dialog_Info info_dlg;
        public Dialog_Config conf_dlg;
        private Dialog_Graph graph_dlg;

        /// <summary>
        /// Timer_InputUpdate merges text edits into one redraw, and Timer_Calc polls task_calc.
        /// Both are Windows Forms timers, so their ticks run on the UI thread.
        /// </summary>
        private System.Windows.Forms.Timer Timer_InputUpdate;
        private System.Windows.Forms.Timer Timer_Calc;

        private Stopwatch stop_watch;
        /// <summary>
        /// Held for the whole of each Calculate call, so that the native texcalc state, which is
        /// filled and read one code unit at a time, is used by one thread at a time.
        /// </summary>
        private Mutex mutex;

        /// <summary>
        /// Key read from setting.ini or typed into the password dialog. Comparing it with
        /// pswd_dlg.PASSKEY enables or blocks calculus input, font changes and the config dialog.
        /// </summary>
        public string key_code;
        /// <summary>
        /// Shared buffer for every GetPrivateProfileString read. Each read overwrites it, so its
        /// text is copied out before the next read.
        /// </summary>
        private StringBuilder sb;

        /// <summary>
        /// Folder whose subfolders fill ComboBox_Theme, kept with backslash separators. It grows
        /// one level when a subtheme is chosen and shrinks by one with the Up button.
        /// </summary>
        private string theme_path;
        /// <summary>
        /// True when the selected theme folder has subfolders, in which case ComboBox_Title lists
        /// folders to descend into instead of .txt examples.
        /// </summary>
        private bool exist_subtheme;
        /// <summary>
        /// Stays false while CalcLetterGUI_Load restores the saved selection, so the Title value in
        /// setting.ini is not overwritten before it has been read.
        /// </summary>
        private bool save_title_enable;
        /// <summary>
        /// State saved across FreeEdit toggles: the Auto setting used in example mode and the
        /// FreeEdit text.
        /// </summary>
        private bool bup_direct_calc;
        private string bup_input;
        /// <summary>
        /// Set when the input is re-parsed and cleared when a result arrives. The browser export
        /// adds the answer only while this is false, so an answer for older text is left out.
        /// </summary>
        private bool query_changed;
        /// <summary>
        /// Log file path taken from setting.ini; an empty string disables logging of answers.
        /// </summary>
        private string log_path;

        /// <summary>
        /// One laid-out label or rule line. Positions are in canvas content coordinates, offset by
        /// the x and y given to ShowTexLabel, before the scroll offset is applied.
        /// </summary>
        public struct LABEL_DATA
        {
            public string text;
            public int posx;
            public int posy;
            public int width;
            public int height;
            public int superscript_level;
            public int subscript_level;
        }

        /// <summary>
        /// A drawn formula. label_num and line_num count the entries in use, the LABEL_DATA arrays
        /// run parallel to the Label arrays, and the totals are the layout size reported by
        /// DLL_tex2label_ConstructLabel.
        /// </summary>
        public struct LABEL_LIST
        {
            public int label_num;
            public int line_num;
            public LABEL_DATA[] label_info;
            public LABEL_DATA[] line_info;
            public Label[] objLabel;
            public Label[] objLine;
            public int total_width;
            public int total_height;
        }

        /// <summary>
        /// texcalc evaluates LaTeX. Call Init, feed the formula one UTF-16 code unit per SetCode
        /// call, and run Convert. Then read GetResultCodeSize and call GetResultCode that many
        /// times, one code unit per call. Cancel is called from another thread to stop a running
        /// Convert.
        /// </summary>
        [DllImport("calcletter_2.1.3.dll")]
        public static extern void DLL_texcalc_Init();
        [DllImport("calcletter_2.1.3.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool DLL_texcalc_SetCode(System.UInt16 c);
        [DllImport("calcletter_2.1.3.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool DLL_texcalc_Convert(int digit, int max, int min, bool e, bool output_all, int method, int resolution, bool note);
        [DllImport("calcletter_2.1.3.dll")]
        public static extern int DLL_texcalc_GetResultCodeSize();
        [DllImport("calcletter_2.1.3.dll")]
        public static extern System.UInt16 DLL_texcalc_GetResultCode();
        [DllImport("calcletter_2.1.3.dll")]
        public static extern System.UInt16 DLL_texcalc_Cancel();

        /// <summary>
        /// tex2label lays a formula out as labels. The call order is: Init, SetCode per character,
        /// InitLabel, read the label count and texts, return each measured size with SetLabelSize,
        /// ConstructLabel, then read positions and lines. Label indexes run from 0 to GetLabelNum()
        /// - 1.
        /// </summary>
        [DllImport("calcletter_2.1.3.dll")]
        public static extern void DLL_tex2label_Init();
        [DllImport("calcletter_2.1.3.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool DLL_tex2label_SetCode(System.UInt16 c);
        [DllImport("calcletter_2.1.3.dll")]
        public static extern bool DLL_tex2label_InitLabel();
        [DllImport("calcletter_2.1.3.dll")]
        public static extern int DLL_tex2label_GetLabelNum();
        [DllImport("calcletter_2.1.3.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int DLL_tex2label_GetLabelText(System.UInt32 index, System.IntPtr text, int size, ref int sup_lv, ref int sub_lv);
        [DllImport("calcletter_2.1.3.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool DLL_tex2label_SetLabelSize(System.UInt32 index, int width, int height);
        [DllImport("calcletter_2.1.3.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool DLL_tex2label_ConstructLabel(ref int total_width, ref int total_height);
        [DllImport("calcletter_2.1.3.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool DLL_tex2label_GetLabelData(System.UInt32 index, ref int width, ref int height, ref int posx, ref int posy);
        [DllImport("calcletter_2.1.3.dll")]
        public static extern int DLL_tex2label_GetLabelLineNum();
        [DllImport("calcletter_2.1.3.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool DLL_tex2label_GetLabelLineData(System.UInt32 index, ref int posx, ref int posy, ref int width);

        /// <summary>
        /// text2tex converts the typed text to LaTeX, using the same feed, convert and read-back
        /// order as texcalc.
        /// </summary>
        [DllImport("calcletter_2.1.3.dll")]
        public static extern void DLL_text2tex_Init();
        [DllImport("calcletter_2.1.3.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void DLL_text2tex_SetCode(System.UInt16 c);
        [DllImport("calcletter_2.1.3.dll")]
        public static extern bool DLL_text2tex_Convert();
        [DllImport("calcletter_2.1.3.dll")]
        public static extern int DLL_text2tex_GetResultCodeSize();
        [DllImport("calcletter_2.1.3.dll")]
        public static extern System.UInt16 DLL_text2tex_GetResultCode();

        /// <summary>
        /// Win32 profile routines used for setting.ini, which stores keys under [section] headings.
        /// </summary>
        [DllImport("KERNEL32.DLL")]
        public static extern uint GetPrivateProfileString(
                      string lpAppName,
                      string lpKeyName,
                      string lpDefault,
                      StringBuilder lpReturnedString,
                      uint nSize,
                      string lpFileName);

        [DllImport("KERNEL32.DLL")]
        public static extern uint GetPrivateProfileInt(
                      string lpAppName,
                      string lpKeyName,
                      int nDefault,
                      string lpFileName);

        [DllImport("KERNEL32.DLL")]
        public static extern uint WritePrivateProfileString(
                      string lpAppName,
                      string lpKeyName,
                      string lpString,
                      string lpFileName);

        /// <summary>
        /// Restores the stored window bounds. The minimum size is scaled by the ratio of the
        /// current width to W_FORM before any stored width is applied. A missing key reads as 0
        /// through the default argument, which leaves the position unchanged and sets the default
        /// size.
        /// </summary>
        private void CalcLetterGUI_InitFormSize()
        {
            // サイズ、座標を設定
            double r = (double)this.Width / (double)W_FORM;

            // ウィンドウの最小サイズを指定する
            this.MinimumSize = new Size((int)(FORM_WIDTH_MIN * r), (int)(FORM_HEIGHT_MIN * r));

            int top = (int)GetPrivateProfileInt("WINDOW", "WindowTop", 0, INIFILE);
            int left = (int)GetPrivateProfileInt("WINDOW", "WindowLeft", 0, INIFILE);
            int width = (int)GetPrivateProfileInt("WINDOW", "WindowWidth", 0, INIFILE);
            int height = (int)GetPrivateProfileInt("WINDOW", "WindowHeight", 0, INIFILE);
            // Only positive values are used, so a window saved at a top or left of 0 or less opens
            // at its default place.
            if (top > 0) this.Top = top;
            if (left > 0) this.Left = left;
            if (width > 0) this.Width = width;
            else this.Width = FORM_WIDTH_INI;
            if (height > 0) this.Height = height;
            else this.Height = FORM_HEIGHT_INI;
        }

        /// <summary>
        /// Recomputes the layout by hand from the form size: buttons anchored to the right edge,
        /// keypad rows stacked upward from the Calculate button, and the input box and canvas
        /// sharing the width. Called by the Resize event and directly after each full-canvas
        /// toggle.
        /// </summary>
        private void CalcLetterGUI_Resize(System.Object sender, System.EventArgs e)
        {
            // Skipped while minimized, so the layout is not computed from the minimized size.
            if (WindowState == FormWindowState.Minimized)
            {
                return;
            }

            // Top-row buttons are chained leftward from 25 px inside the right edge, 2 px apart.
            Button_Info.Left = (this.Width - Button_Info.Width - 25);
            Button_Browser.Left = Button_Info.Left - Button_Browser.Width -2;
            Button_Config.Left = Button_Browser.Left - Button_Config.Width - 2;
            Button_Graph.Left = this.Width - Button_Graph.Width - 25;
            Button_ThemeNext.Left = Button_Graph.Left - Button_ThemeNext.Width - SEPARATORMARGIN;
            Button_TitleNext.Left = Button_ThemeNext.Left;
            // Both combo boxes stretch to 8 px left of the Next buttons.
            ComboBox_Theme.Width = (Button_ThemeNext.Left - ComboBox_Theme.Left - 8);
            ComboBox_Title.Width = ComboBox_Theme.Width;
            // The Up button ends at whichever comes first: the combo's right edge, or 10 px before
            // the Config button.
            if (Button_Config.Left - 10 > ComboBox_Theme.Left + ComboBox_Theme.Width)
            {
                Button_ThemeUp.Width = (ComboBox_Theme.Left + ComboBox_Theme.Width - Button_ThemeUp.Left);
            }
            else
            {
                Button_ThemeUp.Width = (Button_Config.Left - Button_ThemeUp.Left - 10);
            }

            // Keypad rows are stacked upward from the Calculate button, each row overlapping the
            // one below by 1 px.
            Button_Calculate.Top = this.Height - Button_Calculate.Height - 50;
            CheckBox_DirectCalc.Top = Button_Calculate.Top;
            Button_Degrees.Top = Button_Calculate.Top - Button_Degrees.Height - 5;
            Button_Del.Top = Button_Degrees.Top;
            Button_Begin.Top = Button_Degrees.Top;
            Button_End.Top = Button_Degrees.Top;
            Button_Num0.Top = Button_Degrees.Top;
            Button_Dot.Top = Button_Degrees.Top;
            Button_Equal.Top = Button_Degrees.Top;
            Button_Add.Top = Button_Degrees.Top;
            Button_Space.Top = Button_Degrees.Top;
            Button_Tan.Top = (Button_Degrees.Top - Button_Tan.Height + 1);
            Button_Pi.Top = Button_Tan.Top;
            Button_Frac.Top = Button_Tan.Top;
            Button_Integral.Top = Button_Tan.Top;
            Button_Num7.Top = Button_Tan.Top;
            Button_Num8.Top = Button_Tan.Top;
            Button_Num9.Top = Button_Tan.Top;
            Button_Sub.Top = Button_Tan.Top;
            Button_Cos.Top = (Button_Tan.Top - Button_Cos.Height + 1);
            Button_ln.Top = Button_Cos.Top;
            Button_Pow.Top = Button_Cos.Top;
            Button_Sigma.Top = Button_Cos.Top;
            Button_Num4.Top = Button_Cos.Top;
            Button_Num5.Top = Button_Cos.Top;
            Button_Num6.Top = Button_Cos.Top;
            Button_Mul.Top = Button_Cos.Top;
            Button_Comment.Top = Button_Cos.Top;
            Button_Sin.Top = (Button_Cos.Top - Button_Sin.Height + 1);
            Button_log.Top = Button_Sin.Top;
            Button_Root.Top = Button_Sin.Top;
            Button_Factorial.Top = Button_Sin.Top;
            Button_Num1.Top = Button_Sin.Top;
            Button_Num2.Top = Button_Sin.Top;
            Button_Num3.Top = Button_Sin.Top;
            Button_Div.Top = Button_Sin.Top;
            Button_Back.Top = Button_Sin.Top;

            // The input box takes 4/10 of the form width less a 40 px margin; a 900 px form gives
            // 344 px.
            TextBox_Input.Width = (this.Width - 40) * 4 / (3 + 7);
            TextBox_Input.Height = (Button_Back.Top - TextBox_Input.Top - 3);

            // In full-canvas mode the canvas starts at the input box's left edge and reaches down
            // to the Calculate button. Otherwise it sits to the right of the input box and leaves
            // room for the copy box underneath.
            if (full_canvas_mode == true)
            {
                Panel_Canvas.Left = (TextBox_Input.Left);
                Panel_Canvas.Width = (this.Width - Panel_Canvas.Left - 25);
                Panel_Canvas.Height = (Button_Calculate.Top - Panel_Canvas.Top - 3);
            }
            else
            {
                Panel_Canvas.Left = (TextBox_Input.Left + TextBox_Input.Width + 3);
                Panel_Canvas.Width = (this.Width - Panel_Canvas.Left - 25);
                Panel_Canvas.Height = (this.Height - Panel_Canvas.Top - TextBox_CopyBox.Height - 50);
            }
            // The copy box and the status label share the strip under the canvas.
            TextBox_CopyBox.Width = (Panel_Canvas.Width - 1);
            TextBox_CopyBox.Left = (Panel_Canvas.Left + 1);
            TextBox_CopyBox.Top = (Panel_Canvas.Top + Panel_Canvas.Height + 2);

            Label_Limit.Width = (Panel_Canvas.Width - 1);
            Label_Limit.Left = (Panel_Canvas.Left + 1);
            Label_Limit.Top = (Panel_Canvas.Top + Panel_Canvas.Height + 5);

            // Digit and operator keys are shown only if the canvas starts more than 3 px right of
            // the ÷ button. In full-canvas mode the canvas starts at the input box's left edge, so
            // these keys are hidden.
            if (Panel_Canvas.Left - 3 > Button_Div.Left + Button_Div.Width)
            {
                Button_Num1.Visible = true;
                Button_Num2.Visible = true;
                Button_Num3.Visible = true;
                Button_Num4.Visible = true;
                Button_Num5.Visible = true;
                Button_Num6.Visible = true;
                Button_Num7.Visible = true;
                Button_Num8.Visible = true;
                Button_Num9.Visible = true;
                Button_Num0.Visible = true;
                Button_Dot.Visible = true;
                Button_Equal.Visible = true;
                Button_Div.Visible = true;
                Button_Mul.Visible = true;
                Button_Sub.Visible = true;
                Button_Add.Visible = true;
            }
            else
            {
                Button_Num1.Visible = false;
                Button_Num2.Visible = false;
                Button_Num3.Visible = false;
                Button_Num4.Visible = false;
                Button_Num5.Visible = false;
                Button_Num6.Visible = false;
                Button_Num7.Visible = false;
                Button_Num8.Visible = false;
                Button_Num9.Visible = false;
                Button_Num0.Visible = false;
                Button_Dot.Visible = false;
                Button_Equal.Visible = false;
                Button_Div.Visible = false;
                Button_Mul.Visible = false;
                Button_Sub.Visible = false;
                Button_Add.Visible = false;
            }

            // The Back, ※ and space keys follow the same rule, measured against the Back button's
            // right edge.
            if (Panel_Canvas.Left - 3 > Button_Back.Left + Button_Back.Width)
            {
                Button_Back.Visible = true;
                Button_Comment.Visible = true;
                Button_Space.Visible = true;
            }
            else
            {
                Button_Back.Visible = false;
                Button_Comment.Visible = false;
                Button_Space.Visible = false;
            }
        }

        /// <summary>
        /// Each key inserts its symbol at the caret through TextBox_Input_Insert; the resulting
        /// TextChanged starts the redraw timer.
        /// </summary>
        private void Button_Sin_Click(System.Object sender, System.EventArgs e)
        {
            TextBox_Input_Insert("sin");
        }
        private void Button_Cos_Click(System.Object sender, System.EventArgs e)
        {
            TextBox_Input_Insert("cos");
        }
        private void Button_Tan_Click(System.Object sender, System.EventArgs e)
        {
            TextBox_Input_Insert("tan");
        }
        private void Button_Degrees_Click(System.Object sender, System.EventArgs e)
        {
            TextBox_Input_Insert("°");
        }
        private void Button_log_Click(System.Object sender, System.EventArgs e)
        {
            TextBox_Input_Insert("log");
        }
        private void Button_ln_Click(System.Object sender, System.EventArgs e)
        {
            TextBox_Input_Insert("ln");
        }
        private void Button_Pi_Click(System.Object sender, System.EventArgs e)
        {
            TextBox_Input_Insert("π");
        }
        private void Button_Del_Click(System.Object sender, System.EventArgs e)
        {
            // Named Del, but inserts the partial-derivative sign ∂, which Button_Calculate_Click
            // checks for.
            TextBox_Input_Insert("∂");
        }
        private void Button_Root_Click(System.Object sender, System.EventArgs e)
        {
            TextBox_Input_Insert("√");
        }
        private void Button_Pow_Click(System.Object sender, System.EventArgs e)
        {
            TextBox_Input_Insert("^");
        }
        private void Button_Sigma_Click(System.Object sender, System.EventArgs e)
        {
            TextBox_Input_Insert("Σ");
        }
        private void Button_Integral_Click(System.Object sender, System.EventArgs e)
        {
            TextBox_Input_Insert("∫");
        }
        private void Button_Frac_Click(System.Object sender, System.EventArgs e)
        {
            TextBox_Input_Insert("/");
        }
        private void Button_Factorial_Click(System.Object sender, System.EventArgs e)
        {
            TextBox_Input_Insert("!");
        }
        private void Button_Begin_Click(System.Object sender, System.EventArgs e)
        {
            TextBox_Input_Insert("(");
        }
        private void Button_End_Click(System.Object sender, System.EventArgs e)
        {
            TextBox_Input_Insert(")");
        }
        private void Button_Num1_Click(System.Object sender, System.EventArgs e)
        {
            TextBox_Input_Insert("1");
        }
        private void Button_Num2_Click(System.Object sender, System.EventArgs e)
        {
            TextBox_Input_Insert("2");
        }
        private void Button_Num3_Click(System.Object sender, System.EventArgs e)
        {
            TextBox_Input_Insert("3");
        }
        private void Button_Num4_Click(System.Object sender, System.EventArgs e)
        {
            TextBox_Input_Insert("4");
        }
        private void Button_Num5_Click(System.Object sender, System.EventArgs e)
        {
            TextBox_Input_Insert("5");
        }
        private void Button_Num6_Click(System.Object sender, System.EventArgs e)
        {
            TextBox_Input_Insert("6");
        }
        private void Button_Num7_Click(System.Object sender, System.EventArgs e)
        {
            TextBox_Input_Insert("7");
        }
        private void Button_Num8_Click(System.Object sender, System.EventArgs e)
        {
            TextBox_Input_Insert("8");
        }
        private void Button_Num9_Click(System.Object sender, System.EventArgs e)
        {
            TextBox_Input_Insert("9");
        }
        private void Button_Num0_Click(System.Object sender, System.EventArgs e)
        {
            TextBox_Input_Insert("0");
        }
        private void Button_Dot_Click(System.Object sender, System.EventArgs e)
        {
            TextBox_Input_Insert(".");
        }
        private void Button_Equal_Click(System.Object sender, System.EventArgs e)
        {
            TextBox_Input_Insert("=");
        }
        private void Button_Div_Click(System.Object sender, System.EventArgs e)
        {
            // ÷ and × are inserted as Unicode signs rather than / and *.
            TextBox_Input_Insert("÷");
        }
        private void Button_Mul_Click(System.Object sender, System.EventArgs e)
        {
            TextBox_Input_Insert("×");
        }
        private void Button_Sub_Click(System.Object sender, System.EventArgs e)
        {
            TextBox_Input_Insert("-");
        }
        private void Button_Add_Click(System.Object sender, System.EventArgs e)
        {
            TextBox_Input_Insert("+");
        }
        /// <summary>
        /// Deletes the one character before the caret. The selection is collapsed first, so a
        /// selected range is not removed as a whole; at position 0 nothing happens. Replacing Text
        /// moves the caret, so it is put back one place left: caret 5 in 'abcdef' gives 'abcdf'
        /// with the caret at 4.
        /// </summary>
        private void Button_Back_Click(System.Object sender, System.EventArgs e)
        {
            int i_selectstart = TextBox_Input.SelectionStart;

            TextBox_Input.SelectionLength = 0;
            if (i_selectstart == 0) return;

            TextBox_Input.Text = TextBox_Input.Text.Substring(0,TextBox_Input.SelectionStart-1)+
                TextBox_Input.Text.Substring(TextBox_Input.SelectionStart);

            TextBox_Input.SelectionStart = i_selectstart - 1;
            TextBox_Input.Select();
        }
        private void Button_Comment_Click(System.Object sender, System.EventArgs e)
        {
            TextBox_Input_Insert("※");
        }
        private void Button_Space_Click(System.Object sender, System.EventArgs e)
        {
            TextBox_Input_Insert(" ");
        }
        /// <summary>
        /// The symbol replaces the selection at the caret of the focused box, with IME switched
        /// off. Mono's SendKeys cannot type symbols such as √ or Σ, so the text is set directly.
        /// </summary>
        private void TextBox_Input_Insert(string code)
        {
            // Replacing SelectedText raises TextChanged, so the redraw timer starts without
            // further calls.
            TextBox_Input.Select();
            TextBox_Input.ImeMode = ImeMode.Off;   // IMEオフ

            TextBox_Input.SelectedText = code;
        }

        /// <summary>
        /// Focuses the input box, then types the text as keystrokes through the WScript.Shell COM
        /// object into the focused control, releasing the COM reference afterwards.
        /// </summary>
        private void TextBox_Input_Insert2(string code)
        {
            TextBox_Input.Select();
            TextBox_Input.ImeMode = ImeMode.Off;   // IMEオフ

            // ^記号が含まれている場合SendKeyへの直接入力が不可能なので別の方法を実行
            dynamic shell = Activator.CreateInstance(Type.GetTypeFromProgID("WScript.Shell"));
            shell.SendKeys(code);
            Marshal.ReleaseComObject(shell);
        }

        /// <summary>
        /// Turning Auto on disables the CALC button and calculates at once. After that, edits
        /// recalculate from Timer_InputUpdate_Tick.
        /// </summary>
        private void CheckBox_DirectCalc_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            if (CheckBox_DirectCalc.Checked == true)
            {
                Button_Calculate.Enabled = false;
                Button_Calculate_Click(null, null);
            }
            else
            {
                Button_Calculate.Enabled = true;
            }
        }

        /// <summary>
        /// Public hook so other windows can trigger a recalculation when Auto is on.
        /// </summary>
        public void UpdateDirectCalc()
        {
            if (CheckBox_DirectCalc.Checked == true)
            {
                Button_Calculate_Click(null, null);
            }
        }

        /// <summary>
        /// Reads the config dialog, applies the key check and starts the calculation task;
        /// Timer_Calc then waits for the result. The parameters are optional so the method can be
        /// called directly.
        /// </summary>
        private void Button_Calculate_Click(object sender = null, EventArgs e = null)
        {
            int digit = 0;
            int max = 0;
            int min = 0;

            try
            {
                // The fixed-point limits are stored one less than typed, and the lower limit is
                // capped at the digit count. For example, digits 10, max 12 and min 20 become max
                // 11 and min 10.
                digit = int.Parse(conf_dlg.TextBox_EffectiveDigit.Text);
                max = int.Parse(conf_dlg.TextBox_MaxFixedpoint.Text) - 1;
                min = int.Parse(conf_dlg.TextBox_MinFixedpoint.Text) - 1;
                if (min > digit) min = digit;
                if (conf_dlg.RadioButton1.Checked == true) integral_method = 0;
                else if (conf_dlg.RadioButton2.Checked == true) integral_method = 1;
                else integral_method = 2;
                integral_resolution = int.Parse(conf_dlg.TextBox_Resolution.Text);
            }
            catch
            {
                // An unparsable field resets all values to these defaults, including any that
                // parsed before it.
                digit = 15;
                max = 10;
                min = 8 - 1;
                integral_method = 2;
                integral_resolution = 100;
            }

            // Hides the copy box from a previous label click.
            TextBox_CopyBox.Text = "";
            TextBox_CopyBox.Visible = false;

            // Without the key, formulas containing \int or ∂ are refused with an info dialog and
            // the answer is cleared.
            if (key_code != pswd_dlg.PASSKEY)
            {
                if (tex_query_rmcomment.IndexOf(@"\int") >= 0 || tex_query_rmcomment.IndexOf("∂") >= 0)
                {
                    tex_answer = "";
                    info_dlg.SetInfoMode(Dialog_Info.INFO_MSG.CALCULUS);
                    info_dlg.ShowDialog();
                    return;
                }
            }

            // A null task means graph initialisation is still running; the request is dropped and
            // no timer starts.
            if (Calculate_Async(tex_query_rmcomment, digit, max, min, conf_dlg.CheckBox_NoErase.Checked, true) == null)
            {
                return;
            }

            // The counter is reset before the timer starts, so the placeholder appears after ten
            // ticks of this run.
            calc_timer_count = 0.0;
            Timer_Calc.Enabled = true;
        }

        /// <summary>
        /// Runs a calculation on the calling thread once any calculation or graph task has
        /// finished. The loop keeps asking the DLL to cancel until both tasks report completion.
        /// </summary>
        public string Calculate_Sync(string request, int digit, int max, int min, bool output_all, bool note)
        {
            while (task_calc != null && !task_calc.IsCompleted || task_graph_init != null && !task_graph_init.IsCompleted)
            {
                DLL_texcalc_Cancel();
            }

            return Calculate(request, digit, max, min, output_all, note);
        }

        /// <summary>
        /// Starts a calculation on the thread pool, replacing any calculation still running.
        /// Returns null without starting while graph initialisation is in progress.
        /// </summary>
        public Task<string> Calculate_Async(string request, int digit, int max, int min, bool output_all, bool note)
        {
            if (task_graph_init != null && !task_graph_init.IsCompleted)
            {
                return null;
            }

            while (task_calc != null && !task_calc.IsCompleted)
            {
                DLL_texcalc_Cancel();
            }

            task_calc = Task<string>.Factory.StartNew(() =>
            {
                return Calculate(request, digit, max, min, output_all, note);
            });

            return task_calc;
        }

        /// <summary>
        /// Like Calculate_Async, but for graph setup. It cancels and waits out both kinds of task,
        /// then records the new task in task_graph_init, so Calculate_Async refuses requests until
        /// that task ends.
        /// </summary>
        public Task<string> Calculate_Async_GraphInit(string request, int digit, int max, int min, bool output_all, bool note)
        {
            while (task_calc != null && !task_calc.IsCompleted || task_graph_init != null && !task_graph_init.IsCompleted)
            {
                DLL_texcalc_Cancel();
            }

            task_graph_init = Task<string>.Factory.StartNew(() =>
            {
                return Calculate(request, digit, max, min, output_all, note);
            });

            return task_graph_init;
        }

        /// <summary>
        /// Feeds the request to texcalc, converts it and reads the result back under the mutex.
        /// Each 16-bit code is split into its low byte, then its high byte, and the bytes are
        /// decoded as UTF-16 little-endian: code 0x03C0 becomes bytes C0 03 and the text π.
        /// </summary>
        private string Calculate(string request, int digit, int max, int min, bool output_all, bool note)
        {
            byte[] answer_code = new byte[0];

            // Every return path releases the mutex, since the next caller on another thread waits
            // on it.
            mutex.WaitOne();

            DLL_texcalc_Init();

            foreach (char c in request)
            {
                DLL_texcalc_SetCode(c);
            }

            stop_watch.Start();
            bool b_formula = DLL_texcalc_Convert(digit, max, min, conf_dlg.CheckBox_Napier.Checked, output_all , integral_method, integral_resolution, note);
            stop_watch.Stop();
            calc_time = (double)stop_watch.ElapsedTicks / (double)Stopwatch.Frequency;
            stop_watch.Reset();

            // When the conversion reports failure, the method returns whatever tex_answer holds at
            // that moment.
            if (b_formula == false)
            {
                mutex.ReleaseMutex();
                return tex_answer;
            }

            int ansCode_size = DLL_texcalc_GetResultCodeSize();
            Array.Resize<byte>(ref answer_code, ansCode_size * 2);
            for (int i = 0; i < ansCode_size; i++)
            {
                UInt16 c = DLL_texcalc_GetResultCode();
                answer_code[i * 2] = (byte)(c & 0xff);
                answer_code[i * 2 + 1] = (byte)(c >> 8);
            }

            mutex.ReleaseMutex();

            return System.Text.Encoding.GetEncoding("UNICODE").GetString(answer_code);
        }

        /// <summary>
        /// Polls the calculation every 100 ms. While it runs, a busy note is shown, and on exactly
        /// the tenth tick (about one second) the answer is replaced by a 'Calculating …'
        /// placeholder. When the task is done, the query is drawn in gray with the answer below it,
        /// or the query alone if the result is empty. The answer may then be appended to the log
        /// file.
        /// </summary>
        private void Timer_Calc_Tick(System.Object sender, System.EventArgs e)
        {
            if (!task_calc.IsCompleted)
            {
                Label_Limit.Text = "計算中 …";

                calc_timer_count++;
                if (calc_timer_count == 10.0)
                {
                    tex_answer = "";
                    ShowTexLabel(this.Panel_Canvas, "Calculating …", ref label_answer, 0, label_query.total_height + 40, SystemColors.ControlText, null, null, null, null);
                }

                return;
            }

            Timer_Calc.Enabled = false;

            // Result does not block here, because the task has already completed.
            tex_answer = task_calc.Result;
            query_changed = false;

            Label_Limit.Text = "";

            // 得られた計算結果のLaTeXコードを解析してキャンバスに計算結果を表示
            if (tex_answer.Length > 0)
            {
                // The answer starts 40 px below the query and the separator 20 px below it, so the
                // line sits midway. The canvas then scrolls until the separator reaches the top.
                ShowTexLabel(this.Panel_Canvas, tex_query, ref label_query, 0, 0, Color.Gray, Label_Click, Panel_Canvas_DoubleClick, Panel_Canvas_MouseDown, Panel_Canvas_MouseMove);
                ShowTexLabel(this.Panel_Canvas, tex_answer, ref label_answer, 0, label_query.total_height + 40, SystemColors.ControlText, Label_Click, Panel_Canvas_DoubleClick, Panel_Canvas_MouseDown, Panel_Canvas_MouseMove);
                Canvas_ShowSeparator(true, 0, label_query.total_height + SEPARATORMARGIN, Color.DarkGray);
                Panel_Canvas_ScrollAnimation(label_query.total_height + SEPARATORMARGIN);
            }
            else
            {
                ShowTexLabel(this.Panel_Canvas, tex_query, ref label_query, 0, 0, SystemColors.ControlText, Label_Click, Panel_Canvas_DoubleClick, Panel_Canvas_MouseDown, Panel_Canvas_MouseMove);
                ShowTexLabel(this.Panel_Canvas, "", ref label_answer, 0, 0, Color.Gray, Label_Click, Panel_Canvas_DoubleClick, Panel_Canvas_MouseDown, Panel_Canvas_MouseMove);
                Canvas_ShowSeparator(false, 0, label_query.total_height + SEPARATORMARGIN, Color.DarkGray);
            }

            this.TextBox_Input.Select();
            this.TextBox_Input.SelectionLength = 0;

            // ログファイルが指定されている場合
            if (this.log_path != "")
            {
                // The log opens in append mode with shared read and write access, and each answer
                // is written as UTF-16 followed by a newline. If the file cannot be opened, a
                // message box appears and nothing is logged.
                FileStream fs;
                try
                {
                    fs = new FileStream(this.log_path, FileMode.Append , FileAccess.Write , FileShare.ReadWrite);
                }
                catch
                {
                    MessageBox.Show("ログファイルが作成できません", "エラー");
                    return;
                }
                StreamWriter sw = new StreamWriter(fs, System.Text.Encoding.Unicode);
                sw.Write(this.tex_answer + "\n");
                sw.Close();
            }
        }

        /// <summary>
        /// Draws tex_text on the panel, offset by x and y, as one Label per text run plus bordered
        /// 1 px Labels for lines. The native layout needs each label's rendered size before placing
        /// it, so the steps are: parse, read texts, measure with the chosen fonts, send the sizes
        /// back, construct, and read positions. The given handlers go on every label, so clicks,
        /// double clicks and drags on text act like ones on the canvas.
        /// </summary>
        public void ShowTexLabel(Panel panel , string tex_text , ref LABEL_LIST labels , int x , int y , Color color,
                                EventHandler  mouse_click, EventHandler mouse_dclick,
                                MouseEventHandler mouse_down, MouseEventHandler mouse_move)
        {
            // The counts from before this call tell which array entries already hold Label objects
            // that can be reused.
            int before_label_num = labels.label_num;
            int before_line_num = labels.line_num;

            // tex2labelの初期化
            DLL_tex2label_Init();

            // LaTeXコードをtex2labelへ渡す（※は除く）
            for (int i = 0; i < tex_text.Length; i++)
            {
                char c = tex_text[i];
                if (c == '※')
                {
                    continue;
                }
                DLL_tex2label_SetCode(c);
            }
            DLL_tex2label_InitLabel();

            labels.label_num = DLL_tex2label_GetLabelNum();
            Array.Resize<LABEL_DATA>(ref labels.label_info, labels.label_num);

            // ラベルの文字列長、添字の深さを取得
            for (UInt32 i = 0; i < labels.label_num; i++)
            {
                int str_size;
                int superscript_level=0;
                int subscript_level=0;
                // A 200-byte buffer holds up to MAX_LABEL_LEN UTF-16 code units; only the first
                // str_size units are decoded.
                byte[] s = new byte[200];
                IntPtr p = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(200);
    
                str_size = DLL_tex2label_GetLabelText(i, p, CalcLetterGUI.MAX_LABEL_LEN, ref superscript_level, ref subscript_level);
                System.Runtime.InteropServices.Marshal.Copy(p, s, 0, s.Length);
                System.Runtime.InteropServices.Marshal.FreeCoTaskMem(p);

                // Trimming to str_size * 2 bytes drops the rest of the buffer before decoding; a
                // 3-unit label keeps 6 bytes.
                Array.Resize<byte>(ref s, str_size * 2);
                labels.label_info[i].text = System.Text.Encoding.GetEncoding("UNICODE").GetString(s);
                labels.label_info[i].superscript_level = superscript_level;
                labels.label_info[i].subscript_level = subscript_level;
            }

            // 余ってるラベルを除去
            for(int i = labels.label_num ; i < labels.objLabel.Length ; i++)
            {
                // Labels beyond the new count are taken off the panel before the array is
                // shortened, so none stays drawn after its reference is gone.
                panel.Controls.Remove(labels.objLabel[i]);
            }

            // ラベルサイズの変更
            Array.Resize<Label>(ref labels.objLabel, labels.label_num);

            // ラベルのサイズを求める
            for (int i = 0; i < labels.label_num; i++)
            {
                // 既存のラベルで足りない分は新規に作成する
                if (i >= before_label_num )
                {
                    // Only indexes past the previous count get new Label objects; earlier ones are
                    // reused.
                    labels.objLabel[i] = new Label();
                }

                // 添字の深さに応じたフォントを割り当てる
                switch (labels.label_info[i].superscript_level + labels.label_info[i].subscript_level)
                {
                    case 0:
                        labels.objLabel[i].Font = FONT_NORMAL;
                        break;
                    case 1:
                        labels.objLabel[i].Font = FONT_SMALL1;
                        break;
                    case 2:
                        labels.objLabel[i].Font = FONT_SMALL2;
                        break;
                    default:
                        labels.objLabel[i].Font = FONT_SMALL3;
                        break;
                }

                // √記号と∫記号の場合は専用のフォントを割り当てる
                if (labels.label_info[i].text == "√")
                {
                    // √ takes FONT_SQRT's face, and ∫ takes FONT_NORMAL's face, each at the size
                    // picked for its depth.
                    labels.objLabel[i].Font = new Font(FONT_SQRT.Name, labels.objLabel[i].Font.Size);
                }
                else if(labels.label_info[i].text == "∫")
                {
                    labels.objLabel[i].Font = new Font(FONT_NORMAL.Name, labels.objLabel[i].Font.Size);
                }

                // The text is set first, so that PreferredWidth and PreferredHeight report the
                // rendered size the layout needs.
                labels.objLabel[i].Text = labels.label_info[i].text;
                labels.label_info[i].width = labels.objLabel[i].PreferredWidth;
                labels.label_info[i].height = labels.objLabel[i].PreferredHeight;
            }

            
            // Every label's measured size must reach the DLL before ConstructLabel runs.
            for (UInt32 i = 0; i < labels.label_num; i++)
            {
                // ラベルサイズを設定
                DLL_tex2label_SetLabelSize(i, labels.label_info[i].width, labels.label_info[i].height);
            }

            // These receive the overall layout size, which callers use to place the answer and
            // separator below the query.
            int total_width = 0;
            int total_height = 0;

            // ラベルのレイアウトを計算
            DLL_tex2label_ConstructLabel(ref total_width, ref total_height);

            // 全体サイズを格納
            labels.total_width = total_width;
            labels.total_height = total_height;

            // ラベルのレイアウト後のサイズと位置を取得
            for (UInt32 i = 0; i < labels.label_num; i++)
            {
                int width = 0;
                int height = 0;
                int posx = 0;
                int posy = 0;
                DLL_tex2label_GetLabelData(i, ref width, ref height, ref posx, ref posy);

                // √、Σ、∫記号の場合はレイアウト後の高さに合わせてフォントサイズを変更する
                if (labels.label_info[i].text == "√")
                {
                    // √, Σ and ∫ are rescaled to fill the height the layout gave them, using font
                    // size times laid-out height over current preferred height. A 14 pt sign
                    // measuring 20 px and laid out at 40 px becomes 28 pt.
                    int height2 = labels.objLabel[i].PreferredHeight;
                    labels.objLabel[i].Font = new Font(FONT_SQRT.Name, labels.objLabel[i].Font.Size * height / labels.objLabel[i].PreferredHeight);
                }
                else if (labels.label_info[i].text == "Σ")
                {
                    int height2 = labels.objLabel[i].PreferredHeight;
                    labels.objLabel[i].Font = new Font(FONT_NORMAL.Name, labels.objLabel[i].Font.Size * height / labels.objLabel[i].PreferredHeight);
                }
                else if (labels.label_info[i].text == "∫")
                {
                    int height2 = labels.objLabel[i].PreferredHeight;
                    labels.objLabel[i].Font = new Font(FONT_NORMAL.Name, labels.objLabel[i].Font.Size * height / labels.objLabel[i].PreferredHeight);
                }

                // Positions are stored in content coordinates; the scroll offset is added only
                // when the controls are placed.
                labels.label_info[i].posx = posx + x;
                labels.label_info[i].posy = posy + y;
            }

            labels.line_num = DLL_tex2label_GetLabelLineNum();
            Array.Resize<LABEL_DATA>(ref labels.line_info, labels.line_num);

            // ラインのサイズおよび位置を取得
            for (UInt32 i = 0; i < labels.line_num; i++)
            {
                int posx = 0;
                int posy = 0;
                int width = 0;
                DLL_tex2label_GetLabelLineData(i, ref posx, ref posy, ref width);
                labels.line_info[i].posx = posx + x;
                labels.line_info[i].posy = posy + y;
                labels.line_info[i].width = width;
                // Lines are bordered labels 1 px tall, so only their width comes from the DLL.
                labels.line_info[i].height = 1;
            }

            // 余ってるラインを除去
            for(int i = labels.line_num ; i < labels.objLine.Length ; i++)
            {
                // Surplus lines are removed from the panel in the same way as surplus labels.
                panel.Controls.Remove(labels.objLine[i]);
            }

            // ラインサイズを変更
            Array.Resize<Label>(ref labels.objLine, labels.line_num);

            for (int i = 0; i < labels.line_num; i++)
            {
                if(i >= before_line_num)
                {
                    // New line labels are created only for indexes past the previous count.
                    labels.objLine[i] = new Label();
                }
            }

            // 位置決めのためフォーム上に表示
            for (int i = 0; i < labels.label_num; i++)
            {
                // Each handler is removed before it is added, so a reused label that already has
                // it does not end up firing it twice.
                labels.objLabel[i].AutoSize = true;
                labels.objLabel[i].ForeColor = color;
                labels.objLabel[i].MouseDown -= mouse_down;
                labels.objLabel[i].MouseDown += mouse_down;
                labels.objLabel[i].MouseMove -= mouse_move;
                labels.objLabel[i].MouseMove += mouse_move;
                panel.Controls.Add(labels.objLabel[i]);

                labels.objLabel[i].Click -= mouse_click;
                labels.objLabel[i].Click += mouse_click;
                labels.objLabel[i].DoubleClick -= mouse_dclick;
                labels.objLabel[i].DoubleClick += mouse_dclick;
            }

            for (int i = 0; i < labels.line_num; i++)
            {
                labels.objLine[i].Text = "";
                labels.objLine[i].Size = new Size(labels.line_info[i].width, labels.line_info[i].height);
                labels.objLine[i].BorderStyle = BorderStyle.FixedSingle;
                labels.objLine[i].ForeColor = color;
                panel.Controls.Add(labels.objLine[i]);
            }

            // 座標を反映する
            Point location = new Point(0, 0);
            // AutoScrollPosition reads zero or negative once scrolled, so adding it turns content
            // coordinates into client coordinates. A label at y 300 on a canvas scrolled 120 down
            // is placed at 180.
            for (int i = 0; i < labels.label_num; i++)
            {
                location.X = labels.label_info[i].posx + panel.AutoScrollPosition.X;
                location.Y = labels.label_info[i].posy + panel.AutoScrollPosition.Y;
                labels.objLabel[i].Location = location;
            }
            for (int i = 0; i < labels.line_num; i++)
            {
                location.X = labels.line_info[i].posx + panel.AutoScrollPosition.X;
                location.Y = labels.line_info[i].posy + panel.AutoScrollPosition.Y;
                labels.objLine[i].Location = location;
            }
        }

        /// <summary>
        /// Shows or hides the single line between query and answer, creating its Label on first
        /// use. line_num records whether the line is on the panel (1) or not (0), so it is added or
        /// removed only when that changes. Its width is set on every call to the canvas width minus
        /// 50 px.
        /// </summary>
        private void Canvas_ShowSeparator(bool show, int x, int y, Color color)
        {
            // 初回の初期化
            if (label_separator.objLine == null)
            {
                Array.Resize<LABEL_DATA>(ref label_separator.line_info, 1);
                label_separator.objLine = new Label[1];
                label_separator.objLine[0] = new Label();
                label_separator.objLine[0].Text = "";
                label_separator.objLine[0].BorderStyle = BorderStyle.FixedSingle;
                label_separator.objLine[0].ForeColor = color;
            }

            label_separator.line_info[0].width = Panel_Canvas.Width - 50;
            label_separator.line_info[0].height = 3;

            label_separator.objLine[0].Size = new Size(label_separator.line_info[0].width, label_separator.line_info[0].height);

            if (show)
            {
                if (label_separator.line_num == 0)
                {
                    Panel_Canvas.Controls.Add(label_separator.objLine[0]);
                }
                label_separator.line_num = 1;
                label_separator.line_info[0].posx = x;
                label_separator.line_info[0].posy = y;
                Point location = new Point(x + Panel_Canvas.AutoScrollPosition.X, y + Panel_Canvas.AutoScrollPosition.Y);
                label_separator.objLine[0].Location = location;
            }
            else
            {
                if (label_separator.line_num > 0)
                {
                    Panel_Canvas.Controls.Remove(label_separator.objLine[0]);
                }
                label_separator.line_num = 0;
            }
        }

        /// <summary>
        /// Scrolls the canvas to content position y in steps of SEPARATORMARGIN, repainting and
        /// pausing 1 ms after each step. Going from 0 to 50 sets 20, 40 and then 50, because the
        /// last step is clamped so it never overshoots. The UI thread is blocked until the scroll
        /// finishes.
        /// </summary>
        private void Panel_Canvas_ScrollAnimation(int y)
        {
            // The getter returns a negative offset, so it is negated to get the scroll distance;
            // the setter takes positive values.
            int scroll = -Panel_Canvas.AutoScrollPosition.Y;
            int scroll_step = SEPARATORMARGIN;

            // スクロールが足りない
            if (scroll < y)
            {
                while (scroll < y)
                {
                    // 次の位置が目的座標を超えたら強制セット
                    if (scroll + scroll_step > y)
                    {
                        scroll = y;
                    }
                    else
                    {
                        scroll += scroll_step;
                    }
                    Panel_Canvas.AutoScrollPosition = new Point(-Panel_Canvas.AutoScrollPosition.X, scroll);
                    Panel_Canvas.Update();
                    Thread.Sleep(1);
                }
            }
            // スクロール過多
            else if (scroll > y)
            {
                while (scroll > y)
                {
                    // 次の位置が目的座標を超えたら強制セット
                    if (scroll - scroll_step < y)
                    {
                        scroll = y;
                    }
                    else
                    {
                        scroll -= scroll_step;
                    }
                    Panel_Canvas.AutoScrollPosition = new Point(-Panel_Canvas.AutoScrollPosition.X, scroll);
                    Panel_Canvas.Update();
                    Thread.Sleep(1);
                }
            }
        }

        /// <summary>
        /// A click on empty canvas hides the copy box.
        /// </summary>
        private void Panel_Canvas_Click(System.Object sender, System.EventArgs e)
        {
            TextBox_CopyBox.Text = "";
            TextBox_CopyBox.Visible = false;
        }

        /// <summary>
        /// Clicking a label puts its text in the copy box; the box stays hidden in full-canvas
        /// mode.
        /// </summary>
        private void Label_Click(System.Object sender, System.EventArgs e)
        {
            TextBox_CopyBox.Text = ((Label)sender).Text;

            // フルキャンバスモード時は表示しない
            if (full_canvas_mode) return;

            TextBox_CopyBox.Visible = true;

        }

        /// <summary>
        /// Toggles full-canvas mode. The input box is disabled while the canvas covers its area,
        /// and the layout is redone at once.
        /// </summary>
        private void Panel_Canvas_DoubleClick(System.Object sender, System.EventArgs e)
        {
            if (full_canvas_mode == false)
            {
                full_canvas_mode = true;
                TextBox_Input.Enabled = false;
                TextBox_CopyBox.Visible = false;
            }
            else
            {
                full_canvas_mode = false;
                TextBox_Input.Enabled = true;
            }
            // The resize handler is called directly to apply the new layout without waiting for a
            // size change.
            CalcLetterGUI_Resize(sender, e);
        }

        /// <summary>
        /// Records the starting screen Y for a drag. Screen coordinates are used because the panel
        /// and every label share this handler, and their client coordinates differ.
        /// </summary>
        private void Panel_Canvas_MouseDown(System.Object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // マウスのy座標を取得する
            mouse_enterpos_y = Cursor.Position.Y;
        }

        /// <summary>
        /// While the left button is held, scrolls by the cursor's vertical movement since the last
        /// event; moving the mouse up 30 px scrolls the content down 30 px. The stored Y is updated
        /// each time, so the steps add up.
        /// </summary>
        private void Panel_Canvas_MouseMove(System.Object sender, System.Windows.Forms.MouseEventArgs e)
        {

            // 左ボタンが押されている場合
            if ((Control.MouseButtons & MouseButtons.Left) == MouseButtons.Left)
            {
                int mouse_nowpos_y = Cursor.Position.Y;
                int scroll = mouse_enterpos_y - mouse_nowpos_y;

                mouse_enterpos_y = mouse_nowpos_y;

                // The current offset is negated back to positive and shifted by the drag distance
                // before being set.
                Panel_Canvas.AutoScrollPosition = new Point(-Panel_Canvas.AutoScrollPosition.X, -Panel_Canvas.AutoScrollPosition.Y + scroll);

                Panel_Canvas.Update();
            }
        }

        /// <summary>
        /// Canvas font change. Without the key, an info dialog is shown instead.
        /// </summary>
        private void Panel_Canvas_Font_Click(System.Object sender, System.EventArgs e)
        {

            if (key_code != pswd_dlg.PASSKEY)
            {
                info_dlg.SetInfoMode(Dialog_Info.INFO_MSG.FONT);
                info_dlg.ShowDialog();
                return;
            }

            if (font_canvas.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                Panel_Canvas_ApplyFont(null, null);
            }
            font_canvas.Dispose();
        }

        /// <summary>
        /// Rebuilds the canvas fonts from the dialog, saves the name and size to setting.ini, and
        /// enables Timer_InputUpdate so the formula is redrawn with them. Also bound to the
        /// dialog's Apply button.
        /// </summary>
        private void Panel_Canvas_ApplyFont(System.Object sender, System.EventArgs e)
        {
            this.FONT_NORMAL = font_canvas.Font;
            this.FONT_SMALL1 = new Font(font_canvas.Font.Name, font_canvas.Font.Size * 1.0f / 2.0f + 1);
            this.FONT_SMALL2 = new Font(font_canvas.Font.Name, font_canvas.Font.Size * 1.0f / 3.0f + 1);
            this.FONT_SMALL3 = new Font(font_canvas.Font.Name, font_canvas.Font.Size * 1.0f / 4.0f + 1);
            // CalcLetterGUI_Load reads these two values back at the next start.
            WritePrivateProfileString("FONT", "ViewFontName", FONT_NORMAL.Name, INIFILE);
            WritePrivateProfileString("FONT", "ViewFontSize", FONT_NORMAL.Size.ToString(), INIFILE);
            Timer_InputUpdate.Enabled = true;
        }

        /// <summary>
        /// Copies the selected part of the copy box, or all of it when nothing is selected.
        /// </summary>
        private void TextBox_CopyBox_Copy(System.Object sender, System.EventArgs e)
        {
            if (TextBox_CopyBox.SelectedText == "")
            {
                System.Windows.Forms.Clipboard.SetText(TextBox_CopyBox.Text);
            }
            else
            {
                System.Windows.Forms.Clipboard.SetText(TextBox_CopyBox.SelectedText);
            }
        }

        /// <summary>
        /// Swallows arrow and Backspace keys that would have no effect because the caret is already
        /// at that edge: Back and Left at position 0, Right at the end, Up on the first line and
        /// Down on the last line. When there is a selection, the key is passed on.
        /// </summary>
        private void TextBox_Input_KeyDown(System.Object sender, System.Windows.Forms.KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Back:
                    {
                        if (TextBox_Input.SelectionLength != 0) break;

                        if (TextBox_Input.SelectionStart == 0)
                        {
                            e.Handled = true;
                        }
                        break;
                    }
                case Keys.Left:
                    {
                        if (TextBox_Input.SelectionLength != 0) break;

                        if (TextBox_Input.SelectionStart == 0)
                        {
                            e.Handled = true;
                        }
                        break;
                    }
                case Keys.Right:
                    {
                        if (TextBox_Input.SelectionLength != 0) break;

                        if (TextBox_Input.SelectionStart == TextBox_Input.TextLength)
                        {
                            e.Handled = true;
                        }

                        break;
                    }
                case Keys.Up:
                    {
                        if (TextBox_Input.SelectionLength != 0) break;

                        if (TextBox_Input.GetLineFromCharIndex(TextBox_Input.SelectionStart) == 0)
                        {
                            e.Handled = true;
                        }

                        break;
                    }
                case Keys.Down:
                    {
                        if (TextBox_Input.SelectionLength != 0) break;

                        if(TextBox_Input.GetLineFromCharIndex(TextBox_Input.SelectionStart) == TextBox_Input.GetLineFromCharIndex(TextBox_Input.TextLength))
                        {
                            e.Handled = true;
                        }

                        break;
                    }
            }
        }

        /// <summary>
        /// Edits only enable the timer, so several changes before it ticks produce one redraw.
        /// </summary>
        private void TextBox_Input_TextChanged(System.Object sender, System.EventArgs e)
        {
            Timer_InputUpdate.Enabled = true;
        }

        /// <summary>
        /// Re-parses the whole input. The text goes to text2tex as UTF-16 code units with every
        /// backslash dropped; the result becomes tex_query and, with comments stripped,
        /// tex_query_rmcomment. Running tasks are cancelled, the canvas is redrawn, and in Auto
        /// mode a new calculation starts. Also called directly when the mode changes.
        /// </summary>
        private void Timer_InputUpdate_Tick(object sender = null, EventArgs e = null)
        {
            // Disabled first, so the 1 ms timer fires once per batch of edits.
            Timer_InputUpdate.Enabled = false;

            byte[] input_code = System.Text.Encoding.GetEncoding("UNICODE").GetBytes(TextBox_Input.Text);
            DLL_text2tex_Init();
            // Length / 2 is the count of UTF-16 code units; a surrogate pair is sent as two units.
            int input_code_len = input_code.Length / 2;
            for (int i = 0; i < input_code_len; i++)
            {
                // Rebuilds each code unit from its little-endian byte pair; bytes C0 03 give
                // 0x03C0.
                UInt16 c = (UInt16)((UInt16)input_code[i * 2] + ((UInt16)input_code[i * 2 + 1] << 8));
                // A typed backslash never reaches text2tex.
                if (c != '\\') DLL_text2tex_SetCode(c);
            }

            DLL_text2tex_Convert();
            byte[] result_code_ret = new byte[0];
            // The result is read back one code unit at a time, the same way as in Calculate.
            int ansCode_size = DLL_text2tex_GetResultCodeSize();
            Array.Resize<byte>(ref result_code_ret, ansCode_size * 2);
            for (int i = 0; i < ansCode_size; i++)
            {
                UInt16 d = DLL_text2tex_GetResultCode();
                result_code_ret[i * 2] = (byte)(d & 0xff);
                result_code_ret[i * 2 + 1] = (byte)(d >> 8);
            }

            // 入力テキストの数式データを文字コード（LaTeX）形式で取得する
            tex_query = System.Text.Encoding.GetEncoding("UNICODE").GetString(result_code_ret);
            tex_query_rmcomment = TextBox_Input_RemoveTexComment(tex_query);

            // Marks the displayed answer as belonging to older text until a new result arrives.
            query_changed = true;


            // Any result still being computed belongs to the old text, so running tasks are
            // cancelled and waited out.
            while (task_calc != null && !task_calc.IsCompleted || task_graph_init != null && !task_graph_init.IsCompleted)
            {
                DLL_texcalc_Cancel();
            }


            // When graph_dlg.Dialog_Graph_Init() returns true, only the query is drawn, the answer
            // is cleared and no calculation starts.
            if (graph_dlg.Dialog_Graph_Init() == true)
            {
                tex_answer = "";
                // LaTeXコードを解析してキャンバスに計算結果を表示
                ShowTexLabel(this.Panel_Canvas, tex_query, ref label_query, 0, 0, SystemColors.ControlText, Label_Click, Panel_Canvas_DoubleClick, Panel_Canvas_MouseDown, Panel_Canvas_MouseMove);
                ShowTexLabel(this.Panel_Canvas, tex_answer, ref label_answer, 0, label_query.total_height+40, Color.DarkGray, Label_Click, Panel_Canvas_DoubleClick, Panel_Canvas_MouseDown, Panel_Canvas_MouseMove);
                Canvas_ShowSeparator(false ,0, label_query.total_height+SEPARATORMARGIN, Color.DarkGray);
                return;
            }

            // In Auto mode the query is drawn gray, as Timer_Calc_Tick draws it beside an answer.
            // Otherwise the query is drawn normally and the previous answer, which no longer
            // matches it, is drawn dark gray.
            if (CheckBox_DirectCalc.Checked)
            {
                // LaTeXコードを解析してキャンバスに計算結果を表示
                ShowTexLabel(this.Panel_Canvas, tex_query, ref label_query, 0, 0, Color.Gray, Label_Click, Panel_Canvas_DoubleClick, Panel_Canvas_MouseDown, Panel_Canvas_MouseMove);
                ShowTexLabel(this.Panel_Canvas, tex_answer, ref label_answer, 0, label_query.total_height+40, SystemColors.ControlText, Label_Click, Panel_Canvas_DoubleClick, Panel_Canvas_MouseDown, Panel_Canvas_MouseMove);
            }
            else
            {
                // LaTeXコードを解析してキャンバスに計算結果を表示
                ShowTexLabel(this.Panel_Canvas, tex_query, ref label_query, 0, 0, SystemColors.ControlText, Label_Click, Panel_Canvas_DoubleClick, Panel_Canvas_MouseDown, Panel_Canvas_MouseMove);
                ShowTexLabel(this.Panel_Canvas, tex_answer, ref label_answer, 0, label_query.total_height+40, Color.DarkGray, Label_Click, Panel_Canvas_DoubleClick, Panel_Canvas_MouseDown, Panel_Canvas_MouseMove);
            }
            // The separator is shown only when there is an answer to separate.
            if (tex_answer.Length > 0)
            {
                Canvas_ShowSeparator(true, 0, label_query.total_height+SEPARATORMARGIN, Color.DarkGray);
            }
            else
            {
                Canvas_ShowSeparator(false, 0, label_query.total_height+SEPARATORMARGIN, Color.DarkGray);
            }

            TextBox_CopyBox.Text = "";
            TextBox_CopyBox.Visible = false;

            if (this.CheckBox_DirectCalc.Checked == true)
            {
                Button_Calculate_Click(null, null);
            }
            else
            {
                // Without Auto, if the view reaches past the end of the query plus the margin, it
                // scrolls back so that point meets the bottom edge, but never above 0. With query
                // height 300, panel height 200 and scroll 250: 250 + 200 > 320, so the scroll
                // becomes 120.
                int before_scroll = -Panel_Canvas.AutoScrollPosition.Y;
                if (before_scroll + this.Panel_Canvas.Size.Height > label_query.total_height + SEPARATORMARGIN)
                {
                    before_scroll = label_query.total_height + SEPARATORMARGIN - this.Panel_Canvas.Size.Height;
                    if (before_scroll < 0)
                    {
                        before_scroll = 0;
                    }
                }
                Panel_Canvas_ScrollAnimation(before_scroll);
            }
        }

        /// <summary>
        /// Copies only when text is selected; an empty selection leaves the clipboard unchanged.
        /// </summary>
        private void TextBox_Input_Copy(System.Object sender, System.EventArgs e)
        {
            if (TextBox_Input.SelectedText != "")
            {
                System.Windows.Forms.Clipboard.SetText(TextBox_Input.SelectedText);
            }
        }

        private void TextBox_Input_Paste(System.Object sender, System.EventArgs e)
        {
            TextBox_Input.Paste();
        }

        /// <summary>
        /// Input font change. Without the key, an info dialog is shown instead.
        /// </summary>
        private void TextBox_Input_Font(System.Object sender, System.EventArgs e)
        {
            if (key_code != pswd_dlg.PASSKEY)
            {
                info_dlg.SetInfoMode(Dialog_Info.INFO_MSG.FONT);
                info_dlg.ShowDialog();
                return;
            }

            if (font_text.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                TextBox_Input_ApplyFont(null, null);
            }
            font_text.Dispose();
        }

        /// <summary>
        /// Applies the dialog's font to the input box and saves it to setting.ini. Also bound to
        /// the dialog's Apply button.
        /// </summary>
        private void TextBox_Input_ApplyFont(System.Object sender, System.EventArgs e)
        {
            this.TextBox_Input.Font = font_text.Font;
            WritePrivateProfileString("FONT", "TextFontName", TextBox_Input.Font.Name, INIFILE);
            WritePrivateProfileString("FONT", "TextFontSize", TextBox_Input.Font.Size.ToString(), INIFILE);
        }

        /*
         * @fn
         * 数式入力ボックスの入力テキストからコメントを除去します。
         * @param (tex_code) LaTeXコードの文字列
         * @return コメント（行頭のコメントは改行も含む）を除去したLaTeXコードの文字列
         */
        private string TextBox_Input_RemoveTexComment(string tex_code)
        {
            // A comment at the start of a line is dropped together with its line break and any
            // blank lines after it. A comment later in a line is dropped up to the line break,
            // which is kept. For example, '※a\nb' gives 'b' and 'x※c\ny' gives 'x\ny'.
            string ret_code = "";

            for (int i = 0; i < tex_code.Length; i++)
            {
                // コメントの場合
                if (tex_code[i] == '※')
                {
                    // 行頭のコメントの場合は後続の改行も含めてスキップ
                    if (i == 0 || tex_code[i - 1] == '\r' || tex_code[i - 1] == '\n')
                    {
                        // Stops on the last line break of a run whose next character is not a line
                        // break; the outer loop's i++ then lands on the first character of the
                        // next line. A comment on the last line with no line break consumes the
                        // rest of the text.
                        while (i < tex_code.Length - 1)
                        {
                            if ((tex_code[i] == '\r' || tex_code[i] == '\n') && tex_code[i + 1] != '\r' && tex_code[i + 1] != '\n')
                            {
                                break;
                            }
                            i++;
                        }
                    }
                    // 行の途中のコメントの場合は改行の手前までスキップ
                    else
                    {
                        // Stops on the last comment character, so the outer loop's i++ brings the
                        // line break back into the output.
                        while (i < tex_code.Length - 1)
                        {
                            if (tex_code[i + 1] == '\r' || tex_code[i + 1] == '\n')
                            {
                                break;
                            }
                            i++;
                        }
                    }
                }
                else
                {
                    ret_code += tex_code[i];
                }
            }

            return ret_code;
        }

        /// <summary>
        /// Creates the shared objects before the form loads: the mutex, the dialogs, both timers
        /// and the stopwatch.
        /// </summary>
        public CalcLetterGUI()
        {
            InitializeComponent();

            // マルチスレッドで計算するため、計算部への同時アクセスを防ぐマルチスレッド排他処理用のMutexオブジェクトを生成
            mutex = new Mutex();

            // パスワードダイアログの生成
            pswd_dlg = new Dialog_Password();

            // コンフィグダイアログの生成
            conf_dlg = new Dialog_Config(this);

            // 情報表示ダイアログの生成
            info_dlg = new Dialog_Info();

            // グラフダイアログの生成
            graph_dlg = new Dialog_Graph(this);

            Timer_InputUpdate = new System.Windows.Forms.Timer();
            Timer_Calc = new System.Windows.Forms.Timer();

            // A 1 ms interval makes the redraw run on the first timer tick after an edit.
            Timer_InputUpdate.Interval = (int)1;
            // Timer_Calc polls every 100 ms; the value is taken from MAX_LABEL_LEN.
            Timer_Calc.Interval = (int)MAX_LABEL_LEN;

            Timer_InputUpdate.Tick += Timer_InputUpdate_Tick;
            Timer_Calc.Tick += Timer_Calc_Tick;

            // 計算時間を測るためのストップウォッチを用意します
            stop_watch = new Stopwatch();

            this.sb = new StringBuilder(SBLEN);
        }

        /// <summary>
        /// Runs before the window is shown. It restores fonts, configuration and the example folder
        /// from setting.ini, fills the theme list and reads the FreeEdit backup. Selecting the
        /// saved theme raises ComboBox_Theme_SelectedIndexChanged, which fills the titles and loads
        /// the first example.
        /// </summary>
        private void CalcLetterGUI_Load(System.Object sender, System.EventArgs e)
        {
            ComboBox_Theme.MouseWheel += ComboBox_Theme_MouseWheel;
            ComboBox_Title.MouseWheel += ComboBox_Title_MouseWheel;

            // テキストと回答用のラベルのためのラベル保持用メモリを初期化
            label_query.objLabel = new Label[0];
            // ShowTexLabel reads objLabel.Length and objLine.Length, so these arrays must not be
            // null before the first draw.
            label_query.objLine = new Label[0];
            label_answer.objLabel = new Label[0];
            label_answer.objLine = new Label[0];

            // オートスクロールの調整
            Panel_Canvas.AutoScrollPosition = new Point(0, 0);
            // Adds space below the content, so the last line is not flush with the bottom edge
            // when scrolled.
            Panel_Canvas.AutoScrollMargin = new Size(0, SEPARATORMARGIN);

            // カレントディレクトリの初期化
            System.IO.Directory.SetCurrentDirectory(System.Windows.Forms.Application.StartupPath);
            
            // テンポラリディレクトリを作成する
            Directory.CreateDirectory("tmp");

            this.Text = "Calc Letter  " + VERSION;

            // フォームサイズの初期化
            CalcLetterGUI_InitFormSize();

            // テキストボックスの言語オプションをUIフォントに変更
            TextBox_Input.LanguageOption = RichTextBoxLanguageOptions.UIFonts;

            // 「計算する」ボタン用に白から黄色への斜めグラデーションの画像を作成
            Bitmap bitmapWhiteYellow = new Bitmap(Button_Calculate.Width, Button_Calculate.Height);
            // The gradient bitmap is kept as the button background; only the Graphics object and
            // the brush are disposed.
            Graphics graph = Graphics.FromImage(bitmapWhiteYellow);
            System.Drawing.Drawing2D.LinearGradientBrush brushWhiteYellow =
                new System.Drawing.Drawing2D.LinearGradientBrush(graph.VisibleClipBounds,
                Color.White,
                Color.Yellow,
                System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal);
            graph.FillRectangle(brushWhiteYellow, graph.VisibleClipBounds);
            brushWhiteYellow.Dispose();
            graph.Dispose();

            Button_Calculate.BackgroundImage = bitmapWhiteYellow;

            // テキストボックスのフォント情報を取得する
            GetPrivateProfileString("FONT", "TextFontName", TextBox_Input.Font.Name, sb, 1024, INIFILE);
            // sb is read right after each call, because the next call overwrites it.
            string font_name = sb.ToString();

            // The current size, as text, is the default; a stored value that does not parse falls
            // back to the current size.
            GetPrivateProfileString("FONT", "TextFontSize", TextBox_Input.Font.Size.ToString(), sb, 1024, INIFILE);
            float font_size;
            try
            {
                font_size = float.Parse(sb.ToString());
            }
            catch
            {
                font_size = TextBox_Input.Font.Size;
            }
            TextBox_Input.Font = new Font(font_name, font_size);
            font_text.Font = TextBox_Input.Font;

            // キャンバスのフォント情報を取得する
            GetPrivateProfileString("FONT", "ViewFontName", "Times New Roman", sb, 1024, INIFILE);
            font_name = sb.ToString();

            GetPrivateProfileString("FONT", "ViewFontSize", "14", sb, 1024, INIFILE);
            try
            {
                font_size = float.Parse(sb.ToString());
            }
            catch
            {
                font_size = 14;
            }

            font_canvas.Font = new Font(font_name, font_size);

            // The derived fonts are built with the same ratios as in Panel_Canvas_ApplyFont.
            FONT_NORMAL = font_canvas.Font;
            FONT_SMALL1 = new Font(font_canvas.Font.Name, font_canvas.Font.Size * 1.0f / 2.0f + 1);
            FONT_SMALL2 = new Font(font_canvas.Font.Name, font_canvas.Font.Size * 1.0f / 3.0f + 1);
            FONT_SMALL3 = new Font(font_canvas.Font.Name, font_canvas.Font.Size * 1.0f / 4.0f + 1);
            FONT_SQRT = new Font("Times New Roman", 14);

            //コンフィグパラメータを取得するする
            GetPrivateProfileString("CONFIG", "EffectiveDigit", this.conf_dlg.TextBox_EffectiveDigit.Text, sb, 1024, INIFILE);
            // Stored configuration strings overwrite the dialog's text boxes; they are parsed
            // later, in Button_Calculate_Click.
            this.conf_dlg.TextBox_EffectiveDigit.Text = sb.ToString();

            GetPrivateProfileString("CONFIG", "MaxFixedpoint", this.conf_dlg.TextBox_MaxFixedpoint.Text, sb, 1024, INIFILE);
            this.conf_dlg.TextBox_MaxFixedpoint.Text = sb.ToString();

            GetPrivateProfileString("CONFIG", "MinFixedpoint", this.conf_dlg.TextBox_MinFixedpoint.Text, sb, 1024, INIFILE);
            this.conf_dlg.TextBox_MinFixedpoint.Text = sb.ToString();

            // 例題集ディレクトリ構成をコンボボックスに登録
            GetPrivateProfileString("SETTING", "ThemePath", SAMPLE_DIR, sb, 1024, INIFILE);
            this.theme_path = this.sb.ToString();

            try
            {
                string[] dirs;
                // Subfolder names are cut to the part after theme_path and a backslash, then
                // sorted ordinally; '.\sample\Algebra' becomes 'Algebra'.
                dirs = Directory.GetDirectories(this.theme_path).Select(x => x.Substring((this.theme_path + "\\").Length)).OrderBy(x => x, StringComparer.Ordinal).ToArray();
                this.ComboBox_Theme.Items.AddRange(dirs);
                // An empty or unreadable folder leaves one empty item, so the combo has something
                // to select.
                if (dirs.Length == 0)
                {
                    ComboBox_Theme.Items.Insert(0, "");
                }
            }
            catch
            {
                ComboBox_Theme.Items.Insert(0, "");
            }

            GetPrivateProfileString("SETTING", "Theme", "チュートリアル", sb, 1024, INIFILE);
            // FindString matches by prefix; if no saved theme matches, the first item is selected.
            ComboBox_Theme.SelectedIndex = ComboBox_Theme.FindString(sb.ToString());
            if(ComboBox_Theme.SelectedIndex < 0)
            {
                ComboBox_Theme.SelectedIndex = 0;
            }

            GetPrivateProfileString("SETTING", "Title", "", sb, 1024, INIFILE);
            // Applies the saved title among those filled by the theme handler. save_title_enable
            // is still false here, so that handler's own selection did not overwrite the saved
            // value.
            ComboBox_Title.SelectedIndex = ComboBox_Title.FindString(sb.ToString());
            save_title_enable = true;

            // ログファイル名
            GetPrivateProfileString("SETTING", "Log", "", sb, 1024, INIFILE);
            this.log_path = sb.ToString();

            // 編集用テンポラリーファイルの取得（編集モードの切り替え時のテキスト自動クリア対策）
            byte[] temp_code;
            try
            {
                // save.txt, written by Button_Save_Click as UTF-16 without a byte-order mark, is
                // read whole; a missing or unreadable file gives empty text.
                FileStream fs = new FileStream(SAMPLE_DIR + "\\" + "save.txt", FileMode.Open, FileAccess.Read);
                temp_code = new byte[fs.Length];
                fs.Read(temp_code, 0, temp_code.Length);
                fs.Close();
            }
            catch
            {
                temp_code = new byte[0];
            }
            this.bup_input = System.Text.Encoding.GetEncoding("UNICODE").GetString(temp_code);

            // フォームコントロールの初期化
            ChangeFormControl();
        }

        /// <summary>
        /// Runs once the window is visible. It checks the key, marks the title in trial mode,
        /// writes the key back, and restores FreeEdit mode, which raises
        /// CheckBox_Edit_CheckedChanged.
        /// </summary>
        private void CalcLetterGUI_Shown(System.Object sender, System.EventArgs e)
        {
            // キーコードを読み込む
            GetPrivateProfileString("KEY", "Key", "", this.sb, 1024, INIFILE);
            key_code = sb.ToString();
            if (key_code != pswd_dlg.PASSKEY)
            {
                pswd_dlg.StartPosition = FormStartPosition.CenterParent;
                // Only an OK result replaces key_code; a matching key is followed by a second,
                // confirming dialog.
                if (pswd_dlg.ShowDialog() == DialogResult.OK)
                {
                    key_code = pswd_dlg.input;
                }

                if(key_code == pswd_dlg.PASSKEY)
                {
                    pswd_dlg.SetOKMessage();
                    pswd_dlg.ShowDialog();
                }
            }
            pswd_dlg.Dispose();

            // 体験版表記
            if (key_code != pswd_dlg.PASSKEY)
            {
                this.Text += " - 試用版";
            }
            // The key is written back in every case, including when it is empty or does not match.
            WritePrivateProfileString("KEY", "Key", key_code, INIFILE);

            GetPrivateProfileString("SETTING", "EditMode", "False", this.sb, 1024, INIFILE);
            // Only the exact text True restores FreeEdit, matching what bool.ToString writes in
            // CheckBox_Edit_CheckedChanged.
            if (sb.ToString() == "True")
            {
                this.CheckBox_Edit.Checked = true;
            }

            this.TextBox_Input.Select();
            this.TextBox_Input.SelectionLength = 0;
        }

        /// <summary>
        /// Closes the graph window and stores the window bounds. WindowState is set to Normal
        /// first, so a maximized or minimized window saves its normal bounds.
        /// </summary>
        private void CalcLetterGUI_FormClosed(System.Object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            // 追加ウインドウを閉じる
            graph_dlg.Close();

            // ウィンドウ情報を保存
            WindowState = FormWindowState.Normal;
            WritePrivateProfileString("WINDOW", "WindowTop", this.Top.ToString(), INIFILE);
            WritePrivateProfileString("WINDOW", "WindowLeft", this.Left.ToString(), INIFILE);
            WritePrivateProfileString("WINDOW", "WindowWidth", this.Width.ToString(), INIFILE);
            WritePrivateProfileString("WINDOW", "WindowHeight", this.Height.ToString(), INIFILE);
        }

        /// <summary>
        /// Saves the FreeEdit text to sample\save.txt as UTF-16, creating the folder if needed;
        /// CalcLetterGUI_Load reads it back at the next start.
        /// </summary>
        private void Button_Save_Click(System.Object sender, System.EventArgs e)
        {
            byte[] input_code = System.Text.Encoding.GetEncoding("UNICODE").GetBytes(TextBox_Input.Text);

            Directory.CreateDirectory(SAMPLE_DIR);
            try
            {
                FileStream fs = new FileStream(SAMPLE_DIR + "\\" + "save.txt", FileMode.Create, FileAccess.Write);
                fs.Write(input_code, 0, input_code.Length);
                fs.Close();
            }
            catch
            {
                MessageBox.Show("テキストファイルが保存できません", "エラー");
            }
        }

        /// <summary>
        /// Switches between FreeEdit and the example collection and stores the mode. Entering
        /// FreeEdit restores the saved text, redraws at once and turns Auto on if it is enabled,
        /// remembering the old Auto state. Leaving stores the text, turns Auto off, reloads the
        /// selected example and restores Auto.
        /// </summary>
        private void CheckBox_Edit_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            WritePrivateProfileString("SETTING", "EditMode", CheckBox_Edit.Checked.ToString(), INIFILE);

            if (CheckBox_Edit.Checked)
            {
                tex_answer = "";

                TextBox_Input.Text = bup_input;
                // The tick handler is called directly, so the canvas matches the new text without
                // waiting for the timer.
                Timer_InputUpdate_Tick(null, null);

                bup_direct_calc = CheckBox_DirectCalc.Checked;
                if (CheckBox_DirectCalc.Enabled == true)
                {
                    CheckBox_DirectCalc.Checked = true;
                }
            }
            else
            {
                bup_input = TextBox_Input.Text;

                CheckBox_DirectCalc.Checked = false;
                // exist_subtheme is forced false for this call, so the title handler reloads the
                // current example file instead of descending into a subfolder; the old value is
                // restored afterwards.
                bool exist_subtheme_bup = exist_subtheme;
                exist_subtheme = false;
                ComboBox_Title_SelectedIndexChanged();
                exist_subtheme = exist_subtheme_bup;
                Timer_InputUpdate_Tick(null, null);

                if (CheckBox_DirectCalc.Enabled == true)
                {
                    CheckBox_DirectCalc.Checked = bup_direct_calc;
                }
            }

            ChangeFormControl();
        }

        // テーマを一つ上に移動する
        private void Button_ThemeUp_Click(System.Object sender, System.EventArgs e)
        {

            // SAMPLEフォルダの場合何もしない
            if (this.theme_path == SAMPLE_DIR)
            {
                return;
            }

            // The theme path moves up one directory, keeping its backslashes (Mono's
            // GetDirectoryName gives slashes). The previously selected child is found again by
            // stripping the new parent path plus its separator.
            string before_directory = this.theme_path;
            
            this.theme_path = Path.GetDirectoryName(this.theme_path).ToString().Replace(Path.DirectorySeparatorChar, '\\');

            string[] dirs;
            try
            {
                dirs = Directory.GetDirectories(this.theme_path).Select(x => x.Substring((this.theme_path + "\\").Length)).OrderBy(x => x, StringComparer.Ordinal).ToArray();
                // If the parent has no subfolders or cannot be read, an empty item is inserted
                // into the current list and the method returns early.
                if (dirs.Length == 0)
                {
                    this.ComboBox_Theme.Items.Insert(0, "");
                    return;
                }
            }
            catch
            {
                ComboBox_Theme.Items.Insert(0, "");
                return;
            }
            this.ComboBox_Theme.Items.Clear();
            this.ComboBox_Theme.Items.AddRange(dirs);

            // The old child name is whatever follows the new path and one separator. Going up from
            // '.\sample\A' to '.\sample', Substring(9, 1) gives 'A'.
            string before_dirname = before_directory.Substring(theme_path.Length + 1 , before_directory.Length - theme_path.Length - 1);

            // Setting SelectedIndex raises ComboBox_Theme_SelectedIndexChanged, which reloads the
            // titles for the new folder.
            ComboBox_Theme.SelectedIndex = ComboBox_Theme.FindString(before_dirname);
            if (ComboBox_Theme.SelectedIndex < 0)
            {
                ComboBox_Theme.SelectedIndex = 0;
            }

            ChangeFormControl();
        }

        // テーマを一つ前に変更する
        private void Button_ThemePrev_Click(System.Object sender, System.EventArgs e)
        {
            // Prev stops at the first item; changing the index raises the theme handler, and focus
            // then moves to the combo.
            if (ComboBox_Theme.SelectedIndex > 0)
            {
                ComboBox_Theme.SelectedIndex--;
            }

            // コンボボックスにフォーカスを移す
            ComboBox_Theme.Select();
        }

        // テーマを一つ次に変更する
        private void Button_ThemeNext_Click(System.Object sender, System.EventArgs e)
        {
            // Next stops at the last item; changing the index raises the theme handler, and focus
            // then moves to the combo.
            if (ComboBox_Theme.SelectedIndex < ComboBox_Theme.Items.Count - 1)
            {
                ComboBox_Theme.SelectedIndex++;
            }

            // コンボボックスにフォーカスを移す
            ComboBox_Theme.Select();
        }

        // コンボボックスのフォーカスが当たったときのマウスホイール動作を抑止する
        private void ComboBox_Theme_MouseWheel(System.Object sender, System.Windows.Forms.MouseEventArgs e)
        {
            ((HandledMouseEventArgs)e).Handled = true;
        }

        // テーマが変更された
        private void ComboBox_Theme_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            string[] titles;

            // Stores the current folder and theme, then fills ComboBox_Title. If the theme has
            // subfolders, they become the titles and a ※ guide listing them is written into the
            // input box. Otherwise its .txt file names become the titles and the first one is
            // selected, which loads it.
            WritePrivateProfileString("SETTING", "ThemePath", this.theme_path, INIFILE);
            WritePrivateProfileString("SETTING", "Theme", this.ComboBox_Theme.Text, INIFILE);

            this.ComboBox_Title.Items.Clear();

            tex_answer = "";

            try
            {
                exist_subtheme = false;
                // Directory errors are ignored here, leaving exist_subtheme false so the .txt
                // listing is tried.
                if (Directory.GetDirectories(this.theme_path + "\\" + this.ComboBox_Theme.Text).Length != 0)
                {
                    exist_subtheme = true;
                    titles = Directory.GetDirectories(this.theme_path + "\\" + this.ComboBox_Theme.Text).Select(x => x.Substring((this.theme_path + "\\" + this.ComboBox_Theme.Text + "\\").Length)).OrderBy(x => x, StringComparer.Ordinal).ToArray();
                    this.ComboBox_Title.Items.AddRange(titles);
                    if (titles.Length != 0) {
                        TextBox_Input.Text = "※ テーマは「" + ComboBox_Theme.Text + "」です。\n";
                        TextBox_Input.Text += "※ 上段の ◀ ▶ ボタンで別のテーマを選択できます。\n\n";
                        TextBox_Input.Text += "※ 下段からサブテーマを選択できます。\n";
                    }

                    // Each subfolder name becomes a ※ line, so comment stripping leaves no formula
                    // in this guide text.
                    foreach (string title in titles) TextBox_Input.Text += "※ 　" + title + "\n";
                }
            }
            catch
            {
                // ignored
            }

            if (!exist_subtheme)
            {
                try
                {
                    // File names without extension, sorted ordinally, become the titles;
                    // 'quad.txt' appears as 'quad'.
                    titles = Directory.GetFiles(theme_path + "\\" + this.ComboBox_Theme.Text, "*.txt", SearchOption.TopDirectoryOnly).Select(x => Path.GetFileNameWithoutExtension(x)).OrderBy(x => x, StringComparer.Ordinal).ToArray();
                }
                catch
                {
                    titles = new string[0];
                }
                this.ComboBox_Title.Items.AddRange(titles);
                if (ComboBox_Title.Items.Count > 0)
                {
                    // Selecting index 0 raises ComboBox_Title_SelectedIndexChanged, which loads
                    // that file; with no files, the input box is emptied.
                    this.ComboBox_Title.SelectedIndex = 0;
                }
                else
                {
                    TextBox_Input.Text = "";
                }
            }


            ChangeFormControl();
        }

        // サブテーマを一つ前に変更する
        private void Button_TitlePrev_Click(System.Object sender, System.EventArgs e)
        {
            // Prev stops at the first title; the index change loads that example, and focus moves
            // to the combo.
            if (ComboBox_Title.SelectedIndex > 0)
            {
                ComboBox_Title.SelectedIndex--;
            }

            // コンボボックスにフォーカスを移す
            ComboBox_Title.Select();
        }

        // サブテーマを一つ次に変更する
        private void Button_TitleNext_Click(System.Object sender, System.EventArgs e)
        {
            // Next stops at the last title; the index change loads that example, and focus moves
            // to the combo.
            if (ComboBox_Title.SelectedIndex < ComboBox_Title.Items.Count - 1)
            {
                ComboBox_Title.SelectedIndex++;
            }

            // コンボボックスにフォーカスを移す
            ComboBox_Title.Select();
        }

        // コンボボックスのフォーカスが当たったときのマウスホイール動作を抑止する
        private void ComboBox_Title_MouseWheel(System.Object sender, System.Windows.Forms.MouseEventArgs e)
        {
            ((HandledMouseEventArgs)e).Handled = true;
        }

        // サブテーマが変更された
        private void ComboBox_Title_SelectedIndexChanged(object sender = null, EventArgs e = null)
        {

            // The title is saved only after Load has finished; inside a theme with subfolders, an
            // empty title is saved instead.
            if (save_title_enable == true)
            {
                if (exist_subtheme == false)
                {
                    WritePrivateProfileString("SETTING", "Title", ComboBox_Title.Text, INIFILE);
                }
                else
                {
                    WritePrivateProfileString("SETTING", "Title", "", INIFILE);
                }
            }

            ChangeFormControl();

            tex_answer = "";

            // When the titles are subfolders, choosing one descends into it. theme_path gains the
            // current theme, ComboBox_Theme is refilled with that theme's subfolders, and its
            // index is set to the chosen title's index, which raises the theme handler for the new
            // level.
            if (exist_subtheme == true)
            {
                try
                {
                    string[] dirs = Directory.GetDirectories(this.theme_path + "\\" + this.ComboBox_Theme.Text).Select(x => x.Substring((this.theme_path + "\\" + this.ComboBox_Theme.Text + "\\").Length)).OrderBy(x => x, StringComparer.Ordinal).ToArray();
                    if (dirs.Length == 0)
                    {
                        this.ComboBox_Theme.Items.Insert(0, "");
                    }
                    this.theme_path = this.theme_path + "\\" + this.ComboBox_Theme.Text;
                    this.ComboBox_Theme.Items.Clear();
                    this.ComboBox_Theme.Items.AddRange(dirs);
                    this.ComboBox_Theme.SelectedIndex = this.ComboBox_Title.SelectedIndex;
                }
                catch
                {
                    ComboBox_Theme.Items.Insert(0, "");
                }
                
            }

            // With no title selected, the input box shows the ※ guide for the theme's subfolders,
            // and no file is loaded.
            if (ComboBox_Title.Text == "")
            {
                string[] titles;
                titles = Directory.GetDirectories(this.theme_path + "\\" + this.ComboBox_Theme.Text).Select(x => x.Substring((this.theme_path + "\\" + this.ComboBox_Theme.Text + "\\").Length)).OrderBy(x => x, StringComparer.Ordinal).ToArray();
                if (titles.Length != 0) {
                    TextBox_Input.Text = "※ テーマは「" + ComboBox_Theme.Text + "」です。\n";
                    TextBox_Input.Text += "※ 上段の ◀ ▶ ボタンで別のテーマを選択できます。\n\n";
                    TextBox_Input.Text += "※ 下段からサブテーマを選択できます。\n";
                }

                foreach (string title in titles) TextBox_Input.Text += "※ 　" + title + "\n";

                return;
            }

            byte[] template;
            // The example file is theme_path\theme\title.txt, decoded as UTF-16; if it cannot be
            // read, the input box is cleared.
            string filename = ComboBox_Title.Text + ".txt";

            try
            {
                FileStream fs = new FileStream(theme_path + "\\" + this.ComboBox_Theme.Text + "\\" + filename, FileMode.Open, FileAccess.Read);
                template = new byte[fs.Length];
                fs.Read(template, 0, template.Length);
                fs.Close();
            }
            catch
            {
                TextBox_Input.Text = "";
                return;
            }

            // スクロールを元に戻す
            Panel_Canvas.AutoScrollPosition = new Point(0, 0);

            // Setting the text raises TextChanged, which schedules the redraw.
            TextBox_Input.Text = System.Text.Encoding.GetEncoding("UNICODE").GetString(template);
        }

        // フォームコントロールの初期化
        private void ChangeFormControl()
        {
            // Resets every navigation control from the current state. Up is hidden at the sample
            // root, Prev is disabled at the first item and Next at the last, and the title
            // controls are hidden when there are no titles. Title arrows are disabled inside
            // themes with subfolders, and FreeEdit mode hides all navigation and shows Save.
            // Called after each selection or mode change.
            Button_Save.Visible = false;
            CheckBox_Edit.Text = "FreeEdit";
            ComboBox_Theme.Visible = true;
            Button_ThemePrev.Visible = true;
            Button_ThemeNext.Visible = true;
            Button_ThemeUp.Visible = true;
            if (this.theme_path == SAMPLE_DIR)
            {
                Button_ThemeUp.Visible = false;
            }
            Button_ThemePrev.Enabled = true;
            Button_ThemeNext.Enabled = true;
            if (ComboBox_Theme.SelectedIndex == 0)
            {
                Button_ThemePrev.Enabled = false;
            }
            if (ComboBox_Theme.SelectedIndex >= ComboBox_Theme.Items.Count - 1)
            {
                Button_ThemeNext.Enabled = false;
            }
            ComboBox_Title.Visible = true;
            Button_TitlePrev.Visible = true;
            Button_TitleNext.Visible = true;
            if (ComboBox_Title.Items.Count == 0)
            {
                ComboBox_Title.Visible = false;
                Button_TitlePrev.Visible = false;
                Button_TitleNext.Visible = false;
            }
            Button_TitlePrev.Enabled = true;
            Button_TitleNext.Enabled = true;
            if (ComboBox_Title.SelectedIndex == 0)
            {
                Button_TitlePrev.Enabled = false;
            }
            if (ComboBox_Title.SelectedIndex >= ComboBox_Title.Items.Count - 1)
            {
                Button_TitleNext.Enabled = false;
                // When the last title is selected, focus moves to the title Prev button.
                Button_TitlePrev.Select();
            }

            if (exist_subtheme == true)
            {
                Button_TitlePrev.Enabled = false;
                Button_TitleNext.Enabled = false;
            }

            if (CheckBox_Edit.Checked)
            {
                Button_Save.Visible = true;
                CheckBox_Edit.Text = "例題集";
                ComboBox_Theme.Visible = false;
                Button_ThemeUp.Visible = false;
                Button_ThemePrev.Visible = false;
                Button_ThemeNext.Visible = false;
                ComboBox_Title.Visible = false;
                Button_TitlePrev.Visible = false;
                Button_TitleNext.Visible = false;
            }

            TextBox_Input.SelectionLength = 0;
        }

        /// <summary>
        /// Opens the config dialog only with the key; otherwise an info dialog is shown.
        /// </summary>
        private void Button_Config_Click(System.Object sender, System.EventArgs e)
        {
            if (key_code != pswd_dlg.PASSKEY)
            {
                info_dlg.SetInfoMode(Dialog_Info.INFO_MSG.CONFIG);
                info_dlg.ShowDialog();
                return;
            }

            conf_dlg.ShowDialog();
        }

        // ユーザーがフォームを手動で変更したとき呼ばれます
        public void ConfigUpdate(string effect_digit, string max_fixpoint, string min_fixpoint)
        {
            // Acts only while the config dialog is open. It saves the three values and
            // recalculates when the CALC button is visible and Auto is enabled.
            if (!conf_dlg.Visible) return;

            WritePrivateProfileString("CONFIG", "EffectiveDigit", effect_digit, INIFILE);
            WritePrivateProfileString("CONFIG", "MaxFixedpoint", max_fixpoint, INIFILE);
            WritePrivateProfileString("CONFIG", "MinFixedpoint", min_fixpoint, INIFILE);

            if (Button_Calculate.Visible && CheckBox_DirectCalc.Enabled)
            {
                Button_Calculate_Click();
            }
        }

        /// <summary>
        /// Exports the formula to tmp\browser.html and opens it. The page holds the embedded
        /// header, each query line as $\displaystyle ...$ math followed by its ※ comment, the
        /// answer lines when they match the current query, and the embedded footer, all written as
        /// UTF-16.
        /// </summary>
        private void Button_Browser_Click(System.Object sender, System.EventArgs e)
        {
            FileStream fs;
            try
            {
                fs = new FileStream(HTMLFILE, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
            }
            catch
            {
                MessageBox.Show("htmlファイルが作成できません", "エラー");
                return;
            }

            StreamWriter sw = new StreamWriter(fs, System.Text.Encoding.Unicode);
            StreamReader headerReader = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("CalcLetter.header.html"), System.Text.Encoding.Unicode);

            sw.Write(headerReader.ReadToEnd());
            headerReader.Close();

            sw.Write("<font face=\"" + this.FONT_NORMAL.Name + "\">\r\n");

            string query = this.tex_query;
            StringReader sr_tex_string = new StringReader(query);
            while (sr_tex_string.Peek() > -1)
            {
                string lineStr = sr_tex_string.ReadLine();
                if (lineStr.Length == 0)
                {
                    sw.Write("<br>\r\n");
                    continue;
                }

                // % is escaped because LaTeX reads an unescaped % as the start of a comment.
                lineStr = lineStr.Replace("%", @"\%");

                // Text before the first ※ is the formula and the rest is comment; a line without ※
                // is all formula. 'x^2※square' becomes '&emsp;$\displaystyle
                // x^2$&emsp;&emsp;square'.
                int pos = lineStr.IndexOf("※");
                if (pos < 0)
                {
                    pos = lineStr.Length;
                }
                lineStr = lineStr.Replace("※", "");

                // コメントのみの場合
                if (pos == 0)
                {
                    sw.Write(lineStr);
                    sw.Write("<br>\r\n");
                    continue;
                }

                lineStr = lineStr.Insert(pos, "$&emsp;&emsp;");
                lineStr = lineStr.Insert(0, "&emsp;$" + @"\displaystyle ");

                sw.Write("<P>" + lineStr + "</P>\r\n");
            }
            sr_tex_string.Close();

            sw.Write("<br>\r\n");

            string answer = this.tex_answer;
            StringReader sr_tex_answer = new StringReader(answer);
            // Answer lines are added only when query_changed is false and the answer is not empty.
            // Each '[' ends the math span and opens a new one after an em space, so 'v[u]' is
            // written as '&emsp;$\displaystyle v$&emsp;$[u]$'.
            if (!this.query_changed && sr_tex_answer.Peek() > -1)
            {
                sw.Write("<P><B>Ans.</B></P>");
                while (sr_tex_answer.Peek() > -1)
                {
                    string lineStr = sr_tex_answer.ReadLine();
                    lineStr = lineStr.Replace("[", @"$&emsp;$[");
                    sw.Write("<P>" + @"&emsp;$\displaystyle ");
                    sw.Write(lineStr);
                    sw.Write("$</P>\r\n");
                }
            }
            sr_tex_answer.Close();

            sw.Write("</font>\r\n");

            StreamReader footerReader = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("CalcLetter.footer.html"), System.Text.Encoding.Unicode);

            sw.Write(footerReader.ReadToEnd());
            footerReader.Close();
            sw.Close();

            // Opens the page through the shell; if that raises Win32Exception, xdg-open is run on
            // the path with the platform's separator.
            try
            {
                Process.Start(HTMLFILE);
            }
            catch (System.ComponentModel.Win32Exception)
            {
                // Mono's shell execute opens no documents, so the desktop's opener is called.
                Process.Start("xdg-open", HTMLFILE.Replace('\\', Path.DirectorySeparatorChar));
            }
        }

        /// <summary>
        /// The info dialog shows its normal or trial message depending on the key.
        /// </summary>
        private void Button_Info_Click(System.Object sender, System.EventArgs e)
        {
            if (key_code == pswd_dlg.PASSKEY)
            {
                info_dlg.SetInfoMode(Dialog_Info.INFO_MSG.NORMAL);
                info_dlg.ShowDialog();
            }
            else
            {
                info_dlg.SetInfoMode(Dialog_Info.INFO_MSG.TRIAL);
                info_dlg.ShowDialog();
            }
        }

        /// <summary>
        /// Creates a new graph dialog if the old one was disposed, then shows it without blocking
        /// this window.
        /// </summary>
        private void Button_Graph_Click(System.Object sender, System.EventArgs e)
        {
            if (graph_dlg.IsDisposed)
            {
                graph_dlg.Close();
                graph_dlg = new Dialog_Graph(this);
            }

            graph_dlg.Visible = false;
            graph_dlg.Show();
        }
    }
}
