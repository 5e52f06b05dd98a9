/*
 * Gathers static helpers for a sound project held in an Orca object tree. They create and locate
 * the project, derive output paths for encoded, memory and prefetch files, map extensions, file
 * formats and names to EnumEncodeCodecs values, clamp sampling rates per target and codec, and
 * supply preset resampling tables. CreateAwbEncodeSource ties most of them together: it calls
 * GetEncodeFilePath, GetEncodeResamplingRate (which chains GetTargetMaxSamplingRate or
 * GetDSRecommendedSamplingRate into GetCodecSampingRate) and GetOutputChannels, then writes
 * EncodeFilePath and OutputChannels back onto the sound source. The class has no instance members;
 * its static fields hold folder names, rate and bit tables, and the regular expression and
 * encoding used by IsOneByteChar. Path helpers switch project and source paths between relative
 * and absolute forms against a base directory, and the XML helpers save and load objects with
 * XmlSerializer.
 */
using HcaQuality = VellaNia.BrireRen.Audio.Media.IO.HCA.Quality;
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using VellaNia.BrireRen.Core;
using VellaNia.BrireRen.Audio.Media.IO;
using VellaNia.BrireRen.Audio.Media.IO.ADX;
using VellaNia.BrireRen.Audio.Media.IO.IMAADPCMencd;
using VellaNia.BrireRen.Audio.Media.IO.Atrac9;
using VellaNia.BrireRen.Utilities;
using VellaNia.BrireRen.Converters.ZalroLia;
using VellaNia.BrireRen.Converters.ZalroLia.Utility;

namespace VellaNia.DradaVan.Objects
{
	/// <summary>
	/// 
	/// </summary>
	public class FensaRaObjectUtility
	{
		/// <summary>
		/// デフォルト状態のサウンドソースフォルダ名
		/// </summary>
		private static readonly string DefaultSoundSourceFolderName = "SoundSourceFolder";
		/// <summary>
		/// デフォルト状態のサウンドバンクフォルダ名
		/// </summary>
		private static readonly string DefaultSoundBankFolderName = "SoundBankFolder";
		/// <summary>
		/// プリフェッチ用ファイルのフォルダ名
		/// </summary>
		public static readonly string PrefetchFolder = "prefetch";


		/// <summary>
		/// プロジェクトを作成する
		/// </summary>
		/// <param name="rootObject"></param>
		/// <param name="projectName"></param>
		/// <returns></returns>
		public static FensaRaProject NewProject(OrcaObject rootObject, string projectName)
		{
			// The project is created first because it is the parent argument of both folder
			// creations below; the OrcaManager of rootObject performs all three creations.
			OrcaManager orca = rootObject.OrcaManager;
			FensaRaProject project = orca.Create<FensaRaProject>(rootObject, projectName);

			// デフォルトオブジェクトを作る 
			orca.Create(project, DefaultSoundBankFolderName, typeof(FensaRaSoundBankFolder));
			// Both default folders take their names from the private fields above, so a new
			// project starts with one bank folder and one source folder under those names.
			orca.Create(project, DefaultSoundSourceFolderName, typeof(FensaRaSoundSourceFolder));

			return project;
		}

		/// <summary>
		/// プロジェクトを探す
		/// </summary>
		/// <returns>プロジェクト</returns>
		public static FensaRaProject FindProject(OrcaManager orca)
		{
			// A null manager gives null instead of throwing, so callers can chain this without
			// their own check; otherwise the search moves on to the manager's RootObject.
			if (orca == null)
			{
				return null;
			}
			return FindProject(orca.RootObject);
		}

		/// <summary>
		/// プロジェクトを探す
		/// </summary>
		/// <returns>プロジェクト</returns>
		public static FensaRaProject FindProject(OrcaObject rootObject)
		{
			// Only the single Child of the root is examined and no deeper search is made; if that
			// child is some other type the as-cast yields null, so null means no root, no child,
			// or a child that is not a project.
			if (rootObject == null)
			{
				return null;
			}

			// 子を直接参照して見つける
			return rootObject.Child as FensaRaProject;
		}



		/// <summary>
		/// Sampling rate in Hz; as static readonly rather than const, other assemblies read the
		/// value at run time instead of compiling it in.
		/// </summary>
		public static readonly int SpeechQualitySamplingRate = 24000;


#region その他のメソッド
		/// <summary>
		/// ファイル名からAWBの規定ファイルパスを取得する
		/// </summary>
		/// <param name="fileName"></param>
		/// <returns></returns>
		public static string GetDefaultAwbFilePath(string fileName)
		{
			// For example, "bank" gives "<Documents>\FensaRa\bank.awb". The folder is
			// not created here.
			string documentPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);

			return Path.Combine(documentPath, "FensaRa", fileName + ".awb");
		}

		/// <summary>
		/// ファイル名からプロジェクトファイルの規定ファイルパスを取得する
		/// </summary>
		/// <param name="fileName"></param>
		/// <returns></returns>
		public static string GetDefaultProjectFilePath(string fileName)
		{
			// Same rule as GetDefaultAwbFilePath with the ".ateproj" extension, e.g. "bank"
			// becomes "<Documents>\FensaRa\bank.ateproj". fileName is used as given, so a name
			// already ending in ".ateproj" gets a second extension.
			string documentPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);

