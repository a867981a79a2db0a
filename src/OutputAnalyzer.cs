/*
 * Small tool window that fills itself with a picture box and repaints it from a 50 ms timer and on
 * each resize. Escape closes it. The timer is created inside the components container, so Dispose
 * frees it together with the form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Buzzic
{
	public partial class OutputAnalyzer : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox pic;
		private System.Windows.Forms.Timer timer1;
		private System.ComponentModel.IContainer components;

		public OutputAnalyzer()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent ()
		{
			this.components = new System.ComponentModel.Container ();
			this.pic = new System.Windows.Forms.PictureBox ();
			this.timer1 = new System.Windows.Forms.Timer (this.components);
			this.SuspendLayout ();
			// 
			// pic
			// 
			this.pic.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pic.Location = new System.Drawing.Point (0, 0);
			this.pic.Name = "pic";
			this.pic.Size = new System.Drawing.Size (292, 273);
			this.pic.TabIndex = 0;
			this.pic.TabStop = false;
			this.pic.Resize += new System.EventHandler (this.pic_Resize);
			this.pic.Paint += new System.Windows.Forms.PaintEventHandler (this.pic_Paint);
			// 
			// timer1
			// 
			this.timer1.Enabled = true;
			// A 50 ms interval gives about twenty timer ticks per second. The timer starts as soon
			// as the form is built.
			this.timer1.Interval = 50;
			this.timer1.Tick += new System.EventHandler (this.timer1_Tick);
			// 
			// OutputAnalyzer
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size (5, 13);
			this.ClientSize = new System.Drawing.Size (292, 273);
			this.Controls.Add (this.pic);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "OutputAnalyzer";
			this.ShowInTaskbar = false;
			this.Text = "Output Analyzer";
			this.ResumeLayout (false);
		}

		protected override bool ProcessCmdKey(
			ref Message msg, // a Windows Message 
			Keys keyData)     // the key that was pressed 
		{
			// Escape closes the window before normal key handling runs.
			switch (keyData) 
			{ 
				case Keys.Escape: 
					Close(); 
					return true; 
			} 
			// Call the base class so normal processing is done 
			return base.ProcessCmdKey(ref msg, keyData); 
		}

		private void pic_Resize(object sender, System.EventArgs e)
		{
			// Invalidating on resize redraws the picture box at its new size, without waiting for
			// the next timer tick.
			pic.Invalidate();
		}
	}
}
