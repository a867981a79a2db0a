/*
 * Song editing, playback, file input and output, and code export for the main window, all working
 * on the shared arrays and counts in Module. Instruments appear as text boxes in
 * groupBoxInstruments, in the same order as Module.g_instruments, so adding, removing or loading
 * must keep both in step. Sequences are drawn as a grid on panelByte, and byteFocus marks the
 * selected cell. PlayThreadProc renders rows startSeq to endSeq and plays them, and it publishes
 * each row's peak for timer1_Tick to show. SaveFile and ReadFile use the same field order, and
 * GenerateCode turns the same data into C++ tables through AppendTable.
 */
using System;
using System.Drawing;
using System.IO;
using System.Media;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace Buzzic
{
	public partial class Form1
	{
		/// <summary>
		/// SaveFile writes this first as a length-prefixed string, and ReadFile refuses any file
		/// whose first string differs.
		/// </summary>
		const string FileMagic = "Buzzic song 1";

		/// <summary>
		/// The row size is SampleRate * 60 / (BPM * 4), with integer division. At 120 BPM the
		/// divisor is 480, so a row is SampleRate / 480 * 60 samples, which is SampleRate / 8.
		/// </summary>
		private void dfBPM_ValueChanged(object sender, System.EventArgs e)
		{
			// Four steps make a beat.
			Module.g_rowSize = Module.SampleRate * 60 / ((int)dfBPM.Value * 4);
			lblRowLen.Text = "Row: " + Module.g_rowSize + " samples";
		}

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			// maxSampleVol is written by the play thread as the latest row's peak, as a fraction
			// of full scale.
			lblSoundInfo.Text = "Max: " + maxSampleVol.ToString("0.00");
		}

		private void menuItem7_Click(object sender, System.EventArgs e)
		{
			if (Module.g_instrumentCount == Module.MaxCount)
				return;
			Instrument ins = new Instrument();
			ins.note = 60;
			ins.volumeenv = 100;
			ins.volumerelease = 64;
			ins.filterenv = 127;
			// The count is increased after the slot is filled, so the box name uses the new
			// 1-based number.
			Module.g_instruments[Module.g_instrumentCount++] = ins;
			AddInstrumentBox("Instrument " + Module.g_instrumentCount);
		}

		void AddInstrumentBox(string name)
		{
			TextBox t = new TextBox();
			// The Tag and the position come from the current box count, which is the new
			// instrument's index because boxes are added in instrument order.
			t.Tag = groupBoxInstruments.Controls.Count;
			t.Text = name;
			t.Location = new Point(8, 20 + 24 * groupBoxInstruments.Controls.Count);
			t.Width = groupBoxInstruments.Width - 16;
			t.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
			groupBoxInstruments.Controls.Add(t);
		}

		private void menuItem8_Click(object sender, System.EventArgs e)
		{
			for (int i = 0; i < groupBoxInstruments.Controls.Count; ++i)
			{
				// The focused box's index is the instrument's index. If no box has focus, nothing
				// is removed.
				if (groupBoxInstruments.Controls[i].Focused)
				{
					for (int j = i; j < Module.g_instrumentCount - 1; j++)
						Module.g_instruments[j] = Module.g_instruments[j + 1];
					Module.g_instrumentCount--;
					groupBoxInstruments.Controls.RemoveAt(i);
					// The later boxes are given new Tags and moved up so that each Tag and
					// position still matches its index.
					for (int j = i; j < groupBoxInstruments.Controls.Count; j++)
					{
						groupBoxInstruments.Controls[j].Tag = j;
						groupBoxInstruments.Controls[j].Top = 20 + 24 * j;
					}
					break;
				}
			}
		}

		bool HasByteFocus()
		{
			// X must name an existing sequence, but Y is only checked to be non-negative.
			return byteFocus.X >= 0 && byteFocus.X < Module.g_byteSequencesCount && byteFocus.Y >= 0;
		}

		private void panelByte_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// Line 0 is the header row and column 0 the header column, as in panelByte_MouseDown.
			for (int y = 0; y <= panelByte.Height / CELL_Y; y++)
			{
				int row = y - 1 + byteScroll.Value;
				if (row >= Module.SequenceRows)
					break;
				for (int x = 0; x <= Module.g_byteSequencesCount; x++)
				{
					int seq = x - 1;
					Rectangle r = new Rectangle(x * CELL_X, y * CELL_Y, CELL_X, CELL_Y);
					Brush back = SystemBrushes.Control;
					string text = "";
					if (y == 0)
					{
						if (seq >= 0)
							text = byteSequenceNames[seq];
					}
					else if (seq < 0)
					{
						text = row.ToString();
						// The header column marks the play range, startSeq to endSeq.
						if (row >= startSeq && row <= endSeq)
							back = Brushes.LightGreen;
					}
					else
					{
						back = byteFocus == new Point(seq, row) ? Brushes.LightBlue : Brushes.White;
						// Negative values are empty cells and stay blank. Other values show that
						// pattern's key.
						if (Module.g_byteSequences[seq, row] >= 0)
							text = GetPatternKey(Module.g_byteSequences[seq, row]).ToString();
					}
					e.Graphics.FillRectangle(back, r);
					e.Graphics.DrawRectangle(Pens.Silver, r);
					e.Graphics.DrawString(text, panelByte.Font, Brushes.Black, r);
				}
			}
		}

		private void panelByte_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (!HasByteFocus())
				return;
			// Space empties the cell; another key must be the key of an existing pattern.
			int pat = -1;
			if (e.KeyChar != ' ')
			{
				// This is a linear search for the pattern whose key matches the typed character.
				// If there is no match, the key is left unhandled.
				for (pat = 0; pat < Module.g_bytePatternsCount && GetPatternKey(pat) != e.KeyChar; pat++)
					;
				if (pat == Module.g_bytePatternsCount)
					return;
			}
			Module.g_byteSequences[byteFocus.X, byteFocus.Y] = (sbyte)pat;
			// Focus moves down one row, stopping at the last row, so a column can be typed in one
			// go.
			byteFocus.Y = Math.Min(byteFocus.Y + 1, Module.SequenceRows - 1);
			e.Handled = true;
			RedrawByteSequences();
		}

		private void btnAddByteSequence_Click(object sender, System.EventArgs e)
		{
			if (Module.g_byteSequencesCount == Module.MaxCount)
				return;
			// Every row starts as -1, an empty cell, because the slot may still hold a removed
			// sequence's data.
			int n = Module.g_byteSequencesCount++;
			byteSequenceNames[n] = "Seq " + (n + 1);
			for (int j = 0; j < Module.SequenceRows; j++)
				Module.g_byteSequences[n, j] = -1;
			RedrawByteSequences();
		}

		private unsafe void btnRemoveByteSequence_Click(object sender, System.EventArgs e)
		{
			if (!HasByteFocus())
				return;
			int idx = byteFocus.X;
			for (int s = idx; s < Module.g_byteSequencesCount - 1; s++)
			{
				byteSequenceNames[s] = byteSequenceNames[s + 1];
				for (int j = 0; j < Module.SequenceRows; j++)
					Module.g_byteSequences[s, j] = Module.g_byteSequences[s + 1, j];
			}
			Module.g_byteSequencesCount--;
			// fixed pins the instrument array so that each instrument can be passed by pointer.
			// -(idx + 1) is the parameter value that reads sequence idx.
			fixed (Instrument* ins = Module.g_instruments)
				for (int i = 0; i < Module.g_instrumentCount; i++)
					RemoveSequenceFromInstrument(ins + i, -(idx + 1));
			RedrawByteSequences();
		}

		/// <summary>
		/// Inserts an empty cell at the focus; the last row of the sequence is dropped.
		/// </summary>
		private void menuItem12_Click(object sender, System.EventArgs e)
		{
			if (!HasByteFocus())
				return;
			// Rows are copied bottom-up so that each one is read before it is overwritten.
			for (int j = Module.SequenceRows - 1; j > byteFocus.Y; j--)
				Module.g_byteSequences[byteFocus.X, j] = Module.g_byteSequences[byteFocus.X, j - 1];
			Module.g_byteSequences[byteFocus.X, byteFocus.Y] = -1;
			RedrawByteSequences();
		}

		/// <summary>
		/// Deletes the cell at the focus; the rows below move up and the last one becomes empty.
		/// </summary>
		private void menuItem13_Click(object sender, System.EventArgs e)
		{
			if (!HasByteFocus())
				return;
			for (int j = byteFocus.Y; j < Module.SequenceRows - 1; j++)
				Module.g_byteSequences[byteFocus.X, j] = Module.g_byteSequences[byteFocus.X, j + 1];
			Module.g_byteSequences[byteFocus.X, Module.SequenceRows - 1] = -1;
			RedrawByteSequences();
		}

		private void PlayThreadProc()
		{
			do
			{
				// stopPlaying is checked once per row. PlaySync blocks, so a stop takes effect
				// only after the current row has finished.
				for (int row = startSeq; row <= endSeq && !stopPlaying; row++)
				{
					short[] s = Module.RenderRow(row);
					float max = 0;
					foreach (short v in s)
						max = Math.Max(max, Math.Abs(v / 32768f));
					maxSampleVol = max;
					SoundPlayer player = new SoundPlayer(ToWav(s));
					player.PlaySync();
					// Mono's player keeps its sound device open until it is finalized, and the device
					// holds back the end of the row until it is closed, so it is closed here.
					IDisposable device = typeof(SoundPlayer).GetField("adev", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(player) as IDisposable;
					if (device != null)
						device.Dispose();
				}
			} while (cbLooping.Checked && !stopPlaying);
			// BeginInvoke runs the notification on the window's thread, since this method runs on
			// another thread.
			if (!stopPlaying)
				BeginInvoke(new EventHandler(StopPlayingNotification));
		}

		/// <summary>
		/// A 16-bit mono WAV of the samples.
		/// </summary>
		static MemoryStream ToWav(short[] s)
		{
			MemoryStream m = new MemoryStream();
			BinaryWriter w = new BinaryWriter(m);
			w.Write(Encoding.ASCII.GetBytes("RIFF"));
			// The RIFF size counts the 36 header bytes after this field plus 2 bytes per sample.
			// For 1000 samples it is 2036.
			w.Write(36 + s.Length * 2);
			w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
			// The fmt chunk is 16 bytes long: format 1 is PCM, followed by 1 channel.
			w.Write(16);
			w.Write((short)1);
			w.Write((short)1);
			w.Write(Module.SampleRate);
			// The byte rate is SampleRate * 2, and the block align is 2 for 16-bit mono.
			w.Write(Module.SampleRate * 2);
			w.Write((short)2);
			w.Write((short)16);
			w.Write(Encoding.ASCII.GetBytes("data"));
			w.Write(s.Length * 2);
			foreach (short v in s)
				w.Write(v);
			// The stream is rewound so the player reads it from the start.
			m.Position = 0;
			return m;
		}

		private void menuItem3_Click(object sender, System.EventArgs e)
		{
			// Only the counts are reset. The add handlers reinitialize slots as they reuse them.
			// currentFile is set to null so that Save asks for a name.
			Module.g_instrumentCount = Module.g_byteSequencesCount = Module.g_bytePatternsCount = 0;
			groupBoxInstruments.Controls.Clear();
			currentFile = null;
			RefreshSong();
		}

		private void menuItem4_Click(object sender, System.EventArgs e)
		{
			// Cancelling does nothing. Only a chosen file that ReadFile rejects shows the message.
			if (openFileDialog1.ShowDialog(null) != DialogResult.Cancel && !ReadFile(openFileDialog1.FileName))
				MessageBox.Show(openFileDialog1.FileName + " is not a Buzzic song.", "Open");
		}

		private void menuItem5_Click(object sender, System.EventArgs e)
		{
			if (currentFile == null)
				menuItem10_Click(sender, e);
			else
				SaveFile(currentFile);
		}

		void RefreshSong()
		{
			foreach (Form f in OwnedForms)
				if (f is BytePatternsEditor)
					((BytePatternsEditor)f).RefreshFormPatterns(0);
			RedrawByteSequences();
		}

		void SaveFile(string name)
		{
			// File.Create overwrites an existing file. The field order here must match ReadFile.
			using (BinaryWriter w = new BinaryWriter(File.Create(name)))
			{
				w.Write(FileMagic);
				w.Write((int)dfBPM.Value);
				w.Write(Module.g_instrumentCount);
				for (int i = 0; i < Module.g_instrumentCount; i++)
				{
					// Each instrument's name comes from its box's text, and ReadFile reads each of
					// its parameters back as one signed byte.
					w.Write(groupBoxInstruments.Controls[i].Text);
					for (int k = 0; k < Instrument.Names.Length; k++)
						w.Write(Module.g_instruments[i][k]);
				}
				w.Write(Module.g_byteSequencesCount);
				for (int s = 0; s < Module.g_byteSequencesCount; s++)
				{
					w.Write(byteSequenceNames[s]);
					for (int j = 0; j < Module.SequenceRows; j++)
						w.Write(Module.g_byteSequences[s, j]);
				}
				w.Write(Module.g_bytePatternsCount);
				for (int p = 0; p < Module.g_bytePatternsCount; p++)
				{
					w.Write(BytePatternsEditor.bytePatternNames[p]);
					for (int j = 0; j < Module.PatternRows; j++)
						w.Write(Module.g_bytePatterns[p, j]);
				}
			}
			currentFile = name;
		}

		/// <summary>
		/// Reads a file written by SaveFile into the window. A file that does not start as a song
		/// does is refused before anything changes, and false is returned.
		/// </summary>
		bool ReadFile(string name)
		{
			using (BinaryReader r = new BinaryReader(File.OpenRead(name)))
			{
				try
				{
					if (r.ReadString() != FileMagic)
						return false;
				}
				catch (EndOfStreamException)
				{
					return false;
				}
				// Setting the value raises dfBPM_ValueChanged when it differs, which recomputes
				// g_rowSize.
				dfBPM.Value = r.ReadInt32();
				// The boxes are cleared before AddInstrumentBox so that Tags and positions start
				// from 0 again.
				groupBoxInstruments.Controls.Clear();
				Module.g_instrumentCount = r.ReadInt32();
				for (int i = 0; i < Module.g_instrumentCount; i++)
				{
					AddInstrumentBox(r.ReadString());
					for (int k = 0; k < Instrument.Names.Length; k++)
						Module.g_instruments[i][k] = r.ReadSByte();
				}
				Module.g_byteSequencesCount = r.ReadInt32();
				for (int s = 0; s < Module.g_byteSequencesCount; s++)
				{
					byteSequenceNames[s] = r.ReadString();
					for (int j = 0; j < Module.SequenceRows; j++)
						Module.g_byteSequences[s, j] = r.ReadSByte();
				}
				Module.g_bytePatternsCount = r.ReadInt32();
				for (int p = 0; p < Module.g_bytePatternsCount; p++)
				{
					BytePatternsEditor.bytePatternNames[p] = r.ReadString();
					for (int j = 0; j < Module.PatternRows; j++)
						Module.g_bytePatterns[p, j] = r.ReadByte();
				}
			}
			currentFile = name;
			RefreshSong();
			return true;
		}

		/// <summary>
		/// Writes the song as C++ tables: a parameter v >= 0 is fixed and v < 0 reads sequence
		/// -v-1, as in Module; a sequence cell is a pattern number or -1 for empty.
		/// </summary>
		private void GenerateCode(object sender, System.EventArgs e)
		{
			CodeGen cg = (CodeGen)sender;
			// Only the play range is exported. With startSeq 4 and endSeq 7, there are 4 rows, and
			// table row j is sequence row startSeq + j.
			int rows = endSeq - startSeq + 1;
			StringBuilder code = new StringBuilder();
			code.AppendFormat("const int rowSize = {0}; // samples a pattern step\r\n", Module.g_rowSize);
			code.AppendFormat("const int instrumentCount = {0}, patternCount = {1}, sequenceCount = {2}, sequenceRows = {3};\r\n",
				Module.g_instrumentCount, Module.g_bytePatternsCount, Module.g_byteSequencesCount, rows);
			code.Append("// " + string.Join(", ", Instrument.Names) + "\r\n");
			AppendTable(code, "const signed char instruments[instrumentCount][" + Instrument.Names.Length + "]",
				Module.g_instrumentCount, Instrument.Names.Length,
				delegate(int i) { return groupBoxInstruments.Controls[i].Text; },
				delegate(int i, int k) { return Module.g_instruments[i][k]; });
			AppendTable(code, "const unsigned char patterns[patternCount][" + Module.PatternRows + "]",
				Module.g_bytePatternsCount, Module.PatternRows,
				delegate(int p) { return BytePatternsEditor.bytePatternNames[p]; },
				delegate(int p, int j) { return Module.g_bytePatterns[p, j]; });
			AppendTable(code, "const signed char sequences[sequenceCount][sequenceRows]",
				Module.g_byteSequencesCount, rows,
				delegate(int s) { return byteSequenceNames[s]; },
				delegate(int s, int j) { return Module.g_byteSequences[s, startSeq + j]; });
			cg.dfCode.Text = code.ToString();
			cg.dfMsg.Text = string.Format("Exported {0} instruments, {1} patterns and {2} sequences.\r\nSequence rows {3} to {4}, {5} samples a step.",
				Module.g_instrumentCount, Module.g_bytePatternsCount, Module.g_byteSequencesCount, startSeq, endSeq, Module.g_rowSize);
		}

		/// <summary>
		/// Each of the count entries becomes one braced line of width values, ending with its name
		/// as a comment. With a width of 3, a line looks like "{1, 2, 3}, // name".
		/// </summary>
		static void AppendTable(StringBuilder code, string declaration, int count, int width, Func<int, string> name, Func<int, int, int> value)
		{
			code.Append(declaration + " = {\r\n");
			for (int i = 0; i < count; i++)
			{
				code.Append("\t{");
				for (int j = 0; j < width; j++)
					code.Append((j > 0 ? ", " : "") + value(i, j));
				code.Append("}, // " + name(i) + "\r\n");
			}
			code.Append("};\r\n");
		}
	}
}
