/*
 * Entry point of the command-line encoder: builds the encoder from the arguments, calls
 * PrepairEncode only if Initialize returns true, and calls DoEncode only if both return true.
 */
using System.Reflection;

[assembly: AssemblyProduct("DradaVan Command Line Encoder")]
[assembly: AssemblyCopyright("VellaNia")]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]

namespace VellaNia.DradaVan.Encode
{
	/// <summary>
	/// コマンドラインエンコーダの起動
	/// </summary>
	static class Program
	{
		static void Main(string[] args)
		{
			DradaVanEncd encoder = new DradaVanEncd(args);
			if (encoder.Initialize() && encoder.PrepairEncode())
			{
				encoder.DoEncode();
			}
		}
	}
}
