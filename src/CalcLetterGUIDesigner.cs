/*
 * Declares the main window's controls and builds them in InitializeComponent, which sets
 * design-time positions, sizes, fonts and tool tips and connects each control's events to the
 * handlers in the other part of CalcLetterGUI. The design layout is for a 589 by 361 client area,
 * and CalcLetterGUI_Resize recomputes positions at run time.
 */
using System.Windows.Forms;
using System.Drawing;
using System;

namespace CalcLetter
{
    public partial class CalcLetterGUI
    {
        internal System.Windows.Forms.Button Button_Calculate;
        internal System.Windows.Forms.Button Button_TitleNext;
        internal System.Windows.Forms.Button Button_TitlePrev;
        private System.Windows.Forms.ComboBox ComboBox_Title;
        internal System.Windows.Forms.Button Button_Info;
        private System.Windows.Forms.CheckBox CheckBox_DirectCalc;
        private System.Windows.Forms.Panel Panel_Canvas;
        internal System.Windows.Forms.Button Button_Save;
        private System.Windows.Forms.Label Label_Limit;
        private System.Windows.Forms.ToolTip ToolTip;

        internal System.Windows.Forms.Button Button_ThemePrev;
        internal System.Windows.Forms.Button Button_ThemeNext;
        private System.Windows.Forms.Button Button_Sin;
        private System.Windows.Forms.Button Button_Cos;
        private System.Windows.Forms.Button Button_Tan;
        private System.Windows.Forms.Button Button_log;
        private System.Windows.Forms.Button Button_ln;
        private System.Windows.Forms.Button Button_Root;
        private System.Windows.Forms.Button Button_Pow;
        private System.Windows.Forms.Button Button_Frac;
        private System.Windows.Forms.Button Button_Degrees;
        internal System.Windows.Forms.Button Button_ThemeUp;
        private System.Windows.Forms.ComboBox ComboBox_Theme;
        private CheckBox CheckBox_Edit;
        private Button Button_Browser;
        private Button Button_Config;
        /// <summary>
        /// The formula input is a RichTextBox; its LanguageOption is set to UIFonts at load.
        /// </summary>
        public RichTextBox TextBox_Input;
        private TextBox TextBox_CopyBox;
        private ContextMenuStrip CopyBox_MenuStrip;
        private ToolStripMenuItem CopyBox_Copy;
        private ContextMenuStrip Input_MenuStrip;
        private ToolStripMenuItem Input_Copy;
        private ToolStripMenuItem Input_Paste;
        private ToolStripSeparator separator1;
        private ToolStripMenuItem Input_Font;
        private ContextMenuStrip Canvas_MenuStrip;
        private ToolStripMenuItem Canvas_Font;
        /// <summary>
        /// Font dialogs whose Apply buttons are wired to the apply handlers; their Font property
        /// keeps the current choice between uses.
        /// </summary>
        private FontDialog font_text;
        private FontDialog font_canvas;
        private Button Button_Pi;
        private Button Button_Factorial;
        private Button Button_Sigma;
        private Button Button_Integral;
        private Button Button_Equal;
        private Button Button_Dot;
        private Button Button_Add;
        private Button Button_Sub;
        private Button Button_Mul;
        private Button Button_Div;
        private Button Button_Num0;
        private Button Button_Num9;
        private Button Button_Num8;
        private Button Button_Num7;
        private Button Button_Num6;
        private Button Button_Num5;
        private Button Button_Num4;
        private Button Button_Num3;
        private Button Button_Num2;
        private Button Button_Num1;
        private Button Button_Begin;
        private Button Button_End;
        private Button Button_Comment;
        private Button Button_Back;
        private Button Button_Space;
        private Button Button_Graph;
        /// <summary>
        /// Holds the tool tip and the context menus created with it, and is released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private Button Button_Del;

