/*
 * Builds an ACB cue sheet and its C header from a CSV list of cues. The constructor deserializes
 * the CSV into SimpleAcbCueObject rows sorted by CueId and keeps them in cueItems, which both
 * MakeAcb and MakeAcbHeader read. MakeAcb converts each row's codec and stream type into the
 * generator's enums and creates one cue per row, all sharing a single bus-send command list. It
 * then writes the ACB, throwing InvalidOperationException if the generator reports failure.
 * MakeAcbHeader then emits one #define per cue and reads the ACB file's size and timestamp, so
 * MakeAcb must have written the file first.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

using VellaNia.Adx2;
using VellaNia.BrireRen;
using VellaNia.BrireRen.Converters;
using ZalroLia = VellaNia.BrireRen.Converters.ZalroLia;
using VellaNia.SolraTro.AcCore;
using VellaNia.SolraTro.AcCore.AcCoreTomObject;
using VellaNia.BrireRen.Utilities;
using static VellaNia.SolraTro.AcCore.AcCoreTomObject.AcTomWaveform;

namespace VellaNia.DradaVan.AcbMaker
{
	using static VellaNia.SolraTro.AcCore.AcCoreTomObject.AcTomConfig;
	public class SimpleAcbMaker : IDisposable
	{
		#region 変数

		private bool disposed = false;

		private string csvFilePath = null;
		private string awbFilePath = null;
		private string awbFilePathForMemory = null;

		/// <summary>
		/// Maps a bus id (0–7) to its send level as parsed by Program; MakeAcb turns it into one
		/// command list shared by every cue.
		/// </summary>
		private Dictionary<int, float> busSendLevel;
		#endregion

		/// <summary>
		/// Cue rows sorted by ascending CueId; MakeAcbHeader writes them in this order and indexes
		/// them in parallel with its converted names.
		/// </summary>
		List<SimpleAcbCueObject> cueItems = null;

		#region 定数

		/// <summary>
		/// Column names passed to CsvSerializer for mapping CSV rows onto SimpleAcbCueObject.
		/// </summary>
		static string[] Properties = new string[]
		{
			"",
			"Name",
			"CueId",
			"StreamType",
			"CodecName",
			"SamplingRate",
			"Channels",
			"SampleFrames",
			"LoopFlag",
		};

		#endregion

		#region 初期化&開放

		public SimpleAcbMaker(
				string csvFilePath,
				string awbFilePath,
				string awbFilePathforMem,
				Dictionary<int, float> busSendLevel)
		{

			// The CSV is loaded right after these paths are stored, so a missing or unreadable CSV
			// fails in the constructor, before any output is written.
			this.csvFilePath = csvFilePath;
			this.awbFilePath = awbFilePath;
			this.awbFilePathForMemory = awbFilePathforMem;

			// 複数ボリューム共に必要なcueの設定情報を取得
			cueItems = this.LoadCSVFile(csvFilePath);

			this.busSendLevel = busSendLevel;

			return;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Holds no resources to release; it only records that disposal has run.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!this.disposed)
			{
				// NOP
			}
			disposed = true;
		}

		~SimpleAcbMaker()
		{
			Dispose(false);
		}
		#endregion

		#region Private: ファイル入出力

		/// <summary>
		/// CSVファイルを読み込む
		/// </summary>
		/// <param name="csvFilePath"></param>
		/// <returns></returns>
		private List<SimpleAcbCueObject> LoadCSVFile(string csvFilePath)
		{
			CsvSerializer serializer = new CsvSerializer(typeof(SimpleAcbCueObject), Properties);
			object[] objs = serializer.Deserialize(csvFilePath);

			List<SimpleAcbCueObject> tmpList = new List<SimpleAcbCueObject>();

			// Each deserialized object is cast to SimpleAcbCueObject as the foreach iterates.
			foreach (SimpleAcbCueObject obj in objs)
			{
				tmpList.Add(obj);
			}

			serializer.Dispose();

			// Sorts by CueId using subtraction, e.g. ids 5, 2, 9 become 2, 5, 9, so the header's
			// defines come out in id order.
			tmpList.Sort((x, y) => { return x.CueId - y.CueId; });

			return tmpList;
		}

		#endregion

		#region public 変換して書き出す

		/// <summary>
		/// ヘッダーのパスを取得
		/// </summary>
		/// <param name="acbFilePath"></param>
		/// <returns></returns>
		public static string GetAcbHeaderPath(string acbFilePath)
		{
			// For "out/bgm.acb" this gives "out/bgm_acb.h"; a bare file name has an empty
			// directory, so the header path is just "bgm_acb.h".
			string headerPath = Path.Combine(Path.GetDirectoryName(acbFilePath), Path.GetFileNameWithoutExtension(acbFilePath) + "_acb.h");

			return headerPath;
		}

		/// <summary>
		/// Acbを生成する
		/// </summary>
		/// <param name="outputFilePath"></param>
		/// <param name="target"></param>
		/// <param name="codecType"></param>
		public void MakeAcb(string outputFilePath, VellaNia.Adx2.CodeGenerator.enumCodeGenTarget target, CharacterCodeTypes codecType)
		{
			// 構造体を作る準備クラスの生成
			TomGeneratorMakeSimpleTomStructure generator = new TomGeneratorMakeSimpleTomStructure();

			// awb読み込み
			if (!string.IsNullOrEmpty(this.awbFilePath))
			{
				// With no AWB path the stream AWB is not loaded here, and TomStreamAwb is passed
				// as it stands to MakeAcb below.
				generator.TomStreamAwb = generator.MakeTomStreamAwb(this.awbFilePath);
			}

			generator.Afs2Mode = true;

			uint stmCount = 0;

			// Cueリスト作成
			Dictionary<string, AcTomCue> acTomCueList = new Dictionary<string, AcTomCue>();

			// BusSendLevel作成
			List<AcTomCommand> commands = generator.MakeTomCommandList(this.busSendLevel, target);

			for (int i = 0; i < this.cueItems.Count; i++)
			{
				SimpleAcbCueObject item = cueItems[i];

				// CSVで設定されているCodecをEnumに変換
				enumEncodeType encType = this.ChangeCodecType(item.Codec);

				// tomStreamの変換
				enumStreamFlag streamFlag = GetTomStreamType(item.StreamType);

				// LoopFlagの変換
				bool loopFlag = item.LoopFlag != 0 ? true : false;

				// Cueの作成
				AcTomCue cue = generator.MakeTomCue(
									(uint)item.CueId,
									string.Empty, // 名称は使わないので空にしておく
									(ushort)item.AwbId,
									encType,
									streamFlag,
									(uint)item.Channels,
									item.SamplingRate,
									item.SampleFrames,
									loopFlag,
									commands);

				// CueをListに追加する
				if (cue != null)
				{
					// Cues are keyed by Name, so two rows with the same name make Dictionary.Add
					// throw and abort the build. A null cue is skipped here but still gets a
					// define in the header, which iterates cueItems.
					acTomCueList.Add(item.Name, cue);

					// Only stream and zero-latency cues count toward stmCount, which
					// MakeTomCueSheet receives; rows with an unrecognised stream type map to
					// stream and are counted.
					if (streamFlag == enumStreamFlag.stream || streamFlag == enumStreamFlag.zeroLatencyStream)
					{
						stmCount++;
					}
				}
			}

			// 大本の箱の作成
			string name = Path.GetFileNameWithoutExtension(outputFilePath);
			// The cue sheet takes the output file name without its extension, e.g. "bgm" for
			// "out/bgm.acb".
			AcTomCueSheet cueSheet = generator.MakeTomCueSheet(acTomCueList, stmCount, name);

			// Acb作成実施
			// 指定されていなくてもawbディレクトリにAwbファイルが存在すればAcbにひもづける
			if (!generator.MakeAcb(cueSheet, outputFilePath, generator.TomStreamAwb, awbFilePathForMemory, target, codecType))
			{
				// Main catches this exception, prints its message and returns 1.
				throw new InvalidOperationException(string.Format("Failed to make Acb File[{0}]", outputFilePath));
			}

		} // MakeAcb

		/// <summary>
		/// Acbのヘッダを作る
		/// </summary>
		/// <param name="outputFilePath"></param>
		public void MakeAcbHeader(string outputFilePath, string acbFilePath)
		{
			string fileName = Path.GetFileNameWithoutExtension(acbFilePath);

			string definePrefix = AcCoreManagerBaseHeaderWriter.ConvToDefineString(fileName, false);

			// FileInfo reads the length and last write time of the ACB on disk; if MakeAcb has not
			// written it yet, reading Length throws FileNotFoundException.
			FileInfo acbInfo = new FileInfo(acbFilePath);

			// The header names the pc target whatever target MakeAcb was given, and its cue count
			// is the number of CSV rows rather than the number of cues built.
			using (AcCoreManagerAcbHeaderWriter writer =
				new AcCoreManagerAcbHeaderWriter(outputFilePath, Encoding.UTF8, false))
			{
				// ヘッダー出力
				writer.WriteHeader(
					fileName,
					"Nova Acb Maker Ver.1.03.00",
					outputFilePath.Replace("\\", "/"),
					acbInfo.Length,
					acbInfo.LastWriteTime,
					VellaNia.Adx2.CodeGenerator.enumCodeGenTarget.pc.ToString(),
					cueItems.Count,
					fileName, // 名称未設定（String.Empty）だと AtomCraft で読み込み時にエラーになる
					string.Empty,
					null);

				// AISAC制御番号のリスト出力
				writer.WriteAisacControlListHeader(false);
				// The AISAC control list is written as a header and footer with no entries between
				// them.
				writer.WriteAisacControlListFooter();

				// #definで出力する際に揃えるため、数値が整数か数えるとともに、
				// もっとも長い名前を格納しておくっ
				int maxCueNameLength = 0;
				int maxCueId = 0;
				// convedNames stays index-aligned with cueItems, which the output loop below
				// relies on.
				List<string> convedNames = new List<string>();
				foreach (SimpleAcbCueObject aco in this.cueItems)
				{
					string outputCueName = AcCoreManagerBaseHeaderWriter.ConvToDefineString(aco.Name, false);
					maxCueNameLength = outputCueName.Length > maxCueNameLength ? outputCueName.Length : maxCueNameLength;
					maxCueId = aco.CueId > maxCueId ? aco.CueId : maxCueId;
					convedNames.Add(outputCueName);
				}
				// Both widths are one past the maximum, e.g. converted names of length 6 and 2
				// with ids 2, 5 and 9 give 7 and 10.
				maxCueNameLength++;
				maxCueId++;

				// 出力形式を作る
				writer.WriteCueListHeader();

				// 数字なので書式指定出力
				string outputFormat = AcCoreManagerAcbHeaderWriter.GetCueDefineFormatString(maxCueNameLength, maxCueId, AcCoreManagerBaseHeaderWriter.EnumExportMode.C);

				for (int i = 0; i < this.cueItems.Count; i++)
				{
					// Each define line carries the ACB-derived prefix, the converted cue name and
					// its id; the last two fields are left empty.
					writer.WriteLine(outputFormat, new string[] { definePrefix, convedNames[i], cueItems[i].CueId.ToString(), string.Empty, string.Empty });
				}

				writer.WriteCueListFooter();
				writer.WriteFooter();
			}
		}
		#endregion

		#region プライベートなステータス変換用メソッド

		/// <summary>
		/// EncoderのCodec値をEnumに変換
		/// </summary>
		/// <param name="codec"></param>
		/// <returns></returns>
		private enumEncodeType ChangeCodecType(ZalroLia.EnumEncodeCodecs codec)
		{
			// Codecs not listed fall back to hca, and several source codecs share one target, e.g.
			// PSPATRAC3, PSPATRAC3PLUS and ATRAC3 all give psp_atrac.
			enumEncodeType encodeType = enumEncodeType.hca;
			switch (codec)
			{
				case ZalroLia.EnumEncodeCodecs.ADX:
					encodeType = enumEncodeType.adx;
					break;
				case ZalroLia.EnumEncodeCodecs.HCA:
					encodeType = enumEncodeType.hca;
					break;
				case ZalroLia.EnumEncodeCodecs.DSADPCM:
					encodeType = enumEncodeType.dsadpcm;
					break;
				case ZalroLia.EnumEncodeCodecs.WIIADPCM:
					encodeType = enumEncodeType.wiiadpcm;
					break;
				case ZalroLia.EnumEncodeCodecs.HCAMX:
					encodeType = enumEncodeType.hca_mx;
					break;
				case ZalroLia.EnumEncodeCodecs.VAG:
					encodeType = enumEncodeType.psp_vag;
					break;
				case ZalroLia.EnumEncodeCodecs.PSPATRAC3:
				case ZalroLia.EnumEncodeCodecs.PSPATRAC3PLUS:
				case ZalroLia.EnumEncodeCodecs.ATRAC3:
					encodeType = enumEncodeType.psp_atrac;
					break;
				case ZalroLia.EnumEncodeCodecs._3DSADPCM:
					encodeType = enumEncodeType._3dsadpcm;
					break;
				case ZalroLia.EnumEncodeCodecs.VITAVAG:
				case ZalroLia.EnumEncodeCodecs.PSP2VAG:
					encodeType = enumEncodeType.psp2_hevag;
					break;
				case ZalroLia.EnumEncodeCodecs.VITAATRAC9:
				case ZalroLia.EnumEncodeCodecs.PSP2ATRAC9:
					encodeType = enumEncodeType.psp2_atrac9;
					break;
				case ZalroLia.EnumEncodeCodecs.PS4ATRAC9:
					encodeType = enumEncodeType.ps4_atrac9;
					break;
				case ZalroLia.EnumEncodeCodecs.XMA:
					encodeType = enumEncodeType.xbox360_xma;
					break;
				case ZalroLia.EnumEncodeCodecs.WIIUADPCM:
					encodeType = enumEncodeType.wiiuadpcm;
					break;
				default:
					break;
			}
			return encodeType;
		}

		/// <summary>
		/// ストリームタイプを判定する
		/// </summary>
		/// <param name="stmType"></param>
		/// <returns></returns>
		static private enumStreamFlag GetTomStreamType(SimpleAcbCueObject.EnumStreamType stmType)
		{
			switch (stmType)
			{
				case SimpleAcbCueObject.EnumStreamType.Memory:
					return enumStreamFlag.memory;
				case SimpleAcbCueObject.EnumStreamType.Stream:
					return enumStreamFlag.stream;
				case SimpleAcbCueObject.EnumStreamType.ZeroLatencyStream:
					return enumStreamFlag.zeroLatencyStream;
				// Any other stream type is treated as a stream, which also counts it in MakeAcb's
				// stmCount.
				default:
					return enumStreamFlag.stream;
			}
		}
		#endregion

	}
}
