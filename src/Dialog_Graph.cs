/*
 * Plots values computed from the parent window's TeX formula text and can export them to Excel.
 * When the form is shown, it starts an asynchronous calculation through the parent and polls it
 * with a 100 ms timer. When the result arrives, it fills the input, X and Y variable lists and
 * checks whether any variable is assigned more than once, which enables a repeat-calculation mode.
 * Creating a graph works in one of two ways: it sweeps the chosen input variable across a range by
 * prepending an assignment and recalculating each step, or, in repeat mode, it feeds each pass's
 * results for the reassigned variables into the next pass. Each pass is parsed into a GraphData
 * object that accumulates the X and Y values. The loop pumps messages so the same button can
 * cancel it, then the data is drawn on the chart, optionally over earlier runs, or written to a
 * workbook with a chart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Threading.Tasks;
using System.Diagnostics;
using Excel = Microsoft.Office.Interop.Excel;


namespace CalcLetter
{
	/// <summary>
	/// Reads the formula text, calculation time, key code and settings dialog from the parent
	/// passed to the constructor, so that parent must stay alive while the dialog is open.
	/// </summary>
	public class Dialog_Graph : Form
	{
		/// <summary>
		/// Queried only after the asynchronous initial calculation has completed; its result
		/// decides whether the repeat-calculation checkbox is offered.
		/// </summary>
		[DllImport ("calcletter_2.1.3.dll", EntryPoint = "DLL_texcalc_ExistSelfSubstitution")]
		public static extern bool DLL_texcalc_ExistSelfSubstitution(); // TeX数式に自己代入が含まれているかを調べる

		/// <summary>
		/// Number of numbered workbook file names tried in turn when saving, so up to five copies
		/// can be open in Excel at once before saving fails.
		/// </summary>
		private const int EXCELBOOK_FILECOUNT = 5;
		private const string STR_BUTTON_GRAPH = "グラフ作成";
		private const string STR_BUTTON_EXCEL = "エクセル出力";
		private const string STR_BUTTON_BUSY = "グラフ作成中";
		private const string STR_BUTTON_STOP = "中断";

		private CalcLetterGUI calc_gui;
		/// <summary>
		/// 0 plots against the input variable directly; 1 plots against a second computed variable
		/// (parametric display). SetMode forces it back to 0 when there are too few X candidates.
		/// </summary>
		private int mode;
		private bool sim_mode_enable;
		private bool output_all;
		/// <summary>
		/// True while the graph loop runs; clicking the create button again, or closing the form,
		/// clears it so the loop stops at its next check.
		/// </summary>
		private bool runnning;
		/// <summary>
		/// Seconds taken by one calculation, copied from the parent when the initial calculation
		/// finishes, and used for the time estimate shown in Label_Msg.
		/// </summary>
		private double calc_time;
		/// <summary>
		/// Fixed when the form is constructed from the process's current directory, so a later
		/// change of directory does not move the export files.
		/// </summary>
		private string EXCELBOOK_FILENAME = Directory.GetCurrentDirectory() + @"\tmp\graph";
		private CalcLetterGUI.LABEL_LIST label_variable_input;
		private CalcLetterGUI.LABEL_LIST label_variable_x;
		private CalcLetterGUI.LABEL_LIST label_variable_y;
		/// <summary>
		/// The last chosen variable names, kept so that a refresh can reselect the same entries
		/// after the combo boxes are rebuilt.
		/// </summary>
		private string selected_variable_input = "";
		private string selected_variable_x = "";
		private string selected_variable_y = "";
		/// <summary>
		/// Left-hand variables that are assigned more than once in the formula text; filled during
		/// initialisation and used to carry values between repeat passes.
		/// </summary>
		private List<string> reassignment_variables = new List<string>();
		/// <summary>
		/// One Series array per earlier run, in drawing order; DispGraph redraws all of them when
		/// overlap is checked, and any change of variable or mode clears it.
		/// </summary>
		private List<Series[]> seriesLine_old = new List<Series[]>();
		/// <summary>
		/// Produces the calculated query text for the initial pass; Timer_Init_Calc_Tick polls
		/// IsCompleted rather than awaiting it, so the UI thread is never blocked.
		/// </summary>
		private Task<string> task;
		private Timer Timer_Init_Calc;
		private GraphData gd;

		private IContainer components;
		private GroupBox groupBox1;
		private Label Label_Range;
		private TextBox TextBox_StartValue;
		private TextBox TextBox_EndValue;
		private Label Label_Msg;
		private TextBox TextBox_Division;
		private Label Label_Division;
		private GroupBox groupBox3;
		private ComboBox ComboBox_VariableNameY;
		private ComboBox ComboBox_VariableNameInput;
		private Panel Panel_VariableNameY;
		private Button Button_VariableNameY_Prev;
		private Button Button_VariableNameY_Next;
		private Panel Panel_VariableNameInput;
		private Button Button_VariableNameInput_Prev;
		private Button Button_VariableNameInput_Next;
		private GroupBox groupBox2;
		private Button Button_VariableNameX_Prev;
		private Button Button_VariableNameX_Next;
		private Panel Panel_VariableNameX;
		private ComboBox ComboBox_VariableNameX;
		private Button Button_Mode;
		private Button Button_CreateGraph;
		private Chart Chart_Graph;
		private Button Button_Excel;
		private Label Label_Blind;
		private Label Label_Input;
		private CheckBox CheckBox_Simulation;
		private CheckBox CheckBox_Overlap;

		/// <summary>
		/// The label arrays start empty before any ShowTexLabel call receives them by ref. The
		/// timer is only created here and is enabled later by Dialog_Graph_Init.
		/// </summary>
		public Dialog_Graph(CalcLetterGUI parent)
		{
			InitializeComponent();

			calc_gui = parent;
			label_variable_input.objLabel = new Label[]{};
			label_variable_input.objLine = new Label[]{};
			label_variable_x.objLabel = new Label[]{};
			label_variable_x.objLine = new Label[]{};
			label_variable_y.objLabel = new Label[]{};
			label_variable_y.objLine = new Label[]{};
			Timer_Init_Calc = new Timer();
			Timer_Init_Calc.Interval = 100;
			Timer_Init_Calc.Tick += new EventHandler(Timer_Init_Calc_Tick);
		}

		private void Dialog_Graph_Shown(object sender, EventArgs e)
		{
			output_all = calc_gui.conf_dlg.CheckBox_NoErase.Checked;
			// Init runs before the chart is cleared, so the placeholder series built in
			// InitializeComponent never shows.
			Dialog_Graph_Init();
			Chart_Graph.Series.Clear();
		}

		/// <summary>
		/// Returns false without doing anything while the form is hidden. Otherwise it hides every
		/// input control and empties the lists until the asynchronous result arrives, so nothing
		/// can be used on stale data.
		/// </summary>
		public bool Dialog_Graph_Init()
		{
			if(!Visible) return false;

			Button_Mode.Visible = false;
			CheckBox_Simulation.Visible = false;
			calc_gui.ShowTexLabel(Panel_VariableNameInput, "", ref label_variable_input, 0, 0, SystemColors.ControlText, null, null, null, null);
			calc_gui.ShowTexLabel(Panel_VariableNameX, "", ref label_variable_x, 0, 0, SystemColors.ControlText, null, null, null, null);
			calc_gui.ShowTexLabel(Panel_VariableNameY, "", ref label_variable_y, 0, 0, SystemColors.ControlText, null, null, null, null);
			ComboBox_VariableNameInput.Items.Clear();
			ComboBox_VariableNameX.Items.Clear();
			ComboBox_VariableNameY.Items.Clear();
			Button_VariableNameInput_Prev.Visible = false;
			Button_VariableNameInput_Next.Visible = false;
			Button_VariableNameX_Prev.Visible = false;
			Button_VariableNameX_Next.Visible = false;
			Button_VariableNameY_Prev.Visible = false;
			Button_VariableNameY_Next.Visible = false;
			TextBox_StartValue.Visible = false;
			TextBox_EndValue.Visible = false;
			TextBox_Division.Visible = false;
			Label_Range.Visible = false;
			Label_Division.Visible = false;
			Button_CreateGraph.Enabled = false;
			Button_Excel.Visible = false;
			if(calc_gui.key_code != calc_gui.pswd_dlg.PASSKEY)Label_Blind.Visible = true;

			// Runs the parent's current formula text without comments; the timer enabled next
			// picks up the result.
			task = calc_gui.Calculate_Async_GraphInit(calc_gui.tex_query_rmcomment, 60, 60, 60, false, false);
			Timer_Init_Calc.Enabled = true;

			return true;
		}

		private void Dialog_Graph_FormClosing(object sender, FormClosingEventArgs e)
		{
			runnning = false;
			// Clearing the flag first makes a running graph loop return at its next check after
			// DoEvents.
			calc_gui.UpdateDirectCalc();
		}

		/// <summary>
		/// Runs every 100 ms and returns after only updating the message until the task has
		/// completed. It then disables itself, so the rest of the handler runs once for each
		/// Dialog_Graph_Init call.
		/// </summary>
		public void Timer_Init_Calc_Tick(object sender, EventArgs e)
		{
			if(!task.IsCompleted)
			{
				Label_Msg.Text = "計算中 …";
				return;
			}
			Timer_Init_Calc.Enabled = false;

			gd = new GraphData();
			string query = task.Result;
			calc_time = calc_gui.calc_time;

			// 各変数を取得する
			gd.ParseText(query);

			// 横軸の変数一覧を更新
			ComboBox_VariableNameX.Items.Clear();
			// The X and Y lists are filled from the same selectable output variables; the input
			// list is filled separately below from the raw formula text.
			ComboBox_VariableNameX.Items.AddRange(gd.GetSelectableOutputVariable().ToArray());

			// 縦軸の変数一覧を更新
			ComboBox_VariableNameY.Items.Clear();
			ComboBox_VariableNameY.Items.AddRange(gd.GetSelectableOutputVariable().ToArray());
			bool update_x = true;
			bool update_y = true;
			// Reselects the previous choice by exact string match; setting SelectedIndex fires the
			// change handler, which stores the name again and redraws its TeX label.
			for(int i=0; i<ComboBox_VariableNameX.Items.Count; i++)
			{
				if(selected_variable_x == ComboBox_VariableNameX.Items[i].ToString())
				{
					ComboBox_VariableNameX.SelectedIndex = i;
					update_x = false;
				}
			}
			// If the previous name has gone, the first item is selected instead, or the label is
			// cleared when the list is empty.
			if(ComboBox_VariableNameX.SelectedIndex<0)
			{
				if(ComboBox_VariableNameX.Items.Count>0)
				{
					ComboBox_VariableNameX.SelectedIndex = 0;
				}
				else
				{
					calc_gui.ShowTexLabel(Panel_VariableNameX, "", ref label_variable_x, 0, 0, SystemColors.ControlText, null, null, null, null);
				}
			}
			for(int i=0; i<ComboBox_VariableNameY.Items.Count; i++)
			{
				if(selected_variable_y == ComboBox_VariableNameY.Items[i].ToString())
				{
					ComboBox_VariableNameY.SelectedIndex = i;
					update_y = false;
				}
			}
			if(ComboBox_VariableNameY.SelectedIndex < 0)
			{
				if(ComboBox_VariableNameY.Items.Count>0)
				{
					ComboBox_VariableNameY.SelectedIndex = 0;
				}
				else
				{
					calc_gui.ShowTexLabel(Panel_VariableNameY, "", ref label_variable_y, 0, 0, SystemColors.ControlText, null, null, null, null);
				}
			}
			// A choice that could not be restored makes earlier series meaningless, so the overlap
			// history and the chart are reset.
			if(update_x || update_y)
			{
				seriesLine_old.Clear();
				CheckBox_Overlap.Visible = false;
				CheckBox_Overlap.Checked = false;
				Button_Excel.Visible = false;
				Chart_Graph.Series.Clear();
			}

			//  横軸・縦軸ボタンの操作
			if(ComboBox_VariableNameX.Items.Count > 1)
			{
				Button_VariableNameX_Prev.Visible = true;
				Button_VariableNameX_Next.Visible = true;
			}
			else
			{
				Button_VariableNameX_Prev.Visible = false;
				Button_VariableNameX_Next.Visible = false;
			}
			if(ComboBox_VariableNameY.Items.Count > 1)
			{
				Button_VariableNameY_Prev.Visible = true;
				Button_VariableNameY_Next.Visible = true;
			}
			else
			{
				Button_VariableNameY_Prev.Visible = false;
				Button_VariableNameY_Next.Visible = false;
			}

			// 横軸の変数一覧を更新
			List<string> variable_list = gd.GetSelectableInputVariable(calc_gui.tex_query_rmcomment);
			ComboBox_VariableNameInput.Items.Clear();
			ComboBox_VariableNameInput.Items.AddRange(variable_list.ToArray());
			Label_Input.Text = "";

			// 自己代入を含む数式でシミュレーションモードが選択可能か調べる
			sim_mode_enable = DLL_texcalc_ExistSelfSubstitution();
			// Repeat mode is offered only when the native check reports self-substitution; the
			// scan below works out which variables are involved.
			if(sim_mode_enable)
			{
				CheckBox_Simulation.Visible = true;

				// 計算式を見てシミュ－レーション計算に必要な数式は以下に分離
				reassignment_variables.Clear();
				string[] text_mathproblem = calc_gui.tex_query_rmcomment.Split('\n');

				// 全数式を見て再代入している場合の処理
				for(int i=0; i<text_mathproblem.Count(); i++)
				{
					// iが左辺の変数を取得
					string tenkai_temp0 = ParseTex.GetLeftSideVariable(text_mathproblem[i]);
					if(tenkai_temp0 == "") continue;

					// i+1以降を調べて再代入している変数か調べる
					for(int j=i+1; j<text_mathproblem.Count(); j++)
					{
						// jが左辺の変数を取得
						string tenkai_temp1 = ParseTex.GetLeftSideVariable(text_mathproblem[j]);
						if(tenkai_temp0 == tenkai_temp1)
						{
							// 再代入が既に調べた変数か調べる
							bool TENKAI_temp = false;
							for(int string_number = 0; string_number < reassignment_variables.Count(); string_number++)
							{
								if(reassignment_variables[string_number] == tenkai_temp0)
								{
									TENKAI_temp = true;
									break;
								}
							}

							// 初回(計算した回数)のみ再代入に必要な数式をピックアップ
							if(!TENKAI_temp)
							{
								reassignment_variables.Add(tenkai_temp0);

								// 変数入力に必要な数式を選択する
								string exp = calc_gui.Calculate_Sync(text_mathproblem[i], 3, 3, 3, true, false);
								Label_Input.Text += ParseTex.TexToText(exp) + "\n";
								break;
							}
						}
					}
				}
			}
			// Reapplies the current mode against the new lists, which may drop mode 1 back to 0,
			// and refreshes the enabled state of the create button.
			SetMode(mode);
			calc_gui.UpdateDirectCalc();
		}

		private void Button_Mode_Click(object sender, EventArgs e)
		{
			// Toggles between 0 and 1. SetMode reverts to 0 if there are not enough X variables,
			// and the overlap history is dropped because the axes change.
			SetMode((mode+1) % 2);
			seriesLine_old.Clear();
			CheckBox_Overlap.Visible = false;
			CheckBox_Overlap.Checked = false;
		}

		/// <summary>
		/// Switching repeat mode on or off changes which controls are shown and what the X values
		/// mean, so earlier series are discarded.
		/// </summary>
		private void CheckBox_Simulation_CheckedChanged(object sender, EventArgs e)
		{
			SetMode(mode);
			seriesLine_old.Clear();
			CheckBox_Overlap.Visible = false;
			CheckBox_Overlap.Checked = false;
		}

		/// <summary>
		/// Keeps the selected name in step with the combo box and draws it as a TeX label in the
		/// panel around it.
		/// </summary>
		private void ComboBox_VariableNameInput_SelectedIndexChanged(object sender, EventArgs e)
		{
			selected_variable_input = ComboBox_VariableNameInput.Text;
			calc_gui.ShowTexLabel(Panel_VariableNameInput, ComboBox_VariableNameInput.Text, ref label_variable_input, 0, 0, SystemColors.ControlText, null, null, null, null);
		}

		private void ComboBox_VariableNameX_SelectedIndexChanged(object sender, EventArgs e)
		{
			selected_variable_x = ComboBox_VariableNameX.Text;
			calc_gui.ShowTexLabel(Panel_VariableNameX, ComboBox_VariableNameX.Text, ref label_variable_x, 0, 0, SystemColors.ControlText, null, null, null, null);
		}

		private void ComboBox_VariableNameY_SelectedIndexChanged(object sender, EventArgs e)
		{
			selected_variable_y = ComboBox_VariableNameY.Text;
			calc_gui.ShowTexLabel(Panel_VariableNameY, ComboBox_VariableNameY.Text, ref label_variable_y, 0, 0, SystemColors.ControlText, null, null, null, null);
		}

		/// <summary>
		/// Steps backwards with wraparound. With 3 items and index 0, (0+3-1)%3 gives 2. Every
		/// arrow button also drops the overlap history, since the plotted variable changes.
		/// </summary>
		private void Button_VariableNameInput_Prev_Click(object sender, EventArgs e)
		{
			if(ComboBox_VariableNameInput.Items.Count==0) return;

			ComboBox_VariableNameInput.SelectedIndex = (ComboBox_VariableNameInput.SelectedIndex + ComboBox_VariableNameInput.Items.Count - 1) % ComboBox_VariableNameInput.Items.Count;
			seriesLine_old.Clear();
			CheckBox_Overlap.Visible = false;
			CheckBox_Overlap.Checked = false;
		}

		private void Button_VariableNameInput_Next_Click(object sender, EventArgs e)
		{
			if(ComboBox_VariableNameInput.Items.Count==0) return;

			// Steps forwards with wraparound. With 3 items and index 2, (2+1)%3 gives 0. From no
			// selection (-1) it moves to 0.
			ComboBox_VariableNameInput.SelectedIndex = (ComboBox_VariableNameInput.SelectedIndex + 1) % ComboBox_VariableNameInput.Items.Count;
			seriesLine_old.Clear();
			CheckBox_Overlap.Visible = false;
			CheckBox_Overlap.Checked = false;
		}

		private void Button_VariableNameX_Prev_Click(object sender, EventArgs e)
		{
			if(ComboBox_VariableNameX.Items.Count==0) return;

			ComboBox_VariableNameX.SelectedIndex = (ComboBox_VariableNameX.SelectedIndex + ComboBox_VariableNameX.Items.Count - 1) % ComboBox_VariableNameX.Items.Count;
			seriesLine_old.Clear();
			CheckBox_Overlap.Visible = false;
			CheckBox_Overlap.Checked = false;
		}

		private void Button_VariableNameX_Next_Click(object sender, EventArgs e)
		{
			if(ComboBox_VariableNameX.Items.Count==0) return;

			ComboBox_VariableNameX.SelectedIndex = (ComboBox_VariableNameX.SelectedIndex + 1) % ComboBox_VariableNameX.Items.Count;
			seriesLine_old.Clear();
			CheckBox_Overlap.Visible = false;
			CheckBox_Overlap.Checked = false;
		}

		private void Button_VariableNameY_Prev_Click(object sender, EventArgs e)
		{
			if(ComboBox_VariableNameY.Items.Count==0) return;

			ComboBox_VariableNameY.SelectedIndex = (ComboBox_VariableNameY.SelectedIndex + ComboBox_VariableNameY.Items.Count - 1) % ComboBox_VariableNameY.Items.Count;
			seriesLine_old.Clear();
			CheckBox_Overlap.Visible = false;
			CheckBox_Overlap.Checked = false;
		}

		private void Button_VariableNameY_Next_Click(object sender, EventArgs e)
		{
			if(ComboBox_VariableNameY.Items.Count==0) return;

			ComboBox_VariableNameY.SelectedIndex = (ComboBox_VariableNameY.SelectedIndex + 1) % ComboBox_VariableNameY.Items.Count;
			seriesLine_old.Clear();
			CheckBox_Overlap.Visible = false;
			CheckBox_Overlap.Checked = false;
		}

		/// <summary>
		/// Marks the box pink when its text, minus one trailing degree sign, is not a number.
		/// ChangeCreateGraphButton reads that colour as the validity flag.
		/// </summary>
		private void TextBox_StartValue_TextChanged(object sender, EventArgs e)
		{
			// 初項の入力チェック
			TextBox_StartValue.BackColor = SystemColors.Window;
			string tmp = TextBox_StartValue.Text;
			if(tmp.Length > 0 && tmp.Substring(tmp.Length-1) == "°") tmp = tmp.Substring(0, tmp.Length-1);
			try
			{
				double.Parse(tmp);
			}
			catch
			{
				TextBox_StartValue.BackColor = Color.Pink;
			}

			// ボタンを切り替える
			ChangeCreateGraphButton();
		}

		/// <summary>
		/// Despite the name, this validates the end value of the range, using the same rule as the
		/// start value.
		/// </summary>
		private void TextBox_Increment_TextChanged(object sender, EventArgs e)
		{
			// 公差の入力チェック
			TextBox_EndValue.BackColor = SystemColors.Window;
			string tmp = TextBox_EndValue.Text;
			if(tmp.Length > 0 && tmp.Substring(tmp.Length-1) == "°") tmp = tmp.Substring(0, tmp.Length-1);
			try
			{
				double.Parse(tmp);
			}
			catch
			{
				TextBox_EndValue.BackColor = Color.Pink;
			}

			// ボタンを切り替える
			ChangeCreateGraphButton();
		}

		/// <summary>
		/// Accepts only a positive integer; zero, negatives and non-numbers turn the box pink. With
		/// MaxLength 4 the largest value that can be typed is 9999.
		/// </summary>
		private void TextBox_Repeat_TextChanged(object sender, EventArgs e)
		{
			// 繰り返しの入力チェック
			TextBox_Division.BackColor = SystemColors.Window;
			try
			{
				if(int.Parse(TextBox_Division.Text) <= 0)
				{
					TextBox_Division.BackColor = Color.Pink;
				}
			}
			catch
			{
				TextBox_Division.BackColor = Color.Pink;
			}

			// ボタンを切り替える
			ChangeCreateGraphButton();
		}

		/// <summary>
		/// Sets the mode and decides which input controls are visible for the chosen mode and for
		/// whether repeat calculation is on.
		/// </summary>
		private void SetMode(int change_mode)
		{
			// 表示モードの設定
			do
			{
				mode = change_mode;
				switch(mode)
				{
				case 0: // シンプル
					break;
				case 1: // 媒介変数表示
					if(ComboBox_VariableNameX.Items.Count <= 1)
					{
						change_mode = 0;
						continue;
					}
					break;
				}
			}while(mode!=change_mode);

			if(ComboBox_VariableNameX.Items.Count <= 1) Button_Mode.Visible = false;
			else Button_Mode.Visible = true;
			switch(mode)
			{
			case 0: // シンプル
				groupBox1.Text = "横軸の設定";
				groupBox2.Visible = false;
				break;
			case 1: // 媒介変数表示
				groupBox1.Text = "媒介変数";
				groupBox2.Visible = true;
				break;
			};
			// Repeat mode overrides the group title set by the switch above, whichever display
			// mode is active.
			if(sim_mode_enable && CheckBox_Simulation.Checked)
			{
				 groupBox1.Text = "繰り返し計算する変数";
			}

			// In range mode, the range and division inputs appear only if there is an input
			// variable to sweep.
			if(!sim_mode_enable || !CheckBox_Simulation.Checked)
			{
				Label_Input.Visible = false;
				Label_Division.Text = "分割数";
				if(ComboBox_VariableNameInput.Items.Count > 0)
				{
					Label_Range.Visible = true;
					TextBox_StartValue.Visible = true;
					TextBox_EndValue.Visible = true;
					Label_Division.Visible = true;
					TextBox_Division.Visible = true;
				}
				else
				{
					Label_Range.Visible = false;
					TextBox_StartValue.Visible = false;
					TextBox_EndValue.Visible = false;
					Label_Division.Visible = false;
					TextBox_Division.Visible = false;
				}

				// 横軸の表示
				for(int i=0; i<ComboBox_VariableNameInput.Items.Count; i++)
				{
					if(selected_variable_input == ComboBox_VariableNameInput.Items[i].ToString())
					{
						ComboBox_VariableNameInput.SelectedIndex = i;
						// The handler is called explicitly because setting SelectedIndex to the
						// index it already has raises no change event, and the TeX label would not
						// be redrawn.
						ComboBox_VariableNameInput_SelectedIndexChanged(null, null);
					}
				}
				if(ComboBox_VariableNameInput.SelectedIndex<0)
				{
					if(ComboBox_VariableNameInput.Items.Count>0)
					{
						ComboBox_VariableNameInput.SelectedIndex = 0;
						ComboBox_VariableNameInput_SelectedIndexChanged(null, null);
					}
					else calc_gui.ShowTexLabel(Panel_VariableNameInput, "", ref label_variable_input, 0, 0, SystemColors.ControlText, null, null, null, null);
				}
				if(ComboBox_VariableNameInput.Items.Count > 1)
				{
					Button_VariableNameInput_Prev.Visible = true;
					Button_VariableNameInput_Next.Visible = true;
				}
				else
				{
					Button_VariableNameInput_Prev.Visible = false;
					Button_VariableNameInput_Next.Visible = false;
				}
			}
			else // 繰り返し計算
			{
				Label_Input.Visible = true;
				Label_Range.Visible = false;
				TextBox_StartValue.Visible = false;
				TextBox_EndValue.Visible = false;
				Label_Division.Text = "実行回数";
				Label_Division.Visible = true;
				TextBox_Division.Visible = true;
				calc_gui.ShowTexLabel(Panel_VariableNameInput, "", ref label_variable_input, 0, 0, SystemColors.ControlText, null, null, null, null);
				Button_VariableNameInput_Prev.Visible = false;
				Button_VariableNameInput_Next.Visible = false;
			}

			ChangeCreateGraphButton();
		}

		/// <summary>
		/// In repeat mode none of these checks apply, so the button is always enabled there. The
		/// time estimate is calc_time times (division+1). For example, 0.02 s with 100 divisions
		/// shows 2.020 s.
		/// </summary>
		private void ChangeCreateGraphButton()
		{
			bool create_graph_button_enable = true;
			if(!sim_mode_enable || !CheckBox_Simulation.Checked)
			{
				// 範囲・繰り返しに誤りがあるかチェックする
				if(TextBox_StartValue.BackColor == Color.Pink)
				{
					create_graph_button_enable = false;
				}
				if(TextBox_EndValue.BackColor == Color.Pink)
				{
					create_graph_button_enable = false;
				}
				if(TextBox_Division.BackColor == Color.Pink)
				{
					create_graph_button_enable = false;
				}

				// 軸の変数が選択されているかチェック
				if(ComboBox_VariableNameInput.SelectedIndex<0)
				{
					create_graph_button_enable = false;
				}

				if(ComboBox_VariableNameY.SelectedIndex<0)
				{
					create_graph_button_enable = false;
				}
			}

			if(create_graph_button_enable)
			{
				Button_CreateGraph.Enabled = true;
			}
			else
			{
				Button_CreateGraph.Enabled = false;
			}

			try
			{
				int division = int.Parse(TextBox_Division.Text);
				if(division > 0)
				{
					Label_Msg.Text = "計算時間の目安 " + (calc_time * (division+1)).ToString("F3") + " s";
				}
				else
				{
					Label_Msg.Text = "";
				}
			}
			catch
			{
				Label_Msg.Text = "";
			};
		}

		/// <summary>
		/// Each click either starts a run or, during a run, acts as the stop button; the reentrant
		/// click comes through Application.DoEvents inside the loop.
		/// </summary>
		private void Button_CreateGraph_Click(object sender, EventArgs e)
		{
			string variable_x;
			double start_x;
			double stop_x;
			string unit_string = "";
			int division;
			string query_EmbedAnswer = "";

			// 繰り返し計算を中止するかどうかをチェック
			if(runnning)
			{
				runnning = false;
				return;
			}

			gd = new GraphData();
			string text = calc_gui.tex_query_rmcomment;

			string stringFrom = TextBox_StartValue.Text;
			string stringTo = TextBox_EndValue.Text;

			// A trailing degree sign on either bound is removed before parsing and then added to
			// every generated value, so the sweep stays in degrees.
			if(stringFrom.Length > 0 && stringFrom.Substring(stringFrom.Length-1)=="°")
			{
				stringFrom = stringFrom.Substring(0, stringFrom.Length-1);
				unit_string = "°"; // 角度の場合
			}
			if(stringTo.Length > 0 && stringTo.Substring(stringTo.Length-1)=="°")
			{
				stringTo = stringTo.Substring(0, stringTo.Length-1);
				unit_string = "°"; // 角度の場合
			}

			try
			{
				variable_x = ComboBox_VariableNameInput.Text;
				start_x = double.Parse(stringFrom);
				stop_x = double.Parse(stringTo);
				division = int.Parse(TextBox_Division.Text);
			}
			catch
			{
				Label_Msg.Text = "範囲・繰り返しの値を見直してください。";
				return;
			}

			// グラフ作成中は表示を変更し、計算中止命令ができるようにする
			Button_CreateGraph.Text = STR_BUTTON_STOP;
			Button_CreateGraph.Update();
			CheckBox_Overlap.Visible = false;
			Button_Excel.Visible = false;
			runnning = true;

			// Runs division+1 passes from 0 to division inclusive. For example, start 0, end 100
			// and division 100 gives x = 0, 1, ..., 100, which is 101 points.
			for(int repeat_count = 0; repeat_count <= division; repeat_count++)
			{
				double x;
				string[] text_array;
				double x_value;
				string xvariable;
				bool x_found;
				bool x_nan;

				if(!sim_mode_enable || !CheckBox_Simulation.Checked)
				{
					// 横軸に指定した変数に代入式があれば削除する
					if(repeat_count == 0) text = EraseSubstitution(text, variable_x);
					x = start_x + (stop_x - start_x) / division * repeat_count;

					// 変数の値を再度、計算する
					query_EmbedAnswer = calc_gui.Calculate_Sync(variable_x + "=" + x.ToString("0.####################################################################################################") + unit_string + "\n" + text, 60, 60, 60, false, false);
				}
				else
				{
					// 自己代入ではない数式を相当する数式をピックアップ
					text_array = query_EmbedAnswer.Split('\n');
					query_EmbedAnswer = "";
					for(int string_number = 0; string_number < text_array.Count(); string_number++)
					{
						// 繰り返し計算が必要な変数の数式を全ピックアップ
						string string_variable = ParseTex.GetLeftSideVariable(text_array[string_number]);
						for(int temp = 0; temp < reassignment_variables.Count(); temp++)
						{
							if(string_variable == reassignment_variables[temp])
							{
								if(ParseTex.GetAnwerVariable(text_array[string_number]) == "")
								{
									runnning = false;
									Label_Msg.Text = "計算不能のため処理をキャンセルしました。";
									Button_CreateGraph.Text = STR_BUTTON_GRAPH;
									return;
								}
								query_EmbedAnswer += text_array[string_number] + "\n";
								break;
							}
						}
					}
					// The carried-over results are put before the formula text, and duplicate
					// variable lines are removed from the result.
					query_EmbedAnswer = calc_gui.Calculate_Sync(query_EmbedAnswer + "\n" + text, 60, 60, 60, true, false);
					query_EmbedAnswer = ParseTex.EraseDuplicateVariables(query_EmbedAnswer);

					// 代入しない変数の数式を相当する数式をピックアップ
					if(repeat_count == 0)
					{
						repeat_count = 1;
						for(int temp0 = 0; temp0 < reassignment_variables.Count(); temp0++)
						{
							text = EraseSubstitution(text, reassignment_variables[temp0]);
						}
					}
					x = repeat_count;

					Label_Input.Text = "";
					text_array = query_EmbedAnswer.Split('\n');
					for(int temp1 = 0; temp1 < text_array.Count(); temp1++)
					{
						// 繰り返し計算が必要な変数の数式を全ピックアップ
						string temp2 = ParseTex.GetLeftSideVariable(text_array[temp1]);
						for(int temp3 = 0; temp3 < reassignment_variables.Count(); temp3++)
						{
							if(temp2 == reassignment_variables[temp3])
							{
								string temp4 = calc_gui.Calculate_Sync(text_array[temp1], 3, 3, 3, true, false);
								Label_Input.Text += ParseTex.TexToText(temp4 + "\n");
							}
						}
					}
				}

				// 計算結果を変数を抽出する
				gd.ParseText(query_EmbedAnswer);

				// 横軸に使う変数が計算された場合のチェック
				x_value = x;
				xvariable = variable_x.Replace(" ","");
				x_found = false;
				x_nan = false;
				// In mode 1, the X value is the first value of the result whose "variable unit"
				// text equals the chosen X entry; a NaN there skips the point. In repeat mode 0,
				// the axis is labelled with the pass count.
				for(int it=0; it<gd.result.Count; it++)
				{
					if(mode==1 && !x_found)
					{
						if(gd.result[it].variable+" "+gd.result[it].unit == ComboBox_VariableNameX.Text)
						{
							x_found = true;
							x_value = gd.result[it].value[0];
							if(double.IsNaN(x_value))
							{
								x_nan = true;
								break;
							}
							xvariable = gd.result[it].variable + " " + gd.result[it].unit;
						}
					}
					else if(mode==0 && sim_mode_enable && CheckBox_Simulation.Checked)
					{
						xvariable =  "実行回数";
					}
				}
				// A pass that yields no parsed results ends the loop early; the empty-data check
				// after the loop then reports the failure.
				if(gd.result.Count==0) break;
				if(!x_nan)
				{
					// シミュレーション用データ作成
					gd.SetGraphAxisX(xvariable);
					gd.SetGraphAxisY(ComboBox_VariableNameY.Text);
					gd.SetGraphAxisXValue(x_value);
					gd.SetGraphAxisYValue();

					Label_Msg.Text = ParseTex.TexToText(gd.graph_variable_x) + " = " + x_value.ToString("0.####################################################################################################") + "\n";
					// Shows the latest value of the first Y series, which is the last element of
					// its list.
					if(gd.graph_variables_y.Count>0) Label_Msg.Text += ParseTex.TexToText(gd.graph_variables_y[0]) + " = " + gd.graph_values_y[0][gd.graph_values_y[0].Count-1].ToString() + "\n";
				}
				else
				{
					Label_Msg.Text = ParseTex.TexToText(variable_x) + " = " + x.ToString() + " の値が計算できません。";
				}
				Label_Msg.Update();
				// Pumps pending window messages so the label repaints and a stop click or a close
				// can clear runnning before the next pass.
				Application.DoEvents();

				// 計算が中止された場合の処理
				if(!runnning)
				{
					Label_Msg.Text = "処理をキャンセルしました。";
					Button_CreateGraph.Text = STR_BUTTON_GRAPH;
					CheckBox_Overlap.Visible = true;
					return;
				}
			}

			runnning = false;

			// Nothing to plot when no Y series exists or the first one is empty; the run ends with
			// an error message instead of drawing.
			if(gd.graph_values_y.Count==0 || gd.graph_values_y[0].Count==0)
			{
				Label_Msg.Text = "計算できません。数式を見直してください。";
				Button_CreateGraph.Text = STR_BUTTON_GRAPH;
				CheckBox_Overlap.Visible = true;
				return;
			}

			DispGraph();
			Button_CreateGraph.Text = STR_BUTTON_GRAPH;
			CheckBox_Overlap.Visible = true;
			if(calc_gui.key_code == calc_gui.pswd_dlg.PASSKEY)
			{
				Button_Excel.Visible = true;
			}
		}

		/// <summary>
		/// Removes only the first line whose left-hand variable matches; clearing variable makes
		/// later matches be kept. For example, "a=1\nb=a\na=2" with "a" gives "b=a\na=2\n". Every
		/// kept line gets a newline, including the last one.
		/// </summary>
		private string EraseSubstitution(string tex, string variable)
		{
			string[] split = tex.Split('\n');
			tex = "";
			for(int i=0; i<split.Count(); i++)
			{
				if(variable!="" && ParseTex.GetLeftSideVariable(split[i])==variable)
				{
					variable = "";
				}
				else
				{
					tex += split[i] + "\n";
				}
			}
			return tex;
		}

		/// <summary>
		/// Rebuilds the chart with one line series per Y variable, pairing each Y value with the X
		/// value at the same index.
		/// </summary>
		private void DispGraph()
		{
			if(gd.graph_values_y[0].Count==0) return;

			Chart_Graph.Titles.Clear();
			Chart_Graph.Series.Clear();
			Chart_Graph.ChartAreas.Clear();
			Series[] seriesLine = new Series[gd.graph_values_y.Count];
			for(int y_variable_count=0; y_variable_count<seriesLine.Length; y_variable_count++)
			{
				// Series1 を折線グラフに設定
				seriesLine[y_variable_count] = new Series();
				seriesLine[y_variable_count].ChartType = SeriesChartType.Line;
				seriesLine[y_variable_count].IsVisibleInLegend = false;
				seriesLine[y_variable_count].BorderWidth = 2;
				seriesLine[y_variable_count].MarkerStyle = MarkerStyle.Circle;
				seriesLine[y_variable_count].MarkerSize = 5;
			}

			// 値を追加する
			for(int y_variable_count=0; y_variable_count<seriesLine.Count(); y_variable_count++)
			{
				// 数値を挿入
				for(int i=0; i<gd.graph_values_x.Count; i++)
				{
					double x_value = (double)gd.graph_values_x[i];
					// Points with a coordinate beyond ±7.92e27 or equal to NaN are skipped one by
					// one, so a series can end up with fewer points than X values.
					if(x_value < -7.9228162514264334E+27 || x_value > 7.9228162514264334E+27) continue;
					double y_value = (double)gd.graph_values_y[y_variable_count][i];
					if(y_value < -7.9228162514264334E+27 || y_value > 7.9228162514264334E+27) continue;
					if(Double.IsNaN(x_value) || Double.IsNaN(y_value)) continue;
					seriesLine[y_variable_count].Points.Add(new DataPoint(x_value, y_value));
				}

				// 横軸が常にゼロならわずかにずらす
				bool add_0001 = true;
				for(int i=0; i<seriesLine[y_variable_count].Points.Count(); i++)
				{
					if(seriesLine[y_variable_count].Points[i].XValue!=0.0)
					{
						add_0001 = false;
					}
				}
				if(add_0001)
				{
					for(int i=0; i<seriesLine[y_variable_count].Points.Count(); i++)
					{
						seriesLine[y_variable_count].Points[i].XValue = 0.00000000001;
					}
				}
			}

			// 作成した Series を Chart に追加
			Chart_Graph.ChartAreas.Add(new ChartArea("Area1"));
			Chart_Graph.ChartAreas["Area1"].AxisX.Title = ParseTex.TexToText(gd.graph_variable_x);
			Chart_Graph.ChartAreas["Area1"].AxisY.Title = ParseTex.TexToText(gd.graph_variables_y[0]);
			Chart_Graph.ChartAreas["Area1"].AxisX.IsMarginVisible = false;
			// 1つ前のグラフを表示する（比較用）
			if(!CheckBox_Overlap.Checked)
			{
				seriesLine_old.Clear();
			}
			for(int i=0; i<seriesLine_old.Count; i++)
			{
				for(int j=0; j<seriesLine_old[i].Length; j++)
				{
					Chart_Graph.Series.Add(seriesLine_old[i][j]);
				}
			}
			for(int j=0; j<seriesLine.Length; j++)
			{
				Chart_Graph.Series.Add(seriesLine[j]);
			}
			seriesLine_old.Add(seriesLine);
		}

		/// <summary>
		/// The button is disabled and the cursor changed while the COM calls run on the UI thread,
		/// and both are restored afterwards.
		/// </summary>
		private void Button_Excel_Click(object sender, EventArgs e)
		{
			Button_Excel.Enabled = false;
			Button_Excel.Text = STR_BUTTON_BUSY;
			Cursor = Cursors.WaitCursor;
			OutputExcel();
			Cursor = Cursors.Default;
			Button_Excel.Text = STR_BUTTON_EXCEL;
			Button_Excel.Enabled = true;
		}

		/// <summary>
		/// Builds a table with a header row (X name, then each Y name) and one row per X value; NaN
		/// entries stay null and give blank cells.
		/// </summary>
		private void OutputExcel()
		{
			if(gd.graph_values_x.Count==0)
			{
				Label_Msg.Text = "先にグラフ作成を行ってください。";
				return;
			}

			Excel.Application ExcelApp = null;
			Excel.Workbook ExcelBook;
			Excel._Worksheet activeSheet;
			Excel.ChartObject excelChartObj;

			// 配列の指定(行数, 列数を指定）
			object[,] values = new object[gd.graph_values_x.Count+1, gd.graph_values_y.Count+1];
			values[0, 0] = ParseTex.TexToText(gd.graph_variable_x);
			for(int j=0; j<gd.graph_variables_y.Count; j++)
			{
				values[0, j+1] = ParseTex.TexToText(gd.graph_variables_y[j]);
			}

			for(int i=0; i<gd.graph_values_x.Count; i++)
			{
				if(!double.IsNaN((double)gd.graph_values_x[i]))
					values[i+1, 0] = gd.graph_values_x[i];
				for(int j=0; j<gd.graph_values_y.Count; j++)
				{
					if(!double.IsNaN((double)gd.graph_values_y[j][i]))
						values[i+1, j+1] = gd.graph_values_y[j][i];
				}
			}

			//Excelオブジェクトの作成
			try
			{
				// Creates an Excel instance through COM from a fixed class id. Alerts and the
				// window stay hidden while the sheet is filled.
				ExcelApp = (Excel.Application)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("00024500-0000-0000-C000-000000000046")));
				ExcelApp.DisplayAlerts = false;
				ExcelApp.Visible = false;

				//ブックを新規に作成
				ExcelBook = ExcelApp.Workbooks.Add();
				ExcelBook.CheckCompatibility = false;

				//シートのアクティブ化
				ExcelBook.Sheets[1].Name = "Graph";
				activeSheet = (Excel._Worksheet)ExcelBook.ActiveSheet;

				//各セルへ、workArrayの値を一括挿入
				activeSheet.Range[ activeSheet.Cells[1, 1], activeSheet.Cells[values.GetLength(0), values.GetLength(1)] ].Formula = values;

				//グラフオブジェクトの追加
				excelChartObj = ((Excel.ChartObjects)activeSheet.ChartObjects()).Add(150, 20, 500, 350);
				excelChartObj.Chart.ChartType = Excel.XlChartType.xlXYScatterLinesNoMarkers;
				excelChartObj.Chart.SetSourceData( activeSheet.Range[ activeSheet.Cells[1, 1], activeSheet.Cells[values.GetLength(0), values.GetLength(1)] ] );
				excelChartObj.Chart.Axes(Excel.XlAxisType.xlCategory, Excel.XlAxisGroup.xlPrimary).HasTitle = true;
				excelChartObj.Chart.Axes(Excel.XlAxisType.xlCategory, Excel.XlAxisGroup.xlPrimary).AxisTitle.Text = ParseTex.TexToText(gd.graph_variable_x);
			}
			catch
			{
				Label_Msg.Text = "Excelファイルを操作できません。";
				if(ExcelApp != null) ExcelApp.Quit();
				return;
			}

			//名前を付けて保存
			string filename = "";
			// Tries graph_0.xlsx to graph_4.xlsx in turn, moving on when saving fails, for example
			// because that file is still open. After the fifth failure the book and Excel are
			// closed and an error is shown.
			for(int i=0; i<EXCELBOOK_FILECOUNT; i++)
			{
				filename = EXCELBOOK_FILENAME + "_" + i.ToString() + ".xlsx";
				try
				{
					ExcelBook.SaveAs( filename , System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing,
									  Excel.XlSaveAsAccessMode.xlNoChange, System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing);

					//ブックを閉じる
					ExcelBook.Close(false);

					//Excelを閉じる
					ExcelApp.Quit();
					break;
				}
				catch
				{
					if(i == EXCELBOOK_FILECOUNT-1)
					{
						Label_Msg.Text = "Excelファイルを作成できません。\n表示中のExcelファイルがあれば閉じてください。";
						//ブックを閉じる
						ExcelBook.Close(false);

						//Excelを閉じる
						ExcelApp.Quit();
						return;
					}
					continue;
				}
			}
			// Opens the saved file with the shell's default handler for .xlsx.
			Process.Start(filename);
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds and lays out every control and wires all event handlers. The range and division
		/// boxes start at 0, 100 and 100.
		/// </summary>
		private void InitializeComponent()
		{
			ChartArea chartArea1 = new ChartArea();
			Legend legend1 = new Legend();
			Series series1 = new Series();
			this.groupBox1 = new GroupBox();
			this.Button_VariableNameInput_Prev = new Button();
			this.Button_VariableNameInput_Next = new Button();
			this.Panel_VariableNameInput = new Panel();
			this.ComboBox_VariableNameInput = new ComboBox();
			this.TextBox_Division = new TextBox();
			this.Label_Division = new Label();
			this.TextBox_EndValue = new TextBox();
			this.Label_Range = new Label();
			this.TextBox_StartValue = new TextBox();
			this.Button_CreateGraph = new Button();
			this.Label_Msg = new Label();
			this.groupBox3 = new GroupBox();
			this.Button_VariableNameY_Prev = new Button();
			this.Button_VariableNameY_Next = new Button();
			this.Panel_VariableNameY = new Panel();
			this.ComboBox_VariableNameY = new ComboBox();
			this.groupBox2 = new GroupBox();
			this.Button_VariableNameX_Prev = new Button();
			this.Button_VariableNameX_Next = new Button();
			this.Panel_VariableNameX = new Panel();
			this.ComboBox_VariableNameX = new ComboBox();
			this.Button_Mode = new Button();
			this.Chart_Graph = new Chart();
			this.Button_Excel = new Button();
			this.Label_Blind = new Label();
			this.Label_Input = new Label();
			this.CheckBox_Simulation = new CheckBox();
			this.CheckBox_Overlap = new CheckBox();
			this.groupBox1.SuspendLayout();
			this.Panel_VariableNameInput.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.Panel_VariableNameY.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.Panel_VariableNameX.SuspendLayout();
			((ISupportInitialize)(this.Chart_Graph)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.Button_VariableNameInput_Prev);
			this.groupBox1.Controls.Add(this.Button_VariableNameInput_Next);
			this.groupBox1.Controls.Add(this.Panel_VariableNameInput);
			this.groupBox1.Controls.Add(this.TextBox_Division);
			this.groupBox1.Controls.Add(this.Label_Division);
			this.groupBox1.Controls.Add(this.TextBox_EndValue);
			this.groupBox1.Controls.Add(this.Label_Range);
			this.groupBox1.Controls.Add(this.TextBox_StartValue);
			this.groupBox1.Location = new Point(12, 10);
			this.groupBox1.Margin = new Padding(3, 2, 3, 2);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Padding = new Padding(3, 2, 3, 2);
			this.groupBox1.Size = new Size(304, 165);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "横軸の設定";
			// 
			// Button_VariableNameInput_Prev
			// 
			this.Button_VariableNameInput_Prev.Font = new Font("MS UI Gothic", 8F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(128)));
			this.Button_VariableNameInput_Prev.Location = new Point(5, 25);
			this.Button_VariableNameInput_Prev.Margin = new Padding(2);
			this.Button_VariableNameInput_Prev.Name = "Button_VariableNameInput_Prev";
			this.Button_VariableNameInput_Prev.Size = new Size(28, 29);
			this.Button_VariableNameInput_Prev.TabIndex = 1;
			this.Button_VariableNameInput_Prev.Text = "《";
			this.Button_VariableNameInput_Prev.UseVisualStyleBackColor = true;
			this.Button_VariableNameInput_Prev.Visible = false;
			this.Button_VariableNameInput_Prev.Click += new EventHandler(this.Button_VariableNameInput_Prev_Click);
			// 
			// Button_VariableNameInput_Next
			// 
			this.Button_VariableNameInput_Next.Font = new Font("MS UI Gothic", 8F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(128)));
			this.Button_VariableNameInput_Next.Location = new Point(40, 25);
			this.Button_VariableNameInput_Next.Margin = new Padding(2);
			this.Button_VariableNameInput_Next.Name = "Button_VariableNameInput_Next";
			this.Button_VariableNameInput_Next.Size = new Size(28, 29);
			this.Button_VariableNameInput_Next.TabIndex = 2;
			this.Button_VariableNameInput_Next.Text = "》";
			this.Button_VariableNameInput_Next.UseVisualStyleBackColor = true;
			this.Button_VariableNameInput_Next.Visible = false;
			this.Button_VariableNameInput_Next.Click += new EventHandler(this.Button_VariableNameInput_Next_Click);
			// 
			// Panel_VariableNameInput
			// 
			this.Panel_VariableNameInput.Controls.Add(this.ComboBox_VariableNameInput);
			this.Panel_VariableNameInput.Location = new Point(83, 25);
			this.Panel_VariableNameInput.Margin = new Padding(2);
			this.Panel_VariableNameInput.Name = "Panel_VariableNameInput";
			this.Panel_VariableNameInput.Size = new Size(213, 58);
			this.Panel_VariableNameInput.TabIndex = 4;
			// 
			// ComboBox_VariableNameInput
			// 
			this.ComboBox_VariableNameInput.FormattingEnabled = true;
			this.ComboBox_VariableNameInput.Location = new Point(7, 10);
			this.ComboBox_VariableNameInput.Margin = new Padding(2);
			this.ComboBox_VariableNameInput.Name = "ComboBox_VariableNameInput";
			this.ComboBox_VariableNameInput.Size = new Size(167, 20);
			this.ComboBox_VariableNameInput.TabIndex = 3;
			this.ComboBox_VariableNameInput.Visible = false;
			this.ComboBox_VariableNameInput.SelectedIndexChanged += new EventHandler(this.ComboBox_VariableNameInput_SelectedIndexChanged);
			// 
			// TextBox_Division
			// 
			this.TextBox_Division.Location = new Point(93, 123);
			this.TextBox_Division.Margin = new Padding(3, 2, 3, 2);
			this.TextBox_Division.MaxLength = 4;
			this.TextBox_Division.Name = "TextBox_Division";
			this.TextBox_Division.Size = new Size(46, 19);
			this.TextBox_Division.TabIndex = 7;
			this.TextBox_Division.Text = "100";
			this.TextBox_Division.TextChanged += new EventHandler(this.TextBox_Repeat_TextChanged);
			// 
			// Label_Division
			// 
			this.Label_Division.AutoSize = true;
			this.Label_Division.Location = new Point(34, 126);
			this.Label_Division.Name = "Label_Division";
			this.Label_Division.Size = new Size(41, 12);
			this.Label_Division.TabIndex = 0;
			this.Label_Division.Text = "分割数";
			// 
			// TextBox_EndValue
			// 
			this.TextBox_EndValue.Location = new Point(182, 95);
			this.TextBox_EndValue.Margin = new Padding(3, 2, 3, 2);
			this.TextBox_EndValue.MaxLength = 10;
			this.TextBox_EndValue.Name = "TextBox_EndValue";
			this.TextBox_EndValue.Size = new Size(74, 19);
			this.TextBox_EndValue.TabIndex = 6;
			this.TextBox_EndValue.Text = "100";
			this.TextBox_EndValue.TextChanged += new EventHandler(this.TextBox_Increment_TextChanged);
			// 
			// Label_Range
			// 
			this.Label_Range.AutoSize = true;
			this.Label_Range.Location = new Point(46, 99);
			this.Label_Range.Name = "Label_Range";
			this.Label_Range.Size = new Size(29, 12);
			this.Label_Range.TabIndex = 0;
			this.Label_Range.Text = "範囲";
			// 
			// TextBox_StartValue
			// 
			this.TextBox_StartValue.Location = new Point(93, 95);
			this.TextBox_StartValue.Margin = new Padding(3, 2, 3, 2);
			this.TextBox_StartValue.MaxLength = 10;
			this.TextBox_StartValue.Name = "TextBox_StartValue";
			this.TextBox_StartValue.Size = new Size(74, 19);
			this.TextBox_StartValue.TabIndex = 5;
			this.TextBox_StartValue.Text = "0";
			this.TextBox_StartValue.TextChanged += new EventHandler(this.TextBox_StartValue_TextChanged);
			// 
			// Button_CreateGraph
			// 
			this.Button_CreateGraph.Location = new Point(17, 415);
			this.Button_CreateGraph.Margin = new Padding(2);
			this.Button_CreateGraph.Name = "Button_CreateGraph";
			this.Button_CreateGraph.Size = new Size(140, 30);
			this.Button_CreateGraph.TabIndex = 31;
			this.Button_CreateGraph.Text = STR_BUTTON_GRAPH;
			this.Button_CreateGraph.UseVisualStyleBackColor = true;
			this.Button_CreateGraph.Click += new EventHandler(this.Button_CreateGraph_Click);
			// 
			// Label_Msg
			// 
			this.Label_Msg.Location = new Point(332, 423);
			this.Label_Msg.Margin = new Padding(2, 0, 2, 0);
			this.Label_Msg.Name = "Label_Msg";
			this.Label_Msg.Size = new Size(354, 55);
			this.Label_Msg.TabIndex = 0;
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.Button_VariableNameY_Prev);
			this.groupBox3.Controls.Add(this.Button_VariableNameY_Next);
			this.groupBox3.Controls.Add(this.Panel_VariableNameY);
			this.groupBox3.Location = new Point(12, 304);
			this.groupBox3.Margin = new Padding(3, 2, 3, 2);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Padding = new Padding(3, 2, 3, 2);
			this.groupBox3.Size = new Size(301, 102);
			this.groupBox3.TabIndex = 0;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "縦軸の設定";
			// 
			// Button_VariableNameY_Prev
			// 
			this.Button_VariableNameY_Prev.Font = new Font("MS UI Gothic", 8F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(128)));
			this.Button_VariableNameY_Prev.Location = new Point(5, 25);
			this.Button_VariableNameY_Prev.Margin = new Padding(2);
			this.Button_VariableNameY_Prev.Name = "Button_VariableNameY_Prev";
			this.Button_VariableNameY_Prev.Size = new Size(28, 29);
			this.Button_VariableNameY_Prev.TabIndex = 21;
			this.Button_VariableNameY_Prev.Text = "《";
			this.Button_VariableNameY_Prev.UseVisualStyleBackColor = true;
			this.Button_VariableNameY_Prev.Visible = false;
			this.Button_VariableNameY_Prev.Click += new EventHandler(this.Button_VariableNameY_Prev_Click);
			// 
			// Button_VariableNameY_Next
			// 
			this.Button_VariableNameY_Next.Font = new Font("MS UI Gothic", 8F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(128)));
			this.Button_VariableNameY_Next.Location = new Point(40, 25);
			this.Button_VariableNameY_Next.Margin = new Padding(2);
			this.Button_VariableNameY_Next.Name = "Button_VariableNameY_Next";
			this.Button_VariableNameY_Next.Size = new Size(28, 29);
			this.Button_VariableNameY_Next.TabIndex = 22;
			this.Button_VariableNameY_Next.Text = "》";
			this.Button_VariableNameY_Next.UseVisualStyleBackColor = true;
			this.Button_VariableNameY_Next.Visible = false;
			this.Button_VariableNameY_Next.Click += new EventHandler(this.Button_VariableNameY_Next_Click);
			// 
			// Panel_VariableNameY
			// 
			this.Panel_VariableNameY.Controls.Add(this.ComboBox_VariableNameY);
			this.Panel_VariableNameY.Location = new Point(83, 25);
			this.Panel_VariableNameY.Margin = new Padding(2);
			this.Panel_VariableNameY.Name = "Panel_VariableNameY";
			this.Panel_VariableNameY.Size = new Size(213, 58);
			this.Panel_VariableNameY.TabIndex = 24;
			// 
			// ComboBox_VariableNameY
			// 
			this.ComboBox_VariableNameY.DropDownStyle = ComboBoxStyle.DropDownList;
			this.ComboBox_VariableNameY.FormattingEnabled = true;
			this.ComboBox_VariableNameY.ItemHeight = 12;
			this.ComboBox_VariableNameY.Location = new Point(7, 12);
			this.ComboBox_VariableNameY.Margin = new Padding(2);
			this.ComboBox_VariableNameY.Name = "ComboBox_VariableNameY";
			this.ComboBox_VariableNameY.Size = new Size(167, 20);
			this.ComboBox_VariableNameY.TabIndex = 23;
			this.ComboBox_VariableNameY.Visible = false;
			this.ComboBox_VariableNameY.SelectedIndexChanged += new EventHandler(this.ComboBox_VariableNameY_SelectedIndexChanged);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.Button_VariableNameX_Prev);
			this.groupBox2.Controls.Add(this.Button_VariableNameX_Next);
			this.groupBox2.Controls.Add(this.Panel_VariableNameX);
			this.groupBox2.Location = new Point(12, 187);
			this.groupBox2.Margin = new Padding(3, 2, 3, 2);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Padding = new Padding(3, 2, 3, 2);
			this.groupBox2.Size = new Size(304, 102);
			this.groupBox2.TabIndex = 7;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "横軸の設定";
			this.groupBox2.Visible = false;
			// 
			// Button_VariableNameX_Prev
			// 
			this.Button_VariableNameX_Prev.Font = new Font("MS UI Gothic", 8F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(128)));
			this.Button_VariableNameX_Prev.Location = new Point(5, 25);
			this.Button_VariableNameX_Prev.Margin = new Padding(2);
			this.Button_VariableNameX_Prev.Name = "Button_VariableNameX_Prev";
			this.Button_VariableNameX_Prev.Size = new Size(28, 29);
			this.Button_VariableNameX_Prev.TabIndex = 11;
			this.Button_VariableNameX_Prev.Text = "《";
			this.Button_VariableNameX_Prev.UseVisualStyleBackColor = true;
			this.Button_VariableNameX_Prev.Visible = false;
			this.Button_VariableNameX_Prev.Click += new EventHandler(this.Button_VariableNameX_Prev_Click);
			// 
			// Button_VariableNameX_Next
			// 
			this.Button_VariableNameX_Next.Font = new Font("MS UI Gothic", 8F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(128)));
			this.Button_VariableNameX_Next.Location = new Point(40, 25);
			this.Button_VariableNameX_Next.Margin = new Padding(2);
			this.Button_VariableNameX_Next.Name = "Button_VariableNameX_Next";
			this.Button_VariableNameX_Next.Size = new Size(28, 29);
			this.Button_VariableNameX_Next.TabIndex = 12;
			this.Button_VariableNameX_Next.Text = "》";
			this.Button_VariableNameX_Next.UseVisualStyleBackColor = true;
			this.Button_VariableNameX_Next.Visible = false;
			this.Button_VariableNameX_Next.Click += new EventHandler(this.Button_VariableNameX_Next_Click);
			// 
			// Panel_VariableNameX
			// 
			this.Panel_VariableNameX.Controls.Add(this.ComboBox_VariableNameX);
			this.Panel_VariableNameX.Location = new Point(83, 25);
			this.Panel_VariableNameX.Margin = new Padding(2);
			this.Panel_VariableNameX.Name = "Panel_VariableNameX";
			this.Panel_VariableNameX.Size = new Size(213, 58);
			this.Panel_VariableNameX.TabIndex = 14;
			// 
			// ComboBox_VariableNameX
			// 
			this.ComboBox_VariableNameX.DropDownStyle = ComboBoxStyle.DropDownList;
			this.ComboBox_VariableNameX.FormattingEnabled = true;
			this.ComboBox_VariableNameX.Location = new Point(7, 12);
			this.ComboBox_VariableNameX.Margin = new Padding(2);
			this.ComboBox_VariableNameX.Name = "ComboBox_VariableNameX";
			this.ComboBox_VariableNameX.Size = new Size(167, 20);
			this.ComboBox_VariableNameX.TabIndex = 13;
			this.ComboBox_VariableNameX.Visible = false;
			this.ComboBox_VariableNameX.SelectedIndexChanged += new EventHandler(this.ComboBox_VariableNameX_SelectedIndexChanged);
			// 
			// Button_Mode
			// 
			this.Button_Mode.Location = new Point(334, 10);
			this.Button_Mode.Margin = new Padding(2);
			this.Button_Mode.Name = "Button_Mode";
			this.Button_Mode.Size = new Size(201, 30);
			this.Button_Mode.TabIndex = 41;
			this.Button_Mode.Text = "グラフの種類を変更";
			this.Button_Mode.UseVisualStyleBackColor = true;
			this.Button_Mode.Click += new EventHandler(this.Button_Mode_Click);
			// 
			// Chart_Graph
			// 
			chartArea1.Name = "ChartArea1";
			this.Chart_Graph.ChartAreas.Add(chartArea1);
			legend1.Name = "Legend1";
			this.Chart_Graph.Legends.Add(legend1);
			this.Chart_Graph.Location = new Point(330, 53);
			this.Chart_Graph.Name = "Chart_Graph";
			series1.ChartArea = "ChartArea1";
			series1.ChartType = SeriesChartType.Line;
			series1.Legend = "Legend1";
			series1.Name = "Series1";
			this.Chart_Graph.Series.Add(series1);
			this.Chart_Graph.Size = new Size(356, 360);
			this.Chart_Graph.TabIndex = 43;
			this.Chart_Graph.Text = "chart1";
			// 
			// Button_Excel
			// 
			this.Button_Excel.Location = new Point(17, 450);
			this.Button_Excel.Margin = new Padding(2);
			this.Button_Excel.Name = "Button_Excel";
			this.Button_Excel.Size = new Size(140, 30);
			this.Button_Excel.TabIndex = 33;
			this.Button_Excel.Text = "Excel に出力";
			this.Button_Excel.UseVisualStyleBackColor = true;
			this.Button_Excel.Click += new EventHandler(this.Button_Excel_Click);
			// 
			// Label_Blind
			// 
			this.Label_Blind.Font = new Font("MS UI Gothic", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
			this.Label_Blind.Location = new Point(339, 63);
			this.Label_Blind.Name = "Label_Blind";
			this.Label_Blind.Size = new Size(337, 343);
			this.Label_Blind.TabIndex = 42;
			this.Label_Blind.Text = "正式版ではここにグラフが表示されます";
			this.Label_Blind.TextAlign = ContentAlignment.MiddleCenter;
			this.Label_Blind.Visible = false;
			// 
			// Label_Input
			// 
			this.Label_Input.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.Label_Input.Location = new Point(33, 35);
			this.Label_Input.Name = "Label_Input";
			this.Label_Input.Size = new Size(280, 96);
			this.Label_Input.TabIndex = 44;
			this.Label_Input.Visible = false;
			// 
			// CheckBox_Simulation
			// 
			this.CheckBox_Simulation.Appearance = Appearance.Button;
			this.CheckBox_Simulation.Location = new Point(561, 10);
			this.CheckBox_Simulation.Name = "CheckBox_Simulation";
			this.CheckBox_Simulation.Size = new Size(85, 30);
			this.CheckBox_Simulation.TabIndex = 45;
			this.CheckBox_Simulation.Text = "繰り返し計算";
			this.CheckBox_Simulation.TextAlign = ContentAlignment.MiddleCenter;
			this.CheckBox_Simulation.UseVisualStyleBackColor = true;
			this.CheckBox_Simulation.CheckedChanged += new EventHandler(this.CheckBox_Simulation_CheckedChanged);
			// 
			// CheckBox_Overlap
			// 
			this.CheckBox_Overlap.AutoSize = true;
			this.CheckBox_Overlap.Location = new Point(162, 415);
			this.CheckBox_Overlap.Name = "CheckBox_Overlap";
			this.CheckBox_Overlap.Size = new Size(148, 16);
			this.CheckBox_Overlap.TabIndex = 32;
			this.CheckBox_Overlap.Text = "前回のグラフに重ねて表示";
			this.CheckBox_Overlap.UseVisualStyleBackColor = true;
			// 
			// Dialog_Graph
			// 
			this.AutoScaleDimensions = new SizeF(6F, 12F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(702, 487);
			this.Controls.Add(this.CheckBox_Overlap);
			this.Controls.Add(this.CheckBox_Simulation);
			this.Controls.Add(this.Label_Input);
			this.Controls.Add(this.Label_Blind);
			this.Controls.Add(this.Button_Excel);
			this.Controls.Add(this.Chart_Graph);
			this.Controls.Add(this.Button_Mode);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.Label_Msg);
			this.Controls.Add(this.Button_CreateGraph);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.Margin = new Padding(2);
			this.Name = "Dialog_Graph";
			this.Text = "グラフ設定";
			this.FormClosing += new FormClosingEventHandler(this.Dialog_Graph_FormClosing);
			this.Shown += new EventHandler(this.Dialog_Graph_Shown);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.Panel_VariableNameInput.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.Panel_VariableNameY.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.Panel_VariableNameX.ResumeLayout(false);
			((ISupportInitialize)(this.Chart_Graph)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
