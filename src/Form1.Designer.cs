using System;
using System.Drawing;
using System.Windows.Forms;

namespace Buzzic
{
	public partial class Form1
	{
		public Form1()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			byteSequenceNames = new string[Module.MaxCount];
		}

		[STAThread]
		static void Main()
		{
			Application.Run(new Form1());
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

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Form1));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItem10 = new System.Windows.Forms.MenuItem();
			this.menuItem11 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.menuItem9 = new System.Windows.Forms.MenuItem();
			this.menuItem14 = new System.Windows.Forms.MenuItem();
			this.menuItem12 = new System.Windows.Forms.MenuItem();
			this.menuItem13 = new System.Windows.Forms.MenuItem();
			this.menuItem16 = new System.Windows.Forms.MenuItem();
			this.menuItem15 = new System.Windows.Forms.MenuItem();
			this.menuItemFreqAn = new System.Windows.Forms.MenuItem();
			this.menuItemAnOut = new System.Windows.Forms.MenuItem();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.panelToolBar = new System.Windows.Forms.Panel();
			this.btnPlay = new System.Windows.Forms.Button();
			this.cbLooping = new System.Windows.Forms.CheckBox();
			this.lblBPM = new System.Windows.Forms.Label();
			this.dfBPM = new System.Windows.Forms.NumericUpDown();
			this.lblVolume = new System.Windows.Forms.Label();
			this.sbVolume = new System.Windows.Forms.HScrollBar();
			this.lblRowLen = new System.Windows.Forms.Label();
			this.lblSoundInfo = new System.Windows.Forms.Label();
			this.panelInstruments = new System.Windows.Forms.Panel();
			this.groupBoxInstruments = new System.Windows.Forms.GroupBox();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.panelSequences = new System.Windows.Forms.Panel();
			this.groupBoxSequences = new System.Windows.Forms.GroupBox();
			this.btnAddByteSequence = new System.Windows.Forms.Button();
			this.btnRemoveByteSequence = new System.Windows.Forms.Button();
			this.lblBytePatterns = new System.Windows.Forms.Label();
			this.btnBytePatterns = new System.Windows.Forms.Button();
			this.panelByteStreams = new System.Windows.Forms.Panel();
			this.panelByte = new System.Windows.Forms.Panel();
			this.byteScroll = new System.Windows.Forms.VScrollBar();
			((System.ComponentModel.ISupportInitialize)(this.dfBPM)).BeginInit();
			this.panelToolBar.SuspendLayout();
			this.panelInstruments.SuspendLayout();
			this.panelSequences.SuspendLayout();
			this.groupBoxSequences.SuspendLayout();
			this.panelByteStreams.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.menuItem1, this.menuItem6, this.menuItem14, this.menuItem16});
			this.menuItem1.Text = "&File";
			this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.menuItem3, this.menuItem4, this.menuItem5, this.menuItem10, this.menuItem11, this.menuItem2});
			this.menuItem3.Text = "&New";
			this.menuItem3.Click += new System.EventHandler(this.menuItem3_Click);
			this.menuItem4.Text = "&Open...";
			this.menuItem4.Click += new System.EventHandler(this.menuItem4_Click);
			this.menuItem5.Text = "&Save";
			this.menuItem5.Click += new System.EventHandler(this.menuItem5_Click);
			this.menuItem10.Text = "Save &As...";
			this.menuItem10.Click += new System.EventHandler(this.menuItem10_Click);
			this.menuItem11.Text = "-";
			this.menuItem2.Text = "E&xit";
			this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
			this.menuItem6.Text = "&Instruments";
			this.menuItem6.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.menuItem7, this.menuItem8, this.menuItem9});
			this.menuItem7.Text = "&Add";
			this.menuItem7.Click += new System.EventHandler(this.menuItem7_Click);
			this.menuItem8.Text = "&Remove";
			this.menuItem8.Click += new System.EventHandler(this.menuItem8_Click);
			this.menuItem9.Text = "&Edit...";
			this.menuItem9.Click += new System.EventHandler(this.menuItem9_Click);
			this.menuItem14.Text = "&Sequences";
			this.menuItem14.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.menuItem12, this.menuItem13});
			this.menuItem12.Text = "&Insert row";
			this.menuItem12.Click += new System.EventHandler(this.menuItem12_Click);
			this.menuItem13.Text = "&Delete row";
			this.menuItem13.Click += new System.EventHandler(this.menuItem13_Click);
			this.menuItem16.Text = "&Tools";
			this.menuItem16.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.menuItem15, this.menuItemFreqAn, this.menuItemAnOut});
			this.menuItem15.Text = "&Code generation...";
			this.menuItem15.Click += new System.EventHandler(this.menuItem15_Click);
			this.menuItemFreqAn.Text = "&Frequency analyzer";
			this.menuItemFreqAn.Click += new System.EventHandler(this.menuItemFreqAn_Click);
			this.menuItemAnOut.Text = "&Output analyzer";
			this.menuItemAnOut.Click += new System.EventHandler(this.menuItemAnOut_Click);
			// 
			// openFileDialog1, saveFileDialog1
			// 
			this.openFileDialog1.Filter = "Buzzic songs (*.bzc)|*.bzc|All files (*.*)|*.*";
			this.saveFileDialog1.Filter = "Buzzic songs (*.bzc)|*.bzc|All files (*.*)|*.*";
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			this.imageList1.ImageSize = new System.Drawing.Size(18, 18);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			// 
			// timer1
			// 
			this.timer1.Enabled = true;
			this.timer1.Interval = 200;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// panelToolBar
			// 
			this.panelToolBar.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.btnPlay, this.cbLooping, this.lblBPM, this.dfBPM, this.lblVolume, this.sbVolume, this.lblRowLen, this.lblSoundInfo});
			this.panelToolBar.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelToolBar.Size = new System.Drawing.Size(632, 32);
			this.btnPlay.ImageIndex = 4;
			this.btnPlay.ImageList = this.imageList1;
			this.btnPlay.Location = new System.Drawing.Point(4, 4);
			this.btnPlay.Size = new System.Drawing.Size(32, 24);
			this.toolTip1.SetToolTip(this.btnPlay, "Play / Stop (F5)");
			this.btnPlay.Click += new System.EventHandler(this.btnPlay_Click);
			this.cbLooping.Location = new System.Drawing.Point(44, 6);
			this.cbLooping.Size = new System.Drawing.Size(72, 20);
			this.cbLooping.Text = "Looping";
			this.lblBPM.Location = new System.Drawing.Point(120, 8);
			this.lblBPM.Size = new System.Drawing.Size(32, 16);
			this.lblBPM.Text = "BPM:";
			this.dfBPM.Location = new System.Drawing.Point(152, 5);
			this.dfBPM.Maximum = new decimal(400);
			this.dfBPM.Minimum = new decimal(30);
			this.dfBPM.Size = new System.Drawing.Size(56, 20);
			this.dfBPM.Value = new decimal(120);
			this.dfBPM.ValueChanged += new System.EventHandler(this.dfBPM_ValueChanged);
			this.lblVolume.Location = new System.Drawing.Point(216, 8);
			this.lblVolume.Size = new System.Drawing.Size(48, 16);
			this.lblVolume.Text = "Volume:";
			// The largest value a scroll bar reaches is Maximum - LargeChange + 1, here 100.
			this.sbVolume.LargeChange = 10;
			this.sbVolume.Location = new System.Drawing.Point(264, 7);
			this.sbVolume.Maximum = 109;
			this.sbVolume.Size = new System.Drawing.Size(100, 17);
			this.sbVolume.Value = 100;
			this.sbVolume.ValueChanged += new System.EventHandler(this.sbVolume_ValueChanged);
			this.lblRowLen.Location = new System.Drawing.Point(376, 8);
			this.lblRowLen.Size = new System.Drawing.Size(128, 16);
			this.lblSoundInfo.Location = new System.Drawing.Point(508, 8);
			this.lblSoundInfo.Size = new System.Drawing.Size(120, 16);
			// 
			// panelInstruments
			// 
			this.panelInstruments.Controls.Add(this.groupBoxInstruments);
			this.panelInstruments.Dock = System.Windows.Forms.DockStyle.Left;
			this.panelInstruments.Size = new System.Drawing.Size(160, 408);
			this.groupBoxInstruments.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBoxInstruments.Text = "Instruments";
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Left;
			// 
			// panelSequences
			// 
			this.panelSequences.Controls.Add(this.groupBoxSequences);
			this.panelSequences.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelSequences.Size = new System.Drawing.Size(469, 408);
			this.groupBoxSequences.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.panelByteStreams, this.btnAddByteSequence, this.btnRemoveByteSequence, this.lblBytePatterns, this.btnBytePatterns});
			this.groupBoxSequences.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBoxSequences.Size = new System.Drawing.Size(469, 408);
			this.groupBoxSequences.Text = "Sequences";
			this.btnAddByteSequence.Location = new System.Drawing.Point(8, 16);
			this.btnAddByteSequence.Size = new System.Drawing.Size(32, 23);
			this.btnAddByteSequence.Text = "+";
			this.toolTip1.SetToolTip(this.btnAddByteSequence, "Add sequence");
			this.btnAddByteSequence.Click += new System.EventHandler(this.btnAddByteSequence_Click);
			this.btnRemoveByteSequence.Location = new System.Drawing.Point(44, 16);
			this.btnRemoveByteSequence.Size = new System.Drawing.Size(32, 23);
			this.btnRemoveByteSequence.Text = "-";
			this.toolTip1.SetToolTip(this.btnRemoveByteSequence, "Remove focused sequence");
			this.btnRemoveByteSequence.Click += new System.EventHandler(this.btnRemoveByteSequence_Click);
			this.lblBytePatterns.Location = new System.Drawing.Point(96, 20);
			this.lblBytePatterns.Size = new System.Drawing.Size(56, 16);
			this.lblBytePatterns.Text = "Patterns:";
			this.btnBytePatterns.Location = new System.Drawing.Point(152, 16);
			this.btnBytePatterns.Size = new System.Drawing.Size(56, 23);
			this.btnBytePatterns.Text = "Edit...";
			this.toolTip1.SetToolTip(this.btnBytePatterns, "Open a pattern editor");
			this.btnBytePatterns.Click += new System.EventHandler(this.btnBytePatterns_Click);
			this.panelByteStreams.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.panelByteStreams.Controls.Add(this.panelByte);
			this.panelByteStreams.Controls.Add(this.byteScroll);
			this.panelByteStreams.Location = new System.Drawing.Point(8, 44);
			this.panelByteStreams.Size = new System.Drawing.Size(453, 356);
			this.panelByte.BackColor = System.Drawing.Color.White;
			this.panelByte.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelByte.Paint += new System.Windows.Forms.PaintEventHandler(this.panelByte_Paint);
			this.panelByte.Resize += new System.EventHandler(this.panelByte_Resize);
			this.panelByte.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panelByte_MouseDown);
			this.panelByte.DoubleClick += new System.EventHandler(this.panelByte_DoubleClick);
			this.panelByte.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.panelByte_KeyPress);
			this.byteScroll.Dock = System.Windows.Forms.DockStyle.Right;
			this.byteScroll.Maximum = Module.SequenceRows - 1;
			this.byteScroll.Scroll += new System.Windows.Forms.ScrollEventHandler(this.byteScroll_Scroll);
			// 
			// Form1
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(632, 440);
			this.Controls.Add(this.panelSequences);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.panelInstruments);
			this.Controls.Add(this.panelToolBar);
			this.Menu = this.mainMenu1;
			this.Text = "Buzzic";
			this.Load += new System.EventHandler(this.Form1_Load);
			((System.ComponentModel.ISupportInitialize)(this.dfBPM)).EndInit();
			this.panelToolBar.ResumeLayout(false);
			this.panelInstruments.ResumeLayout(false);
			this.panelSequences.ResumeLayout(false);
			this.groupBoxSequences.ResumeLayout(false);
			this.panelByteStreams.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
