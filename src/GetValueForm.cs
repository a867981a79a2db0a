/*
 * A small fixed dialog with one text box. OK and Cancel set its DialogResult, and Enter and Escape
 * press them through AcceptButton and CancelButton.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Buzzic
{
	/// <summary>
	/// Asks for one line of text. Callers set Text and dfValue, and read dfValue after OK.
	/// </summary>
	public class GetValueForm : System.Windows.Forms.Form
	{
		public System.Windows.Forms.TextBox dfValue;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		public GetValueForm()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.dfValue = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.dfValue.Location = new System.Drawing.Point(8, 8);
			this.dfValue.Size = new System.Drawing.Size(224, 20);
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(76, 40);
			this.btnOK.Text = "OK";
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(157, 40);
			this.btnCancel.Text = "Cancel";
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(240, 72);
			this.Controls.AddRange(new Control[] { this.dfValue, this.btnOK, this.btnCancel });
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		}
	}
}
