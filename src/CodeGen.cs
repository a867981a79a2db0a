/*
 * Shows generated code and messages in a read-only tool window, centered on screen. The window
 * produces nothing itself: when it loads, it raises GenerateCode once with itself as sender, and
 * subscribers are expected to fill the public dfCode and dfMsg boxes. Handlers must therefore be
 * attached before the form is shown. Copy All puts the code text on the clipboard, and Escape
 * closes the window.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Buzzic
{
	public class CodeGen : System.Windows.Forms.Form
	{
		public CodeGen()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}


		/// <summary>
		/// Backing delegate for the explicit event accessors below; it is null while nothing is
		/// subscribed.
		/// </summary>
		private System.EventHandler generateCode;

			public event System.EventHandler GenerateCode { 
			add { generateCode += value; } 
			remove { generateCode -= value; } 
			}

			protected void raise_GenerateCode(object sender, System.EventArgs e) { 
			if (null != generateCode) 
			generateCode(sender, e);
			} 

		public System.Windows.Forms.TextBox dfCode;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btnClipboard;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.Label label2;
		public System.Windows.Forms.TextBox dfMsg;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.dfCode = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.btnClipboard = new System.Windows.Forms.Button();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.label2 = new System.Windows.Forms.Label();
			this.dfMsg = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// dfCode
			// 
			this.dfCode.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.dfCode.Font = new System.Drawing.Font("Courier New", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 204);
			this.dfCode.Location = new System.Drawing.Point(8, 160);
			this.dfCode.Multiline = true;
			this.dfCode.Name = "dfCode";
			this.dfCode.ReadOnly = true;
			this.dfCode.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.dfCode.Size = new System.Drawing.Size(560, 208);
			this.dfCode.TabIndex = 0;
			this.dfCode.Text = "";
			this.dfCode.WordWrap = false;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 136);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(56, 16);
			this.label1.TabIndex = 1;
			this.label1.Text = "Code:";
			// 
			// btnClipboard
			// 
			this.btnClipboard.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.btnClipboard.Location = new System.Drawing.Point(504, 128);
			this.btnClipboard.Name = "btnClipboard";
			this.btnClipboard.Size = new System.Drawing.Size(64, 24);
			this.btnClipboard.TabIndex = 2;
			this.btnClipboard.Text = "Copy All";
			this.toolTip1.SetToolTip(this.btnClipboard, "Copy all code to clipboard");
			this.btnClipboard.Click += new System.EventHandler(this.btnClipboard_Click);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 8);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(64, 16);
			this.label2.TabIndex = 3;
			this.label2.Text = "Messages:";
			// 
			// dfMsg
			// 
			this.dfMsg.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.dfMsg.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.dfMsg.Location = new System.Drawing.Point(72, 8);
			this.dfMsg.Multiline = true;
			this.dfMsg.Name = "dfMsg";
			this.dfMsg.ReadOnly = true;
			this.dfMsg.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.dfMsg.Size = new System.Drawing.Size(496, 112);
			this.dfMsg.TabIndex = 4;
			this.dfMsg.Text = "";
			// 
			// CodeGen
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(576, 392);
			this.Controls.Add(this.dfMsg);
			this.Controls.Add(this.dfCode);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.btnClipboard);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "CodeGen";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Code Generation";
			this.Load += new System.EventHandler(this.CodeGen_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void btnClipboard_Click(object sender, System.EventArgs e)
		{
			// Copies the whole code text, whether or not any of it is selected.
			Clipboard.SetDataObject(dfCode.Text);
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			switch(keyData)
			{
				case Keys.Escape:
					Close();
					return true;
			}
			return base.ProcessCmdKey (ref msg, keyData);   
		}

		private void CodeGen_Load(object sender, System.EventArgs e)
		{
			// Passes this form as sender so a handler can reach dfCode and dfMsg; with no
			// subscribers, both boxes stay empty.
			if (null != generateCode)
				generateCode(this, EventArgs.Empty);
		}

	}
}
