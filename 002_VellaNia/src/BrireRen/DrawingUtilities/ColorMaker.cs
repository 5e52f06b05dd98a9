using System;
using System.Drawing;

namespace VellaNia.BrireRen.DrawingUtilities
{
	/// <summary>
	/// 色変更のメソッド群
	/// </summary>
	/// <remark>
	/// 色の増減を行う関数をまとめたstaticクラス
	/// </remark>
	[CLSCompliant(false)]
	public static class ColorMaker
	{
		/// <summary>
		/// 明度の増減
		/// </summary>
		/// <param name="color"></param>
		/// <param name="coeff"></param>
		/// <returns></returns>
		public static Color MultiplyLightness(Color color, float coeff)
		{
			// Lightness is clamped to 0..1 and alpha is carried over.
			HSLColor hslColor = HSLColor.From(color);
			hslColor.Lightness = Inner(hslColor.Lightness * coeff, 0f, 1f);
			return hslColor.ToColor(color.A);
		}

		public static Color MultiplySaturation(Color color, float coeff)
		{
			HSLColor hslColor = HSLColor.From(color);
			// Saturation is not clamped here; ToColor clamps only the final channels to 0..255.
			hslColor.Saturation = hslColor.Saturation * coeff;
			return hslColor.ToColor(color.A);
		}

		/// <summary>
		/// 指定した一つの係数を使用して色を調整します
		/// </summary>
		/// <param name="color"></param>
		/// <param name="coeff"></param>
		/// <returns></returns>
		public static Color Multiply(Color color, float coeff)
		{
			return Multiply(color, coeff, coeff, coeff, coeff);
		}

		/// <summary>
		/// 指定した重み付けを使用して、色の補正を実行します
		/// </summary>
		/// <param name="color"></param>
		/// <param name="coeffA">αチャンネル</param>
		/// <param name="coeffR">赤チャンネル</param>
		/// <param name="coeffG">緑チャンネル</param>
		/// <param name="coeffB">青チャンネル</param>
		/// <returns></returns>
		public static Color Multiply(Color color, float coeffA, float coeffR, float coeffG, float coeffB)
		{
			// Every channel, including alpha, is scaled, clamped, then truncated by the byte cast.
			// Coefficient 0.5 on (255,200,100,50) gives (127,100,50,25).
			return Color.FromArgb(
				(byte)Inner(color.A * coeffA, 0f, 255f),
				(byte)Inner(color.R * coeffR, 0f, 255f),
				(byte)Inner(color.G * coeffG, 0f, 255f),
				(byte)Inner(color.B * coeffB, 0f, 255f)
				);
		}

		/// <summary>
		/// 指定範囲以内に制約する
		/// </summary>
		/// <param name="value"></param>
		/// <param name="min"></param>
		/// <param name="max"></param>
		/// <returns></returns>
		private static byte Inner(byte value, byte min, byte max)
		{
			return Math.Min(max, Math.Max(min, value));
		}


		/// <summary>
		/// 指定範囲以内に制約する
		/// </summary>
		/// <param name="value"></param>
		/// <param name="min"></param>
		/// <param name="max"></param>
		/// <returns></returns>
		private static float Inner(float value, float min, float max)
		{
			return Math.Min(max, Math.Max(min, value));
		}
	}
}
