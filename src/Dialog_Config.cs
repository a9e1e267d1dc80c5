/*
 * Edits display and integration settings in a fixed dialog and passes valid display values to the
 * owning CalcLetterGUI. Each numeric box checks itself on every change, either clamping an
 * out-of-range value or turning pink. That pink background is the error flag ConfigUpdate tests
 * before it forwards anything. Check boxes and radio buttons forward on every change with no
 * checks.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CalcLetter {
	public class Dialog_Config : Form {
		// calc_guiのコピーを持っておく
		CalcLetterGUI calc_gui;


		IContainer components;

		GroupBox groupBox2;
		Label label2;
		GroupBox groupBox3;
		Label label4;
		Label label3;
		GroupBox groupBox4;
		public TextBox TextBox_EffectiveDigit;
		public TextBox TextBox_MinFixedpoint;
		public TextBox TextBox_MaxFixedpoint;
		public CheckBox CheckBox_Napier;
		GroupBox groupBox1;
		public TextBox TextBox_Resolution;
		Label label1;
		public RadioButton RadioButton3;
		public RadioButton RadioButton2;
		public RadioButton RadioButton1;
		public CheckBox CheckBox_NoErase;
		
		/// <summary>
		/// InitializeComponent runs before calc_gui is assigned. This works because it sets each
		/// default before attaching that control's handler, so no event reaches ConfigUpdate while
		/// calc_gui is null.
		/// </summary>
		public Dialog_Config(CalcLetterGUI parent) {
			InitializeComponent();
			calc_gui = parent;
		}

		
		/// <summary>
		/// 表示設定：有効桁数（1～60）
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void TextBox_EffectiveDigit_TextChanged(object sender, EventArgs e) {
			// Empty or non-numeric text makes int.Parse throw and turns the box pink. Zero is an
			// error, "-5" becomes "1" and "75" becomes "60". Assigning Text raises TextChanged
			// again, so the corrected value reruns this handler and ConfigUpdate is reached twice.
			try {
				int result = int.Parse(TextBox_EffectiveDigit.Text);
				if(result == 0) {
					TextBox_EffectiveDigit.BackColor = Color.Pink;
					return;
				}
				else if(result < 0) {
					result = 1;
					TextBox_EffectiveDigit.Text = result.ToString();
					TextBox_EffectiveDigit.Select(TextBox_EffectiveDigit.Text.Length, 0);
				}
				else if(result > 60) {
					result = 60;
					TextBox_EffectiveDigit.Text = result.ToString();
					TextBox_EffectiveDigit.Select(TextBox_EffectiveDigit.Text.Length, 0);
				}
				TextBox_EffectiveDigit.BackColor = SystemColors.Window;
			}
			catch(Exception) {
				TextBox_EffectiveDigit.BackColor = Color.Pink;
				return;
			}
			ConfigUpdate();
		}

		/// <summary>
		/// 表示設定：指数表記最大上限値（2～20）
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void TextBox_MaxFixedpoint_TextChanged(object sender, EventArgs e) {
			try {
				int result = int.Parse(TextBox_MaxFixedpoint.Text);
				// Zero and one are marked as errors rather than clamped, so the result < 2 branch
				// only sees negatives, which become 2; values over 20 become 20.
				if(result == 0 || result == 1) {
					TextBox_MaxFixedpoint.BackColor = Color.Pink;
					return;
				}
				else if(result < 2) {
					result = 2;
					TextBox_MaxFixedpoint.Text = result.ToString();
					TextBox_MaxFixedpoint.Select(TextBox_MaxFixedpoint.Text.Length, 0);
				}
				else if(result > 20) {
					result = 20;
					TextBox_MaxFixedpoint.Text = result.ToString();
					TextBox_MaxFixedpoint.Select(TextBox_MaxFixedpoint.Text.Length, 0);
				}
				TextBox_MaxFixedpoint.BackColor = SystemColors.Window;
			}
			catch(Exception) {
				TextBox_MaxFixedpoint.BackColor = Color.Pink;
				return;
			}
			ConfigUpdate();
		}

		/// <summary>
		/// 表示設定：指数表記最小下限値（1～20）
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void TextBox_MinFixedpoint_TextChanged(object sender, EventArgs e) {
			try {
				int result = int.Parse(TextBox_MinFixedpoint.Text);
				// Zero is an error, a negative becomes 1 and "25" becomes "20".
				if(result == 0) {
					TextBox_MinFixedpoint.BackColor = Color.Pink;
					return;
				}
				else if(result < 1) {
					result = 1;
					TextBox_MinFixedpoint.Text = result.ToString();
					TextBox_MinFixedpoint.Select(TextBox_MinFixedpoint.Text.Length, 0);
				}
				else if(result > 20) {
					result = 20;
					TextBox_MinFixedpoint.Text = result.ToString();
					TextBox_MinFixedpoint.Select(TextBox_MinFixedpoint.Text.Length, 0);
				}
				TextBox_MinFixedpoint.BackColor = SystemColors.Window;
			}
			catch(Exception) {
				TextBox_MinFixedpoint.BackColor = Color.Pink;
				return;
			}
			ConfigUpdate();
		}

		/// <summary>
		/// 表示設定：e → ネイピア数
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void CheckBox_Napier_CheckedChanged(object sender, EventArgs e) {
			ConfigUpdate();
		}

		/// <summary>
		/// 表示設定：未入力変数の数値表示
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void CheckBox_NoErase_CheckedChanged(object sender, EventArgs e) {
			ConfigUpdate();
		}

		/// <summary>
		/// 積分設定：近似方法
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void RadioButton_CheckedChanged(object sender, EventArgs e) {
			// All three radio buttons share this handler. A switch raises CheckedChanged on the
			// button losing the check and on the one gaining it, so this runs twice.
			ConfigUpdate();
		}

		/// <summary>
		/// 積分設定：繰返回数（1～10000）
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void TextBox_Resolution_TextChanged(object sender, EventArgs e) {
			try {
				int result = int.Parse(TextBox_Resolution.Text);
				// Zero and negatives are marked pink rather than clamped. MaxLength 5 allows up to
				// 99999, which is cut back to 10000.
				if(result < 1) {
					TextBox_Resolution.BackColor = Color.Pink;
					return;
				}
				else if(result > 10000) {
					result = 10000;
					TextBox_Resolution.Text = result.ToString();
					TextBox_Resolution.Select(TextBox_Resolution.Text.Length, 0);
				}
				TextBox_Resolution.BackColor = SystemColors.Window;
			}
			catch(Exception) {
				TextBox_Resolution.BackColor = Color.Pink;
				return;
			}
			ConfigUpdate();
		}



		/// <summary>
		/// Calc_Letter のコンフィグを更新する。
		/// </summary>
		private void ConfigUpdate() {
			// One pink box blocks every update, so changes elsewhere wait until it is corrected.
			// The test is for Color.Pink exactly, so the highlight colour and these checks must
			// change together.
			if(TextBox_EffectiveDigit.BackColor == Color.Pink) return;
			if(TextBox_MaxFixedpoint.BackColor == Color.Pink) return;
			if(TextBox_MinFixedpoint.BackColor == Color.Pink) return;
			if(TextBox_Resolution.BackColor == Color.Pink) return;

			// Only the three display texts are forwarded, already parsed and range-corrected by
			// the handlers.
			calc_gui.ConfigUpdate(TextBox_EffectiveDigit.Text, TextBox_MaxFixedpoint.Text, TextBox_MinFixedpoint.Text);
		}

		protected override void Dispose(bool disposing) {
			if(disposing && (components != null)) {
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Defaults are 15, 11, 8 and 100, with the Napier box checked and RadioButton3 selected.
		/// </summary>
		private void InitializeComponent() {
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.TextBox_EffectiveDigit = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.TextBox_MinFixedpoint = new System.Windows.Forms.TextBox();
			this.TextBox_MaxFixedpoint = new System.Windows.Forms.TextBox();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.CheckBox_NoErase = new System.Windows.Forms.CheckBox();
			this.CheckBox_Napier = new System.Windows.Forms.CheckBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.TextBox_Resolution = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.RadioButton3 = new System.Windows.Forms.RadioButton();
			this.RadioButton2 = new System.Windows.Forms.RadioButton();
			this.RadioButton1 = new System.Windows.Forms.RadioButton();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.TextBox_EffectiveDigit);
			this.groupBox2.Controls.Add(this.label2);
			this.groupBox2.Controls.Add(this.groupBox3);
			this.groupBox2.Location = new System.Drawing.Point(12, 11);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(284, 121);
			this.groupBox2.TabIndex = 3;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "計算結果の数字表記";
			// 
			// TextBox_EffectiveDigit
			// 
			this.TextBox_EffectiveDigit.Location = new System.Drawing.Point(139, 19);
			this.TextBox_EffectiveDigit.MaxLength = 3;
			this.TextBox_EffectiveDigit.Name = "TextBox_EffectiveDigit";
			this.TextBox_EffectiveDigit.Size = new System.Drawing.Size(46, 19);
			this.TextBox_EffectiveDigit.TabIndex = 7;
			this.TextBox_EffectiveDigit.Text = "15";
			this.TextBox_EffectiveDigit.TextChanged += new System.EventHandler(this.TextBox_EffectiveDigit_TextChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(15, 22);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(123, 12);
			this.label2.TabIndex = 1;
			this.label2.Text = "小数点以下の表示桁数";
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.label4);
			this.groupBox3.Controls.Add(this.label3);
			this.groupBox3.Controls.Add(this.TextBox_MinFixedpoint);
			this.groupBox3.Controls.Add(this.TextBox_MaxFixedpoint);
			this.groupBox3.Location = new System.Drawing.Point(8, 47);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(268, 65);
			this.groupBox3.TabIndex = 8;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "指数表記";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(60, 44);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(193, 12);
			this.label4.TabIndex = 9;
			this.label4.Text = "桁以上の0.00…が続く場合は指数表記";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(60, 23);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(133, 12);
			this.label3.TabIndex = 9;
			this.label3.Text = "桁以上の整数は指数表記";
			// 
			// TextBox_MinFixedpoint
			// 
			this.TextBox_MinFixedpoint.Location = new System.Drawing.Point(10, 40);
			this.TextBox_MinFixedpoint.MaxLength = 3;
			this.TextBox_MinFixedpoint.Name = "TextBox_MinFixedpoint";
			this.TextBox_MinFixedpoint.Size = new System.Drawing.Size(46, 19);
			this.TextBox_MinFixedpoint.TabIndex = 9;
			this.TextBox_MinFixedpoint.Text = "8";
			this.TextBox_MinFixedpoint.TextChanged += new System.EventHandler(this.TextBox_MinFixedpoint_TextChanged);
			// 
			// TextBox_MaxFixedpoint
			// 
			this.TextBox_MaxFixedpoint.Location = new System.Drawing.Point(10, 19);
			this.TextBox_MaxFixedpoint.MaxLength = 3;
			this.TextBox_MaxFixedpoint.Name = "TextBox_MaxFixedpoint";
			this.TextBox_MaxFixedpoint.Size = new System.Drawing.Size(46, 19);
			this.TextBox_MaxFixedpoint.TabIndex = 9;
			this.TextBox_MaxFixedpoint.Text = "11";
			this.TextBox_MaxFixedpoint.TextChanged += new System.EventHandler(this.TextBox_MaxFixedpoint_TextChanged);
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.CheckBox_NoErase);
			this.groupBox4.Controls.Add(this.CheckBox_Napier);
			this.groupBox4.Location = new System.Drawing.Point(12, 138);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(284, 64);
			this.groupBox4.TabIndex = 4;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "計算設定";
			// 
			// CheckBox_NoErase
			// 
			this.CheckBox_NoErase.AutoSize = true;
			this.CheckBox_NoErase.Location = new System.Drawing.Point(8, 39);
			this.CheckBox_NoErase.Name = "CheckBox_NoErase";
			this.CheckBox_NoErase.Size = new System.Drawing.Size(171, 16);
			this.CheckBox_NoErase.TabIndex = 1;
			this.CheckBox_NoErase.Text = "計算した変数をすべて表示する";
			this.CheckBox_NoErase.UseVisualStyleBackColor = true;
			this.CheckBox_NoErase.CheckedChanged += new System.EventHandler(this.CheckBox_NoErase_CheckedChanged);
			// 
			// CheckBox_Napier
			// 
			this.CheckBox_Napier.AutoSize = true;
			this.CheckBox_Napier.Checked = true;
			this.CheckBox_Napier.CheckState = System.Windows.Forms.CheckState.Checked;
			this.CheckBox_Napier.Location = new System.Drawing.Point(8, 18);
			this.CheckBox_Napier.Name = "CheckBox_Napier";
			this.CheckBox_Napier.Size = new System.Drawing.Size(137, 16);
			this.CheckBox_Napier.TabIndex = 0;
			this.CheckBox_Napier.Text = "e をネイピア数として扱う";
			this.CheckBox_Napier.UseVisualStyleBackColor = true;
			this.CheckBox_Napier.CheckedChanged += new System.EventHandler(this.CheckBox_Napier_CheckedChanged);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.TextBox_Resolution);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.RadioButton3);
			this.groupBox1.Controls.Add(this.RadioButton2);
			this.groupBox1.Controls.Add(this.RadioButton1);
			this.groupBox1.Location = new System.Drawing.Point(12, 214);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(284, 121);
			this.groupBox1.TabIndex = 9;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "積分計算方法";
			// 
			// TextBox_Resolution
			// 
			this.TextBox_Resolution.Location = new System.Drawing.Point(99, 88);
			this.TextBox_Resolution.MaxLength = 5;
			this.TextBox_Resolution.Name = "TextBox_Resolution";
			this.TextBox_Resolution.Size = new System.Drawing.Size(58, 19);
			this.TextBox_Resolution.TabIndex = 9;
			this.TextBox_Resolution.Text = "100";
			this.TextBox_Resolution.TextChanged += new System.EventHandler(this.TextBox_Resolution_TextChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(15, 91);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(70, 12);
			this.label1.TabIndex = 8;
			this.label1.Text = "繰り返し回数";
			// 
			// RadioButton3
			// 
			this.RadioButton3.AutoSize = true;
			this.RadioButton3.Checked = true;
			this.RadioButton3.Location = new System.Drawing.Point(17, 64);
			this.RadioButton3.Name = "RadioButton3";
			this.RadioButton3.Size = new System.Drawing.Size(93, 16);
			this.RadioButton3.TabIndex = 2;
			this.RadioButton3.TabStop = true;
			this.RadioButton3.Text = "シンプソン近似";
			this.RadioButton3.UseVisualStyleBackColor = true;
			this.RadioButton3.CheckedChanged += new System.EventHandler(this.RadioButton_CheckedChanged);
			// 
			// RadioButton2
			// 
			this.RadioButton2.AutoSize = true;
			this.RadioButton2.Location = new System.Drawing.Point(17, 42);
			this.RadioButton2.Name = "RadioButton2";
			this.RadioButton2.Size = new System.Drawing.Size(71, 16);
			this.RadioButton2.TabIndex = 1;
			this.RadioButton2.Text = "台形近似";
			this.RadioButton2.UseVisualStyleBackColor = true;
			this.RadioButton2.CheckedChanged += new System.EventHandler(this.RadioButton_CheckedChanged);
			// 
			// RadioButton1
			// 
			this.RadioButton1.AutoSize = true;
			this.RadioButton1.Location = new System.Drawing.Point(17, 20);
			this.RadioButton1.Name = "RadioButton1";
			this.RadioButton1.Size = new System.Drawing.Size(71, 16);
			this.RadioButton1.TabIndex = 0;
			this.RadioButton1.Text = "矩形近似";
			this.RadioButton1.UseVisualStyleBackColor = true;
			this.RadioButton1.CheckedChanged += new System.EventHandler(this.RadioButton_CheckedChanged);
			// 
			// Dialog_Config
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(308, 348);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.groupBox4);
			this.Controls.Add(this.groupBox2);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Dialog_Config";
			this.Text = "動作設定";
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.groupBox4.ResumeLayout(false);
			this.groupBox4.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);

		}
	}
}
