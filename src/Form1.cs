/*
 * Main editor window that starts and stops playback on a background thread, lets the user pick and
 * rename byte sequences in a scrolled grid, and opens the instrument editor, the code generator
 * and the analyzer tool windows. Playback state is shared through two fields: playThread is null
 * while idle, and stopPlaying is raised before the UI thread waits for the worker. Grid clicks,
 * scrolling and resizing all end in RedrawByteSequences. Most settings live in static fields of
 * Module, which this form reads and writes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using System.Threading;
using System.Media;

namespace Buzzic
{
	public partial class Form1 : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnPlay;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;
		private System.Windows.Forms.MenuItem menuItem10;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.CheckBox cbLooping;
		private System.Windows.Forms.MenuItem menuItem11;
		private System.Windows.Forms.MenuItem menuItem12;
		private System.Windows.Forms.MenuItem menuItem13;
		private System.Windows.Forms.MenuItem menuItem14;
		private System.Windows.Forms.Label lblSoundInfo;
		private System.Windows.Forms.MenuItem menuItem15;
		private System.Windows.Forms.MenuItem menuItem16;
		private System.Windows.Forms.MenuItem menuItemFreqAn;
		private System.Windows.Forms.MenuItem menuItemAnOut;
		private System.Windows.Forms.VScrollBar byteScroll;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.Panel panelInstruments;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.Panel panelSequences;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MenuItem menuItem8;
		private System.Windows.Forms.MenuItem menuItem9;
		private System.Windows.Forms.GroupBox groupBoxInstruments;
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.Panel panelToolBar;
		private System.Windows.Forms.GroupBox groupBoxSequences;
		private System.Windows.Forms.Label lblBPM;
		private System.Windows.Forms.NumericUpDown dfBPM;
		private System.Windows.Forms.Label lblVolume;
		private System.Windows.Forms.HScrollBar sbVolume;
		private System.Windows.Forms.Panel panelByteStreams;
		private System.Windows.Forms.Panel panelByte;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.Button btnBytePatterns;
		private System.Windows.Forms.Button btnRemoveByteSequence;
		private System.Windows.Forms.Button btnAddByteSequence;
		private System.Windows.Forms.Label lblBytePatterns;
		private System.Windows.Forms.Label lblRowLen;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Grid cell size in pixels. The mouse math treats the first column and the first row as
		/// headers, so data columns start at one cell width.
		/// </summary>
		const int CELL_X = 60;
		const int CELL_Y = 16;

		/// <summary>
		/// Row range picked by clicking the header column: left click sets the start and right
		/// click sets the end. The mouse handler keeps startSeq no greater than endSeq.
		/// </summary>
		int startSeq, endSeq;
		Point byteFocus;
		string [] byteSequenceNames;

		/// <summary>
		/// Set to true to ask the play thread to end. It is reset to false each time a new thread
		/// starts.
		/// </summary>
		bool	stopPlaying;
		string	currentFile;
		Thread	playThread;
		float	maxSampleVol;
		FreqAnalyzer	freqAnalyzer;
		OutputAnalyzer	outAnalyzer;

		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void Form1_Load(object sender, System.EventArgs e)
		{
			// Uses the invariant culture so numbers are formatted and parsed with '.' whatever the
			// user's locale. The BPM handler then runs once with the control's starting value.
			Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
			dfBPM_ValueChanged(this, null);
		}

		private void menuItem9_Click(object sender, System.EventArgs e)
		{
			// Only the focused instrument control opens an editor; its Tag holds the instrument
			// index. If no control has focus, nothing happens.
			for (int i = 0; i < groupBoxInstruments.Controls.Count; ++i)
			{
				Control ct = groupBoxInstruments.Controls[i];
				if (ct.Focused)
				{
					InstrumentEditor dlg = new InstrumentEditor(Convert.ToInt32(ct.Tag), byteSequenceNames);
					dlg.ShowDialog();
					break;
				}
			}
		}

		internal void RedrawByteSequences()
		{
			// Invalidate followed by Update repaints at once, instead of waiting for the next
			// paint message.
			panelByte.Invalidate();
			panelByte.Update();
		}

		private void byteScroll_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
		{
			RedrawByteSequences();
		}

		private void panelByte_Resize(object sender, System.EventArgs e)
		{
			RedrawByteSequences();	
		}

		private void panelByte_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// For example, a click at x=130, y=40 with scroll value 5 gives column 130/60-1 = 1
			// and row 40/16+5-1 = 6. The header column gives -1, and the row is capped at 127.
			byteFocus.X = e.X / CELL_X - 1;
			byteFocus.Y = Math.Min(e.Y / CELL_Y + byteScroll.Value - 1, 127);
			if (byteFocus.X >= Module.g_byteSequencesCount)
				byteFocus.X = Module.g_byteSequencesCount - 1;
			// Applies only to the header column. If a left click moves the start past the end, the
			// end is moved up to the start.
			if (byteFocus.X == -1 && byteFocus.Y >= 0)
			{
				if (e.Button == System.Windows.Forms.MouseButtons.Left)
					startSeq = byteFocus.Y;
				if (e.Button == System.Windows.Forms.MouseButtons.Right)
					endSeq = byteFocus.Y;
				if (startSeq > endSeq)
					endSeq = startSeq;
			}
			RedrawByteSequences();
			panelByte.Focus();
		}

		/// <summary>
		/// Adjusts one sequence reference after sequence r is removed. With r = 3, a value of 3
		/// becomes 0 and then 1, a value of 1 becomes 2, and a value of 5 stays as it is.
		/// </summary>
		unsafe void RemoveSeq(sbyte* v, sbyte r)
		{
			if (*v == r)
				*v = 0;
			if (*v < r)
				++(*v);
		}

		unsafe void RemoveSequenceFromInstrument(Instrument* ins, int pat)
		{
			// The pattern index is narrowed to sbyte to match the instrument fields. Each of the
			// eight sequence fields then gets the same adjustment.
			sbyte patNo = (sbyte)pat;
			RemoveSeq(&ins->note, patNo);
			RemoveSeq(&ins->volumeenv, patNo);
			RemoveSeq(&ins->volumerelease, patNo);
			RemoveSeq(&ins->filterenv, patNo);
			RemoveSeq(&ins->volumelfo, patNo);
			RemoveSeq(&ins->filterlfo, patNo);
			RemoveSeq(&ins->filterlfoRelease, patNo);
			RemoveSeq(&ins->volumelfoRelease, patNo);
		}

		private void btnBytePatterns_Click(object sender, System.EventArgs e)
		{
			BytePatternsEditor dlg = new BytePatternsEditor();
			dlg.Owner = this;
			dlg.Show();
		}

		char GetPatternKey(int patNo)
		{
			// Digits cover 0 to 9, and letters start at 10, so 12 maps to 'c'.
			if (patNo >= 0 && patNo < 10)
				return (char)('0' + patNo);
			return (char)('a' + patNo - 10);
		}


		private void StopPlayingNotification(object sender, System.EventArgs e)
		{
			// Shows the idle image and clears the thread, so the next play click starts a new
			// thread.
			btnPlay.ImageIndex = 4;
			playThread = null;
		}

		private void btnPlay_Click(object sender, System.EventArgs e)
		{
			// A running thread is stopped: the flag is raised, the button is disabled, and Join
			// blocks the UI until the worker returns. Image index 3 marks playing and 4 marks
			// stopped.
			if (playThread != null)
			{
				stopPlaying = true;
				btnPlay.Enabled = false;
				playThread.Join();
				btnPlay.Enabled = true;
				btnPlay.ImageIndex = 4;
				playThread = null;
			}
			else
			{
				stopPlaying = false;
				playThread = new Thread(new ThreadStart(PlayThreadProc));
				playThread.Start();
				btnPlay.ImageIndex = 3;
			}
		}

		protected override bool ProcessCmdKey(
			ref Message msg, // a Windows Message 
			Keys keyData)     // the key that was pressed 
		{
			// F5 toggles playback wherever focus is in the form.
			switch (keyData) 
			{ 
				case Keys.F5: 
					btnPlay_Click(this, null); 
					return true; 
			} 
			// Call the base class so normal processing is done 
			return base.ProcessCmdKey(ref msg, keyData); 
		}

		private void sbVolume_ValueChanged(object sender, System.EventArgs e)
		{
			// The scrollbar value is scaled by 0.01, so 75 gives a master volume of 0.75.
			Module.g_masterVolume = sbVolume.Value * 0.01f;
		}

		private void menuItem10_Click(object sender, System.EventArgs e)
		{
			if (saveFileDialog1.ShowDialog(null) != DialogResult.Cancel)
				SaveFile(saveFileDialog1.FileName);
		}

		protected override void OnClosed(EventArgs e)
		{
			// Raises the stop flag and waits for the play thread, so playback ends before the form
			// finishes closing.
			stopPlaying = true;
			if (playThread != null)
				playThread.Join();
			base.OnClosed(e);
		}

		private void panelByte_DoubleClick(object sender, System.EventArgs e)
		{
			Point pt = panelByte.PointToClient(Control.MousePosition);

			// A double-click on the name row renames the sequence in that column; the index check
			// skips the header column. Elsewhere, holding Ctrl chooses between the two menu
			// handlers.
			if (pt.Y / CELL_Y == 0)
			{
				int idx = pt.X / CELL_X - 1;
				if (idx >= 0 && idx < Module.g_byteSequencesCount)
				{
					GetValueForm dlg = new GetValueForm();
					dlg.Text = "Enter sequence name";
					dlg.dfValue.Text = byteSequenceNames[idx];
					if (dlg.ShowDialog(null) != DialogResult.Cancel)
					{
						byteSequenceNames[idx] = dlg.dfValue.Text;
						RedrawByteSequences();
					}
				}
			}
			else
			{
				if ((Control.ModifierKeys & Keys.Control) != 0)
					menuItem13_Click(this, null);
				else
					menuItem12_Click(this, null);
			}
		}

		private void menuItem15_Click(object sender, System.EventArgs e)
		{
			// Code generation opens only when instruments, byte sequences and byte patterns all
			// exist. The dialog's GenerateCode event is routed to this form.
			if (Module.g_instrumentCount > 0 &&
				Module.g_byteSequencesCount > 0 &&
				Module.g_bytePatternsCount > 0)
			{
				CodeGen cg = new CodeGen();
				cg.GenerateCode += new EventHandler(this.GenerateCode);
				cg.ShowDialog(null);
			}
		}

		private void menuItemFreqAn_Click(object sender, System.EventArgs e)
		{
			// Only one analyzer window is kept at a time. The Closed handler clears the field, so
			// the menu can open a fresh window later.
			if (freqAnalyzer == null)
			{
				freqAnalyzer = new FreqAnalyzer();
				freqAnalyzer.Owner = this;
				freqAnalyzer.Show();
				freqAnalyzer.Closed += new EventHandler(freqAnalyzer_Closed);
			}
		}

		private void freqAnalyzer_Closed(object sender, System.EventArgs e)
		{
			freqAnalyzer = null;
		}

		private void menuItemAnOut_Click(object sender, System.EventArgs e)
		{
			if (outAnalyzer == null)
			{
				outAnalyzer = new OutputAnalyzer();
				outAnalyzer.Owner = this;
				outAnalyzer.Show();
				outAnalyzer.Closed += new EventHandler(outAnalyzer_Closed);
			}
		}

		private void outAnalyzer_Closed(object sender, System.EventArgs e)
		{
			outAnalyzer = null;
		}
	}
}
