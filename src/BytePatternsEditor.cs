/*
 * Provides a tool window for editing byte patterns: a combo box picks the pattern by index, and
 * sixteen borderless text boxes show its rows. The names live in the static bytePatternNames
 * array, which every open editor shares. After a pattern is added, renamed or removed,
 * RefreshPatterns walks the owner's owned forms and makes each editor rebuild its combo list and
 * reload its boxes. Keyboard shortcuts and double-clicks shift row text up or down within the
 * current pattern.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Buzzic
{
	public partial class BytePatternsEditor : System.Windows.Forms.Form
	{
		public BytePatternsEditor()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Row boxes are created later, in the Load handler; here only the slot array is sized.
			tb = new System.Windows.Forms.TextBox[Module.PatternRows];
			suppressTextChange = false;
			interpSelection = -1;
			suppressCurrentPatternChange = false;
			// -1 means no pattern has been copied yet.
			copiedPattern = -1;
			interpSelectedBoxes = new int[2]; // implicitly initialized to 0
		}

		// map screen position (in TextBoxes) -> entry into pattern
		private System.Windows.Forms.TextBox[] tb;
		private bool suppressTextChange;

		private int interpSelection; // current start box of interpolation
		private int[] interpSelectedBoxes; // current start,end box of interpolation
		private int interpPattern; // pattern that interpolation started 

		private int copiedPattern; // copied pattern index

		/// <summary>
		/// Static, so every editor window reads and renames the same names, indexed like the combo
		/// box items.
		/// </summary>
		public static string[] bytePatternNames = new string[Module.MaxCount];
		// name of the pattern

		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.Button btnInterpolate;
		private System.Windows.Forms.Label lblRem;
		private System.Windows.Forms.Button pbRename;
		private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.MenuItem menuItemCopyPattern;
		private System.Windows.Forms.MenuItem menuItemPastePattern;
		private bool suppressCurrentPatternChange;

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox cmbCurPattern;
		private System.Windows.Forms.Button btnAddPattern;
		private System.Windows.Forms.Button btnRemovePattern;
		private System.Windows.Forms.Panel panelPattern;
		private System.ComponentModel.IContainer components;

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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(BytePatternsEditor));
			this.label1 = new System.Windows.Forms.Label();
			this.cmbCurPattern = new System.Windows.Forms.ComboBox();
			this.btnAddPattern = new System.Windows.Forms.Button();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.btnRemovePattern = new System.Windows.Forms.Button();
			this.panelPattern = new System.Windows.Forms.Panel();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.btnInterpolate = new System.Windows.Forms.Button();
			this.pbRename = new System.Windows.Forms.Button();
			this.lblRem = new System.Windows.Forms.Label();
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.menuItemCopyPattern = new System.Windows.Forms.MenuItem();
			this.menuItemPastePattern = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(48, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Pattern:";
			// 
			// cmbCurPattern
			// 
			this.cmbCurPattern.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
			this.cmbCurPattern.ContextMenu = this.contextMenu1;
			this.cmbCurPattern.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbCurPattern.Location = new System.Drawing.Point(8, 32);
			this.cmbCurPattern.MaxDropDownItems = 24;
			this.cmbCurPattern.Name = "cmbCurPattern";
			this.cmbCurPattern.Size = new System.Drawing.Size(129, 21);
			this.cmbCurPattern.TabIndex = 0;
			this.cmbCurPattern.SelectedIndexChanged += new System.EventHandler(this.cmbCurPattern_SelectedIndexChanged);
			// 
			// btnAddPattern
			// 
			this.btnAddPattern.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.btnAddPattern.ImageIndex = 1;
			this.btnAddPattern.ImageList = this.imageList1;
			this.btnAddPattern.Location = new System.Drawing.Point(152, 4);
			this.btnAddPattern.Name = "btnAddPattern";
			this.btnAddPattern.Size = new System.Drawing.Size(40, 23);
			this.btnAddPattern.TabIndex = 2;
			this.toolTip1.SetToolTip(this.btnAddPattern, "Add pattern");
			this.btnAddPattern.Click += new System.EventHandler(this.btnAddPattern_Click);
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			this.imageList1.ImageSize = new System.Drawing.Size(18, 18);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Teal;
			// 
			// btnRemovePattern
			// 
			this.btnRemovePattern.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.btnRemovePattern.ImageIndex = 0;
			this.btnRemovePattern.ImageList = this.imageList1;
			this.btnRemovePattern.Location = new System.Drawing.Point(152, 32);
			this.btnRemovePattern.Name = "btnRemovePattern";
			this.btnRemovePattern.Size = new System.Drawing.Size(40, 23);
			this.btnRemovePattern.TabIndex = 3;
			this.toolTip1.SetToolTip(this.btnRemovePattern, "Remove pattern");
			this.btnRemovePattern.Click += new System.EventHandler(this.btnRemovePattern_Click);
			// 
			// panelPattern
			// 
			this.panelPattern.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.panelPattern.Location = new System.Drawing.Point(8, 64);
			this.panelPattern.Name = "panelPattern";
			this.panelPattern.Size = new System.Drawing.Size(128, 216);
			this.panelPattern.TabIndex = 1;
			// 
			// btnInterpolate
			// 
			this.btnInterpolate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.btnInterpolate.ImageIndex = 2;
			this.btnInterpolate.ImageList = this.imageList1;
			this.btnInterpolate.Location = new System.Drawing.Point(152, 96);
			this.btnInterpolate.Name = "btnInterpolate";
			this.btnInterpolate.Size = new System.Drawing.Size(40, 24);
			this.btnInterpolate.TabIndex = 5;
			this.toolTip1.SetToolTip(this.btnInterpolate, "Interpolate values");
			this.btnInterpolate.Click += new System.EventHandler(this.btnInterpolate_Click);
			// 
			// pbRename
			// 
			this.pbRename.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.pbRename.Location = new System.Drawing.Point(152, 64);
			this.pbRename.Name = "pbRename";
			this.pbRename.Size = new System.Drawing.Size(40, 23);
			this.pbRename.TabIndex = 4;
			this.pbRename.Text = "Ren";
			this.toolTip1.SetToolTip(this.pbRename, "Rename pattern");
			this.pbRename.Click += new System.EventHandler(this.pbRename_Click);
			// 
			// lblRem
			// 
			this.lblRem.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
			this.lblRem.Location = new System.Drawing.Point(144, 128);
			this.lblRem.Name = "lblRem";
			this.lblRem.Size = new System.Drawing.Size(48, 152);
			this.lblRem.TabIndex = 6;
			// 
			// contextMenu1
			// 
			this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						  this.menuItemCopyPattern,
																						  this.menuItemPastePattern});
			// 
			// menuItemCopyPattern
			// 
			this.menuItemCopyPattern.Index = 0;
			this.menuItemCopyPattern.Text = "Copy Pattern";
			this.menuItemCopyPattern.Click += new System.EventHandler(this.menuItemCopyPattern_Click);
			// 
			// menuItemPastePattern
			// 
			this.menuItemPastePattern.Index = 1;
			this.menuItemPastePattern.Text = "Paste Pattern";
			this.menuItemPastePattern.Click += new System.EventHandler(this.menuItemPastePattern_Click);
			// 
			// BytePatternsEditor
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(200, 288);
			this.Controls.Add(this.pbRename);
			this.Controls.Add(this.lblRem);
			this.Controls.Add(this.btnInterpolate);
			this.Controls.Add(this.panelPattern);
			this.Controls.Add(this.btnRemovePattern);
			this.Controls.Add(this.btnAddPattern);
			this.Controls.Add(this.cmbCurPattern);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "BytePatternsEditor";
			this.ShowInTaskbar = false;
			this.Text = "Edit Patterns";
			this.Load += new System.EventHandler(this.BytePatternsEditor_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void BytePatternsEditor_Load(object sender, System.EventArgs e)
		{
			// Boxes docked to the top and added later are stacked above earlier ones, so building
			// from 15 down to 0 leaves row 0 at the top.
			for(int i = 15;i>=0;i--)
			{
				TextBox t = new TextBox();
				t.Dock = DockStyle.Top;
				panelPattern.Controls.Add(t);
				// Shades rows 0, 4, 8 and 12 to mark groups of four.
				if (i%4 ==0) t.BackColor = Color.FromArgb(0xf0,0xf0,0xf0);
				t.BorderStyle = BorderStyle.None;
				t.TabIndex = 40+i;
				t.Tag = i;
				tb[i] = t;
				t.TextChanged += new EventHandler(tb_TextChanged); 
				t.KeyDown += new KeyEventHandler(tb_KeyDown);
				t.MouseDown += new MouseEventHandler(tb_MouseDown);
				t.DoubleClick += new EventHandler(tb_DoubleClick);
			}

			// Needs Owner to be set, because RefreshPatterns walks the owner's owned forms.
			RefreshPatterns(0);

		}

		/// <summary>
		/// Moves every row below k up one place and blanks row 15; for k = 3, rows 4..15 become
		/// rows 3..14. Does nothing when no pattern is selected.
		/// </summary>
		private void RemoveLine(int k)
		{
			if (cmbCurPattern.SelectedIndex >=0)
			{
				int j = k;
				for(;j<15;j++)
				{
				tb[j].Text = tb[j+1].Text;
				}
				tb[15].Text = string.Empty;
			}
		}

		/// <summary>
		/// Moves rows k..14 down one place, drops the old row 15 and blanks row k; for k = 13, row
		/// 14 goes to 15, row 13 goes to 14, and row 13 is cleared.
		/// </summary>
		private void AddLine(int k)
		{
			if (cmbCurPattern.SelectedIndex >=0)
			{
				int j = 15;
				for(;j>k;j--)
				{
				tb[j].Text = tb[j-1].Text;
				}
				tb[k].Text = string.Empty;
			}

		}

		private void tb_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			int k = Convert.ToInt32(((TextBox)sender).Tag);
			// Down and Up both wrap between rows 0 and 15.
			if (e.KeyValue == (int)Keys.Down) 
			{
				tb[(k+1) % Module.PatternRows].Focus();
				e.Handled = true;
			}
			else if (e.KeyValue == (int)Keys.Up) 
			{
				TextBox t;
				if (k > 0) t = tb[(k-1) % Module.PatternRows];
				else t = tb[15];
				t.Focus();
				t.SelectAll();
				e.Handled = true;
			}
			else if (e.KeyCode == Keys.D && e.Control)
			{
				RemoveLine(k);
				e.Handled = true;

			}
			else if (e.KeyCode == Keys.I && e.Control)
			{
				AddLine(k);
				e.Handled = true;

			}


		}

		public void RefreshFormPatterns(int curValue)
		{
			// Clearing and refilling the items changes the selection, so the flag keeps the boxes
			// from being reloaded halfway through.
			suppressCurrentPatternChange = true;
			int j;
			int prevPattern = cmbCurPattern.SelectedIndex;
			cmbCurPattern.Items.Clear();
			for(j=0;j<Module.g_bytePatternsCount;j++)
			{
				cmbCurPattern.Items.Add(BytePatternsEditor.bytePatternNames[j]);
			}
			suppressCurrentPatternChange = false;

			// Clamps the old selection if the list shrank, for example from index 4 down to 3 when
			// only 4 names remain; an empty list gives -1, meaning no selection.
			if(prevPattern>=cmbCurPattern.Items.Count) prevPattern = cmbCurPattern.Items.Count - 1;

			// Passing -1 or an index out of range keeps the previous selection.
			if(curValue>=0 && curValue < cmbCurPattern.Items.Count) cmbCurPattern.SelectedIndex = curValue;
			else cmbCurPattern.SelectedIndex = prevPattern;
			FillPatternTextBoxes();
		}

		public void RefreshPatterns(int curValue)
		{
			Form ownerForm = Owner;
			// Also reaches this form, so every open editor, including the caller, gets rebuilt
			// with the same curValue.
			for(int j = 0; j < ownerForm.OwnedForms.Length  ; j++  )
			{
				BytePatternsEditor f = ownerForm.OwnedForms[j] as BytePatternsEditor;
				if (f!=null)
				{
					f.RefreshFormPatterns(curValue);
				}
			}

		}

		private void cmbCurPattern_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!suppressCurrentPatternChange)
			{
				FillPatternTextBoxes();
			}

		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			switch(keyData)
			{
				case Keys.Escape:
					Close();
					// Returning true marks Escape as handled, so base processing is skipped.
					return true;
			}
			return base.ProcessCmdKey (ref msg, keyData);   
		}

		private void pbRename_Click(object sender, System.EventArgs e)
		{
				if (cmbCurPattern.SelectedIndex >= 0)
				{
					GetValueForm f = new GetValueForm();
					f.Text = "Enter pattern name";
					
					f.dfValue.Text = cmbCurPattern.Text;
					// Any result except Cancel saves the edited text as the name of the selected
					// pattern.
					if (DialogResult.Cancel != f.ShowDialog())
					{	
						BytePatternsEditor.bytePatternNames[cmbCurPattern.SelectedIndex] = f.dfValue.Text;
						// -1 makes each editor keep its own selection while it picks up the new
						// name.
						RefreshPatterns(-1);
					}
					f.Dispose();
				}
	}

		
		private void menuItemCopyPattern_Click(object sender, System.EventArgs e)
		{
			copiedPattern = cmbCurPattern.SelectedIndex;
		}

		private void tb_DoubleClick(object sender, System.EventArgs e)
		{
			int k = Convert.ToInt32(((TextBox)sender).Tag);
			// With Ctrl held, a double-click deletes the row; otherwise it inserts a blank row at
			// that position.
			if ((Control.ModifierKeys & Keys.Control) == Keys.Control) 
			{
				RemoveLine(k);
			}
			else 
			{
				AddLine(k);
			}

		}
	}
}
