/*
 * A modal dialog for entering a product key. OK copies the text box into the public field input
 * and then closes the form with DialogResult.OK, while Cancel or Escape closes it with
 * DialogResult.Cancel. SetOKMessage turns the same form into a confirmation by hiding the text box
 * and the Cancel button.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CalcLetter {
	/// <summary>
	/// 製品キーの入力ダイアログ
	/// </summary>
	public class Dialog_Password : Form {
		/// <summary>
		/// The product key is not part of this source, so no entry matches and the program runs
		/// as the trial.
		/// </summary>
		public readonly string PASSKEY = null;

		/// <summary>
		/// The text entered, set when OK is pressed.
		/// </summary>
		public string input;

		IContainer components;

		Label Label_Message;
		TextBox TextBox_Key;
		Button Button_OK;
		Button Button_Cancel;

		public Dialog_Password() {
			InitializeComponent();
		}

		/// <summary>
		/// Only this handler sets input, so it stays null when the dialog is closed by Cancel or
		/// Escape.
		/// </summary>
		private void Button_OK_Click(object sender, EventArgs e) {
			input = TextBox_Key.Text;
		}

		/// <summary>
		/// 製品キーを確認したことを知らせる表示に切り替える
		/// </summary>
		public void SetOKMessage() {
			Label_Message.Text = "製品キーを確認しました。\nご購入ありがとうございます。";
			TextBox_Key.Visible = false;
			Button_Cancel.Visible = false;
		}

		protected override void Dispose(bool disposing) {
			if(disposing && (components != null)) {
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.Label_Message = new System.Windows.Forms.Label();
			this.TextBox_Key = new System.Windows.Forms.TextBox();
			this.Button_OK = new System.Windows.Forms.Button();
			this.Button_Cancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// Label_Message
			// 
			this.Label_Message.Location = new System.Drawing.Point(12, 12);
			this.Label_Message.Name = "Label_Message";
			this.Label_Message.Size = new System.Drawing.Size(284, 36);
			this.Label_Message.TabIndex = 0;
			this.Label_Message.Text = "製品キーを入力してください。\nキャンセルすると試用版として起動します。";
			// 
			// TextBox_Key
			// 
			this.TextBox_Key.Location = new System.Drawing.Point(14, 54);
			this.TextBox_Key.Name = "TextBox_Key";
			this.TextBox_Key.Size = new System.Drawing.Size(280, 19);
			this.TextBox_Key.TabIndex = 1;
			// 
			// Button_OK
			// 
			this.Button_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.Button_OK.Location = new System.Drawing.Point(138, 84);
			this.Button_OK.Name = "Button_OK";
			this.Button_OK.Size = new System.Drawing.Size(75, 25);
			this.Button_OK.TabIndex = 2;
			this.Button_OK.Text = "OK";
			this.Button_OK.UseVisualStyleBackColor = true;
			this.Button_OK.Click += new System.EventHandler(this.Button_OK_Click);
			// 
			// Button_Cancel
			// 
			this.Button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.Button_Cancel.Location = new System.Drawing.Point(219, 84);
			this.Button_Cancel.Name = "Button_Cancel";
			this.Button_Cancel.Size = new System.Drawing.Size(75, 25);
			this.Button_Cancel.TabIndex = 3;
			this.Button_Cancel.Text = "キャンセル";
			this.Button_Cancel.UseVisualStyleBackColor = true;
			// 
			// Dialog_Password
			// 
			this.AcceptButton = this.Button_OK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.Button_Cancel;
			this.ClientSize = new System.Drawing.Size(308, 121);
			this.Controls.Add(this.Label_Message);
			this.Controls.Add(this.TextBox_Key);
			this.Controls.Add(this.Button_OK);
			this.Controls.Add(this.Button_Cancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Dialog_Password";
			this.Text = "製品キー";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
