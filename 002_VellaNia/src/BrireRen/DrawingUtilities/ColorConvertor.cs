/*
 * Converts hue in degrees plus saturation and brightness in 0..1 to an opaque Color, using the
 * six-sector HSV method.
 */
using System;
using System.Drawing;
namespace VellaNia.BrireRen.DrawingUtilities
{
	/// <summary>
	/// HSB形式の値をRGBに変換するstatic関数を保持するクラス
	/// </summary>
	[CLSCompliant(false)]
	public class ColorConvertor
	{
		/// <summary>
		/// HSV(HSB)形式の値をRGBに変換する
		/// </summary>
		/// <param name="hue"></param>
		/// <param name="saturation"></param>
		/// <param name="brightness"></param>
		/// <returns></returns>
		public static Color HSBToRGBColor(double hue, double saturation, double brightness) {
			// hue, saturation, brihgtnessの正規化
			// 色相
			int r = 0;
			int g = 0;
			int b = 0;

			// Only one wrap is applied. For example, 370 becomes 10.
			if (hue >= 360) {
				hue -= 360;
			} else if (hue < 0) {
				hue += 360;
			}

			// 彩度
			if (saturation > 1) {
				saturation = 1;
			} else if (saturation < 0) {
				saturation = 0;
			}

			// 明度
			int dv = (int)(255 * brightness);
			// Brightness is scaled to 0..255 and clamped. For example, 0.5 gives 127.
			if (dv > 255) {
				dv = 255;
			} else if (dv < 0) {
				dv = 0;
			}

			if (saturation == 0) {
				// 白黒の場合
				r = dv;
				g = dv;
				b = dv;
			} else {
				// Splits the hue into a 60-degree sector (0..5) and the fraction dL within it. For
				// example, hue 90 gives sector 1 and dL 0.5.
				int baseColor = (int)Math.Floor(hue / 60);
				
				float dL =  (float)((hue / 60) - baseColor);
				
				int suu1 = (int)(dv * (1 - saturation));
				if (suu1 < 0) suu1 = 0;
				if (suu1 > 255) suu1 = 255;
				
				int suu2 = (int)(dv * (1 - dL * saturation));
				if (suu2 < 0) suu2 = 0;
				if (suu2 > 255) suu2 = 255;
				
				int suu3 = (int)(dv * (1 - (1 - dL) * saturation));
				if (suu3 < 0) suu3 = 0;
				if (suu3 > 255) suu3 = 255;

				// For hue 90, saturation 1 and dv 255: suu1=0 and suu2=127, so case 1 gives (127,
				// 255, 0).
				switch (baseColor) {
					case 0:
						r = dv;
						g = suu3;
						b = suu1;
						break;
					case 1:
						r = suu2;
						g = dv;
						b = suu1;
						break;
					case 2:
						r = suu1;
						g = dv;
						b = suu3;
						break;
					case 3:
						r = suu1;
						g = suu2;
						b = dv;
						break;
					case 4:
						r = suu3;
						g = suu1;
						b = dv;
						break;
					case 5:
						r = dv;
						g = suu1;
						b = suu2;
						break;
				}

			}
			return (Color.FromArgb(r,g,b));
		}
	}
}
