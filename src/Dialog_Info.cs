/*
 * A fixed-size modal message box whose title and one label are filled by SetInfoMode, either with
 * the version from CalcLetterGUI.VERSION or with a notice that a feature is reserved for the full
 * version. Its single button closes it with DialogResult.OK, and Enter does the same through
 * AcceptButton.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CalcLetter {
	/// <summary>
	/// バージョン情報と試用版の案内を表示するダイアログ
	/// </summary>
	public class Dialog_Info : Form {
		public enum INFO_MSG {
			NORMAL,
			TRIAL,
			CALCULUS,
			FONT,
			CONFIG
		}

		IContainer components;

		Label Label_Message;
		Button Button_OK;

		public Dialog_Info() {
			InitializeComponent();
		}

		/// <summary>
		/// 表示する案内を切り替える
		/// </summary>
		/// <param name="mode"></param>
		public void SetInfoMode(INFO_MSG mode) {
			// A mode outside the five enum values matches no case, so the title and label keep
			// what they held, which after construction is the designer's title and an empty label.
			switch(mode) {
			case INFO_MSG.NORMAL:
				Text = "バージョン情報";
				Label_Message.Text = "Calc Letter " + CalcLetterGUI.VERSION;
				break;
			case INFO_MSG.TRIAL:
				Text = "バージョン情報";
				Label_Message.Text = "Calc Letter " + CalcLetterGUI.VERSION + " 試用版\n\n"
					+ "試用版では次の機能が使えません。\n"
					+ "・積分（∫）と微分（∂）の計算\n"
					+ "・フォントの変更\n"
					+ "・動作設定\n"
					+ "・グラフの表示とエクセル出力";
				break;
			case INFO_MSG.CALCULUS:
				Text = "試用版";
				Label_Message.Text = "積分（∫）と微分（∂）の計算は正式版でご利用いただけます。";
				break;
			case INFO_MSG.FONT:
				Text = "試用版";
				Label_Message.Text = "フォントの変更は正式版でご利用いただけます。";
				break;
			case INFO_MSG.CONFIG:
				Text = "試用版";
				Label_Message.Text = "動作設定は正式版でご利用いただけます。";
				break;
			}
		}

		protected override void Dispose(bool disposing) {
			if(disposing && (components != null)) {
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.Label_Message = new System.Windows.Forms.Label();
			this.Button_OK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// Label_Message
			// 
			this.Label_Message.Location = new System.Drawing.Point(12, 12);
			this.Label_Message.Name = "Label_Message";
			this.Label_Message.Size = new System.Drawing.Size(316, 110);
			this.Label_Message.TabIndex = 0;
			// 
			// Button_OK
			// 
			this.Button_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.Button_OK.Location = new System.Drawing.Point(253, 128);
			this.Button_OK.Name = "Button_OK";
			this.Button_OK.Size = new System.Drawing.Size(75, 25);
			this.Button_OK.TabIndex = 1;
			this.Button_OK.Text = "OK";
			this.Button_OK.UseVisualStyleBackColor = true;
			// 
			// Dialog_Info
			// 
			this.AcceptButton = this.Button_OK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(340, 165);
			this.Controls.Add(this.Label_Message);
			this.Controls.Add(this.Button_OK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Dialog_Info";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "バージョン情報";
			this.ResumeLayout(false);

		}
	}
}
