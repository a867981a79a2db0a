/*
 * A dialog edits one instrument's parameters as dropdown choices. The constructor fills every
 * dropdown and selects the stored value, and OK writes each choice back into Module.g_instruments.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Buzzic
{
	/// <summary>
	/// Edits one instrument. Each parameter's list holds the fixed values 0..127 followed by the
	/// sequences, so list index i stands for i when i < 128 and for sequence i - 128 after that.
	/// </summary>
	public class InstrumentEditor : System.Windows.Forms.Form
	{
		const int FixedValues = 128;

		int instrument;
		private System.Windows.Forms.ComboBox[] cmbParams;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		public InstrumentEditor(int instrument, string[] sequenceNames)
		{
			this.instrument = instrument;
			InitializeComponent();
			for (int k = 0; k < cmbParams.Length; k++)
			{
				for (int v = 0; v < FixedValues; v++)
					cmbParams[k].Items.Add(v.ToString());
				for (int j = 0; j < Module.g_byteSequencesCount; j++)
					cmbParams[k].Items.Add(sequenceNames[j]);
				int value = Module.g_instruments[instrument][k];
				// A stored -1 selects index 128 - 1 - (-1) = 128, the first sequence name; 90
				// selects index 90.
				cmbParams[k].SelectedIndex = value >= 0 ? value : FixedValues - 1 - value;
			}
		}

		private void InitializeComponent()
		{
			this.cmbParams = new System.Windows.Forms.ComboBox[Instrument.Names.Length];
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			for (int k = 0; k < cmbParams.Length; k++)
			{
				Label label = new Label();
				label.Location = new System.Drawing.Point(8, 11 + 28 * k);
				label.Size = new System.Drawing.Size(104, 16);
				label.Text = Instrument.Names[k] + ":";
				this.cmbParams[k] = new System.Windows.Forms.ComboBox();
				this.cmbParams[k].DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
				this.cmbParams[k].Location = new System.Drawing.Point(112, 8 + 28 * k);
				this.cmbParams[k].MaxDropDownItems = 24;
				this.cmbParams[k].Size = new System.Drawing.Size(128, 21);
				this.Controls.Add(label);
				this.Controls.Add(this.cmbParams[k]);
			}
			this.btnOK.Location = new System.Drawing.Point(84, 240);
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(165, 240);
			this.btnCancel.Text = "Cancel";
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(248, 272);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Edit Instrument";
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			for (int k = 0; k < cmbParams.Length; k++)
			{
				int i = cmbParams[k].SelectedIndex;
				// This inverts the constructor's mapping: index 129 stores 127 - 129 = -2, the
				// second sequence.
				Module.g_instruments[instrument][k] = (sbyte)(i < FixedValues ? i : FixedValues - 1 - i);
			}
			DialogResult = DialogResult.OK;
		}
	}
}