        /// <summary>
        /// Disposes the components container when disposing is true, then disposes the form itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates every control, sets properties and handlers with layout suspended, adds the
        /// controls to the form and resumes layout. Keypad buttons have TabStop set to false, so
        /// the Tab key skips them.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalcLetterGUI));
            this.ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.Button_Save = new System.Windows.Forms.Button();
            this.Button_Info = new System.Windows.Forms.Button();
            this.CheckBox_DirectCalc = new System.Windows.Forms.CheckBox();
            this.CheckBox_Edit = new System.Windows.Forms.CheckBox();
            this.Button_Browser = new System.Windows.Forms.Button();
            this.Button_Config = new System.Windows.Forms.Button();
            this.Button_Graph = new System.Windows.Forms.Button();
            this.Label_Limit = new System.Windows.Forms.Label();
            this.ComboBox_Theme = new System.Windows.Forms.ComboBox();
            this.Button_ThemeUp = new System.Windows.Forms.Button();
            this.Button_ThemePrev = new System.Windows.Forms.Button();
            this.Button_ThemeNext = new System.Windows.Forms.Button();
            this.ComboBox_Title = new System.Windows.Forms.ComboBox();
            this.Button_TitlePrev = new System.Windows.Forms.Button();
            this.Button_TitleNext = new System.Windows.Forms.Button();
            this.TextBox_Input = new System.Windows.Forms.RichTextBox();
            this.Input_MenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.Input_Copy = new System.Windows.Forms.ToolStripMenuItem();
            this.Input_Paste = new System.Windows.Forms.ToolStripMenuItem();
            this.separator1 = new System.Windows.Forms.ToolStripSeparator();
            this.Input_Font = new System.Windows.Forms.ToolStripMenuItem();
            this.font_text = new System.Windows.Forms.FontDialog();
            this.Button_Sin = new System.Windows.Forms.Button();
            this.Button_Cos = new System.Windows.Forms.Button();
            this.Button_Tan = new System.Windows.Forms.Button();
            this.Button_Degrees = new System.Windows.Forms.Button();
            this.Button_log = new System.Windows.Forms.Button();
            this.Button_ln = new System.Windows.Forms.Button();
            this.Button_Pi = new System.Windows.Forms.Button();
            this.Button_Del = new System.Windows.Forms.Button();
            this.Button_Root = new System.Windows.Forms.Button();
            this.Button_Pow = new System.Windows.Forms.Button();
            this.Button_Frac = new System.Windows.Forms.Button();
            this.Button_Factorial = new System.Windows.Forms.Button();
            this.Button_Sigma = new System.Windows.Forms.Button();
            this.Button_Integral = new System.Windows.Forms.Button();
            this.Button_Begin = new System.Windows.Forms.Button();
            this.Button_End = new System.Windows.Forms.Button();
            this.Button_Num0 = new System.Windows.Forms.Button();
            this.Button_Num9 = new System.Windows.Forms.Button();
            this.Button_Num8 = new System.Windows.Forms.Button();
            this.Button_Num7 = new System.Windows.Forms.Button();
            this.Button_Num6 = new System.Windows.Forms.Button();
            this.Button_Num5 = new System.Windows.Forms.Button();
            this.Button_Num4 = new System.Windows.Forms.Button();
            this.Button_Num3 = new System.Windows.Forms.Button();
            this.Button_Num2 = new System.Windows.Forms.Button();
            this.Button_Num1 = new System.Windows.Forms.Button();
            this.Button_Dot = new System.Windows.Forms.Button();
            this.Button_Equal = new System.Windows.Forms.Button();
            this.Button_Add = new System.Windows.Forms.Button();
            this.Button_Sub = new System.Windows.Forms.Button();
            this.Button_Mul = new System.Windows.Forms.Button();
            this.Button_Div = new System.Windows.Forms.Button();
            this.Button_Back = new System.Windows.Forms.Button();
            this.Button_Comment = new System.Windows.Forms.Button();
            this.Button_Space = new System.Windows.Forms.Button();
            this.Button_Calculate = new System.Windows.Forms.Button();
            this.Panel_Canvas = new System.Windows.Forms.Panel();
            this.Canvas_MenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.Canvas_Font = new System.Windows.Forms.ToolStripMenuItem();
            this.font_canvas = new System.Windows.Forms.FontDialog();
            this.TextBox_CopyBox = new System.Windows.Forms.TextBox();
            this.CopyBox_MenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.CopyBox_Copy = new System.Windows.Forms.ToolStripMenuItem();
            this.Input_MenuStrip.SuspendLayout();
            this.Canvas_MenuStrip.SuspendLayout();
            this.CopyBox_MenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // Button_Save
            // 
            this.Button_Save.BackgroundImage = global::CalcLetter.Properties.Resources.save;
            this.Button_Save.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.Button_Save.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.Button_Save.Location = new System.Drawing.Point(19, 1);
            this.Button_Save.Name = "Button_Save";
            this.Button_Save.Size = new System.Drawing.Size(30, 29);
            this.Button_Save.TabIndex = 11;
            this.ToolTip.SetToolTip(this.Button_Save, "テキストを保存します");
            this.Button_Save.UseVisualStyleBackColor = true;
            this.Button_Save.Click += new System.EventHandler(this.Button_Save_Click);
            // 
            // Button_Info
            // 
            this.Button_Info.BackColor = System.Drawing.Color.RoyalBlue;
            this.Button_Info.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button_Info.Location = new System.Drawing.Point(535, 1);
            this.Button_Info.Name = "Button_Info";
            this.Button_Info.Size = new System.Drawing.Size(45, 29);
            this.Button_Info.TabIndex = 15;
            this.Button_Info.Text = "Info";
            this.ToolTip.SetToolTip(this.Button_Info, "Webサイトへのリンクを表示します");
            this.Button_Info.UseVisualStyleBackColor = false;
            this.Button_Info.Click += new System.EventHandler(this.Button_Info_Click);
            // 
            // CheckBox_DirectCalc
            // 
            this.CheckBox_DirectCalc.AutoSize = true;
            this.CheckBox_DirectCalc.BackColor = System.Drawing.Color.Transparent;
            this.CheckBox_DirectCalc.Font = new System.Drawing.Font("Georgia", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CheckBox_DirectCalc.ForeColor = System.Drawing.Color.Gold;
            this.CheckBox_DirectCalc.Location = new System.Drawing.Point(175, 309);
            this.CheckBox_DirectCalc.Name = "CheckBox_DirectCalc";
            this.CheckBox_DirectCalc.Size = new System.Drawing.Size(63, 20);
            this.CheckBox_DirectCalc.TabIndex = 42;
            this.CheckBox_DirectCalc.Text = "Auto";
            this.CheckBox_DirectCalc.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.ToolTip.SetToolTip(this.CheckBox_DirectCalc, "自動的に計算を行うモードです");
            this.CheckBox_DirectCalc.UseVisualStyleBackColor = false;
            this.CheckBox_DirectCalc.CheckedChanged += new System.EventHandler(this.CheckBox_DirectCalc_CheckedChanged);
            // 
            // CheckBox_Edit
            // 
            this.CheckBox_Edit.Appearance = System.Windows.Forms.Appearance.Button;
            this.CheckBox_Edit.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.CheckBox_Edit.Font = new System.Drawing.Font("Georgia", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CheckBox_Edit.Location = new System.Drawing.Point(60, 1);
            this.CheckBox_Edit.Name = "CheckBox_Edit";
            this.CheckBox_Edit.Size = new System.Drawing.Size(73, 29);
            this.CheckBox_Edit.TabIndex = 12;
            this.CheckBox_Edit.Text = "Mode";
            this.CheckBox_Edit.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.ToolTip.SetToolTip(this.CheckBox_Edit, "フリーエディットモードと例題集を切り替えます");
            this.CheckBox_Edit.UseVisualStyleBackColor = false;
            this.CheckBox_Edit.CheckedChanged += new System.EventHandler(this.CheckBox_Edit_CheckedChanged);
            // 
            // Button_Browser
            // 
            this.Button_Browser.BackColor = System.Drawing.Color.MediumSpringGreen;
            this.Button_Browser.Font = new System.Drawing.Font("Georgia", 8.25F, System.Drawing.FontStyle.Bold);
            this.Button_Browser.Location = new System.Drawing.Point(485, 1);
            this.Button_Browser.Name = "Button_Browser";
            this.Button_Browser.Size = new System.Drawing.Size(49, 29);
            this.Button_Browser.TabIndex = 14;
            this.Button_Browser.Text = "View";
            this.ToolTip.SetToolTip(this.Button_Browser, "数式をブラウザで表示します");
            this.Button_Browser.UseVisualStyleBackColor = false;
            this.Button_Browser.Click += new System.EventHandler(this.Button_Browser_Click);
            // 
            // Button_Config
            // 
            this.Button_Config.BackColor = System.Drawing.Color.Gold;
            this.Button_Config.Font = new System.Drawing.Font("Georgia", 8.25F, System.Drawing.FontStyle.Bold);
            this.Button_Config.Location = new System.Drawing.Point(425, 1);
            this.Button_Config.Name = "Button_Config";
            this.Button_Config.Size = new System.Drawing.Size(59, 29);
            this.Button_Config.TabIndex = 13;
            this.Button_Config.Text = "Config";
            this.ToolTip.SetToolTip(this.Button_Config, "計算機の動作設定をします");
            this.Button_Config.UseVisualStyleBackColor = false;
            this.Button_Config.Click += new System.EventHandler(this.Button_Config_Click);
            // 
            // Button_Graph
            // 
            this.Button_Graph.BackColor = System.Drawing.Color.Plum;
            this.Button_Graph.Font = new System.Drawing.Font("Georgia", 8.25F, System.Drawing.FontStyle.Bold);
            this.Button_Graph.Location = new System.Drawing.Point(521, 37);
            this.Button_Graph.Name = "Button_Graph";
            this.Button_Graph.Size = new System.Drawing.Size(60, 35);
            this.Button_Graph.TabIndex = 16;
            this.Button_Graph.Text = "Graph";
            this.ToolTip.SetToolTip(this.Button_Graph, "グラフを作成します");
            this.Button_Graph.UseVisualStyleBackColor = false;
            this.Button_Graph.Click += new System.EventHandler(this.Button_Graph_Click);
            // 
            // Label_Limit
            // 
            this.Label_Limit.AutoSize = true;
            this.Label_Limit.BackColor = System.Drawing.Color.Transparent;
            this.Label_Limit.ForeColor = System.Drawing.Color.Gold;
            this.Label_Limit.Location = new System.Drawing.Point(245, 96);
            this.Label_Limit.Name = "Label_Limit";
            this.Label_Limit.Size = new System.Drawing.Size(0, 12);
            this.Label_Limit.TabIndex = 0;
            // 
            // ComboBox_Theme
            // 
            this.ComboBox_Theme.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboBox_Theme.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.ComboBox_Theme.FormattingEnabled = true;
            this.ComboBox_Theme.Location = new System.Drawing.Point(60, 33);
            this.ComboBox_Theme.Name = "ComboBox_Theme";
            this.ComboBox_Theme.Size = new System.Drawing.Size(350, 24);
            this.ComboBox_Theme.TabIndex = 22;
            this.ComboBox_Theme.SelectedIndexChanged += new System.EventHandler(this.ComboBox_Theme_SelectedIndexChanged);
            // 
            // Button_ThemeUp
            // 
            this.Button_ThemeUp.BackColor = System.Drawing.Color.Black;
            this.Button_ThemeUp.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.Button_ThemeUp.Image = global::CalcLetter.Properties.Resources.up;
            this.Button_ThemeUp.Location = new System.Drawing.Point(139, 3);
            this.Button_ThemeUp.Name = "Button_ThemeUp";
            this.Button_ThemeUp.Size = new System.Drawing.Size(270, 28);
            this.Button_ThemeUp.TabIndex = 24;
            this.Button_ThemeUp.UseVisualStyleBackColor = false;
            this.Button_ThemeUp.Click += new System.EventHandler(this.Button_ThemeUp_Click);
            // 
            // Button_ThemePrev
            // 
            this.Button_ThemePrev.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.Button_ThemePrev.Image = global::CalcLetter.Properties.Resources.prev;
            this.Button_ThemePrev.Location = new System.Drawing.Point(23, 32);
            this.Button_ThemePrev.Name = "Button_ThemePrev";
            this.Button_ThemePrev.Size = new System.Drawing.Size(29, 28);
            this.Button_ThemePrev.TabIndex = 21;
            this.Button_ThemePrev.UseVisualStyleBackColor = true;
            this.Button_ThemePrev.Click += new System.EventHandler(this.Button_ThemePrev_Click);
            // 
            // Button_ThemeNext
            // 
            this.Button_ThemeNext.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.Button_ThemeNext.Image = global::CalcLetter.Properties.Resources.next;
            this.Button_ThemeNext.Location = new System.Drawing.Point(420, 32);
            this.Button_ThemeNext.Name = "Button_ThemeNext";
            this.Button_ThemeNext.Size = new System.Drawing.Size(29, 28);
            this.Button_ThemeNext.TabIndex = 23;
            this.Button_ThemeNext.UseVisualStyleBackColor = true;
            this.Button_ThemeNext.Click += new System.EventHandler(this.Button_ThemeNext_Click);
            // 
            // ComboBox_Title
            // 
            this.ComboBox_Title.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboBox_Title.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.ComboBox_Title.FormattingEnabled = true;
            this.ComboBox_Title.Location = new System.Drawing.Point(60, 64);
            this.ComboBox_Title.Name = "ComboBox_Title";
            this.ComboBox_Title.Size = new System.Drawing.Size(350, 24);
            this.ComboBox_Title.TabIndex = 27;
            this.ComboBox_Title.SelectedIndexChanged += new System.EventHandler(this.ComboBox_Title_SelectedIndexChanged);
            // 
            // Button_TitlePrev
            // 
            this.Button_TitlePrev.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.Button_TitlePrev.Image = global::CalcLetter.Properties.Resources.prev;
            this.Button_TitlePrev.Location = new System.Drawing.Point(23, 61);
            this.Button_TitlePrev.Name = "Button_TitlePrev";
            this.Button_TitlePrev.Size = new System.Drawing.Size(29, 28);
            this.Button_TitlePrev.TabIndex = 26;
            this.Button_TitlePrev.UseVisualStyleBackColor = true;
            this.Button_TitlePrev.Click += new System.EventHandler(this.Button_TitlePrev_Click);
            // 
            // Button_TitleNext
            // 
            this.Button_TitleNext.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.Button_TitleNext.Image = global::CalcLetter.Properties.Resources.next;
            this.Button_TitleNext.Location = new System.Drawing.Point(420, 61);
            this.Button_TitleNext.Name = "Button_TitleNext";
            this.Button_TitleNext.Size = new System.Drawing.Size(29, 28);
            this.Button_TitleNext.TabIndex = 28;
            this.Button_TitleNext.UseVisualStyleBackColor = true;
            this.Button_TitleNext.Click += new System.EventHandler(this.Button_TitleNext_Click);
            // 
            // TextBox_Input
            // 
            this.TextBox_Input.ContextMenuStrip = this.Input_MenuStrip;
            this.TextBox_Input.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.TextBox_Input.Location = new System.Drawing.Point(11, 95);
            this.TextBox_Input.Name = "TextBox_Input";
            this.TextBox_Input.Size = new System.Drawing.Size(231, 100);
            this.TextBox_Input.TabIndex = 31;
            this.TextBox_Input.Text = "";
            this.TextBox_Input.TextChanged += new System.EventHandler(this.TextBox_Input_TextChanged);
            this.TextBox_Input.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBox_Input_KeyDown);
            // 
            // Input_MenuStrip
            // 
            this.Input_MenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Input_Copy,
            this.Input_Paste,
            this.separator1,
            this.Input_Font});
            this.Input_MenuStrip.Name = "contextMenuStrip1";
            this.Input_MenuStrip.Size = new System.Drawing.Size(116, 76);
            // 
            // Input_Copy
            // 
            this.Input_Copy.Name = "Input_Copy";
            this.Input_Copy.Size = new System.Drawing.Size(115, 22);
            this.Input_Copy.Text = "コピー";
            this.Input_Copy.Click += new System.EventHandler(this.TextBox_Input_Copy);
            // 
            // Input_Paste
            // 
            this.Input_Paste.Name = "Input_Paste";
            this.Input_Paste.Size = new System.Drawing.Size(115, 22);
            this.Input_Paste.Text = "貼り付け";
            this.Input_Paste.Click += new System.EventHandler(this.TextBox_Input_Paste);
            // 
            // separator1
            // 
            this.separator1.Name = "separator1";
            this.separator1.Size = new System.Drawing.Size(112, 6);
            // 
            // Input_Font
            // 
            this.Input_Font.Name = "Input_Font";
            this.Input_Font.Size = new System.Drawing.Size(115, 22);
            this.Input_Font.Text = "フォント";
            this.Input_Font.Click += new System.EventHandler(this.TextBox_Input_Font);
            // 
            // font_text
            // 
            this.font_text.AllowScriptChange = false;
            this.font_text.AllowVerticalFonts = false;
            this.font_text.ScriptsOnly = true;
            this.font_text.ShowApply = true;
            this.font_text.ShowEffects = false;
            this.font_text.Apply += new System.EventHandler(this.TextBox_Input_ApplyFont);
            // 
            // Button_Sin
            // 
            this.Button_Sin.Font = new System.Drawing.Font("Georgia", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button_Sin.Location = new System.Drawing.Point(11, 199);
            this.Button_Sin.Name = "Button_Sin";
            this.Button_Sin.Size = new System.Drawing.Size(48, 28);
            this.Button_Sin.TabIndex = 0;
            this.Button_Sin.TabStop = false;
            this.Button_Sin.Text = "sin";
            this.Button_Sin.UseVisualStyleBackColor = true;
            this.Button_Sin.Click += new System.EventHandler(this.Button_Sin_Click);
            // 
            // Button_Cos
            // 
            this.Button_Cos.Font = new System.Drawing.Font("Georgia", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button_Cos.Location = new System.Drawing.Point(11, 225);
            this.Button_Cos.Name = "Button_Cos";
            this.Button_Cos.Size = new System.Drawing.Size(48, 28);
            this.Button_Cos.TabIndex = 0;
            this.Button_Cos.TabStop = false;
            this.Button_Cos.Text = "cos";
            this.Button_Cos.UseVisualStyleBackColor = true;
            this.Button_Cos.Click += new System.EventHandler(this.Button_Cos_Click);
            // 
            // Button_Tan
            // 
            this.Button_Tan.Font = new System.Drawing.Font("Georgia", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button_Tan.Location = new System.Drawing.Point(11, 253);
            this.Button_Tan.Name = "Button_Tan";
            this.Button_Tan.Size = new System.Drawing.Size(48, 28);
            this.Button_Tan.TabIndex = 0;
            this.Button_Tan.TabStop = false;
            this.Button_Tan.Text = "tan";
            this.Button_Tan.UseVisualStyleBackColor = true;
            this.Button_Tan.Click += new System.EventHandler(this.Button_Tan_Click);
            // 
            // Button_Degrees
            // 
            this.Button_Degrees.Font = new System.Drawing.Font("Georgia", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button_Degrees.Location = new System.Drawing.Point(11, 281);
            this.Button_Degrees.Name = "Button_Degrees";
            this.Button_Degrees.Size = new System.Drawing.Size(48, 28);
            this.Button_Degrees.TabIndex = 0;
            this.Button_Degrees.TabStop = false;
            this.Button_Degrees.Text = "°";
            this.Button_Degrees.UseVisualStyleBackColor = true;
            this.Button_Degrees.Click += new System.EventHandler(this.Button_Degrees_Click);
            // 
            // Button_log
            // 
            this.Button_log.Font = new System.Drawing.Font("Georgia", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button_log.Location = new System.Drawing.Point(59, 199);
            this.Button_log.Name = "Button_log";
            this.Button_log.Size = new System.Drawing.Size(48, 28);
            this.Button_log.TabIndex = 0;
            this.Button_log.TabStop = false;
            this.Button_log.Text = "log";
            this.Button_log.UseVisualStyleBackColor = true;
            this.Button_log.Click += new System.EventHandler(this.Button_log_Click);
            // 
            // Button_ln
            // 
            this.Button_ln.Font = new System.Drawing.Font("Georgia", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button_ln.Location = new System.Drawing.Point(59, 225);
            this.Button_ln.Name = "Button_ln";
            this.Button_ln.Size = new System.Drawing.Size(48, 28);
            this.Button_ln.TabIndex = 0;
            this.Button_ln.TabStop = false;
            this.Button_ln.Text = "ln";
            this.Button_ln.UseVisualStyleBackColor = true;
            this.Button_ln.Click += new System.EventHandler(this.Button_ln_Click);
            // 
            // Button_Pi
            // 
            this.Button_Pi.Font = new System.Drawing.Font("Georgia", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button_Pi.Location = new System.Drawing.Point(59, 253);
            this.Button_Pi.Name = "Button_Pi";
            this.Button_Pi.Size = new System.Drawing.Size(48, 28);
            this.Button_Pi.TabIndex = 0;
            this.Button_Pi.TabStop = false;
            this.Button_Pi.Text = "π";
            this.Button_Pi.UseVisualStyleBackColor = true;
            this.Button_Pi.Click += new System.EventHandler(this.Button_Pi_Click);
            // 
            // Button_Del
            // 
            this.Button_Del.Font = new System.Drawing.Font("Georgia", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button_Del.Location = new System.Drawing.Point(59, 281);
            this.Button_Del.Name = "Button_Del";
            this.Button_Del.Size = new System.Drawing.Size(48, 28);
            this.Button_Del.TabIndex = 0;
            this.Button_Del.TabStop = false;
            this.Button_Del.Text = "∂";
            this.Button_Del.UseVisualStyleBackColor = true;
            this.Button_Del.Click += new System.EventHandler(this.Button_Del_Click);
            // 
            // Button_Root
            // 
            this.Button_Root.Font = new System.Drawing.Font("Georgia", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button_Root.Location = new System.Drawing.Point(107, 199);
            this.Button_Root.Name = "Button_Root";
            this.Button_Root.Size = new System.Drawing.Size(48, 28);
            this.Button_Root.TabIndex = 0;
            this.Button_Root.TabStop = false;
            this.Button_Root.Text = "√";
            this.Button_Root.UseVisualStyleBackColor = true;
            this.Button_Root.Click += new System.EventHandler(this.Button_Root_Click);
            // 
            // Button_Pow
            // 
            this.Button_Pow.Font = new System.Drawing.Font("Georgia", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button_Pow.Image = global::CalcLetter.Properties.Resources.power;
            this.Button_Pow.Location = new System.Drawing.Point(107, 225);
            this.Button_Pow.Name = "Button_Pow";
            this.Button_Pow.Size = new System.Drawing.Size(48, 28);
            this.Button_Pow.TabIndex = 0;
            this.Button_Pow.TabStop = false;
            this.Button_Pow.UseVisualStyleBackColor = true;
            this.Button_Pow.Click += new System.EventHandler(this.Button_Pow_Click);
            // 
            // Button_Frac
            // 
            this.Button_Frac.Font = new System.Drawing.Font("Georgia", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button_Frac.Location = new System.Drawing.Point(107, 253);
            this.Button_Frac.Name = "Button_Frac";
            this.Button_Frac.Size = new System.Drawing.Size(48, 28);
            this.Button_Frac.TabIndex = 0;
            this.Button_Frac.TabStop = false;
            this.Button_Frac.Text = "/";
            this.Button_Frac.UseVisualStyleBackColor = true;
            this.Button_Frac.Click += new System.EventHandler(this.Button_Frac_Click);
            // 
            // Button_Factorial
            // 
            this.Button_Factorial.Font = new System.Drawing.Font("Georgia", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button_Factorial.Location = new System.Drawing.Point(155, 199);
            this.Button_Factorial.Name = "Button_Factorial";
            this.Button_Factorial.Size = new System.Drawing.Size(48, 28);
            this.Button_Factorial.TabIndex = 0;
            this.Button_Factorial.TabStop = false;
            this.Button_Factorial.Text = "!";
            this.Button_Factorial.UseVisualStyleBackColor = true;
            this.Button_Factorial.Click += new System.EventHandler(this.Button_Factorial_Click);
            // 
            // Button_Sigma
            // 
            this.Button_Sigma.Font = new System.Drawing.Font("Georgia", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button_Sigma.Location = new System.Drawing.Point(155, 225);
            this.Button_Sigma.Name = "Button_Sigma";
            this.Button_Sigma.Size = new System.Drawing.Size(48, 28);
            this.Button_Sigma.TabIndex = 0;
            this.Button_Sigma.TabStop = false;
            this.Button_Sigma.Text = "Σ";
            this.Button_Sigma.UseVisualStyleBackColor = true;
            this.Button_Sigma.Click += new System.EventHandler(this.Button_Sigma_Click);
            // 
            // Button_Integral
            // 
            this.Button_Integral.Font = new System.Drawing.Font("Georgia", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button_Integral.Location = new System.Drawing.Point(155, 253);
            this.Button_Integral.Name = "Button_Integral";
            this.Button_Integral.Size = new System.Drawing.Size(48, 28);
            this.Button_Integral.TabIndex = 0;
            this.Button_Integral.TabStop = false;
            this.Button_Integral.Text = "∫";
            this.Button_Integral.UseVisualStyleBackColor = true;
            this.Button_Integral.Click += new System.EventHandler(this.Button_Integral_Click);
            // 
            // Button_Begin
            // 
            this.Button_Begin.Font = new System.Drawing.Font("Georgia", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button_Begin.Location = new System.Drawing.Point(107, 281);
            this.Button_Begin.Name = "Button_Begin";
            this.Button_Begin.Size = new System.Drawing.Size(48, 28);
            this.Button_Begin.TabIndex = 0;
            this.Button_Begin.TabStop = false;
            this.Button_Begin.Text = "(";
            this.Button_Begin.UseVisualStyleBackColor = true;
            this.Button_Begin.Click += new System.EventHandler(this.Button_Begin_Click);
            // 
            // Button_End
            // 
            this.Button_End.Font = new System.Drawing.Font("Georgia", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button_End.Location = new System.Drawing.Point(155, 281);
            this.Button_End.Name = "Button_End";
            this.Button_End.Size = new System.Drawing.Size(48, 28);
            this.Button_End.TabIndex = 0;
            this.Button_End.TabStop = false;
            this.Button_End.Text = ")";
            this.Button_End.UseVisualStyleBackColor = true;
            this.Button_End.Click += new System.EventHandler(this.Button_End_Click);
            // 
            // Button_Num0
            // 
            this.Button_Num0.Font = new System.Drawing.Font("Cambria", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button_Num0.Location = new System.Drawing.Point(209, 281);
            this.Button_Num0.Name = "Button_Num0";
            this.Button_Num0.Size = new System.Drawing.Size(29, 28);
            this.Button_Num0.TabIndex = 0;
            this.Button_Num0.TabStop = false;
            this.Button_Num0.Text = "0";
            this.Button_Num0.UseVisualStyleBackColor = true;
            this.Button_Num0.Click += new System.EventHandler(this.Button_Num0_Click);
            // 
            // Button_Num9
            // 
            this.Button_Num9.Font = new System.Drawing.Font("Cambria", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button_Num9.Location = new System.Drawing.Point(265, 253);
            this.Button_Num9.Name = "Button_Num9";
            this.Button_Num9.Size = new System.Drawing.Size(29, 28);
            this.Button_Num9.TabIndex = 0;
            this.Button_Num9.TabStop = false;
            this.Button_Num9.Text = "9";
            this.Button_Num9.UseVisualStyleBackColor = true;
            this.Button_Num9.Click += new System.EventHandler(this.Button_Num9_Click);
            // 
            // Button_Num8
            // 
            this.Button_Num8.Font = new System.Drawing.Font("Cambria", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button_Num8.Location = new System.Drawing.Point(237, 253);
            this.Button_Num8.Name = "Button_Num8";
            this.Button_Num8.Size = new System.Drawing.Size(29, 28);
            this.Button_Num8.TabIndex = 0;
            this.Button_Num8.TabStop = false;
            this.Button_Num8.Text = "8";
            this.Button_Num8.UseVisualStyleBackColor = true;
            this.Button_Num8.Click += new System.EventHandler(this.Button_Num8_Click);
            // 
            // Button_Num7
            // 
            this.Button_Num7.Font = new System.Drawing.Font("Cambria", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button_Num7.Location = new System.Drawing.Point(209, 253);
            this.Button_Num7.Name = "Button_Num7";
            this.Button_Num7.Size = new System.Drawing.Size(29, 28);
            this.Button_Num7.TabIndex = 0;
            this.Button_Num7.TabStop = false;
            this.Button_Num7.Text = "7";
            this.Button_Num7.UseVisualStyleBackColor = true;
            this.Button_Num7.Click += new System.EventHandler(this.Button_Num7_Click);
            // 
            // Button_Num6
            // 
            this.Button_Num6.Font = new System.Drawing.Font("Cambria", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button_Num6.Location = new System.Drawing.Point(265, 225);
            this.Button_Num6.Name = "Button_Num6";
            this.Button_Num6.Size = new System.Drawing.Size(29, 28);
            this.Button_Num6.TabIndex = 0;
            this.Button_Num6.TabStop = false;
            this.Button_Num6.Text = "6";
            this.Button_Num6.UseVisualStyleBackColor = true;
            this.Button_Num6.Click += new System.EventHandler(this.Button_Num6_Click);
            // 
            // Button_Num5
            // 
            this.Button_Num5.Font = new System.Drawing.Font("Cambria", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button_Num5.Location = new System.Drawing.Point(237, 225);
            this.Button_Num5.Name = "Button_Num5";
            this.Button_Num5.Size = new System.Drawing.Size(29, 28);
            this.Button_Num5.TabIndex = 0;
            this.Button_Num5.TabStop = false;
            this.Button_Num5.Text = "5";
            this.Button_Num5.UseVisualStyleBackColor = true;
            this.Button_Num5.Click += new System.EventHandler(this.Button_Num5_Click);
            // 
            // Button_Num4
            // 
            this.Button_Num4.Font = new System.Drawing.Font("Cambria", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button_Num4.Location = new System.Drawing.Point(209, 225);
            this.Button_Num4.Name = "Button_Num4";
            this.Button_Num4.Size = new System.Drawing.Size(29, 28);
            this.Button_Num4.TabIndex = 0;
            this.Button_Num4.TabStop = false;
            this.Button_Num4.Text = "4";
            this.Button_Num4.UseVisualStyleBackColor = true;
            this.Button_Num4.Click += new System.EventHandler(this.Button_Num4_Click);
            // 
            // Button_Num3
            // 
            this.Button_Num3.Font = new System.Drawing.Font("Cambria", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button_Num3.Location = new System.Drawing.Point(265, 199);
            this.Button_Num3.Name = "Button_Num3";
            this.Button_Num3.Size = new System.Drawing.Size(29, 28);
            this.Button_Num3.TabIndex = 0;
            this.Button_Num3.TabStop = false;
            this.Button_Num3.Text = "3";
            this.Button_Num3.UseVisualStyleBackColor = true;
            this.Button_Num3.Click += new System.EventHandler(this.Button_Num3_Click);
            // 
            // Button_Num2
            // 
            this.Button_Num2.Font = new System.Drawing.Font("Cambria", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button_Num2.Location = new System.Drawing.Point(237, 199);
            this.Button_Num2.Name = "Button_Num2";
            this.Button_Num2.Size = new System.Drawing.Size(29, 28);
            this.Button_Num2.TabIndex = 0;
            this.Button_Num2.TabStop = false;
            this.Button_Num2.Text = "2";
            this.Button_Num2.UseVisualStyleBackColor = true;
            this.Button_Num2.Click += new System.EventHandler(this.Button_Num2_Click);
            // 
            // Button_Num1
            // 
            this.Button_Num1.Font = new System.Drawing.Font("Cambria", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button_Num1.Location = new System.Drawing.Point(209, 199);
            this.Button_Num1.Name = "Button_Num1";
            this.Button_Num1.Size = new System.Drawing.Size(29, 28);
            this.Button_Num1.TabIndex = 0;
            this.Button_Num1.TabStop = false;
            this.Button_Num1.Text = "1";
            this.Button_Num1.UseVisualStyleBackColor = true;
            this.Button_Num1.Click += new System.EventHandler(this.Button_Num1_Click);
            // 
            // Button_Dot
            // 
            this.Button_Dot.Font = new System.Drawing.Font("Georgia", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button_Dot.Location = new System.Drawing.Point(237, 281);
            this.Button_Dot.Name = "Button_Dot";
            this.Button_Dot.Size = new System.Drawing.Size(29, 28);
            this.Button_Dot.TabIndex = 0;
            this.Button_Dot.TabStop = false;
            this.Button_Dot.Text = ".";
            this.Button_Dot.UseVisualStyleBackColor = true;
            this.Button_Dot.Click += new System.EventHandler(this.Button_Dot_Click);
            // 
            // Button_Equal
            // 
            this.Button_Equal.Font = new System.Drawing.Font("Georgia", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button_Equal.Location = new System.Drawing.Point(265, 281);
            this.Button_Equal.Name = "Button_Equal";
            this.Button_Equal.Size = new System.Drawing.Size(29, 28);
            this.Button_Equal.TabIndex = 0;
            this.Button_Equal.TabStop = false;
            this.Button_Equal.Text = "=";
            this.Button_Equal.UseVisualStyleBackColor = true;
            this.Button_Equal.Click += new System.EventHandler(this.Button_Equal_Click);
            // 
            // Button_Add
            // 
            this.Button_Add.Font = new System.Drawing.Font("Georgia", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button_Add.Location = new System.Drawing.Point(293, 281);
            this.Button_Add.Name = "Button_Add";
            this.Button_Add.Size = new System.Drawing.Size(29, 28);
            this.Button_Add.TabIndex = 0;
            this.Button_Add.TabStop = false;
            this.Button_Add.Text = "+";
            this.Button_Add.UseVisualStyleBackColor = true;
            this.Button_Add.Click += new System.EventHandler(this.Button_Add_Click);
            // 
            // Button_Sub
            // 
            this.Button_Sub.Font = new System.Drawing.Font("Georgia", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button_Sub.Location = new System.Drawing.Point(293, 253);
            this.Button_Sub.Name = "Button_Sub";
            this.Button_Sub.Size = new System.Drawing.Size(29, 28);
            this.Button_Sub.TabIndex = 0;
            this.Button_Sub.TabStop = false;
            this.Button_Sub.Text = "-";
            this.Button_Sub.UseVisualStyleBackColor = true;
            this.Button_Sub.Click += new System.EventHandler(this.Button_Sub_Click);
            // 
            // Button_Mul
            // 
            this.Button_Mul.Font = new System.Drawing.Font("Georgia", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button_Mul.Location = new System.Drawing.Point(293, 225);
            this.Button_Mul.Name = "Button_Mul";
            this.Button_Mul.Size = new System.Drawing.Size(29, 28);
            this.Button_Mul.TabIndex = 0;
            this.Button_Mul.TabStop = false;
            this.Button_Mul.Text = "×";
            this.Button_Mul.UseVisualStyleBackColor = true;
            this.Button_Mul.Click += new System.EventHandler(this.Button_Mul_Click);
            // 
            // Button_Div
            // 
            this.Button_Div.Font = new System.Drawing.Font("Georgia", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button_Div.Location = new System.Drawing.Point(293, 199);
            this.Button_Div.Name = "Button_Div";
            this.Button_Div.Size = new System.Drawing.Size(29, 28);
            this.Button_Div.TabIndex = 0;
            this.Button_Div.TabStop = false;
            this.Button_Div.Text = "÷";
            this.Button_Div.UseVisualStyleBackColor = true;
            this.Button_Div.Click += new System.EventHandler(this.Button_Div_Click);
            // 
            // Button_Back
            // 
            this.Button_Back.Font = new System.Drawing.Font("Georgia", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button_Back.Location = new System.Drawing.Point(330, 199);
            this.Button_Back.Name = "Button_Back";
            this.Button_Back.Size = new System.Drawing.Size(72, 28);
            this.Button_Back.TabIndex = 0;
            this.Button_Back.TabStop = false;
            this.Button_Back.Text = "Back";
            this.Button_Back.UseVisualStyleBackColor = true;
            this.Button_Back.Click += new System.EventHandler(this.Button_Back_Click);
            // 
            // Button_Comment
            // 
            this.Button_Comment.Font = new System.Drawing.Font("Georgia", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button_Comment.Location = new System.Drawing.Point(330, 225);
            this.Button_Comment.Name = "Button_Comment";
            this.Button_Comment.Size = new System.Drawing.Size(72, 28);
            this.Button_Comment.TabIndex = 0;
            this.Button_Comment.TabStop = false;
            this.Button_Comment.Text = "※";
            this.Button_Comment.UseVisualStyleBackColor = true;
            this.Button_Comment.Click += new System.EventHandler(this.Button_Comment_Click);
            // 
            // Button_Space
            // 
            this.Button_Space.Font = new System.Drawing.Font("Georgia", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button_Space.Location = new System.Drawing.Point(330, 281);
            this.Button_Space.Name = "Button_Space";
            this.Button_Space.Size = new System.Drawing.Size(72, 28);
            this.Button_Space.TabIndex = 0;
            this.Button_Space.TabStop = false;
            this.Button_Space.UseVisualStyleBackColor = true;
            this.Button_Space.Click += new System.EventHandler(this.Button_Space_Click);
            // 
            // Button_Calculate
            // 
            this.Button_Calculate.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.Button_Calculate.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.Button_Calculate.Font = new System.Drawing.Font("Georgia", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Button_Calculate.Location = new System.Drawing.Point(11, 309);
            this.Button_Calculate.Name = "Button_Calculate";
            this.Button_Calculate.Size = new System.Drawing.Size(161, 35);
            this.Button_Calculate.TabIndex = 41;
            this.Button_Calculate.Text = "CALC";
            this.Button_Calculate.UseVisualStyleBackColor = false;
            this.Button_Calculate.Click += new System.EventHandler(this.Button_Calculate_Click);
            // 
            // Panel_Canvas
            // 
            this.Panel_Canvas.AutoScroll = true;
            this.Panel_Canvas.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(232)))), ((int)(((byte)(232)))));
            this.Panel_Canvas.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Panel_Canvas.ContextMenuStrip = this.Canvas_MenuStrip;
            this.Panel_Canvas.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Panel_Canvas.Location = new System.Drawing.Point(245, 95);
            this.Panel_Canvas.Margin = new System.Windows.Forms.Padding(1);
            this.Panel_Canvas.Name = "Panel_Canvas";
            this.Panel_Canvas.Size = new System.Drawing.Size(335, 100);
            this.Panel_Canvas.TabIndex = 0;
            this.Panel_Canvas.Click += new System.EventHandler(this.Panel_Canvas_Click);
            this.Panel_Canvas.DoubleClick += new System.EventHandler(this.Panel_Canvas_DoubleClick);
            this.Panel_Canvas.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Panel_Canvas_MouseDown);
            this.Panel_Canvas.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Panel_Canvas_MouseMove);
            // 
            // Canvas_MenuStrip
            // 
            this.Canvas_MenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Canvas_Font});
            this.Canvas_MenuStrip.Name = "contextMenuStrip1";
            this.Canvas_MenuStrip.Size = new System.Drawing.Size(108, 26);
            // 
            // Canvas_Font
            // 
            this.Canvas_Font.Name = "Canvas_Font";
            this.Canvas_Font.Size = new System.Drawing.Size(107, 22);
            this.Canvas_Font.Text = "フォント";
            this.Canvas_Font.Click += new System.EventHandler(this.Panel_Canvas_Font_Click);
            // 
            // font_canvas
            // 
            this.font_canvas.AllowVerticalFonts = false;
            this.font_canvas.ScriptsOnly = true;
            this.font_canvas.ShowApply = true;
            this.font_canvas.ShowEffects = false;
            this.font_canvas.Apply += new System.EventHandler(this.Panel_Canvas_ApplyFont);
            // 
            // TextBox_CopyBox
            // 
            this.TextBox_CopyBox.BackColor = System.Drawing.Color.Black;
            this.TextBox_CopyBox.ContextMenuStrip = this.CopyBox_MenuStrip;
            this.TextBox_CopyBox.Font = new System.Drawing.Font("メイリオ", 9.75F);
            this.TextBox_CopyBox.ForeColor = System.Drawing.Color.White;
            this.TextBox_CopyBox.Location = new System.Drawing.Point(245, 319);
            this.TextBox_CopyBox.Margin = new System.Windows.Forms.Padding(1);
            this.TextBox_CopyBox.Name = "TextBox_CopyBox";
            this.TextBox_CopyBox.ReadOnly = true;
            this.TextBox_CopyBox.Size = new System.Drawing.Size(335, 27);
            this.TextBox_CopyBox.TabIndex = 53;
            // 
            // CopyBox_MenuStrip
            // 
            this.CopyBox_MenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CopyBox_Copy});
            this.CopyBox_MenuStrip.Name = "contextMenuStrip1";
            this.CopyBox_MenuStrip.Size = new System.Drawing.Size(100, 26);
            // 
            // CopyBox_Copy
            // 
            this.CopyBox_Copy.Name = "CopyBox_Copy";
            this.CopyBox_Copy.Size = new System.Drawing.Size(99, 22);
            this.CopyBox_Copy.Text = "コピー";
            this.CopyBox_Copy.Click += new System.EventHandler(this.TextBox_CopyBox_Copy);
            // 
            // CalcLetterGUI
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.BackgroundImage = global::CalcLetter.Properties.Resources.background;
            this.ClientSize = new System.Drawing.Size(589, 361);
            this.Controls.Add(this.Panel_Canvas);
            this.Controls.Add(this.Button_Graph);
            this.Controls.Add(this.Button_Space);
            this.Controls.Add(this.Button_Comment);
            this.Controls.Add(this.Button_Back);
            this.Controls.Add(this.Button_End);
            this.Controls.Add(this.Button_Begin);
            this.Controls.Add(this.Button_Equal);
            this.Controls.Add(this.Button_Dot);
            this.Controls.Add(this.Button_Add);
            this.Controls.Add(this.Button_Sub);
            this.Controls.Add(this.Button_Mul);
            this.Controls.Add(this.Button_Div);
            this.Controls.Add(this.Button_Num0);
            this.Controls.Add(this.Button_Num9);
            this.Controls.Add(this.Button_Num8);
            this.Controls.Add(this.Button_Num7);
            this.Controls.Add(this.Button_Num6);
            this.Controls.Add(this.Button_Num5);
            this.Controls.Add(this.Button_Num4);
            this.Controls.Add(this.Button_Num3);
            this.Controls.Add(this.Button_Num2);
            this.Controls.Add(this.Button_Num1);
            this.Controls.Add(this.Button_Integral);
            this.Controls.Add(this.Button_Sigma);
            this.Controls.Add(this.Button_Factorial);
            this.Controls.Add(this.Button_Pi);
            this.Controls.Add(this.TextBox_CopyBox);
            this.Controls.Add(this.TextBox_Input);
            this.Controls.Add(this.Button_Config);
            this.Controls.Add(this.Button_Browser);
            this.Controls.Add(this.CheckBox_Edit);
            this.Controls.Add(this.Button_ThemeUp);
            this.Controls.Add(this.Button_Degrees);
            this.Controls.Add(this.Button_Frac);
            this.Controls.Add(this.Button_Pow);
            this.Controls.Add(this.Button_Root);
            this.Controls.Add(this.Button_ln);
            this.Controls.Add(this.Button_log);
            this.Controls.Add(this.Button_Tan);
            this.Controls.Add(this.Button_Cos);
            this.Controls.Add(this.Button_Sin);
            this.Controls.Add(this.ComboBox_Theme);
            this.Controls.Add(this.Button_ThemePrev);
            this.Controls.Add(this.Button_ThemeNext);
            this.Controls.Add(this.Label_Limit);
            this.Controls.Add(this.Button_Save);
            this.Controls.Add(this.CheckBox_DirectCalc);
            this.Controls.Add(this.Button_Info);
            this.Controls.Add(this.ComboBox_Title);
            this.Controls.Add(this.Button_TitlePrev);
            this.Controls.Add(this.Button_TitleNext);
            this.Controls.Add(this.Button_Calculate);
            this.Controls.Add(this.Button_Del);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(1);
            this.Name = "CalcLetterGUI";
            this.Text = "Calc Letter";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.CalcLetterGUI_FormClosed);
            this.Load += new System.EventHandler(this.CalcLetterGUI_Load);
            this.Shown += new System.EventHandler(this.CalcLetterGUI_Shown);
            this.Resize += new System.EventHandler(this.CalcLetterGUI_Resize);
            this.Input_MenuStrip.ResumeLayout(false);
            this.Canvas_MenuStrip.ResumeLayout(false);
            this.CopyBox_MenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