			return Path.Combine(documentPath, "FensaRa", fileName + ".ateproj");
		}

		/// <summary>
		/// ストリーミング再生用のAWBファイル名をメモリ読み込み用のAWBファイル名に変換して返す
		/// </summary>
		/// <param name="streamAwbFilePath"></param>
		/// <returns></returns>
		public static string GetMemoryAwbFilePath(string streamAwbFilePath)
		{
			// Inserts "_memory" before the extension in the same directory, e.g. "C:\out\bgm.awb"
			// becomes "C:\out\bgm_memory.awb", and a bare "bgm.awb" becomes "bgm_memory.awb"
			// because the directory part is empty. Any exception from the Path calls, such as the
			// ArgumentNullException Path.Combine raises when a null input leaves the directory
			// null, is swallowed and string.Empty is returned.
			try
			{
				string awbDir = Path.GetDirectoryName(streamAwbFilePath);
				string awbName = Path.GetFileNameWithoutExtension(streamAwbFilePath);
				string awbExt = Path.GetExtension(streamAwbFilePath);

				return Path.Combine(awbDir, awbName + "_memory" + awbExt);
			}
			catch (Exception)
			{
			}
			return string.Empty;
		}

		/// <summary>
		/// ソースのエンコードファイルパスを生成する
		/// </summary>
		/// <param name="soundSource"></param>
		/// <param name="addExtensionToFileName">エンコードファイル名の末尾に拡張子を新規付加する</param>
		/// <returns></returns>
		public static string GetEncodeFilePath(FensaRaSoundSource soundSource, bool addExtensionToFileName)
		{
			// Three cases: a source that is itself an encoded file keeps its stored
			// EncodeFilePath, a source in a bank gets a fresh path in the bank's
			// EncodeFileDirectory, and a source without a bank also falls back to its stored
			// EncodeFilePath. Only the bank case recomputes anything.
			if (soundSource.IsEncodedFile)
			{
				return soundSource.EncodeFilePath;
			}

			FensaRaSoundBank bank = soundSource.BankObject;
			if (bank != null)
			{
				// bank.Quality is passed only to fill the overload's signature; the file name
				// comes from the source's OrcaName and the codec extension.
				string filePath = GetEncodeFilePath(soundSource, bank.EncodeFileDirectory, bank.Quality, addExtensionToFileName);
				return filePath;
			}
			else
			{
				return soundSource.EncodeFilePath;
			}
		}

		/// <summary>
		/// ソースのエンコードファイルパスを生成する
		/// </summary>
		/// <param name="soundSource"></param>
		/// <param name="dir"></param>
		/// <param name="rsrateQuality"></param>
		/// <param name="addExtensionToFileName">エンコードファイル名の末尾に拡張子を新規付加する</param>
		/// <returns></returns>
		public static string GetEncodeFilePath(FensaRaSoundSource soundSource, string dir, VellaNia.BrireRen.Converters.ZalroLia.EnumQualityResampling rsrateQuality, bool addExtensionToFileName)
		{
			// リサンプリングのクオリティは全く関係なし
			string filePath = Path.Combine(dir, soundSource.OrcaName + GetExtention(soundSource.Codec, addExtensionToFileName));
			// Example: dir "C:\enc", OrcaName "se01", Codec HCA and addExtensionToFileName true
			// give "C:\enc\se01_hca.hca"; with false the result is "C:\enc\se01.hca". The
			// directory is neither checked nor created.
			return filePath;
		}

		/// <summary>
		/// プリフェッチファイルのエンコードファイルパスを生成する
		/// </summary>
		/// <param name="soundSource"></param>
		/// <param name="addExtensionToFileName"></param>
		/// <returns></returns>
		public static string GetPrefechEncodeFilePath(FensaRaSoundSource soundSource, bool addExtensionToFileName)
		{
			// Starts from the regular encode path, so the same three cases of the two-argument
			// GetEncodeFilePath apply, then moves the file into the prefetch subfolder and tags
			// the name with the prefetch time.
			string filePath = GetEncodeFilePath(soundSource, addExtensionToFileName);
			string prefechExtStr = string.Format("_p({0})", soundSource.PrefetchTime);
			string dir = Path.GetDirectoryName(filePath);
			string fname = Path.GetFileNameWithoutExtension(filePath);
			string ext = Path.GetExtension(filePath);

			// Example: "C:\enc\se01_hca.hca" with PrefetchTime 500 splits into "C:\enc",
			// "se01_hca" and ".hca", giving "C:\enc\prefetch\se01_hca_p(500).hca"; only the last
			// extension is moved after the tag.
			return Path.Combine(dir, PrefetchFolder, fname + prefechExtStr + ext);
		}

		/// <summary>
		/// エンコードファイルの拡張子を返す
		/// </summary>
		/// <param name="codec"></param>
		/// <param name="addExtensionToFileName"></param>
		/// <returns></returns>
		public static string GetExtention(VellaNia.BrireRen.Converters.ZalroLia.EnumEncodeCodecs codec, bool addExtensionToFileName)
		{
			// Each case returns one of two forms: with addExtensionToFileName true a codec tag
			// precedes the extension, so codecs sharing an extension still get different file
			// names; with false only the extension is returned. For example WIIADPCM and WIIUADPCM
			// both give ".dsp" without the flag, but "_dsp.dsp" and "_wiiudsp.dsp" with it.
			string extention = string.Empty;
			switch (codec) {
			case EnumEncodeCodecs.ADX:
				if (addExtensionToFileName) {
					// ADX takes its extension from AdxEncoder.Extension rather than a literal, so
					// a change there changes every ADX name made here; the flagged form is "_adx"
					// followed by that extension.
					extention = "_adx" + AdxEncoder.Extension;
				} else {
					extention = AdxEncoder.Extension;
				}
				break;
			case EnumEncodeCodecs.AHX:
				if (addExtensionToFileName) {
					extention = "_ahx.ahx";
				} else {
					extention = ".ahx";
				}
				break;
			case EnumEncodeCodecs.HCA:
				if (addExtensionToFileName) {
					extention = "_hca.hca";
				} else {
					extention = ".hca";
				}
				break;
			case EnumEncodeCodecs.HCAMX:
				if (addExtensionToFileName) {
					extention = "_hcamx.hcamx";
				} else {
					extention = ".hcamx";
				}
				break;
			case EnumEncodeCodecs.VAG:
				if (addExtensionToFileName) {
					extention = "_vag.vag";
				} else {
					extention = ".vag";
				}
				break;

			// ATRAC3 and PSPATRAC3PLUS share ".at3p", in line with ReplaceCodec mapping ATRAC3 to
			// PSPATRAC3PLUS and with AnalizeFile reading ".at3p" back as PSPATRAC3PLUS.
			case EnumEncodeCodecs.PSPATRAC3PLUS:
			case EnumEncodeCodecs.ATRAC3:
				if (addExtensionToFileName) {
					extention = "_at3.at3p";
				} else {
					extention = ".at3p";
				}
				break;

			// PSPATRAC3 uses ".at3"; AnalizeFile opens such files to choose between the two ATRAC3
			// codecs, since the name alone does not settle it.
			case EnumEncodeCodecs.PSPATRAC3:
				if (addExtensionToFileName) {
					extention = "_at3.at3";
				} else {
					extention = ".at3";
				}
				break;

			case EnumEncodeCodecs.WIIADPCM:
				if (addExtensionToFileName) {
					extention = "_dsp.dsp";
				} else {
					extention = ".dsp";
				}
				break;


			// Without the flag this ".dsp" equals the WIIADPCM form, and AnalizeFile maps every
			// ".dsp" file to WIIADPCM, so a WIIUADPCM file read back that way is reported as
			// WIIADPCM.
			case EnumEncodeCodecs.WIIUADPCM:
				if (addExtensionToFileName) {
					extention = "_wiiudsp.dsp";
				} else {
					extention = ".dsp";
				}
				break;

			case EnumEncodeCodecs._3DSADPCM:
				if (addExtensionToFileName) {
					extention = "_dspcwav.bcwav";
				} else {
					extention = ".bcwav";
				}
				break;

			// VITAVAG and PSP2VAG share one entry; unflagged they produce ".vag" like VAG, and
			// AnalizeFile tells them apart by inspecting the file with AudioReader.CheckFormat.
			case EnumEncodeCodecs.VITAVAG:
			case EnumEncodeCodecs.PSP2VAG:
				if (addExtensionToFileName) {
					extention = "_vitavag.vag";
				} else {
					extention = ".vag";
				}
				break;

			case EnumEncodeCodecs.VITAATRAC9:
			case EnumEncodeCodecs.PSP2ATRAC9:
				if (addExtensionToFileName) {
					extention = "_vitaat9.at9";
				} else {
					extention = ".at9";
				}
				break;

			// The flagged name ends in "_ps4at9.at9", the exact suffix AnalizeFile looks for to
			// return PS4ATRAC9; an unflagged ".at9" name is read back as VITAATRAC9.
			case EnumEncodeCodecs.PS4ATRAC9:
				if (addExtensionToFileName) {
					extention = "_ps4at9.at9";
				} else {
					extention = ".at9";
				}
				break;

			case EnumEncodeCodecs.XMA:
				if (addExtensionToFileName) {
					extention = "_xma.xma";
				} else {
					extention = ".xma";
				}
				break;

			// DSADPCM and every codec not listed above, including Non and alias members such as
			// Nintendo3dsAdpcm, ADPCM3DS or ADPCMWII, land here: they get
			// ImaAdpcmEncoder.Extension and the flag has no effect.
			case EnumEncodeCodecs.DSADPCM:
			default:
				extention = ImaAdpcmEncoder.Extension;
				break;
			}

			return extention;
		}

		/// <summary>
		/// 指定した拡張子に変更したパスを返す
		/// </summary>
		/// <param name="path"></param>
		/// <param name="newExtention"></param>
		/// <returns></returns>
		public static string ChangeExtention(string path, string newExtention)
		{
			// Keeps directory and base name and appends newExtention as given, so it must carry
			// its own dot: "C:\a\b.wav" with ".hca" gives "C:\a\b.hca", with "hca" gives
			// "C:\a\bhca". Only the last extension is replaced, so "b.v2.wav" becomes "b.v2.hca".
			return System.IO.Path.Combine(System.IO.Path.GetDirectoryName(path),
				System.IO.Path.GetFileNameWithoutExtension(path)) + newExtention;
		}

		/// <summary>
		/// 半角文字チェック
		/// </summary>
		/// <param name="str"></param>
		/// <returns></returns>
		public static bool IsOneByteChar(String str)
		{
			// In Shift_JIS full-width characters take two bytes, so a byte count equal to the
			// character count means every character encoded as one byte. Half-width katakana are
			// single bytes too, so the regex test is what rejects them. Example: "abc" gives 3
			// bytes for 3 characters and no match, so true; "aあ" gives 3 bytes for 2 characters,
			// so false. A null str throws from GetByteCount.
			int strLength = sjisEnc.GetByteCount(str);
			return (strLength == str.Length) && !reg.IsMatch(str);
		}

		/// <summary>
		/// データ書き込みのために、データサイズをmod512に丸めた値を返す
		/// </summary>
		/// <param name="size"></param>
		/// <returns></returns>
		public static int GetSoundBufferSize(int size)
		{
			// Rounds a positive size up to the next multiple of 512: 1000 has remainder 488, so 24
			// is added to reach 1024; 1024 stays 1024; 1 becomes 512. Zero and negative sizes come
			// back unchanged. Under unchecked arithmetic a size above 2147483136 wraps to a
			// negative result.
			int buffersize = size;

			if (size > 0) {

				//サイズは512の倍数に丸める
				if ((size % 512) > 0) {
					buffersize = size + (512 - (size % 512));
					size = buffersize;
				} else {
					buffersize = size;
				}
			}

			return buffersize;
		}
		#endregion

		#region サウンドソース追加方法に関連するメソッド

		/// <summary> 引数の型は何でもOK </summary>
		/// <returns> ソート済みのファイルパスリスト </returns>
		public static List<String> GetSortedFiles(IEnumerable<String> files)
		{
			// The input is copied, so the caller's sequence is not reordered. If the comparison
			// throws, List.Sort rethrows it wrapped and the catch rebuilds the list from files in
			// original order, so callers get a fully sorted list or the unsorted input, not a
			// partly sorted one; files is enumerated a second time in that case.
			List<String> filelist = new List<String>(files);
			try {
				// ファイルをソート
				filelist.Sort(
					delegate(String file1, String file2)
					{
						// The whole ordering comes from FileUtility.FileNameCompare; the delegate
						// only adapts it to the Comparison signature.
						return FileUtility.FileNameCompare(file1, file2);
					}
				);
			} catch (Exception) {
				// ソートしようとしたときに、フルパスと拡張子無しの組み合わせだった場合など
				filelist.Clear();
				filelist.AddRange(files);
			}

			return filelist;
		}


		/// <summary> ディレクトリと実体があるファイルが混在する場合を想定 </summary>
		/// <param name="files"> ファイルパスorディレクトリ </param>
		/// <returns> ソート済みのファイルパスリスト </returns>
		public static List<String> SerchFiles(String[] files)
		{
			// 返す用
			List<String> ret = new List<String>();
			// Each input is classified by what exists on disk at call time: existing files go to
			// file_list, existing directories to dir_list, and anything else, such as a missing
			// path, is dropped without notice. The result lists the sorted loose files first, then
			// the contents of each directory.
			List<String> file_list = new List<String>();
			List<String> dir_list = new List<String>();

			// 最低1回ループするのは仕方ない
			for (int i = 0; i < files.Length; ++i) {
				String str = files[i];
				if (File.Exists(str)) {
					file_list.Add(str);
				} else if (Directory.Exists(str)) {
					dir_list.Add(str);
				}
			}

			file_list = GetSortedFiles(file_list);

			// ファイルパスを追加
			ret.AddRange(file_list);

			// Directories are expanded in the order they were passed, not sorted, and each appends
			// its whole subtree to ret before the next starts. File-system exceptions, such as a
			// denied directory, pass to the caller.
			for (int i = 0; i < dir_list.Count; ++i) {
				// ディレクトリを再帰検索してソート
				DirectoryInfo dirInfo = new DirectoryInfo(dir_list[i]);
				// 検索して追加
				SerchFilesRecursive(dirInfo, ref ret);
			}

			return ret;
		}

		/// <summary> ディレクトリを指定し再帰検索して files に検索結果を格納する </summary>
		/// <param name="dir"> 検索するディレクトリ </param>
		/// <param name="files"></param>
		public static void SerchFilesRecursive(DirectoryInfo dir, ref List<String> files)
		{
			// Depth-first walk: the files directly in dir are sorted as one group and appended,
			// and only then are subdirectories visited, so a parent's files precede its
			// children's. A directory with no files adds nothing but is still descended into.
			FileInfo[] fileinfos = dir.GetFiles();

			// 一時格納用の配列
			List<String> tmp_files = new List<String>();

			for (int i = 0; i < fileinfos.Length; ++i) {
				FileInfo info = fileinfos[i];
				tmp_files.Add(info.FullName);
			}

			// ファイルがあればソートして追加する
			if (tmp_files.Count > 0) {
				// ファイルをソート
				tmp_files = GetSortedFiles(tmp_files);
				// ソート済みのファイル配列
				files.AddRange(tmp_files);
			}

			// ディレクトリを取得し、再度追加対象を検索する
			DirectoryInfo[] dirinfos = dir.GetDirectories();
			// Subdirectories are not passed through GetSortedFiles, so they are visited in the
			// order GetDirectories returns them; recursion depth equals the nesting depth of the
			// tree.
			foreach (DirectoryInfo info in dirinfos) {
				// 追加対象を検索して追加
				SerchFilesRecursive(info, ref files);
			}
		}

		#endregion


		#region コーデックに関するもの

		/// <summary>
		/// 
		/// </summary>
		/// <param name="filePath"></param>
		/// <returns></returns>
		public static EnumEncodeCodecs AnalizeFile(string filePath)
		{
			// The decision is made by extension, lower-cased, so ".HCA" and ".hca" match alike;
			// only ".vag" and ".at3" cause the file to be opened and inspected. A null or empty
			// path, an unknown extension, or an inspected file of an unexpected format all leave
			// Non.
			EnumEncodeCodecs codec = EnumEncodeCodecs.Non;

			if (!string.IsNullOrEmpty(filePath)) {

				string work = Path.GetExtension(filePath);
				work = work.ToLower();

				if (string.Equals(work, ".hca")) {
					codec = EnumEncodeCodecs.HCA;
				} else if (string.Equals(work, ".hcamx")) {
					codec = EnumEncodeCodecs.HCAMX;
				} else if (string.Equals(work, ".adx")) {
					codec = EnumEncodeCodecs.ADX;
				} else if (string.Equals(work, ".ahx")) {
					codec = EnumEncodeCodecs.AHX;
				} else if (string.Equals(work, ".vag")) {
					// VAG and VITAVAG share ".vag", so the file content decides; any other format
					// reported by AudioReader.CheckFormat leaves Non.
					EnumFileFormat format = AudioReader.CheckFormat(filePath);
					switch (format) {
					case EnumFileFormat.VAG:
						codec = EnumEncodeCodecs.VAG;
						break;
					case EnumFileFormat.VITAVAG:
						codec = EnumEncodeCodecs.VITAVAG;
						break;
					}
				} else if (string.Equals(work, ".at3p")) {
					// 拡張子で判別
					codec = EnumEncodeCodecs.PSPATRAC3PLUS;
				} else if (string.Equals(work, ".at3")) {
					// ".at3" may hold either ATRAC3 variant, so AudioFileInfo reads the file;
					// ".at3p" above is mapped from the extension alone.
					AudioFileInfo info = new AudioFileInfo(filePath);
					if (info.FileFormat == EnumFileFormat.AT3) {
						codec = EnumEncodeCodecs.PSPATRAC3;
					} else if (info.FileFormat == EnumFileFormat.AT3P) {
						codec = EnumEncodeCodecs.PSPATRAC3PLUS;
					}
				} else if (string.Equals(work, ".dsp")) {
					// Every ".dsp" maps to WIIADPCM, including files GetExtention names for
					// WIIUADPCM.
					codec = EnumEncodeCodecs.WIIADPCM;
				} else if (string.Equals(work, ".cwav") || string.Equals(work, ".bcwav")) {
					codec = EnumEncodeCodecs._3DSADPCM;
				} else if (string.Equals(work, ".at9") && !filePath.ToLower().EndsWith("_ps4at9.at9")) {
					codec = EnumEncodeCodecs.VITAATRAC9;
				} else if (filePath.ToLower().EndsWith("_ps4at9.at9")) {
					codec = EnumEncodeCodecs.PS4ATRAC9;
				} else if (string.Equals(work, ".xma")) {
					codec = EnumEncodeCodecs.XMA;
				}
			} else {
				codec = EnumEncodeCodecs.Non;
			}
			return codec;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="format"></param>
		/// <returns></returns>
		public static EnumEncodeCodecs ConvertToCodec(EnumFileFormat format)
		{
			// Formats without a matching codec, WAVE included, return Non; BWAV maps to DSADPCM
			// and ATRAC9 to VITAATRAC9. None of the results is an alias that ReplaceCodec would
			// change.
			EnumEncodeCodecs codec = EnumEncodeCodecs.Non;
			switch (format) {
			case EnumFileFormat.HCA:
				codec = EnumEncodeCodecs.HCA;
				break;
			case EnumFileFormat.VAG:
				codec = EnumEncodeCodecs.VAG;
				break;
			case EnumFileFormat.VITAVAG:
				codec = EnumEncodeCodecs.VITAVAG;
				break;
			case EnumFileFormat.ADX:
				codec = EnumEncodeCodecs.ADX;
				break;
			case EnumFileFormat.WAVE:
				// ADPCM変換出来ない
				break;
			case EnumFileFormat.AT3:
				codec = EnumEncodeCodecs.PSPATRAC3;
				break;
			case EnumFileFormat.AT3P:
				codec = EnumEncodeCodecs.PSPATRAC3PLUS;
				break;
			case EnumFileFormat.WIIADPCM:
				codec = EnumEncodeCodecs.WIIADPCM;
				break;
			case EnumFileFormat.BWAV:
				codec = EnumEncodeCodecs.DSADPCM;
				break;
			case EnumFileFormat.ADPCM3DS:
				codec = EnumEncodeCodecs._3DSADPCM;
				break;
			case EnumFileFormat.ATRAC9:
				codec = EnumEncodeCodecs.VITAATRAC9;
				break;
			case EnumFileFormat.XMA:
				codec = EnumEncodeCodecs.XMA;
				break;
			}
			return codec;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="codecName"></param>
		/// <returns></returns>
		public static EnumEncodeCodecs ConvertToCodec(string codecName)
		{
			// Each enum member is tried in declaration order against three tests, and the first
			// member passing any of them wins: its name equals the upper-cased input, its
			// CategoryAttribute text equals the input with its original casing, or its
			// DefaultValueAttribute value equals the upper-cased input. A null codecName throws at
			// ToUpper; a name matching nothing yields Non.
			EnumEncodeCodecs codec = EnumEncodeCodecs.Non;
			string name = codecName.ToUpper();
			Type enuType = typeof(EnumEncodeCodecs);
			Array arry = Enum.GetValues(enuType);

			foreach (EnumEncodeCodecs value in arry) {
				if (string.Equals(value.ToString(), name)) {
					codec = value;
					break;
				}

				CategoryAttribute attr = Attribute.GetCustomAttribute(enuType.GetField(value.ToString()), typeof(CategoryAttribute)) as CategoryAttribute;
				if (attr != null && string.Equals(attr.Category, codecName)) {
					codec = value;
					break;
				}

				DefaultValueAttribute dattr =  Attribute.GetCustomAttribute(enuType.GetField(value.ToString()), typeof(DefaultValueAttribute)) as DefaultValueAttribute;
				// object.Equals needs the attribute value to be a string equal to the upper-cased
				// name; a value of any other type does not match.
				if (dattr != null && object.Equals(dattr.Value, name)) {
					codec = value;
					break;
				}
			}

			// Aliases are collapsed at the end, e.g. "adpcmwii" upper-cases to the member ADPCMWII
			// and is returned as WIIADPCM, so this method does not return any alias member
			// ReplaceCodec handles.
			codec = ReplaceCodec(codec);
			return codec;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="codec"></param>
		/// <returns></returns>
		public static EnumEncodeCodecs ReplaceCodec(EnumEncodeCodecs codec)
		{
			// Maps alias members to one canonical member: Nintendo3dsAdpcm and ADPCM3DS to
			// _3DSADPCM, ADPCMWII to WIIADPCM, PSP2VAG to VITAVAG, PSP2ATRAC9 to VITAATRAC9 and
			// ATRAC3 to PSPATRAC3PLUS; every other value comes back unchanged.
			switch (codec) {
			case EnumEncodeCodecs.Nintendo3dsAdpcm:
				codec = EnumEncodeCodecs._3DSADPCM;
				break;
			case EnumEncodeCodecs.ADPCM3DS:
				codec = EnumEncodeCodecs._3DSADPCM;
				break;

			case EnumEncodeCodecs.ADPCMWII:
				codec = EnumEncodeCodecs.WIIADPCM;
				break;

			case EnumEncodeCodecs.PSP2VAG:
				codec = EnumEncodeCodecs.VITAVAG;
				break;
			case EnumEncodeCodecs.PSP2ATRAC9:
				codec = EnumEncodeCodecs.VITAATRAC9;
				break;
			case EnumEncodeCodecs.ATRAC3:
				codec = EnumEncodeCodecs.PSPATRAC3PLUS;
				break;

			default:
				break;
			}
			return codec;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="codec"></param>
		/// <returns></returns>
		public static string GetCodecName(EnumEncodeCodecs codec)
		{
			// Aliases are normalised first, so ATRAC3 and PSPATRAC3PLUS show the same name. The
			// CategoryAttribute text is returned when present, otherwise the member name. A value
			// that is not a defined member makes GetField return null, and
			// Attribute.GetCustomAttribute then throws ArgumentNullException.
			codec = ReplaceCodec(codec);
			CategoryAttribute attr = Attribute.GetCustomAttribute(codec.GetType().GetField(codec.ToString()), typeof(CategoryAttribute)) as CategoryAttribute;
			if (attr == null) {
				return codec.ToString();
			}
			return attr.Category;
		}
		#endregion


		#region エンコードソースの重複チェック
		/// <summary> 
		/// ターゲットオブジェクトにサンプル名のオブジェクトがあるかどうか
		/// </summary>
		/// <param name="target"></param>
		/// <param name="sourceName"></param>
		/// <param name="isFilePath"></param>
		/// <returns></returns>
		public static bool HasSameSourceNameObject( OrcaObject target, string sourceName, bool isFilePath )
		{
			// ファイルパスならファイル名を抽出する
			string name = isFilePath ? Path.GetFileNameWithoutExtension(sourceName) : sourceName;
			// フォルダ内に同名のオブジェクトがあるかどうか調べる
			return (target.OrcaManager.SearchByName( target, name, false) != null);
		}

		/// <summary> 
		/// ターゲットオブジェクトにサンプルファイルパスのオブジェクトがあるかどうか
		/// </summary>
		/// <param name="target"></param>
		/// <param name="sourceFilePath"></param>
		/// <returns></returns>
		public static bool HasSameSourceNameObject( OrcaObject target, string sourceFilePath )
		{
			// ファイルパスならファイル名を抽出する
			string name = Path.GetFileNameWithoutExtension(sourceFilePath);
			// フォルダ内に同名のオブジェクトがあるかどうか調べる
			return (target.OrcaManager.SearchByName( target, name, false) != null);
		}
	
		/// <summary> 
		/// ターゲットオブジェクトにサンプルファイルパスのオブジェクトがあるかどうか
		/// </summary>
		/// <param name="target"></param>
		/// <param name="sourceFilePath"></param>
		/// <returns></returns>
		public static bool HasSameSourceNameObject( OrcaObject target, string sourceFilePath, Dictionary<string, FensaRaSoundSource> refList )
		{
			// With a refList the check is a key lookup on the file name without extension, e.g.
			// "C:\wav\se01.wav" looks for "se01", using whatever comparer the dictionary was built
			// with; without one it falls back to searching target's children through
			// target.OrcaManager.
			bool ret = false;
			if(refList != null){
				string key = System.IO.Path.GetFileNameWithoutExtension(sourceFilePath);
				ret = refList.ContainsKey(key);
			}else{
				ret = FensaRaObjectUtility.HasSameSourceNameObject(target, sourceFilePath);
			}
			return ret;
		}

		/// <summary> 
		/// ターゲットオブジェクトにサンプルファイルパスのオブジェクトがあるかどうか
		/// </summary>
		/// <param name="target"></param>
		/// <param name="sourceFilePath"></param>
		/// <returns></returns>
		public static bool HasSameSourceNameObject( OrcaObject target, string sourceFilePath, OrcaManager manager)
		{
			// ファイルパスならファイル名を抽出する
			string name = Path.GetFileNameWithoutExtension(sourceFilePath);
			// フォルダ内に同名のオブジェクトがあるかどうか調べる
			return (manager.SearchByName( target, name, false) != null);
		}
	

		/// <summary> 
		/// ターゲットサウンドソースフォルダオブジェクトに指定したファイルパスの名前が含まれているかどうか
		/// </summary>
		/// <param name="target"></param>
		/// <param name="sourceFilePath"></param>
		/// <returns></returns>
		[Obsolete]
		public static bool HasNameAndFilePath( FensaRaSoundSourceFolder target, string sourceFilePath) 
		{
			// A child matches if its name equals the file name ignoring case under the current
			// culture, or its SourceFilePath equals the whole path exactly, case included. The
			// foreach casts every child to FensaRaSoundSource, so a child of another type throws
			// InvalidCastException.
			bool isSame = false;

			string name = Path.GetFileNameWithoutExtension(sourceFilePath);
			foreach (FensaRaSoundSource source in target.ChildOrcaObjects) {
				if ( string.Equals( source.OrcaName, name, StringComparison.CurrentCultureIgnoreCase) ||
					 string.Equals( source.SourceFilePath, sourceFilePath)) {
					isSame = true;
					break;
				} 
			}
			return isSame;
		}
		#endregion
		
		#region サンプリングレートに関するもの
		/// <summary>
		/// ターゲットのサンプリングレートの最大値を返す
		/// </summary>
		/// <param name="target"></param>
		/// <returns></returns>
		public static int GetTargetMaxSamplingRate(TargetType target)
		{
			// Starts at 48000 and takes the minimum with each target's cap; since no cap exceeds
			// 48000, the result is just that cap: 32000, 32728 or 44100 for the listed targets and
			// 48000 for all others.
			int maxRate = 48000;
			switch (target) {
			case TargetType.Wii:
				maxRate = Math.Min(maxRate, 32000);
				break;
			case TargetType.DS:
			case TargetType.Nintendo3DS:
				maxRate = Math.Min(maxRate, 32728);
				break;
			case TargetType.PSP:
			case TargetType.Android:
			maxRate = Math.Min(maxRate, 44100);
				break;
			default:
				maxRate = Math.Min(maxRate, 48000);
				break;
			}
			return maxRate;
		}

		/// <summary>
		/// コーデックでの最大サンプリングレートを返す
		/// </summary>
		/// <param name="codec"></param>
		/// <param name="rate"></param>
		/// <returns></returns>
		public static int GetCodecSampingRate(VellaNia.BrireRen.Converters.ZalroLia.EnumEncodeCodecs codec, int rate)
		{
			// Most cases cap the rate with Math.Min, so a lower rate is kept; the ATRAC3 group
			// instead forces 44100, raising lower rates too. Codecs not listed, such as ADX, AHX,
			// HCA, HCAMX and XMA, return the rate unchanged.
			switch (codec) {
			case EnumEncodeCodecs.DSADPCM:
			case EnumEncodeCodecs._3DSADPCM:
			case EnumEncodeCodecs.Nintendo3dsAdpcm:
			case EnumEncodeCodecs.ADPCM3DS:
				rate = Math.Min(rate, 32728);
				break;
			case EnumEncodeCodecs.WIIADPCM:
			case EnumEncodeCodecs.ADPCMWII:
				rate = Math.Min(rate, 32000);
				break;
			case EnumEncodeCodecs.VAG:
		    	rate = Math.Min(rate, 44100);
				break;
			case EnumEncodeCodecs.PSPATRAC3:
			case EnumEncodeCodecs.PSPATRAC3PLUS:
			case EnumEncodeCodecs.ATRAC3:
				rate = 44100;
				break;
			case EnumEncodeCodecs.WIIUADPCM:
			case EnumEncodeCodecs.VITAVAG:
			case EnumEncodeCodecs.PSP2VAG:
				rate = Math.Min(rate, 48000);
				break;
			case EnumEncodeCodecs.VITAATRAC9:
			case EnumEncodeCodecs.PS4ATRAC9:
			case EnumEncodeCodecs.PSP2ATRAC9:
				// ATRAC9の場合は12もしくは24もしくは48kHzで設定しないとおかしくなる
				if (Atrac9Encoder.CanRateOf12And24kHz()) {
					// When the encoder allows 12 and 24 kHz the rate snaps by threshold: 44100 is
					// above 36000 so 48000, 22050 is above 18000 so 24000, 16000 gives 12000.
					// Exactly 36000 gives 24000 and exactly 18000 gives 12000. Otherwise every
					// rate becomes 48000.
					if (rate > 36000) {
						rate = 48000;
					} else if (rate > 18000) {
						rate = 24000;
					} else {
						rate = 12000;
					}
				} else {
					rate = 48000;
				}
				break;
			}
			return rate;
		}

		/// <summary>
		/// リサンプリング設定を返す
		/// </summary>
		/// <param name="samplingRate"></param>
		/// <param name="resamplingRate"></param>
		/// <returns></returns>
		public static int GetEncodeResamplingRate(uint samplingRate, int resamplingRate, TargetType target, VellaNia.BrireRen.Converters.ZalroLia.EnumEncodeCodecs codec)
		{
			// -1 means the source has no resampling setting: the source's own rate is then used,
			// capped by the target maximum. An explicit rate is snapped with
			// GetDSRecommendedSamplingRate for TargetType.DS and TargetType.Nintendo3DS, capped at
			// 32000 for TargetType.Wii, and kept for other targets. Both paths end with the codec
			// limit. Example: source 44100, setting -1, TargetType.Wii, codec WIIADPCM gives
			// min(44100, 32000) = 32000, then 32000 again.
			int rate = resamplingRate;
			if (rate == -1) {
				//	設定なし
				rate = (int)samplingRate;
				int maxRate = FensaRaObjectUtility.GetTargetMaxSamplingRate(target);
				rate = Math.Min(rate, maxRate);
			} else {
				if (target == TargetType.DS || target == TargetType.Nintendo3DS) {
					// Example: an explicit 22050 on a TargetType.DS target lies between 24546 and
					// 21818 and is 232 from the lower value, so 21818 goes on to the codec cap.
					rate = FensaRaObjectUtility.GetDSRecommendedSamplingRate(rate);
				} else if (target == TargetType.Wii) {
					// 32KHzが最大値
					rate = Math.Min(rate, 32000);
				}
			}
			//	コーデックごとの最大サンプリングレートに直す
			rate = FensaRaObjectUtility.GetCodecSampingRate(codec, rate);
			return rate;
		}

		/// <summary>
		/// コーデックとミックスモードから出力チャンネル数を返す
		/// </summary>
		/// <param name="ch"></param>
		/// <param name="codec"></param>
		/// <param name="monde"></param>
		/// <returns></returns>
		public static int GetOutputChannels(ushort ch, VellaNia.BrireRen.Converters.ZalroLia.EnumEncodeCodecs codec, EnumChannelMixMode monde)
		{
			// Takes the smallest of three counts: the source channels, the codec maximum from
			// AtomEncObjectUtility.GetOutputMaxChannel, and the count that mix mode yields for ch
			// channels.
			int channels = Math.Min(ch, AtomEncObjectUtility.GetOutputMaxChannel(codec));
			channels = Math.Min(channels, (int)AtomEncObjectUtility.GetOutputChannels(ch, null, monde));
			return channels;
		}
		#endregion

		#region ストリームタイプに関するもの
		/// <summary>
		/// エンコード時のストリームタイプを返す
		/// </summary>
		/// <param name="soundSource"></param>
		/// <returns></returns>
		public static FensaRaObject.EnumStreamType GetEncodingStreamType(FensaRaSoundSource soundSource)
		{
			// Only ZeroLatencyStream is rewritten, and only ADX, HCA and HCAMX can keep it; every
			// other codec becomes Stream. Example: HCA with PrefetchTime 1000 and Duration 800
			// becomes Memory, while with Duration 1200 it stays ZeroLatencyStream. Duration and
			// PrefetchTime are compared directly, so they must share a unit.
			FensaRaObject.EnumStreamType streamType = soundSource.StreamType;
			if (streamType == FensaRaObject.EnumStreamType.ZeroLatencyStream) {
				if (soundSource.Codec == EnumEncodeCodecs.ADX || soundSource.Codec == EnumEncodeCodecs.HCA || soundSource.Codec == EnumEncodeCodecs.HCAMX) {
					// プリフェッチ時間が再生時間以上ならメモリ再生にする
					if (soundSource.PrefetchTime >= soundSource.Duration) {
						streamType = FensaRaObject.EnumStreamType.Memory;
					}
				} else {
					streamType = FensaRaObject.EnumStreamType.Stream;
				}
			}
			return streamType;
		}

		/// <summary>
		/// ストリーム用にエンコードするかどうか
		/// </summary>
		/// <param name="soundSource"></param>
		/// <returns></returns>
		public static bool CanEncodeForStream(FensaRaSoundSource soundSource)
		{
			// For Memory, Stream and ZeroLatencyStream exactly one of CanEncodeForStream and
			// CanEncodeForMemory is true: a zero-latency source goes to stream when Duration
			// exceeds PrefetchTime and to memory otherwise. Any other StreamType value gives false
			// from both. Unlike GetEncodingStreamType, these two ignore the codec.
			switch (soundSource.StreamType) {
			case FensaRaObject.EnumStreamType.Memory:
				return false;
			case FensaRaObject.EnumStreamType.Stream:
				return true;
			case FensaRaObject.EnumStreamType.ZeroLatencyStream:
				if (soundSource.Duration > soundSource.PrefetchTime) {
					return true;
				}
				break;
			}
			return false;
		}

		/// <summary>
		/// メモリ用にエンコードするかどうか
		/// </summary>
		/// <param name="soundSource"></param>
		/// <returns></returns>
		public static bool CanEncodeForMemory(FensaRaSoundSource soundSource)
		{
			// Mirror of CanEncodeForStream: the ZeroLatencyStream test uses <= where that one uses
			// >, so a source with equal Duration and PrefetchTime is encoded for memory only.
			switch (soundSource.StreamType) {
			case FensaRaObject.EnumStreamType.Memory:
				return true;
			case FensaRaObject.EnumStreamType.Stream:
				return false;
			case FensaRaObject.EnumStreamType.ZeroLatencyStream:
				if (soundSource.Duration <= soundSource.PrefetchTime) {
					return true;
				}
				break;
			}
			return false;
		}
		#endregion

		#region 再エンコードのチェック用
		/// <summary>
		/// Fills a new ZalroLiaEncodeSource from the sound source and project settings, and writes
		/// two results back onto soundSource: EncodeFilePath and OutputChannels. Order matters: the
		/// resampling rate is computed before the HCA cutoff that uses it, and ChannelMixMode is
		/// set before the channel count, which in turn feeds the ATRAC bitrate calculations.
		/// </summary>
		public static VellaNia.BrireRen.Converters.ZalroLia.ZalroLiaEncodeSource CreateAwbEncodeSource(FensaRaSoundSource soundSource, FensaRaProject project, VellaNia.DradaVan.Encode.BuildState buidStatus = VellaNia.DradaVan.Encode.BuildState.Encode)
		{
			ZalroLiaEncodeSource encSrc = new ZalroLiaEncodeSource();
			encSrc.Id = soundSource.Id;
			// UseIDtoContentsName switches the content name from OrcaName to IdName.
			encSrc.Name = project.UseIDtoContentsName ? soundSource.IdName : soundSource.OrcaName;
			encSrc.SourceFilePath = soundSource.SourceFilePath;
			// The path is recomputed and stored on the source before being copied, so source and
			// encode job agree; a source without a bank keeps whatever EncodeFilePath it already
			// had.
			soundSource.EncodeFilePath = GetEncodeFilePath(soundSource, project.AddExtensionToFileName);
			encSrc.OutputFilePath = soundSource.EncodeFilePath;
			encSrc.Codec = soundSource.Codec;
			// A source with no bank is encoded with the maximum resampling quality.
			encSrc.Quality = soundSource.BankObject == null ? VellaNia.BrireRen.Converters.ZalroLia.EnumQualityResampling.MaximumQuality: soundSource.BankObject.Quality;

			// DownMixMono and DownMix map to the mono and stereo mix modes; any other project mode
			// means no channel mixing.
			switch (project.DownMixMode) {
			case DownMixMode.DownMixMono:
				encSrc.ChannelMixMode = EnumChannelMixMode.DownMixToMono;
				break;
			case DownMixMode.DownMix:
				encSrc.ChannelMixMode = EnumChannelMixMode.DownMixToStereo;
				break;
			default:
				encSrc.ChannelMixMode = EnumChannelMixMode.None;
				break;
			}
			// リサンプリング設定
			int resamplingRate = FensaRaObjectUtility.GetEncodeResamplingRate(soundSource.SamplingRate, soundSource.ReSamplingRate, project.TargetType, soundSource.Codec);
			encSrc.ResamplingRate = resamplingRate;

			// Loop settings are copied as stored on the source; nothing here checks them against
			// the resampled length.
			encSrc.LoopInterpretation = soundSource.LoopInterpretation;
			encSrc.UseLoop = soundSource.UserLoopFlag;
			encSrc.LoopStart = soundSource.UserLoopStart;
			encSrc.LoopEnd = soundSource.UserLoopEnd;
			encSrc.Volume = soundSource.Volume;

			// エフェクトがかかっていたらステレオ化する
			if (soundSource.Plugins != null) {
				// The flag is raised by the first plugin whose VstEffect exists and has a non-zero
				// handle, and the loop stops there; if every plugin lacks one, MonoToSrereo keeps
				// its default. Each child is cast to FensaRaEffectPluginObject, so another child
				// type throws InvalidCastException.
				foreach (FensaRaEffectPluginObject plugin in soundSource.Plugins.ChildOrcaObjects) {
					// 空っぽのはず無いけど・・・
					if(plugin.VstEffect != null && plugin.VstEffect.Handle != IntPtr.Zero){
						// エフェクトがかかっていたらステレオ化フラグを立てる
						encSrc.MonoToSrereo = true;
						break;
					}
				}
			}

			// 出力チャンネル数
			int channels = GetOutputChannels(soundSource.Channels, encSrc.Codec, encSrc.ChannelMixMode);
			soundSource.OutputChannels = (ushort)channels;

			switch (encSrc.Codec) {
				// ADX///////////////////////////////
			case VellaNia.BrireRen.Converters.ZalroLia.EnumEncodeCodecs.ADX:
				// 発音間隔設定
				encSrc.Nodelterm = soundSource.Nodelterm;
				break;
			case VellaNia.BrireRen.Converters.ZalroLia.EnumEncodeCodecs.AHX:
				//	発音間隔はなし
				break;

				// HCA/////////////////////////////
				//リサンプリング有り
			case EnumEncodeCodecs.HCA:
			case EnumEncodeCodecs.HCAMX:
				// Both branches replace VOICE_HIGH with HIGH and keep every other quality, so the
				// target type does not change the value chosen here.
				VellaNia.BrireRen.Audio.Media.IO.HCA.Quality quality = VellaNia.BrireRen.Audio.Media.IO.HCA.Quality.HIGH;
				if (project.TargetType == TargetType.ADX7) {
					if (soundSource.HcaQuality == HcaQuality.VOICE_HIGH) {
						quality = VellaNia.BrireRen.Audio.Media.IO.HCA.Quality.HIGH;
					} else {
						quality = soundSource.HcaQuality;
					}
				} else {
					quality = soundSource.HcaQuality != HcaQuality.VOICE_HIGH ? soundSource.HcaQuality : HcaQuality.HIGH;
				}

				int cutrate = 0;
				// With the flag off, a cutoff of 0 is passed on; the flag-on path needs
				// resamplingRate, so this block must stay after that value is computed.
				if (soundSource.HcaCutOffFrequencyFlag) {
					// カットオフサンプリング周波数が設定されていたら、変換後の値に直す
					// カットオフサンプリング周波数はリサンプリングの有無に影響される値
					cutrate = AtomEncoder.CalcHcaCutOffFreq((int)soundSource.SamplingRate, resamplingRate, soundSource.HcaCutOffFrequency);
				} else {
					cutrate = 0;
				}
				encSrc.UserData = new AtomEncoderHcaOptionData(quality, cutrate, true);
				// 発音間隔設定
				encSrc.Nodelterm = soundSource.Nodelterm;
				break;
			case EnumEncodeCodecs.PSPATRAC3PLUS:
			case EnumEncodeCodecs.ATRAC3:
				// Atrac3plus
				int bps = AtomEncoder.CalcAt3plusBps((VellaNia.BrireRen.Converters.ZalroLia.Quality)soundSource.HcaQuality, (ushort)channels);
				encSrc.UserData = new AtomEncoderAtrac3OptionData(bps);
				break;
			case EnumEncodeCodecs.PSPATRAC3:
				encSrc.UserData = AtomEncoder.CalcAt3Bps((VellaNia.BrireRen.Converters.ZalroLia.Quality)soundSource.HcaQuality, (ushort)channels);
				break;
			case EnumEncodeCodecs.VITAATRAC9:
			case EnumEncodeCodecs.PS4ATRAC9:
			case EnumEncodeCodecs.PSP2ATRAC9:
				encSrc.UserData = AtomEncoder.CalcAt9Bps((VellaNia.BrireRen.Converters.ZalroLia.Quality)soundSource.HcaQuality, (ushort)channels);
				break;
			// The XMA value is (5 - quality) * 20 clamped to 20..100, using the numeric value of
			// HcaQuality: 0 gives 100, 1 gives 80, 3 gives 40, and 4 or more gives 20.
			case EnumEncodeCodecs.XMA:
				//	ビットレート算出
				encSrc.UserData = Math.Max(
						20, Math.Min(100, (5 - ((int)soundSource.HcaQuality)) * 20));
				break;
			default:
				break;
			}

			// エンコード済ステータス状態を設定する
			encSrc.IsEncoded = (soundSource.EncodeStatus == EnumEncodeStatus.Complete || soundSource.IsEncodedFile) ? true : false;
			encSrc.EncodeDateTime = soundSource.LastEncodeDateTime; // エンコード日時
			encSrc.Tag = soundSource;

			return encSrc;
		}



		/// <summary>
		/// 変調ビット数から HCA品質設定に変換する
		/// </summary>
		/// <param name="soundSource"></param>
		/// <returns></returns>
		public static HcaQuality GetHcaQuality(FensaRaSoundSource soundSource)
		{
			// Without a positive BitsPerSecond the stored HcaQuality is returned. Otherwise the
			// index of the band holding the rate in the table from
			// FensaRaHcaBank.GetHcaBitPerSecondValues becomes the quality, and BitsPerSecond is
			// reset to 0, so a later call returns the stored HcaQuality; the derived quality is
			// only returned, not stored.
			HcaQuality rate = soundSource.HcaQuality;

			if (soundSource.BitsPerSecond > 0) {
				// ビットレートによりデータを補正する
				int[] values = FensaRaHcaBank.GetHcaBitPerSecondValues(soundSource);
				int ratemod = 0;
				// With a descending table such as {300, 200, 100}: 350 stops at index 0; 250
				// passes index 0 and stops at 1 because 200 <= 250 < 300; 50 fits no band and
				// stops at the last index, 2. An empty table leaves index 0.
				for (ratemod = 0; ratemod < values.Length; ratemod++) {
					if (ratemod == 0) {
						if (soundSource.BitsPerSecond < values[ratemod]) {
							continue;
						}
						break;
					} else {
						if (ratemod == (values.Length - 1) || (soundSource.BitsPerSecond >= values[ratemod] && soundSource.BitsPerSecond < values[ratemod - 1])) {
							break;
						}
					}
				}
				// HCAエンコードパラメータよりb/s値をを取得し、比較して選択させる
				rate = (HcaQuality)ratemod;
				soundSource.BitsPerSecond = 0;
			}
			return rate;
		}
		#endregion

		#region ハードウェアの違いによる違いをどう吸収するか
		/// <summary>
		/// オブジェクトが持つアドレス率が等しいか判定する
		/// </summary>
		/// <param name="obj1"></param>
		/// <param name="obj2"></param>
		/// <returns></returns>
		public static bool EqualsBitAllocationPattern(object obj1, object obj2)
		{
			// Both arguments must be int arrays of exactly 32 elements; anything else, including
			// two nulls or two equal 16-element arrays, gives false. Otherwise the arrays are
			// compared element by element and the first difference ends the loop. The AHX tables
			// below are 32-element int arrays of this shape.
			bool ret = false;
			int[] tmp1;
			int[] tmp2;

			tmp1 = obj1 as int[];
			tmp2 = obj2 as int[];
			if (tmp1 != null && tmp1.Length == 32 && tmp2 != null && tmp2.Length == 32) {
				ret = true;
				for (int i = 0; i < 32; i++) {
					if (tmp1[i] != tmp2[i]) {
						ret = false;
						break;
					}
				}
			}
			return ret;
		}


		#region DS向けのサンプリングレート変換
		/// <summary>
		/// DS用に出力できるサンプリングレートに変換する
		/// </summary>
		/// <param name="srate"></param>
		/// <returns></returns>
		public static int GetDSRecommendedSamplingRate(int srate)
		{
			// Walks DSRecommendedSamplingRateList from highest to lowest: a rate at or above the
			// first entry returns that entry, a rate between two neighbours returns the nearer one
			// with ties going to the higher, and a rate at or below the last entry returns the
			// last. Example: 22000 lies between 24546 and 21818; distances 2546 and 182 give
			// 21818. A list value returns itself, e.g. 24546 is 8182 from 32728 and 0 from itself.
			int rate;
			int rateEx;

			rate = -1;
			rateEx = -1;
			for (int i = 0; i < DSRecommendedSamplingRateList.Length; i++) {
				rate = DSRecommendedSamplingRateList[i];
				// 最大値であるかどうか
				if (i == 0) {
					if (srate >= rate) {
						return rate;
					}
				} else {
					if (srate >= rate && srate <= rateEx) {
						if (Math.Abs(srate - rateEx) > Math.Abs(srate - rate)) {
							return rate;
						} else {
							return rateEx;
						}
					} else if (i == DSRecommendedSamplingRateList.Length-1 && srate <= rate) {
						// 最小値
						return rate;
					}
				}
				rateEx = rate;
			}
			// Reached only when the list is empty or no branch matched, which the shown descending
			// list does not allow for any int input.
			return -1;
		}

		/// <summary>
		/// Public and not readonly; GetDSRecommendedSamplingRate depends on descending order, so
		/// entries must stay sorted from highest to lowest. The same eight rates appear, in the
		/// same order, in DefaultAdx2Adpcm3DSResamplingRateObjects.
		/// </summary>
		public static int[] DSRecommendedSamplingRateList = new int[]{
				32728, 24546, 21818, 20455, 
				16364, 12273, 10909, 8182,
		};
		#endregion

		#region パスの変換

				/// <summary>
		/// パスを絶対パスへ変換する。baseDirectoryを指定した場合はそれを基準とする
		/// </summary>
		/// <param name="filePath"></param>
		/// <param name="baseDirectory"></param>
		public static string GetAbsolutePath(string filePath, string baseDirectory)
		{
			
			// A rooted path is returned unchanged; otherwise it is resolved by
			// FileUtility.GetAbsolutePath, whose arguments come in the opposite order, base
			// directory first. No existence check is made, unlike ChangeAbsoluteLocalFilePath.
			if (Path.IsPathRooted(filePath) == false) {
				// 絶対パスの場合はチェックしなければ、フォルダ名から相対パスに変換する。
				filePath = FileUtility.GetAbsolutePath(baseDirectory, filePath);
			}
			return filePath;
		}

		/// <summary>
		/// FensaRaSoundSource オブジェクトのパスを絶対パスに変換する
		/// </summary>
		/// <param name="source"></param>
		/// <param name="baseDirectory"></param>
		public static void ChangeAbsoluteLocalFilePath(FensaRaSoundSource source, string baseDirectory)
		{
			// The relative SourceFilePath is replaced only when baseDirectory is non-empty and the
			// resolved file exists; otherwise the source keeps its relative path, so callers
			// cannot assume it is rooted afterwards.
			if (Path.IsPathRooted(source.SourceFilePath) == false && string.IsNullOrEmpty(baseDirectory) == false) {
				// 絶対パスの場合はチェックしなければ、フォルダ名から相対パスに変換する。
				string filePath = FileUtility.GetAbsolutePath(baseDirectory, source.SourceFilePath);
				// ファイルがあるかどうか
				if (File.Exists(filePath)) {
					source.SourceFilePath = filePath;
				}
			}
		}


		/// <summary>
		/// ローカルなファイルパスを絶対パス形式にかえる
		/// </summary>
		/// <param name="project">変換元プロジェクト</param>
		/// <param name="baseDirectory">ベースディレクトリ(プロジェクトファイルの場所）</param>
		public static void ChangeAbsoluteLocalFilePaths(FensaRaProject project, string baseDirectory)
		{
			//	プロジェクトのファイルパスを変更する

			if (!string.IsNullOrEmpty(baseDirectory)) {
				//	AWBファイルパスを変更する
				FensaRaObjectUtility.ChangeAbsoluteAwbFilePath(project, baseDirectory);

				//	SoundSourceObjectを変換する
				foreach (VellaNia.BrireRen.Core.OrcaObject oobj in project.SoundSourceFolder.ChildOrcaObjects) {
					// Every child of the project's SoundSourceFolder is cast to
					// FensaRaSoundSource, so another child type throws InvalidCastException. The
					// AWB path is converted only if its file exists, but relative source paths
					// here are converted whether or not the file exists; an empty baseDirectory
					// skips the whole method.
					FensaRaSoundSource oSorceObj = (FensaRaSoundSource)oobj;
					{
						// 絶対パスの場合はチェックしなければ、フォルダ名から相対パスに変換する。
						if (Path.IsPathRooted(oSorceObj.SourceFilePath) == false) {
							string oNewPath = FileUtility.GetAbsolutePath(baseDirectory, oSorceObj.SourceFilePath);
							oSorceObj.SourceFilePath = oNewPath;
						}
					}
				}
			}
		}

		/// <summary>
		/// 絶対パスのオブジェクトを相対パスに変換する
		/// </summary>
		/// <param name="project"></param>
		/// <param name="baseDirectory"></param>
		public static void ChangeRelativeLocalFilePaths(FensaRaProject project, string baseDirectory)
		{
			// baseDirectory and AwbFilePath go to FileUtility.GetRelativePath as given, with no
			// empty check, and every source path is converted whether rooted or not; the AWB path
			// is converted before the sources.
			string oNewPath = FileUtility.GetRelativePath(baseDirectory, project.AwbFilePath);
			project.AwbFilePath = oNewPath;


			//	SoundSourceObjectを変換する
			foreach (VellaNia.BrireRen.Core.OrcaObject oobj in project.SoundSourceFolder.ChildOrcaObjects) {

				FensaRaSoundSource oSorceObj = (FensaRaSoundSource)oobj;
				{
					// 絶対パスの場合はチェックしなければ、フォルダ名から相対パスに変換する。
					oNewPath = FileUtility.GetRelativePath(baseDirectory, oSorceObj.SourceFilePath);
					oSorceObj.SourceFilePath = oNewPath;
				}
			}
		
		}

		/// <summary>
		/// AWBファイルパスを絶対パスに変換する
		/// </summary>
		/// <param name="project"></param>
		/// <param name="baseDirectory"></param>
		public static void ChangeAbsoluteAwbFilePath(FensaRaProject project, string baseDirectory)
		{
			//	AWBファイルパスを変更する
			if (!string.IsNullOrEmpty(project.AwbFilePath)) {
				// 空っぽじゃない
				// 絶対パスの場合はチェックしなければ、フォルダ名から相対パスに変換する。
				if (Path.IsPathRooted(project.AwbFilePath) == false) {
					// An empty AwbFilePath and a rooted one are left as they are; a relative one
					// is replaced only when the resolved file exists.
					string ret = FileUtility.GetAbsolutePath(baseDirectory, project.AwbFilePath);

					// ファイルがあるかどうか
					if (File.Exists(ret)) {
						project.AwbFilePath = ret;
					}
				}
			}
		}
		#endregion

		#region リサンプリングデフォルト値
		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public static FensaRaResamplingRateObject[] DefaultAdpcmResamplingRateObjects()
		{
			// Each call builds a new array and looks up the display texts again through
			// LocalizeTextHelper. The -1 rate in the last entry is the same value
			// GetEncodeResamplingRate treats as no setting.
			FensaRaResamplingRateObject[] resamplingRates =
				new FensaRaResamplingRateObject[] {
					new FensaRaResamplingRateObject(0, 0, LocalizeTextHelper.GetText(EnumAdpcmRsamplingTemprate.Adpcm32KHz),
						32728,
						"32",
						null),		// 0
					new FensaRaResamplingRateObject(1, 1, LocalizeTextHelper.GetText(EnumAdpcmRsamplingTemprate.Adpcm22KHz),
						21818,
						"22",
						null),		// 1
					new FensaRaResamplingRateObject(2, 2, LocalizeTextHelper.GetText(EnumAdpcmRsamplingTemprate.Adpcm16KHz),
						16364,
						"16",
						null),		// 2
					new FensaRaResamplingRateObject(3, 3, LocalizeTextHelper.GetText(EnumAdpcmRsamplingTemprate.Adpcm11KHz),
						10909,
						"11",
						null),		// 3
					new FensaRaResamplingRateObject(4, 4, LocalizeTextHelper.GetText(EnumAdpcmRsamplingTemprate.Adpcm8KHz),
						8182,
						"8",
						null),		// 4	
					new FensaRaResamplingRateObject(5, 5, LocalizeTextHelper.GetText(EnumAdpcmRsamplingTemprate.NoResample),
						-1,
						"NoResample",
						null),		// ベースレートから推しはからなければいけないので
				};
			return resamplingRates;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public static FensaRaResamplingRateObject[] DefaultAdxResamplingRateObjects()
		{
			// Same layout as the ADPCM table plus a second, short localized label; every rate
			// except the last is also in DSRecommendedSamplingRateList, and the list ends again
			// with the -1 entry.
			FensaRaResamplingRateObject[] resamplingRates =
				new FensaRaResamplingRateObject[] {
					new FensaRaResamplingRateObject(0, 0, LocalizeTextHelper.GetText(EnumAdxRsamplingTemprate.Music30),
						LocalizeTextHelper.GetText(EnumShortAdxRsamplingTemprate.Music30),
						32728,
						"32",
						null),		// 0
					new FensaRaResamplingRateObject(1, 1, LocalizeTextHelper.GetText(EnumAdxRsamplingTemprate.Music24),
						LocalizeTextHelper.GetText(EnumShortAdxRsamplingTemprate.Music24),
						24546,
						"24",
						null),		// 1
					new FensaRaResamplingRateObject(2, 2, LocalizeTextHelper.GetText(EnumAdxRsamplingTemprate.Music20),
						LocalizeTextHelper.GetText(EnumShortAdxRsamplingTemprate.Music20),
						20455,
						"20",
						null),		// 2
					new FensaRaResamplingRateObject(3, 3, LocalizeTextHelper.GetText(EnumAdxRsamplingTemprate.Music16),
						LocalizeTextHelper.GetText(EnumShortAdxRsamplingTemprate.Music16),
						16364,
						"16",
						null),		// 3
					new FensaRaResamplingRateObject(4, 4, LocalizeTextHelper.GetText(EnumAdxRsamplingTemprate.Music12),
						LocalizeTextHelper.GetText(EnumShortAdxRsamplingTemprate.Music12),
						12273,
						"11",
						null),		// 4	
					new FensaRaResamplingRateObject(5, 5, LocalizeTextHelper.GetText(EnumAdxRsamplingTemprate.NoResample),
						LocalizeTextHelper.GetText(EnumShortAdxRsamplingTemprate.NoResample),
						-1,
						"NoResample",
						null),		// ベースレートから推しはからなければいけないので
				};
			return resamplingRates;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public static FensaRaResamplingRateObject[] DefaultAhxResamplingRateObjects()
		{
			// Eleven presets; the last argument of each is one of the 32-element int tables
			// declared below, the shape EqualsBitAllocationPattern accepts. Several presets share
			// one rate and some share one table.
			FensaRaResamplingRateObject[] resamplingRates =
				new FensaRaResamplingRateObject[] {
					new FensaRaResamplingRateObject(0, 0, LocalizeTextHelper.GetText(EnumAhxRsamplingTemprate.VoiceFS2),
						LocalizeTextHelper.GetText(EnumShortAhxRsamplingTemprate.VoiceFS2),
						24546,
						"FS2",
						VoiceFS2),		// 0
					new FensaRaResamplingRateObject(1, 1, LocalizeTextHelper.GetText(EnumAhxRsamplingTemprate.VoiceFA3),
						LocalizeTextHelper.GetText(EnumShortAhxRsamplingTemprate.VoiceFA3),
						20455,
						"FA3",
						VoiceFS2),		// 1
					new FensaRaResamplingRateObject(2, 2, LocalizeTextHelper.GetText(EnumAhxRsamplingTemprate.VoiceFB3),
						LocalizeTextHelper.GetText(EnumShortAhxRsamplingTemprate.VoiceFB3),
						16364,
						"FB3",
						VoiceFB4),		// 2
					new FensaRaResamplingRateObject(3, 3, LocalizeTextHelper.GetText(EnumAhxRsamplingTemprate.VoiceFC4),
						LocalizeTextHelper.GetText(EnumShortAhxRsamplingTemprate.VoiceFC4),
						16364,
						"FC4",
						VoiceFC5),		// 3
					new FensaRaResamplingRateObject(4, 4, LocalizeTextHelper.GetText(EnumAhxRsamplingTemprate.VoiceFD5),
						LocalizeTextHelper.GetText(EnumShortAhxRsamplingTemprate.VoiceFD5),
						16364,
						"FD5",
						VoiceFC5),		// 4	
					new FensaRaResamplingRateObject(5, 5, LocalizeTextHelper.GetText(EnumAhxRsamplingTemprate.VoiceMA5),
						LocalizeTextHelper.GetText(EnumShortAhxRsamplingTemprate.VoiceMA5),
						12273,
						"MA5",
						VoiceMA5),		// 5	
					new FensaRaResamplingRateObject(6, 6, LocalizeTextHelper.GetText(EnumAhxRsamplingTemprate.VoiceMB6),
						LocalizeTextHelper.GetText(EnumShortAhxRsamplingTemprate.VoiceMB6),
						12273,
						"MB6",
						VoiceMB6),		// 6	
					new FensaRaResamplingRateObject(7, 7, LocalizeTextHelper.GetText(EnumAhxRsamplingTemprate.VoiceMC6),
						LocalizeTextHelper.GetText(EnumShortAhxRsamplingTemprate.VoiceMC6),
						8182,
						"MC6",
						VoiceMC6),		// 7	
					new FensaRaResamplingRateObject(8, 8, LocalizeTextHelper.GetText(EnumAhxRsamplingTemprate.VoiceGA7),
						LocalizeTextHelper.GetText(EnumShortAhxRsamplingTemprate.VoiceGA7),
						8182,
						"GA7",
						VoiceGA7),		// 8	
					new FensaRaResamplingRateObject(9, 9, LocalizeTextHelper.GetText(EnumAhxRsamplingTemprate.VoiceGB8),
						LocalizeTextHelper.GetText(EnumShortAhxRsamplingTemprate.VoiceGB8),
						8182,
						"GB8",
						VoiceGB8),		// 9	
					new FensaRaResamplingRateObject(10, 10, LocalizeTextHelper.GetText(EnumAhxRsamplingTemprate.VoiceGC9),
						LocalizeTextHelper.GetText(EnumShortAhxRsamplingTemprate.VoiceGC9),
						8182,
						"GC9",
						VoiceGC9),		// 10	
				};
			return resamplingRates;
		}
		/// <summary>
		/// Each table holds exactly 32 ints; the fields are static but not readonly, and their
		/// array references are passed to the constructors above.
		/// </summary>
		private static int[] VoiceFS2 = new int[]{
			6,6,6,6,4,4,3,3,3,3,3,3,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,0,0,
		};
		private static int[] VoiceFA3 = new int[]{
			6,6,6,6,4,4,3,3,3,3,3,3,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,0,0,
		};
		private static int[] VoiceFB4 = new int[]{ 
			6,6,6,5,4,3,2,1,1,0,0,0,0,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,0,0,
		};
		private static int[] VoiceFC5 = new int[]{
			6,6,5,4,3,2,1,1,1,1,1,1,1,1,0,0,0,0,0,0,0,0,0,1,1,1,1,1,1,1,0,0,
		};
		private static int[] VoiceMA5 = new int[]{ 
			6,6,6,5,4,4,3,3,2,2,2,1,1,1,1,1,1,1,0,0,0,0,1,1,1,1,1,1,1,1,1,1,
		};
		private static int[] VoiceMB6 = new int[]{ 
			6,6,6,5,4,2,1,1,1,1,1,1,1,1,1,0,0,0,0,0,0,0,1,1,1,1,1,1,1,1,1,0,
		};
		private static int[] VoiceMC6 = new int[]{
			6,6,6,6,4,4,3,3,3,3,3,3,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,0,0,
		};
		private static int[] VoiceGA7 = new int[]{
			6,6,6,5,4,4,3,3,2,2,2,1,1,1,1,1,0,0,1,1,1,1,1,1,1,1,1,1,1,1,1,1,
		};
		private static int[] VoiceGB8 = new int[]{
			6,6,6,5,4,4,2,2,1,1,1,1,1,1,0,0,0,0,0,1,1,1,1,1,1,1,1,1,1,1,0,0,
		};
		private static int[] VoiceGC9 = new int[]{
			6,6,6,6,4,4,2,2,1,1,1,1,1,1,0,0,0,0,0,0,0,0,0,1,1,1,1,1,1,1,1,1,
		};

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public static FensaRaResamplingRateObject[] DefaultHcaResamplingRateObjects()
		{
			// Here the first two numbers differ: the 32728 entry sits at array position 5 with 0
			// as its second number, the entries before it carry their position plus one, and the
			// -1 entry has 6 for both. Every entry carries HcaQuality.HIGH.
			FensaRaResamplingRateObject[] resamplingRates =
				new FensaRaResamplingRateObject[] {
					new FensaRaResamplingRateObject(0, 1, LocalizeTextHelper.GetText(EnumHcaRsamplingTemprate.Hca24KHz),
					                                       LocalizeTextHelper.GetText(EnumHcaRsamplingTemprate.Hca24KHz),
				                                       24546,
				                                       "24",
				                                       HcaQuality.HIGH), 		// 0
					new FensaRaResamplingRateObject(1, 2, LocalizeTextHelper.GetText(EnumHcaRsamplingTemprate.Hca20KHz),
					                                       LocalizeTextHelper.GetText(EnumHcaRsamplingTemprate.Hca20KHz),
				                                       20455,
				                                       "20",
				                                       HcaQuality.HIGH),		// 1
					new FensaRaResamplingRateObject(2, 3, LocalizeTextHelper.GetText(EnumHcaRsamplingTemprate.Hca16KHz),
					                                       LocalizeTextHelper.GetText(EnumHcaRsamplingTemprate.Hca16KHz),
				                                       16364,
				                                       "16",
				                                       HcaQuality.HIGH),		// 2
					new FensaRaResamplingRateObject(3, 4, LocalizeTextHelper.GetText(EnumHcaRsamplingTemprate.Hca12KHz),
					                                       LocalizeTextHelper.GetText(EnumHcaRsamplingTemprate.Hca12KHz),
					                                       12273,
					                                       "11",
					                                       HcaQuality.HIGH),		// 3
					new FensaRaResamplingRateObject(4, 5, LocalizeTextHelper.GetText(EnumHcaRsamplingTemprate.Hca8KHz),
						LocalizeTextHelper.GetText(EnumHcaRsamplingTemprate.Hca8KHz),
						8182,
						"8",
						HcaQuality.HIGH),		// 4	
					new FensaRaResamplingRateObject(5, 0, LocalizeTextHelper.GetText(EnumHcaRsamplingTemprate.Hca32KHz),
					                                       LocalizeTextHelper.GetText(EnumHcaRsamplingTemprate.Hca32KHz),
				                                       32728,
				                                       "32",
				                                       HcaQuality.HIGH), 		// 5
					new FensaRaResamplingRateObject(6, 6, LocalizeTextHelper.GetText(EnumHcaRsamplingTemprate.NoResample),
					                                       LocalizeTextHelper.GetText(EnumHcaRsamplingTemprate.NoResample),
						-1,
						"NoResample",
					                                       HcaQuality.HIGH),		// ベースレートから推しはからなければいけないので
				};
			return resamplingRates;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public static FensaRaResamplingRateObject[] DefaultAdx7HcaResamplingRateObjects()
		{
			// Two fixed entries with literal, non-localized labels and HcaQuality.MIDDLE; there is
			// no -1 entry, so no-resampling cannot be picked from this list.
			FensaRaResamplingRateObject[] resamplingRates =
				new FensaRaResamplingRateObject[] {
					new FensaRaResamplingRateObject(0, 0, "44.1kHz",
					                                       "44.1kHz",
				                                       44100,
				                                       "44100",
				                                       HcaQuality.MIDDLE),		//	1
					new FensaRaResamplingRateObject(1, 1, "32kHz",
					                                       "32kHz",
				                                       32000,
				                                       "32000",
				                                       HcaQuality.MIDDLE),			//	0
			};
			return resamplingRates;
		}
		
		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public static FensaRaResamplingRateObject[] DefaultAdx2AdxResamplingRateObjects()
		{
			// Nine common rates from 48000 down to 8000, then the -1 entry; the final argument is
			// null throughout.
			FensaRaResamplingRateObject[] resamplingRates =
				new FensaRaResamplingRateObject[] {
					new FensaRaResamplingRateObject(0, 0, "48 kHz",
					                                       "48 kHz",
				                                       48000,
				                                       "48000",
				                                       null),		//	1
					new FensaRaResamplingRateObject(1, 1, "44.1 kHz",
					                                       "44.1 kHz",
				                                       44100,
				                                       "44100",
				                                       null),
					new FensaRaResamplingRateObject(2, 2, "32 kHz",
					                                       "32 kHz",
				                                       32000,
				                                       "32000",
				                                       null),
					new FensaRaResamplingRateObject(3, 3, "24 kHz",
					                                       "24 kHz",
				                                       24000,
				                                       "24000",
				                                       null),
					new FensaRaResamplingRateObject(4, 4, "22.05 kHz",
					                                       "22.05 kHz",
				                                       22050,
				                                       "22050",
				                                       null),
					new FensaRaResamplingRateObject(5, 5, "16 kHz",
					                                       "16 kHz",
				                                       16000,
				                                       "16000",
				                                       null),
					new FensaRaResamplingRateObject(6, 6, "12 kHz",
					                                       "12 kHz",
				                                       12000,
				                                       "12000",
				                                       null),
					new FensaRaResamplingRateObject(7, 7, "11.025 kHz",
					                                       "11.025 kHz",
				                                       11025,
				                                       "11025",
				                                       null),
					new FensaRaResamplingRateObject(8, 8, "8 kHz",
					                                       "8 kHz",
				                                       8000,
				                                       "8000",
				                                       null),
					new FensaRaResamplingRateObject(9, 9, LocalizeTextHelper.GetText(EnumAdxRsamplingTemprate.NoResample),
					                                       LocalizeTextHelper.GetText(EnumAdxRsamplingTemprate.NoResample),
				                                       -1,
				                                       "NoResample",
				                                       null),
			};
			return resamplingRates;
		}
				
		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public static FensaRaResamplingRateObject[] DefaultAdx2HcaResamplingRateObjects()
		{
			// The same nine rates as DefaultAdx2AdxResamplingRateObjects, each with
			// HcaQuality.HIGH, followed by the -1 entry.
			FensaRaResamplingRateObject[] resamplingRates =
				new FensaRaResamplingRateObject[] {
					new FensaRaResamplingRateObject(0, 0, "48 kHz",
					                                       "48 kHz",
				                                       48000,
				                                       "48000",
				                                       HcaQuality.HIGH),		//	1
					new FensaRaResamplingRateObject(1, 1, "44.1 kHz",
					                                       "44.1 kHz",
				                                       44100,
				                                       "44100",
				                                       HcaQuality.HIGH),
					new FensaRaResamplingRateObject(2, 2, "32 kHz",
					                                       "32 kHz",
				                                       32000,
				                                       "32000",
				                                       HcaQuality.HIGH),
					new FensaRaResamplingRateObject(3, 3, "24 kHz",
					                                       "24 kHz",
				                                       24000,
				                                       "24000",
				                                       HcaQuality.HIGH),
					new FensaRaResamplingRateObject(4, 4, "22.05 kHz",
					                                       "22.05 kHz",
				                                       22050,
				                                       "22050",
				                                       HcaQuality.HIGH),
					new FensaRaResamplingRateObject(5, 5, "16 kHz",
					                                       "16 kHz",
				                                       16000,
				                                       "16000",
				                                       HcaQuality.HIGH),
					new FensaRaResamplingRateObject(6, 6, "12 kHz",
					                                       "12 kHz",
				                                       12000,
				                                       "12000",
				                                       HcaQuality.HIGH),
					new FensaRaResamplingRateObject(7, 7, "11.025 kHz",
					                                       "11.025 kHz",
				                                       11025,
				                                       "11025",
				                                       HcaQuality.HIGH),
					new FensaRaResamplingRateObject(8, 8, "8 kHz",
					                                       "8 kHz",
				                                       8000,
				                                       "8000",
				                                       HcaQuality.HIGH),
					new FensaRaResamplingRateObject(9, 9, LocalizeTextHelper.GetText(EnumAdxRsamplingTemprate.NoResample),
					                                       LocalizeTextHelper.GetText(EnumHcaRsamplingTemprate.NoResample),
				                                       -1,
				                                       "NoResample",
				                                       HcaQuality.HIGH),
				};
			return resamplingRates;
		}
				
		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public static FensaRaResamplingRateObject[] DefaultAdx2Adpcm3DSResamplingRateObjects()
		{
			// The rates are DSRecommendedSamplingRateList in order, so
			// GetDSRecommendedSamplingRate maps each of them to itself; the fourth argument holds
			// rounded figures instead, such as "32000" beside 32728. The -1 entry has null as its
			// last argument.
			FensaRaResamplingRateObject[] resamplingRates =
				new FensaRaResamplingRateObject[] {
					new FensaRaResamplingRateObject(0, 0, "32 kHz",
					                                       "32 kHz",
				                                       32728,
				                                       "32000",
				                                       HcaQuality.HIGH),		//	1
					new FensaRaResamplingRateObject(1, 1, "24 kHz",
					                                       "24 kHz",
				                                       24546,
				                                       "24000",
				                                       HcaQuality.HIGH),
					new FensaRaResamplingRateObject(2, 2, "22 kHz",
					                                       "22 kHz",
				                                       21818,
				                                       "22050",
				                                       HcaQuality.HIGH),
					new FensaRaResamplingRateObject(3, 3, "20 kHz",
					                                       "20 kHz",
				                                       20455,
				                                       "20455",
				                                       HcaQuality.HIGH),
					new FensaRaResamplingRateObject(4, 4, "16 kHz",
					                                       "16 kHz",
				                                       16364,
				                                       "16000",
				                                       HcaQuality.HIGH),
					new FensaRaResamplingRateObject(5, 5, "12 kHz",
					                                       "12 kHz",
				                                       12273,
				                                       "12000",
				                                       HcaQuality.HIGH),
					new FensaRaResamplingRateObject(6, 6, "11 kHz",
					                                       "11 kHz",
				                                       10909,
				                                       "11025",
				                                       HcaQuality.HIGH),
					new FensaRaResamplingRateObject(7, 7, "8 kHz",
					                                       "8 kHz",
				                                       8182,
				                                       "8000",
				                                       HcaQuality.HIGH),
					new FensaRaResamplingRateObject(8, 8, LocalizeTextHelper.GetText(EnumAdxRsamplingTemprate.NoResample),
					                                       LocalizeTextHelper.GetText(EnumHcaRsamplingTemprate.NoResample),
				                                       -1,
				                                       "NoResample",
				                                       null),
			};
			return resamplingRates;
		}
					
		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public static FensaRaResamplingRateObject[] DefaultAdx2AdpcmWiiResamplingRateObjects()
		{
			// The top rate 32000 equals the cap GetTargetMaxSamplingRate gives TargetType.Wii and
			// GetCodecSampingRate gives WIIADPCM, so no entry here is lowered by those caps.
			FensaRaResamplingRateObject[] resamplingRates =
				new FensaRaResamplingRateObject[] {
					new FensaRaResamplingRateObject(0, 0, "32 kHz",
					                                       "32 kHz",
				                                       32000,
				                                       "32000",
				                                       HcaQuality.HIGH),		//	1
					new FensaRaResamplingRateObject(1, 2, "24 kHz",
					                                       "24 kHz",
				                                       24000,
				                                       "24000",
				                                       HcaQuality.HIGH),
					new FensaRaResamplingRateObject(2, 2, "22.05 kHz",
					                                       "22.05 kHz",
				                                       22050,
				                                       "22050",
				                                       HcaQuality.HIGH),
					new FensaRaResamplingRateObject(3, 3, "16 kHz",
					                                       "16 kHz",
				                                       16000,
				                                       "16000",
				                                       HcaQuality.HIGH),
					new FensaRaResamplingRateObject(4, 4, "12 kHz",
					                                       "12 kHz",
				                                       12000,
				                                       "12000",
				                                       HcaQuality.HIGH),
					new FensaRaResamplingRateObject(5, 5, "11.025 kHz",
					                                       "11.025 kHz",
				                                       11025,
				                                       "11025",
				                                       HcaQuality.HIGH),
					new FensaRaResamplingRateObject(6, 6, "8 kHz",
					                                       "8 kHz",
				                                       8000,
				                                       "8000",
				                                       HcaQuality.HIGH),
					new FensaRaResamplingRateObject(7, 7, LocalizeTextHelper.GetText(EnumAdxRsamplingTemprate.NoResample),
					                                       LocalizeTextHelper.GetText(EnumHcaRsamplingTemprate.NoResample),
				                                       -1,
				                                       "NoResample",
				                                       null),
			};
			return resamplingRates;
		}
				
		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public static FensaRaResamplingRateObject[] DefaultAdx2Atrac3ResamplingRateObjects()
		{
			// A single 44100 entry, matching GetCodecSampingRate, which forces 44100 for every
			// ATRAC3 codec.
			FensaRaResamplingRateObject[] resamplingRates =
				new FensaRaResamplingRateObject[] {
					new FensaRaResamplingRateObject(0, 0, "44.1 kHz",
					                                       "44.1 kHz",
				                                       44100,
				                                       "44100",
				                                       HcaQuality.HIGH),		//	1
			};
			return resamplingRates;
		}
						
		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public static FensaRaResamplingRateObject[] DefaultAtrac9ResamplingRateObjects()
		{
			// 48000 is always added; 24000 and 12000 are added only under the same
			// Atrac9Encoder.CanRateOf12And24kHz test GetCodecSampingRate uses, so the list offers
			// exactly the rates that snapping can produce.
			List<FensaRaResamplingRateObject> resamplingRates = new List<FensaRaResamplingRateObject>();

			// 全バージョンサポートしているのがこの 48KHz
			resamplingRates.Add(new FensaRaResamplingRateObject(0, 0, "48 kHz",
			                                                           "48 kHz",
				                                       48000,
				                                       "48000",
				                                       HcaQuality.HIGH));		//	1

			if (Atrac9Encoder.CanRateOf12And24kHz()) {
				// あとは 12kHzと24kHz
				resamplingRates.Add(new FensaRaResamplingRateObject(1, 1, "24 kHz",
				                                                               "24 kHz",
					                                       24000,
					                                       "24000",
					                                       HcaQuality.HIGH));
				resamplingRates.Add(new FensaRaResamplingRateObject(2, 2, "12 kHz",
				                                                               "12 kHz",
					                                       12000,
					                                       "12000",
					                                       HcaQuality.HIGH));
			}
			return resamplingRates.ToArray();
		}

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public static FensaRaResamplingRateObject[] DefaultXmaResamplingRateObjects()
		{
			// The same nine rates as DefaultAdx2HcaResamplingRateObjects, ending with the -1
			// entry.
			FensaRaResamplingRateObject[] resamplingRates =
				new FensaRaResamplingRateObject[] {
					new FensaRaResamplingRateObject(0, 0, "48 kHz",
					                                       "48 kHz",
				                                       48000,
				                                       "48000",
				                                       HcaQuality.HIGH),		//	1
					new FensaRaResamplingRateObject(1, 1, "44.1 kHz",
					                                       "44.1 kHz",
				                                       44100,
				                                       "44100",
				                                       HcaQuality.HIGH),
					new FensaRaResamplingRateObject(2, 2, "32 kHz",
					                                       "32 kHz",
				                                       32000,
				                                       "32000",
				                                       HcaQuality.HIGH),
					new FensaRaResamplingRateObject(3, 3, "24 kHz",
					                                       "24 kHz",
				                                       24000,
				                                       "24000",
				                                       HcaQuality.HIGH),
					new FensaRaResamplingRateObject(4, 4, "22.05 kHz",
					                                       "22.05 kHz",
				                                       22050,
				                                       "22050",
				                                       HcaQuality.HIGH),
					new FensaRaResamplingRateObject(5, 5, "16 kHz",
					                                       "16 kHz",
				                                       16000,
				                                       "16000",
				                                       HcaQuality.HIGH),
					new FensaRaResamplingRateObject(6, 6, "12 kHz",
					                                       "12 kHz",
				                                       12000,
				                                       "12000",
				                                       HcaQuality.HIGH),
					new FensaRaResamplingRateObject(7, 7, "11.025 kHz",
					                                       "11.025 kHz",
				                                       11025,
				                                       "11025",
				                                       HcaQuality.HIGH),
					new FensaRaResamplingRateObject(8, 8, "8 kHz",
					                                       "8 kHz",
				                                       8000,
				                                       "8000",
				                                       HcaQuality.HIGH),
					new FensaRaResamplingRateObject(9, 9, LocalizeTextHelper.GetText(EnumAdxRsamplingTemprate.NoResample),
					                                       LocalizeTextHelper.GetText(EnumHcaRsamplingTemprate.NoResample),
				                                       -1,
				                                       LocalizeTextHelper.GetText(EnumAdxRsamplingTemprate.NoResample),
				                                       null),
			};
			return resamplingRates;
		}
		
		#endregion
		#endregion

		#region XMLシリアライズの補助メソッド
		/// <summary>
		/// XMLシリアライズで書き出す非常に便利なメソッド
		/// </summary>
		/// <param name="serializeObject"></param>
		/// <param name="outPath"></param>
		public static void XmlSerialize(string outPath, object serializeObject)
		{
			// Nothing is deleted when the FileStream constructor itself throws, because stream is
			// still null; that exception also reaches the caller. On the failure path the stream
			// is closed in the catch and again in finally, which FileStream permits.
			FileStream stream = null;

			try {
				// FileMode.Create truncates an existing file before serialising starts. On a
				// failure the partly written file is removed and the error passes to the caller.
				// A null serializeObject fails after the file is created.
				stream = new FileStream(outPath, FileMode.Create);
				XmlSerializer serializer = new XmlSerializer(serializeObject.GetType());
				serializer.Serialize(stream, serializeObject);

			} catch (Exception) {
				if (stream != null) {
					stream.Close();
					File.Delete(outPath);
				}
				throw;
			} finally {
				if (stream != null) {
					stream.Close();
				}
			}
		}

		/// <summary>
		/// XMLデシリアライズで読み込む非常に便利なメソッド
		/// </summary>
		/// <param name="inPath"></param>
		/// <param name="classType"></param>
		/// <returns></returns>
		public static object XmlDeserialize(string inPath, Type classType)
		{
			// A missing file, a parse error, a type mismatch or a document holding a DTD all
			// return null, so the caller cannot tell them apart. With DTD processing prohibited
			// and no resolver set, external entities are not fetched. The FileStream is opened
			// before the try, so an error opening an existing file, such as a sharing violation,
			// propagates.
			object obj = null;

			if (File.Exists(inPath)) {
				FileStream fs = new FileStream(inPath, FileMode.Open, FileAccess.Read);
				try {
					XmlSerializer serializer = new XmlSerializer(classType);
					XmlReaderSettings settings = new XmlReaderSettings();
					settings.DtdProcessing = DtdProcessing.Prohibit;
					settings.XmlResolver = null;
					using (XmlReader reader = XmlReader.Create(fs, settings)) {
						obj = serializer.Deserialize(reader);
					}
				} catch (Exception) {
				} finally {
					fs.Close();
				}
			}
			return obj;
		}
		#endregion

		#region その他のメソッド
		/// <summary>
		/// ソースのサンプル名を取得する
		/// </summary>
		/// <param name="sourceFilePath"></param>
		/// <returns></returns>
		public static string GetSoundSourceName(string sourceFilePath)
		{
			// Only spaces and dots become underscores, e.g. "C:\wav\my se.v2.wav" gives "my se.v2"
			// and then "my_se_v2"; other characters are kept, so the result can still hold
			// characters IsOneByteChar rejects.
			string sourceName = Path.GetFileNameWithoutExtension(sourceFilePath);
			sourceName = sourceName.Replace(" ", "_");
			sourceName = sourceName.Replace(".", "_");
			return sourceName;
		}

		#endregion

		/// <summary>
		/// Static field initialisers run before any static member of the class is used, so
		/// IsOneByteChar can rely on these although they are declared last. The leading and
		/// trailing ".*" do not change IsMatch, which succeeds as soon as any character lies in the
		/// range.
		/// </summary>
		private static Regex reg = new Regex(".*[ｦ-ﾟ].*");
		/// <summary>
		/// The encoding lookup runs once during static initialisation of the class, so a failure
		/// there surfaces as a TypeInitializationException on first use of any static member, not
		/// only IsOneByteChar.
		/// </summary>
		private static Encoding sjisEnc = Encoding.GetEncoding("Shift_JIS");
	}
}
