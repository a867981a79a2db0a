using System;
using System.Drawing;
using System.Windows.Forms;

namespace Buzzic
{
	public partial class OutputAnalyzer
	{
		// How many of the last rendered samples are shown.
		protected const int N = 2048;

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			pic.Invalidate();
		}

		/// <summary>
		/// Draws Values of the last rendered samples as a line across the picture, -1 at the
		/// bottom and 1 at the top.
		/// </summary>
		private void pic_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			e.Graphics.Clear(Color.Black);
			float[] v = Values(Module.g_samples);
			if (v.Length < 2)
				return;
			PointF[] pts = new PointF[v.Length];
			for (int i = 0; i < v.Length; i++)
				pts[i] = new PointF(i * (pic.Width - 1f) / (v.Length - 1), (1 - v[i]) * (pic.Height - 1) / 2);
			e.Graphics.DrawLines(Pens.Lime, pts);
		}

		/// <summary>
		/// The waveform: the first N samples, from -1 to 1.
		/// </summary>
		protected virtual float[] Values(short[] samples)
		{
			float[] v = new float[Math.Min(samples.Length, N)];
			for (int i = 0; i < v.Length; i++)
				v[i] = samples[i] / 32768f;
			return v;
		}
	}

	/// <summary>
	/// The output analyzer's window showing the magnitude spectrum instead of the wave.
	/// </summary>
	public class FreqAnalyzer : OutputAnalyzer
	{
		public FreqAnalyzer()
		{
			Text = "Frequency Analyzer";
		}

		/// <summary>
		/// The magnitudes of the first N samples' frequencies from 0 up to an eighth of the sample
		/// rate, bin k at k * 44100 / N Hz, scaled so the largest reaches the top.
		/// </summary>
		protected override float[] Values(short[] samples)
		{
			if (samples.Length < N)
				return new float[0];
			double[] mag = new double[N / 8];
			double max = 1e-9;
			for (int k = 0; k < mag.Length; k++)
			{
				double re = 0, im = 0;
				for (int i = 0; i < N; i++)
				{
					double angle = 2 * Math.PI * (k * i % N) / N;
					re += samples[i] * Math.Cos(angle);
					im -= samples[i] * Math.Sin(angle);
				}
				mag[k] = Math.Sqrt(re * re + im * im);
				max = Math.Max(max, mag[k]);
			}
			float[] v = new float[mag.Length];
			for (int k = 0; k < v.Length; k++)
				v[k] = (float)(2 * mag[k] / max - 1);
			return v;
		}
	}
}
