using System;

namespace Buzzic
{
	/// <summary>
	/// An instrument's parameters. A value v >= 0 is that fixed value; v < 0 reads byte sequence
	/// -v-1, so -1 is the first sequence.
	/// </summary>
	public struct Instrument
	{
		public sbyte note, volumeenv, volumerelease, filterenv, volumelfo, filterlfo, filterlfoRelease, volumelfoRelease;

		public static readonly string[] Names = { "note", "volumeenv", "volumerelease", "filterenv",
			"volumelfo", "filterlfo", "filterlfoRelease", "volumelfoRelease" };

		/// <summary>
		/// The parameters in the order of Names.
		/// </summary>
		public unsafe sbyte this[int k]
		{
			get { fixed (sbyte* p = &note) return p[k]; }
			set { fixed (sbyte* p = &note) p[k] = value; }
		}
	}

	/// <summary>
	/// The song and its synth.
	/// </summary>
	public class Module
	{
		public const int MaxCount = 64, SequenceRows = 128, PatternRows = 16, SampleRate = 44100;

		public static int g_instrumentCount, g_byteSequencesCount, g_bytePatternsCount;
		public static float g_masterVolume = 1.0f;
		public static Instrument[] g_instruments = new Instrument[MaxCount];
		// Each cell is a pattern number, or -1 for an empty cell.
		public static sbyte[,] g_byteSequences = new sbyte[MaxCount, SequenceRows];
		public static byte[,] g_bytePatterns = new byte[MaxCount, PatternRows];
		// Samples in one step, which plays one pattern value. A sequence row is PatternRows steps.
		public static int g_rowSize;
		// The last rendered samples, for the analyzers.
		public static short[] g_samples = new short[0];

		/// <summary>
		/// A parameter's value at a step of a sequence row: the fixed value, or the value of the
		/// pattern in the sequence's cell, 0 for an empty cell.
		/// </summary>
		static int Value(sbyte v, int row, int step)
		{
			if (v >= 0)
				return v;
			int pat = g_byteSequences[-v - 1, row];
			return pat < 0 ? 0 : g_bytePatterns[pat, step];
		}

		/// <summary>
		/// Every fall follows one rule: it starts at start/127 and loses rate/127 of that over one
		/// step, so rate 0 holds and rate 127 reaches 0 at the step's end.
		/// </summary>
		static double Fall(int start, int rate, int i)
		{
			return start / 127.0 * Math.Max(0.0, 1.0 - rate * (double)i / (127.0 * g_rowSize));
		}

		/// <summary>
		/// Renders one sequence row of every instrument, mixed and scaled by g_masterVolume.
		/// </summary>
		public static short[] RenderRow(int row)
		{
			double[] mix = new double[PatternRows * g_rowSize];
			for (int n = 0; n < g_instrumentCount; n++)
			{
				Instrument ins = g_instruments[n];
				for (int step = 0; step < PatternRows; step++)
				{
					int note = Value(ins.note, row, step);
					if (note == 0)
						continue;
					int volumeenv = Value(ins.volumeenv, row, step), volumerelease = Value(ins.volumerelease, row, step);
					int filterenv = Value(ins.filterenv, row, step);
					int volumelfo = Value(ins.volumelfo, row, step), volumelfoRelease = Value(ins.volumelfoRelease, row, step);
					int filterlfo = Value(ins.filterlfo, row, step), filterlfoRelease = Value(ins.filterlfoRelease, row, step);
					double freq = 440.0 * Math.Pow(2.0, (note - 69) / 12.0), y = 0;
					for (int i = 0; i < g_rowSize; i++)
					{
						double t = (double)i / SampleRate;
						// Both LFOs swing between 0 and 1 at 4 Hz; a depth d takes up to d of the level.
						double lfo = 0.5 + 0.5 * Math.Sin(2.0 * Math.PI * 4.0 * t);
						double vol = Fall(volumeenv, volumerelease, i) * (1.0 - Fall(volumelfo, volumelfoRelease, i) * lfo);
						double cut = filterenv / 127.0 * (1.0 - Fall(filterlfo, filterlfoRelease, i) * lfo);
						// A sawtooth from -1 to 1 through a one-pole low-pass; cut 1 leaves it open.
						y += cut * (2.0 * (freq * t % 1.0) - 1.0 - y);
						mix[step * g_rowSize + i] += vol * y;
					}
				}
			}
			short[] s = new short[mix.Length];
			for (int i = 0; i < s.Length; i++)
				s[i] = (short)(Math.Max(-1.0, Math.Min(1.0, mix[i] * g_masterVolume)) * 32767);
			g_samples = s;
			return s;
		}
	}
}
