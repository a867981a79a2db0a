/*
 * Edits pattern rows in Module.g_bytePatterns and their names, and keeps the pattern numbers in
 * Module.g_byteSequences pointing at the right patterns when one is removed. The pattern selected
 * in cmbCurPattern decides which pattern the row boxes tb show and write. FillPatternTextBoxes
 * sets suppressTextChange so that filling the boxes does not write back. Interpolation takes two
 * steps: btnInterpolate_Click sets interpSelection to 0, and tb_MouseDown then waits for two
 * clicks before writing values into the boxes, whose TextChanged handler stores them.
 */
using System;
using System.Windows.Forms;

namespace Buzzic
{
	public partial class BytePatternsEditor
	{
		private void btnAddPattern_Click(object sender, System.EventArgs e)
		{
			if (Module.g_bytePatternsCount == Module.MaxCount)
				return;
			// n is the old count, which is also the index of the new pattern. Its rows are zeroed
			// because removal shifts patterns down but leaves the old data in the last slot.
			int n = Module.g_bytePatternsCount++;
			BytePatternsEditor.bytePatternNames[n] = "Pattern " + (n + 1);
			for (int j = 0; j < Module.PatternRows; j++)
				Module.g_bytePatterns[n, j] = 0;
			RefreshPatterns(n);
		}

		/// <summary>
		/// Later patterns move down by one, and so do the sequence cells that use them. Cells of
		/// the removed pattern become empty.
		/// </summary>
		private void btnRemovePattern_Click(object sender, System.EventArgs e)
		{
			int sel = cmbCurPattern.SelectedIndex;
			if (sel < 0)
				return;
			// For example, with sel 1 and three patterns, pattern 2 moves to slot 1. Cells holding
			// 1 become -1 and cells holding 2 become 1.
			for (int p = sel; p < Module.g_bytePatternsCount - 1; p++)
			{
				BytePatternsEditor.bytePatternNames[p] = BytePatternsEditor.bytePatternNames[p + 1];
				for (int j = 0; j < Module.PatternRows; j++)
					Module.g_bytePatterns[p, j] = Module.g_bytePatterns[p + 1, j];
			}
			Module.g_bytePatternsCount--;
			for (int s = 0; s < Module.g_byteSequencesCount; s++)
				for (int j = 0; j < Module.SequenceRows; j++)
				{
					if (Module.g_byteSequences[s, j] == sel)
						Module.g_byteSequences[s, j] = -1;
					else if (Module.g_byteSequences[s, j] > sel)
						Module.g_byteSequences[s, j]--;
				}
			RefreshPatterns(-1);
			((Form1)Owner).RedrawByteSequences();
		}

		private void FillPatternTextBoxes()
		{
			suppressTextChange = true;
			for (int i = 0; i < Module.PatternRows; i++)
				tb[i].Text = cmbCurPattern.SelectedIndex < 0 ? string.Empty : Module.g_bytePatterns[cmbCurPattern.SelectedIndex, i].ToString();
			suppressTextChange = false;
		}

		private void tb_TextChanged(object sender, System.EventArgs e)
		{
			byte value;
			// Text that is not a whole number from 0 to 255 is ignored, and the stored value keeps
			// its last good value.
			if (!suppressTextChange && cmbCurPattern.SelectedIndex >= 0 && byte.TryParse(((TextBox)sender).Text, out value))
				Module.g_bytePatterns[cmbCurPattern.SelectedIndex, Convert.ToInt32(((TextBox)sender).Tag)] = value;
		}

		private void btnInterpolate_Click(object sender, System.EventArgs e)
		{
			if (cmbCurPattern.SelectedIndex < 0)
				return;
			interpSelection = 0;
			interpPattern = cmbCurPattern.SelectedIndex;
			lblRem.Text = "Click the first box";
		}

		/// <summary>
		/// After Interpolate, the first click picks the start box and the second the end box;
		/// the boxes between them get values on the line between the two.
		/// </summary>
		private void tb_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (interpSelection < 0)
				return;
			interpSelectedBoxes[interpSelection] = Convert.ToInt32(((TextBox)sender).Tag);
			if (interpSelection == 0)
			{
				interpSelection = 1;
				lblRem.Text = "Click the second box";
				return;
			}
			interpSelection = -1;
			lblRem.Text = string.Empty;
			// The state is reset even when the selection changed between the clicks, but then
			// nothing is written.
			if (interpPattern != cmbCurPattern.SelectedIndex)
				return;
			int a = Math.Min(interpSelectedBoxes[0], interpSelectedBoxes[1]);
			int b = Math.Max(interpSelectedBoxes[0], interpSelectedBoxes[1]);
			int va = Module.g_bytePatterns[interpPattern, a], vb = Module.g_bytePatterns[interpPattern, b];
			// Integer division truncates. With a=2, b=6, va=10 and vb=30, boxes 3, 4 and 5 get 15,
			// 20 and 25. When a equals b, nothing changes.
			for (int i = a + 1; i < b; i++)
				tb[i].Text = (va + (vb - va) * (i - a) / (b - a)).ToString();
		}

		private void menuItemPastePattern_Click(object sender, System.EventArgs e)
		{
			if (copiedPattern < 0 || cmbCurPattern.SelectedIndex < 0)
				return;
			// This reads the source pattern's rows as they are at paste time.
			for (int j = 0; j < Module.PatternRows; j++)
				Module.g_bytePatterns[cmbCurPattern.SelectedIndex, j] = Module.g_bytePatterns[copiedPattern, j];
			FillPatternTextBoxes();
		}
	}
}
