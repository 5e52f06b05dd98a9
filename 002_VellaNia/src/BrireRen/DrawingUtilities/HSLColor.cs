/*
 * Holds a color as hue in degrees with saturation and lightness in 0..1, computed from a Color
 * when From is called. ToColor converts the current property values back to RGB, clamping each
 * channel to 0..255. The nested ColorF scales byte channels to 0..1 for the saturation and
 * lightness formulas.
 */
using System;
using System.Drawing;

namespace VellaNia.BrireRen.DrawingUtilities
{
	#region [internal Class] Color Model

	/// <summary>
	/// HSL形式の色モデル
	/// </summary>
	/// <remarks>
	/// RGB値⇔HSL値に相互変換する
	/// </remarks>
	internal class HSLColor
	{
		float hue;

		public float Hue
		{
			get { return hue; }
			set { hue = value; }
		}
		float saturation;

		public float Saturation
		{
			get { return saturation; }
			set { saturation = value; }
		}
		float lightness;

		public float Lightness
		{
			get { return lightness; }
			set { lightness = value; }
		}
		private HSLColor(Color color)
		{
			this.Hue = GetHue(color);
			this.Saturation = GetSaturation(color);
			this.Lightness = GetLightness(color);
		}

		private float GetHue(Color color)
		{
			int max = Math.Max(Math.Max(color.R, color.G), color.B);
			int min = Math.Min(Math.Min(color.R, color.G), color.B);
			
			// Grey, where all channels are equal, has hue 0.
			if (max == min)
			{
				return 0f;
			}
			else if (max == color.R)
			{
				// Adding 360 before the modulo keeps red-dominant hues in 0..360. For example,
				// R=255, G=0, B=128 gives (-30 + 360) % 360 = 330.
				return ((60 * (color.G - color.B) / (max - min)) + 360) % 360;
			}
			else if (max == color.G)
			{
				return 60 * (color.B - color.R) / (max - min) + 120;
			}
			else
			{
				return 60 * (color.R - color.G) / (max - min) + 240;
			}
		}

		private float GetSaturation(Color color255)
		{
			var rgb = ColorF.From(color255);
			float max = Math.Max(Math.Max(rgb.R, rgb.G), rgb.B);
			float min = Math.Min(Math.Min(rgb.R, rgb.G), rgb.B);
			float l = GetLightness(color255);

			if (max == min)
			{
				return 0;
			}
			else if (l <= 0.5f)
			{
				// The divisor depends on which half lightness falls in, so saturation stays within
				// 0..1 for colors made by From.
				return (max - min) / (2 * l);
			}
			else
			{
				return (max - min) / (2 - 2 * l);
			}
		}

		private float GetLightness(Color color255)
		{
			var rgb = ColorF.From(color255);
			float max = Math.Max(Math.Max(rgb.R, rgb.G), rgb.B);
			float min = Math.Min(Math.Min(rgb.R, rgb.G), rgb.B);
			return (max + min) / 2;
		}

		public static HSLColor From(Color color)
		{
			return new HSLColor(color);
		}

		public Color ToColor()
		{
			return ToColor(255);
		}

		public Color ToColor(int alpha)
		{
			float jval;
			if (Lightness < 0.5)
			{
				// jval and kval are the upper and lower channel levels. Each channel is
				// interpolated between them according to its shifted hue.
				jval = Lightness * (1 + Saturation);
			}
			else
			{
				jval = Lightness + Saturation - Lightness * Saturation;
			}

			float kval = 2 * Lightness - jval;
			float d = Hue / 360;
			// The red, green and blue positions are the hue offset by +1/3, 0 and -1/3, then
			// wrapped into 0..1.
			float t3 = d + 1f / 3f;
			float t2 = d;
			float t1 = d - 1f / 3f;

			t3 = t3 < 0 ? t3 + 1 : t3;
			t3 = t3 > 1 ? t3 - 1 : t3;
			t2 = t2 < 0 ? t2 + 1 : t2;
			t2 = t2 > 1 ? t2 - 1 : t2;
			t1 = t1 < 0 ? t1 + 1 : t1;
			t1 = t1 > 1 ? t1 - 1 : t1;

			float red;
			// For hue 0, saturation 1 and lightness 0.5: jval=1 and kval=0. Red at 1/3 takes jval,
			// green at 0 takes kval, and blue near 2/3 also lands on kval, giving (255, 0, 0).
			if (t3 < 1f / 6f)
			{
				red = kval + (jval - kval) * 6 * t3;
			}
			else if (t3 < 1f / 2f)
			{
				red = jval;
			}
			else if (t3 < 2f / 3f)
			{
				red = kval + (jval - kval) * (2f / 3f - t3) * 6;
			}
			else
			{
				red = kval;
			}

			float green;
			if (t2 < 1f / 6f)
			{
				green = kval + (jval - kval) * 6 * t2;
			}
			else if (t2 < 1f / 2f)
			{
				green = jval;
			}
			else if (t2 < 2f / 3f)
			{
				green = kval + (jval - kval) * (2f / 3f - t2) * 6;
			}
			else
			{
				green = kval;
			}

			float blue;
			if (t1 < 1f / 6f)
			{
				blue = kval + (jval - kval) * 6 * t1;
			}
			else if (t1 < 1f / 2f)
			{
				blue = jval;
			}
			else if (t1 < 2f / 3f)
			{
				blue = kval + (jval - kval) * (2f / 3f - t1) * 6;
			}
			else
			{
				blue = kval;
			}

			// Channels are clamped before the int cast, but alpha is passed as given, and
			// Color.FromArgb throws outside 0..255.
			return Color.FromArgb(alpha, (int)Inner(red * 255f, 0, 255), (int)Inner(green * 255f, 0, 255), (int)Inner(blue * 255f, 0, 255));
		}

		public override string ToString()
		{
			return string.Format("HSL=({0},{1},{2})", Hue, Saturation, Lightness);
		}

		private static float Inner(float value, float min, float max)
		{
			return Math.Min(max, Math.Max(min, value));
		}

		private struct ColorF
		{
			float r;

			public float R
			{
				get { return r; }
				set { r = value; }
			}
			float g;

			public float G
			{
				get { return g; }
				set { g = value; }
			}
			float b;

			public float B
			{
				get { return b; }
				set { b = value; }
			}
			public ColorF(float r, float g, float b)
			{
				this.r = r;
				this.g = g;
				this.b = b;
			}

			public static ColorF From(Color color)
			{
				// Divides each byte by 255, giving 0..1.
				return new ColorF(color.R / 255f, color.G / 255f, color.B / 255f);
			}
		}

	}

	#endregion
}
