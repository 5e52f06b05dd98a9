/*
 * Command-line entry point that turns a cue CSV and AWB paths into an ACB file and a matching C
 * header. Main reads four positional paths and the optional target, codetype and bussendlevel0–7
 * switches through CAnalyCmdArgs. It then hands them to SimpleAcbMaker, whose constructor loads
 * the CSV. MakeAcb and MakeAcbHeader must run in that order because the header reads the finished
 * ACB's size and timestamp. The process returns 0 on success or when help is shown, and 1 when
 * either step throws.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Text;

using VellaNia.Adx2;

namespace VellaNia.DradaVan.AcbMaker
{
	using static VellaNia.SolraTro.AcCore.AcCoreTomObject.AcTomConfig;
	public class Program
	{
		private const string AFS2 = "afs2";
		private const string TARGET = "target";
		private const string CODE_TYPE = "codetype";

		#region BusSendLevel

		private const string BUS_SEND_LEVEL = "bussendlevel";

		private const string BUS_SEND_LEVEL0 = "bussendlevel0";
		private const string BUS_SEND_LEVEL1 = "bussendlevel1";
		private const string BUS_SEND_LEVEL2 = "bussendlevel2";
		private const string BUS_SEND_LEVEL3 = "bussendlevel3";
		private const string BUS_SEND_LEVEL4 = "bussendlevel4";
		private const string BUS_SEND_LEVEL5 = "bussendlevel5";
		private const string BUS_SEND_LEVEL6 = "bussendlevel6";
		private const string BUS_SEND_LEVEL7 = "bussendlevel7";

		/// <summary>
		/// Count of bus ids scanned by GetBusSendLevelList, covering bussendlevel0 through
		/// bussendlevel7.
		/// </summary>
		private const int MAX_BUS_SEND_LEVEL_ID = 8;

		#endregion

		private static int Main(string[] args)
		{
			// 返りパラメータ
			int returnValue = 0;

			ShowApplicationTitle();

			// 引数解析クラスに引数を渡す
			CAnalyCmdArgs analyCmdArgs = new CAnalyCmdArgs();
			analyCmdArgs.AnalizeCmdArgs(args);

			// With fewer than four positional paths, usage is printed and 0 is returned; paths
			// beyond the fourth are ignored.
			if (analyCmdArgs.Filename.Count >= 4)
			{
				string csvFilePath = analyCmdArgs.Filename[0];
				string acbFilePath = analyCmdArgs.Filename[1];
				string awbFilePath = analyCmdArgs.Filename[2];
				string awbFilePathForMem = analyCmdArgs.Filename[3];

				// ヘッダーファイル名
				string headerPath = SimpleAcbMaker.GetAcbHeaderPath(acbFilePath);

				// ターゲットの解析
				VellaNia.Adx2.CodeGenerator.enumCodeGenTarget target = GetTarget(analyCmdArgs);

				// キャラクタコードタイプの解析
				CharacterCodeTypes codeType = CharacterCodeType(analyCmdArgs);

				// BusSendLevelの解析
				Dictionary<int, float> busSendLevel = GetBusSendLevelList(analyCmdArgs);

				// The maker is constructed outside the try, so an exception raised while its
				// constructor loads the CSV is not turned into return value 1 here.
				using (SimpleAcbMaker maker =
					new SimpleAcbMaker(
						csvFilePath,
						awbFilePath,
						awbFilePathForMem,
						busSendLevel))
				{
					try
					{

						// Acbを生成
						maker.MakeAcb(acbFilePath, target, codeType);

						// ヘッダー生成
						maker.MakeAcbHeader(headerPath, acbFilePath);

						// 正常終了したとき
						Console.WriteLine(string.Format("Complited Acb File[{0}] !!", acbFilePath));

					}
					catch (Exception e)
					{
						// エラー出力
						Console.WriteLine(e.Message);

						returnValue = 1;
					}
				}
			}
			else
			{
				// ヘルプ出力
				ShowHelp();
			}

			return returnValue;

		} // End of: int Main(...)

		/// <summary>
		/// BusSendLevelの設定リストを取り出す
		/// </summary>
		/// <param name="analyCmdArgs"></param>
		/// <returns></returns>
		public static Dictionary<int, float> GetBusSendLevelList(CAnalyCmdArgs analyCmdArgs)
		{
			Dictionary<int, float> busSendLevelList = new Dictionary<int, float>();

			// Each switch name is built from the prefix and the index, e.g. i = 3 gives
			// "bussendlevel3", and a value of "0.5" then yields the entry {3, 0.5f}. Absent
			// switches and values that float.TryParse rejects under the current culture are
			// skipped, so the dictionary may be empty.
			for (int i = 0; i < MAX_BUS_SEND_LEVEL_ID; i++)
			{
				string requestName = string.Format("{0}{1}", BUS_SEND_LEVEL, i);
				ArgsCmdInfo fltringArgs = analyCmdArgs.GetMatchArgs(requestName);
				float buff;
				if (fltringArgs != null && float.TryParse(fltringArgs.ParamString, out buff))
				{
					busSendLevelList.Add(i, buff);
				}
			}

			return busSendLevelList;
		}

		/// <summary>
		/// ターゲットを取り出す
		/// </summary>
		/// <param name="analyCmdArgs"></param>
		/// <returns></returns>
		public static VellaNia.Adx2.CodeGenerator.enumCodeGenTarget GetTarget(CAnalyCmdArgs analyCmdArgs)
		{
			// デフォルトはPC
			VellaNia.Adx2.CodeGenerator.enumCodeGenTarget target = VellaNia.Adx2.CodeGenerator.enumCodeGenTarget.pc;

			// Targetの取り出し方は少し変えています。
			ArgsCmdInfo targetArgs = analyCmdArgs.GetMatchArgs(TARGET);
			if (targetArgs != null)
			{
				var targetList = Enum.GetValues(typeof(VellaNia.Adx2.CodeGenerator.enumCodeGenTarget));
				foreach (VellaNia.Adx2.CodeGenerator.enumCodeGenTarget dummy in targetList)
				{
					// The match is exact and case-sensitive against the enum member name; a value
					// matching no member silently keeps the pc default.
					if (string.Equals(targetArgs.ParamString, dummy.ToString()))
					{
						target = dummy;
						break;
					}
				}
			}
			return target;
		}

		/// <summary>
		/// コード変換オプションを取得する
		/// </summary>
		/// <param name="analyCmdArgs"></param>
		/// <returns></returns>
		public static CharacterCodeTypes CharacterCodeType(CAnalyCmdArgs analyCmdArgs)
		{
			CharacterCodeTypes codeType = CharacterCodeTypes.Utf8;
			ArgsCmdInfo codeTypeArgs = analyCmdArgs.GetMatchArgs(CODE_TYPE);
			if (codeTypeArgs != null)
			{
				var codeArray = Enum.GetValues(typeof(CharacterCodeTypes));
				foreach (CharacterCodeTypes dummy in codeArray)
				{
					// Same exact-name lookup as GetTarget; an unrecognised value keeps Utf8.
					if (string.Equals(codeTypeArgs.ParamString, dummy.ToString()))
					{
						codeType = dummy;
						break;
					}
				}
			}
			return codeType;
		}

		static private void ShowApplicationTitle()
		{
			Assembly assembly = Assembly.GetEntryAssembly();

			FileVersionInfo ver = FileVersionInfo.GetVersionInfo(assembly.Location);
			// File version 1.3.0 prints as "1.03.00", because minor and build are zero-padded to
			// two digits.
			string version = string.Format("{0}.{1:D2}.{2:D2}", ver.FileMajorPart, ver.FileMinorPart, ver.FileBuildPart);

			AssemblyProductAttribute assemblyProduct = (AssemblyProductAttribute)
				Attribute.GetCustomAttribute(assembly, typeof(AssemblyProductAttribute));
			string product = assemblyProduct.Product; //製品情報

			AssemblyCopyrightAttribute attributeCopyright = (AssemblyCopyrightAttribute)
				Attribute.GetCustomAttribute(assembly, typeof(AssemblyCopyrightAttribute));
			string company = attributeCopyright.Copyright; //著作権情報

			StringBuilder title = new StringBuilder();
			title.AppendLine(string.Format("|||||||||||| {0} Ver.{1} ||||||||||||", product, version));
			title.AppendLine(company);

			Console.WriteLine(title.ToString());
		}

		static private void ShowHelp()
		{
			Console.WriteLine("usage: AcbMaker <Input CSV File> <Output ACB File> <Input AWB File> [Options]");
		}

	} // End of: public class Program
}
