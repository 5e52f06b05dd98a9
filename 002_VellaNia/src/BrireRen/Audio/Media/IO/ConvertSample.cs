/*
 * Mixes sample buffers: summing all channels to mono, copying mono to stereo, folding 4-, 6- or
 * 8-channel layouts into stereo or mono, and scaling 16-bit buffers in place. The double versions
 * work on amplitudes and never clip. Only the short versions pass results through
 * AudioReader.ToInt16 to return to 16 bits. Methods with a ref output reuse the caller's array
 * when it is long enough and allocate otherwise, while DownMix writes into arrays the caller must
 * already supply.
 */
using System;

namespace VellaNia.BrireRen.Audio.Media.IO
{
	/// <summary>
	/// チャンネルの混合とゲイン。サンプルは 16bit の振幅を単位とする。
	/// </summary>
	public static class ConvertSample
	{
		/// <summary>
		/// This factor weights the center and surround channels, and scales the left-plus-right sum
		/// when folding to mono.
		/// </summary>
		private const double Center = 0.7071;

		/// <summary>全チャンネルの和に gain を掛けてモノラルにする。</summary>
		public static void ConvertMono(double[][] input, ref double[] output, double gain)
		{
			// The length comes from channel 0, so every channel must be at least that long. A
			// reused, longer output keeps its old values past n.
			int n = input[0].Length;
			if (output == null || output.Length < n)
			{
				output = new double[n];
			}
			for (int i = 0; i < n; i++)
			{
				double sum = 0;
				for (int ch = 0; ch < input.Length; ch++)
				{
					sum += input[ch][i];
				}
				// Example: two channels holding 1000 and -200 with gain 0.5 give 400.
				output[i] = sum * gain;
			}
		}

		/// <summary>モノラルに gain を掛けて左右に同じ値を入れる。</summary>
		public static void ConvertMonoToStereo(double[] input, ref double[][] output, double gain)
		{
			if (output == null || output.Length < 2)
			{
				output = new double[2][];
			}
			for (int ch = 0; ch < 2; ch++)
			{
				if (output[ch] == null || output[ch].Length < input.Length)
				{
					output[ch] = new double[input.Length];
				}
				for (int i = 0; i < input.Length; i++)
				{
					output[ch][i] = input[i] * gain;
				}
			}
		}

		/// <summary>
		/// 4/6/8 チャンネル (WAVE の並び: 4 は FL FR BL BR、6 は FL FR C LFE BL BR、8 は 6 に SL SR) を
		/// ステレオかモノラルに混ぜる。センターとサラウンドは 0.7071 倍、LFE は使わない。モノラルは左右の和の 0.7071 倍。
		/// </summary>
		public static void DownMix(double[][] input, double[][] output, int inputChannels, int outputChannels, uint samples, double gain)
		{
			for (uint i = 0; i < samples; i++)
			{
				double left, right;
				switch (inputChannels)
				{
					case 4:
						left = input[0][i] + Center * input[2][i];
						right = input[1][i] + Center * input[3][i];
						break;
					// Example: FL 1000, C 200, BL 100 give left = 1000 + 0.7071 × 300 ≈ 1212.1.
					// input[3] is never read.
					case 6:
						left = input[0][i] + Center * (input[2][i] + input[4][i]);
						right = input[1][i] + Center * (input[2][i] + input[5][i]);
						break;
					case 8:
						left = input[0][i] + Center * (input[2][i] + input[4][i] + input[6][i]);
						right = input[1][i] + Center * (input[2][i] + input[5][i] + input[7][i]);
						break;
					default:
						// Any other count, such as 1, 2, 3, 5 or 7, uses only the first two
						// channels. A single channel goes to both sides.
						left = input[0][i];
						right = inputChannels > 1 ? input[1][i] : left;
						break;
				}
				if (outputChannels == 1)
				{
					// Example: left 1000, right 1000 and gain 1 give about 1414.2.
					output[0][i] = (left + right) * Center * gain;
				}
				else
				{
					output[0][i] = left * gain;
					output[1][i] = right * gain;
				}
			}
		}

		/// <summary>先頭 channels チャンネルに gain を掛ける。round が true なら四捨五入、false なら切り捨て。範囲外は飽和させる。</summary>
		public static void ChangeGain(short[][] buffer, short channels, float gain, bool round)
		{
			for (int ch = 0; ch < channels && ch < buffer.Length; ch++)
			{
				for (int i = 0; i < buffer[ch].Length; i++)
				{
					// Example: 3 × 0.5 = 1.5. Without round it truncates toward zero to 1, and
					// -1.5 becomes -1.
					double v = buffer[ch][i] * (double)gain;
					buffer[ch][i] = AudioReader.ToInt16(round ? v : Math.Truncate(v));
				}
			}
		}

		/// <summary>全チャンネルの和に gain を掛けて 16bit のモノラルにする。</summary>
		public static void ConvertMono16(short[][] input, ref short[] output, float gain)
		{
			int n = input[0].Length;
			if (output == null || output.Length < n)
			{
				output = new short[n];
			}
			for (int i = 0; i < n; i++)
			{
				double sum = 0;
				for (int ch = 0; ch < input.Length; ch++)
				{
					sum += input[ch][i];
				}
				// The sum is kept in double until ToInt16, so adding loud channels cannot wrap a
				// 16-bit value.
				output[i] = AudioReader.ToInt16(sum * gain);
			}
		}
	}
}
