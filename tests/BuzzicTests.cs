/*
 * These tests drive Form1 and its dialogs through reflection, calling private handlers by name
 * with a sender and event arguments, then check the static Module state and the controls. Call,
 * Click and Get find members by name, and ClickGrid turns a column and row into a mouse point.
 * Each test adds instruments, sequences and patterns through handlers or by setting Module fields
 * directly. Because the state is static, a test must restore anything it changes that the next
 * song would not reset.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The song is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Buzzic.Tests
{
	/// <summary>
	/// Each test starts the main window with a new song and drives its handlers as the program does.
	/// </summary>
	public class BuzzicTests : IDisposable
	{
		/// <summary>
		/// Without NonPublic, GetMethod and GetField would not find the private handlers and
		/// fields, and the calls would fail with a NullReferenceException.
		/// </summary>
		const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
		readonly Form1 form = new Form1();

		public BuzzicTests()
		{
			// Control.Focus does nothing on a control that is not visible, and the removal test
			// relies on focus.
			form.Show();
			Click(form, "menuItem3_Click");
		}

		public void Dispose()
		{
			form.Close();
		}

		static object Call(object o, string method, params object[] args)
		{
			// A misspelled name gives a null MethodInfo. An exception thrown inside the handler
			// reaches the test wrapped in a TargetInvocationException.
			return o.GetType().GetMethod(method, Any).Invoke(o, args);
		}

		static void Click(object o, string handler)
		{
			Call(o, handler, o, EventArgs.Empty);
		}

		static T Get<T>(object o, string field)
		{
			return (T)o.GetType().GetField(field, Any).GetValue(o);
		}

		void ClickGrid(MouseButtons button, int column, int row)
		{
			// The point lies 5 pixels inside the cell: column 2, row 1 gives (125, 21).
			Call(form, "panelByte_MouseDown", form, new MouseEventArgs(button, 1, column * 60 + 5, row * 16 + 5, 0));
		}

		static sbyte[] Cells(int seq, int count)
		{
			return Enumerable.Range(0, count).Select(j => Module.g_byteSequences[seq, j]).ToArray();
		}

		/// <summary>
		/// One instrument whose note reads sequence 0, which plays pattern 0 (note 69) and then
		/// pattern 1 (note 0) over the range rows 0..1.
		/// </summary>
		void SongWithTwoRows()
		{
			// menuItem7 adds one instrument, as the count checks in the other tests show.
			Click(form, "menuItem7_Click");
			Click(form, "btnAddByteSequence_Click");
			// The counts are set directly because the sequence cells below refer to patterns 0 and
			// 1.
			Module.g_bytePatternsCount = 2;
			Module.g_instruments[0].note = -1;
			for (int j = 0; j < 16; j++)
			{
				Module.g_bytePatterns[0, j] = 69;
				Module.g_bytePatterns[1, j] = 0;
			}
			Module.g_byteSequences[0, 0] = 0;
			Module.g_byteSequences[0, 1] = 1;
			// The right-click sets the range that is played, and the play test expects exactly two
			// rows from it.
			ClickGrid(MouseButtons.Right, 0, 2);
		}

		BytePatternsEditor OpenPatternEditor()
		{
			BytePatternsEditor editor = new BytePatternsEditor();
			editor.Owner = form;
			// Show keeps the editor non-modal, so the test can go on calling its handlers.
			editor.Show();
			return editor;
		}

		[Fact]
		public void BpmGivesTheRowSize()
		{
			Get<NumericUpDown>(form, "dfBPM").Value = 150;
			// At 44100 Hz, 4410 samples make one step last 0.1 s.
			Assert.Equal(4410, Module.g_rowSize);
			Assert.Contains("4410", Get<Label>(form, "lblRowLen").Text);
		}

		[Fact]
		public void InstrumentsAreAddedAndRemoved()
		{
			Click(form, "menuItem7_Click");
			Click(form, "menuItem7_Click");
			Module.g_instruments[1].note = 50;
			GroupBox boxes = Get<GroupBox>(form, "groupBoxInstruments");
			// Focus marks the first instrument, so menuItem8 removes it. Instrument 2 then moves
			// to slot 0, keeps its note 50 and gets Tag 0.
			boxes.Controls[0].Focus();
			Click(form, "menuItem8_Click");
			Assert.Equal(1, Module.g_instrumentCount);
			Assert.Equal("Instrument 2", boxes.Controls[0].Text);
			Assert.Equal(0, boxes.Controls[0].Tag);
			Assert.Equal(50, Module.g_instruments[0].note);
		}

		[Fact]
		public void InstrumentEditorStoresValuesAndSequences()
		{
			Click(form, "menuItem7_Click");
			// The count is set so that the editor lists both names.
			Module.g_byteSequencesCount = 2;
			string[] names = { "bass", "lead" };
			InstrumentEditor editor = new InstrumentEditor(0, names);
			ComboBox[] values = Get<ComboBox[]>(editor, "cmbParams");
			// Index 129 = 128 + 1 is the second sequence.
			Assert.Equal("lead", values[0].Items[129]);
			values[0].SelectedIndex = 129;
			values[1].SelectedIndex = 90;
			Click(editor, "btnOK_Click");
			Assert.Equal(-2, Module.g_instruments[0].note);
			Assert.Equal(90, Module.g_instruments[0].volumeenv);
			// A new editor reads -2 back as 127 + 2 = 129, which shows that the mapping
			// round-trips.
			Assert.Equal(129, Get<ComboBox[]>(new InstrumentEditor(0, names), "cmbParams")[0].SelectedIndex);
		}

		[Fact]
		public void PatternsAreTypedIntoTheGridAndRowsInsertedAndDeleted()
		{
			Click(form, "btnAddByteSequence_Click");
			Module.g_bytePatternsCount = 2;
			// Column 1, row 1 addresses cell 0 of sequence 0. The keys leave 1 and 0 in cells 0
			// and 1 and cell 2 empty.
			ClickGrid(MouseButtons.Left, 1, 1);
			foreach (char key in "170")
				Call(form, "panelByte_KeyPress", form, new KeyPressEventArgs(key));
			Assert.Equal(new sbyte[] { 1, 0, -1 }, Cells(0, 3));
			ClickGrid(MouseButtons.Left, 1, 1);
			// The insert shifts the cells down: {1, 0, -1} becomes {-1, 1, 0}.
			Click(form, "menuItem12_Click");
			Assert.Equal(new sbyte[] { -1, 1, 0 }, Cells(0, 3));
			// Deleting cell 0 gives {1, 0, -1}, and the space then empties cell 0.
			Click(form, "menuItem13_Click");
			Call(form, "panelByte_KeyPress", form, new KeyPressEventArgs(' '));
			Assert.Equal(new sbyte[] { -1, 0, -1 }, Cells(0, 3));
		}

		[Fact]
		public void RemovingASequenceRenumbersTheInstruments()
		{
			for (int i = 0; i < 3; i++)
				Click(form, "btnAddByteSequence_Click");
			Click(form, "menuItem7_Click");
			Module.g_instruments[0].note = -3;
			Module.g_instruments[0].volumeenv = -2;
			Module.g_instruments[0].filterenv = -1;
			Module.g_instruments[0].volumerelease = 5;
			// Column 2 selects the second sequence, which is -2 in instrument terms.
			ClickGrid(MouseButtons.Left, 2, 1);
			Click(form, "btnRemoveByteSequence_Click");
			Instrument ins = Module.g_instruments[0];
			// After the removal, -3 becomes -2, the removed -2 becomes 0, -1 stays, and the fixed
			// 5 is untouched.
			Assert.Equal(new sbyte[] { -2, 0, -1, 5 }, new[] { ins.note, ins.volumeenv, ins.filterenv, ins.volumerelease });
			Assert.Equal("Seq 3", Get<string[]>(form, "byteSequenceNames")[1]);
		}

		[Fact]
		public void PatternsAreAddedEditedCopiedAndPasted()
		{
			BytePatternsEditor a = OpenPatternEditor(), b = OpenPatternEditor();
			Click(a, "btnAddPattern_Click");
			Click(a, "btnAddPattern_Click");
			// Adding a pattern in one editor moves the other editor's selection to the new pattern
			// 1.
			Assert.Equal(1, Get<ComboBox>(b, "cmbCurPattern").SelectedIndex);
			TextBox[] boxes = Get<TextBox[]>(a, "tb");
			boxes[3].Text = "42";
			// Text that is not a number stores 0.
			boxes[4].Text = "x";
			Assert.Equal(new byte[] { 42, 0 }, new[] { Module.g_bytePatterns[1, 3], Module.g_bytePatterns[1, 4] });
			Click(a, "menuItemCopyPattern_Click");
			Get<ComboBox>(a, "cmbCurPattern").SelectedIndex = 0;
			Click(a, "menuItemPastePattern_Click");
			Assert.Equal(42, Module.g_bytePatterns[0, 3]);
			Assert.Equal("42", boxes[3].Text);
		}

		[Fact]
		public void InterpolationFillsTheBoxesBetweenTwoClicks()
		{
			BytePatternsEditor editor = OpenPatternEditor();
			Click(editor, "btnAddPattern_Click");
			TextBox[] boxes = Get<TextBox[]>(editor, "tb");
			boxes[8].Text = "80";
			Click(editor, "btnInterpolate_Click");
			foreach (int k in new[] { 8, 0 })
				Call(editor, "tb_MouseDown", boxes[k], new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
			// Clicking boxes 8 and 0 fills boxes 0 to 8 linearly: (80 - 0) / 8 = 10 per box. Box 9
			// stays 0.
			Assert.Equal(new byte[] { 0, 10, 20, 30, 40, 50, 60, 70, 80, 0 }, Enumerable.Range(0, 10).Select(j => Module.g_bytePatterns[0, j]));
		}

		[Fact]
		public void RemovingAPatternRenumbersTheGrid()
		{
			BytePatternsEditor editor = OpenPatternEditor();
			for (int i = 0; i < 3; i++)
				Click(editor, "btnAddPattern_Click");
			Click(form, "btnAddByteSequence_Click");
			for (sbyte j = 0; j < 3; j++)
				Module.g_byteSequences[0, j] = j;
			Get<ComboBox>(editor, "cmbCurPattern").SelectedIndex = 1;
			Click(editor, "btnRemovePattern_Click");
			// The cell that referred to the removed pattern 1 empties, and 2 becomes 1.
			Assert.Equal(new sbyte[] { 0, -1, 1 }, Cells(0, 3));
			Assert.Equal("Pattern 3", BytePatternsEditor.bytePatternNames[1]);
		}

		[Fact]
		public void PlayingSendsTheRangeToTheSoundDevice()
		{
			// The sound device is the stand-in stubs/asound.conf, which appends to /tmp/buzzic.raw.
			const string raw = "/tmp/buzzic.raw";
			SongWithTwoRows();
			// The file keeps growing across runs, so only the bytes added here are counted.
			long before = File.Exists(raw) ? new FileInfo(raw).Length : 0;
			Click(form, "btnPlay_Click");
			// Polling lasts up to 3000 × 10 ms = 30 s. DoEvents lets the window handle what the
			// play thread posts until the thread clears playThread.
			for (int i = 0; i < 3000 && Get<Thread>(form, "playThread") != null; i++)
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
			Assert.Null(Get<Thread>(form, "playThread"));
			// 2 rows × 16 steps × 5512 samples × 2 bytes per 16-bit sample gives 352768 bytes at
			// the default row size.
			Assert.Equal(2 * 16 * Module.g_rowSize * 2, new FileInfo(raw).Length - before);
		}

		static int Crossings(short[] s, int count)
		{
			// This counts the sign changes between neighbours among the first count samples. A
			// tone of p periods gives about 2p.
			return Enumerable.Range(1, count - 1).Count(i => (s[i - 1] < 0) != (s[i] < 0));
		}

		static int Peak(short[] s, int from, int to)
		{
			// The cast to int matters because Math.Abs on a short of -32768 throws an
			// OverflowException.
			return Enumerable.Range(from, to - from).Max(i => Math.Abs((int)s[i]));
		}

		[Fact]
		public void SynthFollowsTheParameters()
		{
			SongWithTwoRows();
			// Note 69 from the sequence: 440 Hz, 55 periods in a step of 5512 samples.
			Assert.InRange(Crossings(Module.RenderRow(0), 5512), 108, 112);
			// Row 1 plays pattern 1, whose note 0 RenderRow skips, so the row is silent.
			Assert.All(Module.RenderRow(1), v => Assert.Equal(0, v));
			// A fixed note 81 is 880 Hz, which is 880 × 5512 / 44100 = 110 periods, so about 220
			// crossings.
			Module.g_instruments[0].note = 81;
			short[] held = Module.RenderRow(1);
			Assert.InRange(Crossings(held, 5512), 218, 222);
			// With rate 127 the level at sample 4000 is 1 - 4000/5512 ≈ 0.27 of the start.
			Module.g_instruments[0].volumerelease = 127;
			short[] released = Module.RenderRow(1);
			Assert.True(Peak(released, 4000, 5512) < Peak(held, 4000, 5512) / 2);
			Get<HScrollBar>(form, "sbVolume").Value = 50;
			int half = Peak(Module.RenderRow(1), 0, 5512);
			// The volume is restored because g_masterVolume is static and would carry into later
			// tests.
			Get<HScrollBar>(form, "sbVolume").Value = 100;
			Assert.InRange(half, Peak(released, 0, 5512) / 2 - 1, Peak(released, 0, 5512) / 2 + 1);
		}

		[Fact]
		public void SaveThenOpenKeepsTheSong()
		{
			SongWithTwoRows();
			Get<GroupBox>(form, "groupBoxInstruments").Controls[0].Text = "bass";
			BytePatternsEditor.bytePatternNames[1] = "rest";
			NumericUpDown bpm = Get<NumericUpDown>(form, "dfBPM");
			bpm.Value = 140;
			string file = Path.GetTempFileName();
			Call(form, "SaveFile", file);
			// menuItem3 starts a new song, so the later checks can only pass if ReadFile restores
			// the saved values.
			Click(form, "menuItem3_Click");
			bpm.Value = 100;
			Assert.True((bool)Call(form, "ReadFile", file));
			Assert.Equal(140, bpm.Value);
			Assert.Equal("bass", Get<GroupBox>(form, "groupBoxInstruments").Controls[0].Text);
			Assert.Equal(-1, Module.g_instruments[0].note);
			Assert.Equal(new sbyte[] { 0, 1, -1 }, Cells(0, 3));
			Assert.Equal("Seq 1", Get<string[]>(form, "byteSequenceNames")[0]);
			Assert.Equal(2, Module.g_bytePatternsCount);
			Assert.Equal("rest", BytePatternsEditor.bytePatternNames[1]);
			Assert.Equal(69, Module.g_bytePatterns[0, 15]);
		}

		[Fact]
		public void AFileThatIsNoSongIsRefused()
		{
			Click(form, "menuItem7_Click");
			string file = Path.GetTempFileName();
			File.WriteAllText(file, "just some text");
			// ReadFile returns false and leaves the song as it was, with one instrument.
			Assert.False((bool)Call(form, "ReadFile", file));
			Assert.Equal(1, Module.g_instrumentCount);
		}

		[Fact]
		public void GeneratedCodeHoldsTheSong()
		{
			SongWithTwoRows();
			Module.g_instruments[0].volumeenv = 99;
			CodeGen dialog = new CodeGen();
			Call(form, "GenerateCode", dialog, EventArgs.Empty);
			Assert.Contains("const int rowSize = 5512;", dialog.dfCode.Text);
			// The eight values follow Instrument.Names: note -1, volumeenv 99, and the other
			// values the instrument was added with.
			Assert.Contains("{-1, 99, 64, 127, 0, 0, 0, 0}, // Instrument 1", dialog.dfCode.Text);
			Assert.Contains("{0, 1}, // Seq 1", dialog.dfCode.Text);
			Assert.Contains("2 patterns", dialog.dfMsg.Text);
		}

		[Fact]
		public void FrequencyAnalyzerPeaksAtTheTone()
		{
			// 20 periods in the analyzer's 2048 samples fall in bin 20.
			short[] tone = Enumerable.Range(0, 4096).Select(i => (short)(10000 * Math.Sin(2 * Math.PI * 20 * i / 2048))).ToArray();
			// The array is cast to object so that it is passed as the single argument and not
			// spread into the params array.
			float[] v = (float[])Call(new FreqAnalyzer(), "Values", (object)tone);
			Assert.Equal(20, Array.IndexOf(v, v.Max()));
		}
	}
}
