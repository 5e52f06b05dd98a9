/*
 * Exports the active PowerPoint presentation as a shift_jis XML description, plus a resource
 * folder of rendered PNG images, converted sound files and collision bitmaps, and can then run two
 * external tools that compile that description into archive files. ExecExport makes two passes
 * over the slides. The first pass fills gSlideInfo with each slide's page type, theme, transition,
 * camera and BGM; BGM files are converted once and cached in gSoundInfo. The second pass writes
 * one SLIDE element per visible slide and sends each supported shape to ExportShape. ExportShape
 * writes the SHAPE opening tag through GetBaseInfo, then adds category-specific and shared child
 * elements from the Get* helpers, while ExportShapePNG renders images and shares near-identical
 * textures through TextList and CheckSimilarFile. The page-navigation logic reads gSlideInfo,
 * gFirstPage, gLastPage and gSlideNum, so it gives usable results only after the first pass has
 * run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;

using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Draw = System.Drawing;
using System.Xml;

namespace Sellaza
{
	/// <summary>
	/// Holds the progress dialog and the per-run state of one export. The slide and sound fields
	/// are filled while ExecExport runs and are read by the helpers it calls, so the helpers are
	/// meant to run only inside an export.
	/// </summary>
	public class Export : IDisposable
	{
		/// <summary>
		/// リソースの解放を実行したかどうかのフラグです。
		/// </summary>
		protected bool disposed = false;
		/// <summary>
		/// 進捗ステータス表示のウィンドウです。
		/// </summary>
		public ProgressDialog Progress;

		#region 変数、構造体、列挙体
		/// <summary>
		/// スライド情報を格納する全体の配列です。
		/// </summary>
		private SlideInfo[] gSlideInfo;
		/// <summary>
		/// スライド情報を格納するクラスです。
		/// </summary>
		private class SlideInfo
		{
			/// <summary>
			/// スライドのIDです。
			/// </summary>
			public int mSlideId;
			/// <summary>
			/// スライドの名前（タイトル）です。
			/// </summary>
			public string mSlideName;

			/// <summary>
			/// 制作ナビでのページIDです。
			/// </summary>
			public int mPageId;
			/// <summary>
			/// 制作ナビでのページタイプです。
			/// </summary>
			public string mPageType;

			/// <summary>
			/// テーマタイプです。
			/// </summary>
			public string mTheme;

			/// <summary>
			/// 遷移設定です。
			/// </summary>
			public string mTransition;
			/// <summary>
			/// BGM設定です。
			/// </summary>
			public string mBgm;
			/// <summary>
			/// カメラ設定です。
			/// </summary>
			public string mCamera;

			/// <summary>
			/// Only the id and the name are set here; the first pass of ExecExport fills the page,
			/// theme, transition, camera and BGM fields after construction.
			/// </summary>
			public SlideInfo(int slideId, string slideName)
			{
				mSlideId = slideId;
				mSlideName = slideName;
			}
		}
		/// <summary>
		/// 音楽情報を格納する全体の配列です。
		/// </summary>
		private SoundInfo[] gSoundInfo;
		/// <summary>
		/// 音楽情報を格納するクラスです。
		/// </summary>
		private class SoundInfo
		{
			/// <summary>
			/// オリジナルのファイル名。
			/// </summary>
			public string mOriginalFileName;
			/// <summary>
			/// 変換後のファイル名。
			/// </summary>
			public string mConvertFileName;

			/// <summary>
			/// Pairs the absolute source path of a BGM file with the .acb path produced for it, so
			/// a later slide naming the same source reuses that conversion instead of encoding
			/// again.
			/// </summary>
			public SoundInfo(string original, string convert)
			{
				mOriginalFileName = original;
				mConvertFileName = convert;
			}
		}
		/// <summary>
		/// 音楽情報を格納する全体配列のIndexです。
		/// </summary>
		private int gSoundIndex = 0;


		/// <summary>
		/// ピボットの位置を表します。
		/// </summary>
		public enum PivotType
		{
			/// <summary>
			/// GetTextPivotType builds the value as hor + ver * 3, with hor and ver each from 0 to
			/// 2; for example right-aligned (hor 2) and bottom-anchored (ver 2) give 8,
			/// RightBottom.
			/// </summary>
			LeftTop = 0,
			CenterTop = 1,
			RightTop = 2,
			LeftCenter = 3,
			CenterCenter = 4,
			RightCenter = 5,
			LeftBottom = 6,
			CenterBottom = 7,
			RightBottom = 8
		}

		/// <summary>
		/// テキストとテクスチャの対応表データ（画像最適化のために必要）。
		/// </summary>
		public struct TextParam
		{
			/// <summary>
			/// テキスト。
			/// </summary>
			public string Text;
			/// <summary>
			/// テクスチャファイル名。
			/// </summary>
			public string Texture;
		};
		/// <summary>
		/// Each texture that ExportShapePNG keeps is recorded with the shape text it came from; the
		/// similarity search reuses a texture only when that text matches. Dispose sets the list to
		/// null, and ExecExport creates a new one when it finds null.
		/// </summary>
		public List<TextParam> TextList = new List<TextParam>();
		
		// スライドのカウント用
		private int gSlideNum = -1;
		/// <summary>
		/// 1-based slide indexes of the first and the last slide whose page type is standard; both
		/// stay -1 until the first pass finds such a slide.
		/// </summary>
		private int gFirstPage = -1;
		private int gLastPage = -1;

		private int gCurrentPage = -1;

		// エラーが発生した時に調べるよう
		private string gLastSlideName = "不明";
		/// <summary>
		/// Updated as the second pass walks slides and shapes, so the outer error message of
		/// ExecExport names where the export stopped; both are reset to the placeholder after a
		/// complete loop.
		/// </summary>
		private string gLastShapeName = "不明";

		#endregion



		#region デリゲート
		/// <summary>
		/// 外部プロセス呼び出しによる出力を受け取るためのハンドラ
		/// </summary>
		public static StringBuilder outputlog;
		/// <summary>
		/// Two buffers for two kinds of child process: outputlog gathers the archive tools' output
		/// for GetToolsErrorLog, and enclog gathers the audio encoders' output for GetCriErrorLog.
		/// Each caller replaces the builder with a new one before starting its process.
		/// </summary>
		public static StringBuilder enclog;
		/// <summary>
		/// Static handler that appends each redirected output line to outputlog; ConvertApeToAfb
		/// attaches inline delegates that do the same thing.
		/// </summary>
		public static void OutputHandler(object o, DataReceivedEventArgs args)
		{
			outputlog.AppendLine(args.Data);
		}

		/// <summary>
		/// Sellaza_ToolsからのErrorタグをもらう
		/// </summary>
		/// <returns>Errorタグの文字列</returns>
		private string GetToolsErrorLog()
		{
			// Returns the text between the first <Error> tag and the following </Error>, with CRLF
			// turned into LF. For the output "ok\r\n<Error>bad\r\n</Error>" it returns "bad\n".
			// Because the test is start > 0, the tag must have at least one character before it;
			// otherwise the result is empty.
			string outputlog_string = outputlog.ToString();
			int start = outputlog_string.IndexOf("<Error>");
			if (start > 0)
			{
				start = start + "<Error>".Length;
				int end = outputlog_string.IndexOf("</Error>");
				outputlog_string = outputlog_string.Substring(start, end - start);
				outputlog_string = outputlog_string.Replace("\r\n", "\n");
			}
			else
			{
				outputlog_string = "";
			}

			return outputlog_string;
		}

		private string GetCriErrorLog()
		{
			// When the encoder output contains "Error" after its first character, everything
			// before the first "|||||" marker is returned with LF line breaks. Otherwise the
			// result is empty, and callers treat an empty result as a successful conversion.
			string outputlog_string = enclog.ToString();
			if (outputlog_string.IndexOf("Error") > 0)
			{
				outputlog_string = outputlog_string.Substring(0, outputlog_string.IndexOf("|||||"));
				outputlog_string = outputlog_string.Replace("\r\n", "\n");
			}
			else
			{
				outputlog_string = "";
			}

			return outputlog_string;
		}
		#endregion

		#region DLLインポート
		/// <summary>
		/// QRコードの画像を作成します。
		/// </summary>
		/// <param name="path">作成するファイルまでのパス</param>
		/// <param name="str">QRに変換する文字列</param>
		/// <param name="nVersion">バージョン１～４０</param>
		/// <returns>成功したらtrue</returns>
		[DllImport("QR_Image_Lib.dll", EntryPoint = "CreateEncodeData", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
		static extern bool CreateEncodeData(string path, string str, int nVersion);
		#endregion

		#region 初期化、実行関数



		/// <summary>
		/// The dialog is shown as soon as the instance is created. With bProgress false it appears
		/// already finished and shows the closing message, for runs that have no per-shape progress
		/// to report.
		/// </summary>
		public Export(bool bProgress)
		{
			Progress = new ProgressDialog();
			Progress.Show();
			if (bProgress)
			{
				Progress.SetMessage("処理中...");
			}
			else
			{
				Progress.FinishBar();
				Progress.SetMessage("終了準備中");
			}
			Progress.Refresh();
		}

		/// <summary>
		/// プログラムで使用しているリソースを解放します。
		/// </summary>
		/// <param name="disposing">マネージ コードのオブジェクトとアンマネージ コードのオブジェクトの両方を解放する場合は true
		/// -アンマネージ コードのオブジェクトのみを解放する場合は false。</param>
		protected virtual void Dispose(bool disposing)
		{
			// The disposed flag turns any later call into a no-op. The explicit Dispose and the
			// finalizer take the same branch, so the dialog and the list are released whatever
			// value disposing has.
			if (disposed == false)
			{
				Progress.Dispose();
				TextList.Clear();
				TextList = null;
			}
			disposed = true;
		}

		
		public void Dispose()
		{
			Dispose(true);

			// The finalizer is skipped once Dispose has already released everything.
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// デストラクタです。
		/// </summary>
		~Export()
		{
            // Finalizer path, used only when Dispose was never called.
            Dispose(false);
        }

		/// <summary>
		/// Exportを実行します。
		/// </summary>
		/// <param name="width">解像度(width)</param>
		/// <param name="height">解像度(height)</param>
		/// <returns>終了コード（成功：true。失敗：false。）</returns> 
		public bool ExecExport(string apefile, int width, int height, OptionParam opt, string title)
		{

			// res becomes true only when the sequence reaches the closing root tag without leaving
			// through the outer catch.
			bool res = false;
			StreamWriter file = null;
			string category = "";

			try
			{
				// Dispose nulls TextList, so an instance used again after Dispose gets a fresh
				// list here.
				if (TextList == null)
				{
					TextList = new List<TextParam>();
				}

				// リソースの作成
				string apefilename =  apefile.Substring(0, apefile.LastIndexOf("."));

				// apefilename is the export path without its extension and names the resource
				// folder; res_path is the folder that holds the export file and is the base of
				// every relative path written into the XML. For C:\out\demo.xml these are
				// C:\out\demo and C:\out.
				string res_path = "";
				string resdir = "";
				try
				{
					// A forward slash is checked before a backslash. If the last separator is at
					// position 0, or there is none, res_path stays empty.
					if (apefilename.LastIndexOf('/') > 0)
					{
						res_path = apefilename.Substring(0, apefilename.LastIndexOf('/'));
					}
					else if (apefilename.LastIndexOf('\\') > 0)
					{
						res_path = apefilename.Substring(0, apefilename.LastIndexOf('\\'));
					}
					
					//リソースフォルダの初期化
					if (Directory.Exists(apefilename))
						Directory.Delete(apefilename, true);
					//フォルダの生成。
					Directory.CreateDirectory(apefilename);


					// The resource folder is deleted and recreated first, so no file from an
					// earlier export survives into this one. The Slides subfolder for snapshots
					// exists only when OutputSlide parses as true; bool.Parse fails on any text
					// other than true or false.
					resdir = apefilename + "\\" + "Slides";
					if (bool.Parse(opt.OutputSlide)) // スライドを写真で出力するかどうか
						Directory.CreateDirectory(resdir);
				}
				catch (Exception e)
				{
					Utility.ThrowError("リソースフォルダ作成時にエラーが発生しました。", e);
				}

				#region 前半
				try
				{
					// Opened for overwrite in shift_jis to match the encoding named in the XML
					// declaration; it is closed both in the outer catch and after the outer try.
					file = new StreamWriter(apefile, false, System.Text.Encoding.GetEncoding("shift_jis"));

					// step counts the shapes on visible slides and becomes the progress bar
					// length. The second pass calls StepBar once for every shape it visits on a
					// visible slide, so the bar advances by one per counted shape.
					int step = 0;
					foreach (Microsoft.Office.Interop.PowerPoint.Slide slide in Globals.Main.Application.ActivePresentation.Slides)
					{
						Microsoft.Office.Interop.PowerPoint.Slide sld = slide;

						// SlideIndex is 1-based and gSlideInfo is 0-based. The array grows to
						// sldindex + 1 for each slide, so after slide n it holds exactly n
						// entries, with a slot even for hidden slides.
						int sldindex = sld.SlideIndex - 1;
						SlideInfo sldinfo = new SlideInfo(sld.SlideID, sld.Name);

						// サイズ変更してスライドの設定をしていく
						Array.Resize(ref gSlideInfo, sldindex + 1);


						// After the loop, gSlideNum is the 0-based index of the last slide, the
						// upper bound used by the forward transition searches.
						gSlideNum = sldindex;
						// A visible slide starts as a standard page with the default theme, a next
						// transition and the camera off. Its page id is its 1-based slide index,
						// which is why later code can look up a page id p as gSlideInfo[p - 1].
						if (sld.SlideShowTransition.Hidden == MsoTriState.msoFalse)
						{
							sldinfo.mPageId = sld.SlideIndex;
							sldinfo.mPageType = "standard";
							sldinfo.mTheme = "default";
							
							sldinfo.mTransition = "next";
							sldinfo.mCamera = "off";

							// 当該スライド内のシェイプをすべて調べる
							foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in sld.Shapes)
							{
								Microsoft.Office.Interop.PowerPoint.Shape shp = shape;

								// Only a shape with this exact name carries slide-level
								// attributes; each attribute that is present and non-empty
								// replaces the matching default set above.
								if (shp.Name == "SellazaSlideSetting")
								{
									string attrib;

									attrib = SellazaShape.GetAttributeParam("SLIDE", "page", ref shp);
									if (!string.IsNullOrEmpty(attrib))
										sldinfo.mPageType = attrib;

									attrib =  SellazaShape.GetAttributeParam("SLIDE", "theme", ref shp);
									if (!string.IsNullOrEmpty(attrib))
										sldinfo.mTheme = attrib;

									attrib = SellazaShape.GetAttributeParam("SLIDE", "transition", ref shp);
									if (!string.IsNullOrEmpty(attrib))
										sldinfo.mTransition = attrib;

									attrib = SellazaShape.GetAttributeParam("SLIDE", "camera", ref shp);
									if (!string.IsNullOrEmpty(attrib))
										sldinfo.mCamera = attrib;

									attrib = SellazaShape.GetAttributeParam("SLIDE", "bgm", ref shp);
									if (!string.IsNullOrEmpty(attrib))
									{
										sldinfo.mBgm = attrib;
										// The value stop passes through unchanged; any other BGM
										// value is treated as a file path and resolved below.
										if (sldinfo.mBgm != "stop")
										{
											string basepath = apefilename;
											// When the file is embedded in the presentation's
											// custom XML, it is first extracted into a folder
											// named after the tag inside the resource folder, and
											// only the file name part of the attribute is kept:
											// music\a.wav with tag t becomes <resource
											// folder>\t\a.wav. Otherwise the attribute is made
											// absolute against the presentation's folder.
											if (SellazaShape.HasAttributeData("IMPORT_XML", shp) == true)
											{
												string tagname = SellazaShape.GetAttributeParam("IMPORT_XML", "tag", ref shp);
												Utility.ExportFromCustomXML(Globals.Main.Application.ActivePresentation, tagname, basepath);
												basepath = basepath + "\\" + tagname;
												
												string[] name = sldinfo.mBgm.Split('\\');
												sldinfo.mBgm = basepath + "\\" + name[name.Length - 1];
											}
											else
											{
												sldinfo.mBgm = Utility.GetAbsolutePath(Globals.Main.Application.ActivePresentation.Path, sldinfo.mBgm);
											}

											// ACB以外のファイルだった場合は、.awbをバンドルした.acbに変換してアエロポイントに渡す
											if (sldinfo.mBgm.EndsWith(".acb") == false && File.Exists(Sellaza.SellazaPath + "CRI\\tools\\criatomex\\criatomencd.exe"))
											{
												// Conversion runs only for paths that do not end in
												// .acb and only when the encoder executable exists
												// under the install path; in every other case the
												// resolved path is used as it is.
												bool convert = true;
												// 重複している場合には、すでにあるデータを使う
												if (gSoundIndex > 0)
												{
													// gSoundInfo stays null until the first conversion,
													// so the lookup runs only once gSoundIndex is
													// positive. A match on the absolute source path
													// reuses the earlier .acb and skips the encoder.
													foreach (SoundInfo sd in gSoundInfo)
													{
														if (sd.mOriginalFileName == sldinfo.mBgm)
														{
															sldinfo.mBgm = sd.mConvertFileName;
															convert = false;
															break;
														}
													}
												}

												// ACBに変換して、.awbをバンドルした.acbにしてアエロポイントに渡す
												if (convert)
												{
													// Names are numbered by gSoundIndex. The first
													// conversion copies the source into the resource
													// folder as se0 with the source's extension, writes
													// the list se0.csv, and produces se0.awb and
													// se0.acb. File.Copy fails if a file of that name
													// already exists.
													string _fname = "se" + gSoundIndex.ToString();
													string _dname = apefilename + @"\" + _fname + sldinfo.mBgm.Substring(sldinfo.mBgm.LastIndexOf('.'), sldinfo.mBgm.Length - sldinfo.mBgm.LastIndexOf('.'));
													string _iname = apefilename + @"\" + _fname + @".csv";
													string _oname = apefilename + @"\" + _fname + @".awb";
													string _aname = apefilename + @"\" + _fname + @".acb";

													// 暗号化する前に複製をする
													File.Copy(sldinfo.mBgm, _dname);

													// csvの作成
													StreamWriter csv_ef = new StreamWriter(_iname, false, System.Text.Encoding.GetEncoding("shift_jis"));
													// The one-line list names the copied file; the other
													// columns are written as fixed text.
													csv_ef.WriteLine(_dname + @", , , , , HIGHEST, 1.0");
													csv_ef.Close();

													System.Diagnostics.Process proc = new System.Diagnostics.Process();
													string exepath = Sellaza.SellazaPath + "CRI\\tools\\criatomex\\criatomencd.exe";
													proc.StartInfo.FileName = exepath;
													// Both the list path and the output path are quoted,
													// so folders with spaces reach the encoder as single
													// arguments.
													proc.StartInfo.Arguments = "\"" + _iname + "\" \"" + _oname + "\"  -acb -memory -keycode=YOUR_KEYCODE";
													proc.StartInfo.CreateNoWindow = true;
													proc.StartInfo.UseShellExecute = false;
													proc.StartInfo.RedirectStandardOutput = true;
													// Output is redirected and read asynchronously into
													// a fresh enclog. WaitForExit has no timeout, so the
													// export waits until the encoder ends; the collected
													// text is then checked by GetCriErrorLog.
													enclog = new StringBuilder();
													proc.OutputDataReceived += new DataReceivedEventHandler(delegate(object obj, DataReceivedEventArgs args)
													{
														enclog.AppendLine(args.Data);
													});
													proc.Start();
													proc.BeginOutputReadLine();
													proc.WaitForExit();
													string str = GetCriErrorLog();
													if (str.Length > 0)
													{
														Utility.ThrowError("音楽ファイルのコンバートに失敗しました。", str);
													}
													proc.Dispose();

													// The cache grows by one entry per conversion, keyed
													// by the absolute source path, and the slide's BGM
													// now refers to the new .acb.
													Array.Resize(ref gSoundInfo, gSoundIndex + 1);
													SoundInfo info = new SoundInfo(sldinfo.mBgm, _aname);
													gSoundInfo[gSoundIndex] = info;
													gSoundIndex++;

													// Whichever path results, whether converted, reused
													// or left as it was, is made relative to res_path on
													// the next step before it is stored.
													sldinfo.mBgm = _aname;
												}
											}

											// ファイルの相対パス解析と表記変換 
											sldinfo.mBgm = Utility.GetRelativePath(res_path, sldinfo.mBgm);
										}
									}
								}
								// Counts every shape on a visible slide, the setting shape
								// included, to size the progress bar.
								step++;
							}
						}
						else
						{
							// Hidden slides get page id -1 and type none, but they keep their
							// array slot, so indexes stay aligned with SlideIndex.
							sldinfo.mPageId = -1;
							sldinfo.mPageType = "none";
							sldinfo.mTransition = "none";
						}

						// Any page type other than standard, whether it comes from an attribute or
						// from hiding, forces the transition to none.
						if (sldinfo.mPageType != "standard")
							sldinfo.mTransition = "none";

						// スライドの出力用
						if (sldinfo.mPageType == "standard")
						{
							// Slides are visited in order, so gFirstPage is set once and gLastPage
							// ends at the last standard slide. With five slides where slide 1 is
							// hidden and slide 4 is a background page, the first page is 2 and the
							// last page is 5.
							gLastPage = sld.SlideIndex;
							if (gFirstPage == -1)
								gFirstPage = sld.SlideIndex;
						}



						gSlideInfo[sldindex] = sldinfo;
					}

					// The bar length is the shape count gathered above.
					Progress.InitBar(step, 1, title);
                }
                catch (Exception e)
                {
                    Utility.ThrowError("プレゼンテーションの検査中にエラーが発生しました。", e);
                }

                // The declared encoding matches the StreamWriter's shift_jis encoding.
                file.WriteLine("<?xml version=\"1.0\" encoding=\"shift_jis\" ?>\r\n");
                file.WriteLine("<EXPORTED_SELLAZA version=\"0.50a\" auther=\"Microsoft PowerPoint\">");
                
                #region 保存解像度の書き込み
                file.WriteLine("\t<RESOLUTION width=\"" + width + "\" height=\"" + height + "\" />");
                #endregion

                #region サウンドリストの作成
                // These three values are filled by reference for each sound slot in turn.
                string _csv = "";
				string _ad = "";
				string _ex = "";
				file.WriteLine("\t<SOUND_LIST>");
				// Exactly 16 SOUND_DATA entries are written, with ids 0 to 15, whether or not a
				// slot has a file.
				for (int cnt = 0; cnt < 16; cnt++)
				{
					// Each slot gives a comment text, an audio path and an optional custom XML
					// tag. With a tag, the files are extracted to <resource folder>\<tag> and the
					// path is joined under it; without one, a non-empty path is made absolute
					// against the presentation's folder.
					SoundListDialog.GetSoundListData(cnt.ToString(), ref _csv, ref _ad, ref _ex);
					if (!string.IsNullOrEmpty(_ex))
					{
						Utility.ExportFromCustomXML(Globals.Main.Application.ActivePresentation, _ex, apefilename);
						_ad = apefilename + "\\" + _ex + "\\" + _ad;
					}
					else if(!string.IsNullOrEmpty(_ad))
					{
						_ad = Utility.GetAbsolutePath(Globals.Main.Application.ActivePresentation.Path, _ad);
					}

					// もし、wavだったら hca に変換
					if (_ad.EndsWith(".wav"))
                    {
						// ファイルのコンバート
						string dhca = _ad.Substring(0, _ad.LastIndexOf('.')) + ".hca";
						// A .wav entry is encoded next to its source as an .hca file with the same
						// base name, so C:\snd\jump.wav becomes C:\snd\jump.hca, and the entry
						// then refers to the .hca. The encoder output is checked through enclog in
						// the same way as the BGM conversion.
						string exepath = Sellaza.SellazaPath + "hcaencoder.exe";
						System.Diagnostics.Process proc = new System.Diagnostics.Process();
						proc.StartInfo.FileName = exepath;
						proc.StartInfo.Arguments = "--quality=4 --no-limit \"" + _ad + "\" \"" + dhca + "\"";
						proc.StartInfo.CreateNoWindow = true;
						proc.StartInfo.UseShellExecute = false;
						proc.StartInfo.RedirectStandardOutput = true;
						enclog = new StringBuilder();
						proc.OutputDataReceived += new DataReceivedEventHandler(delegate(object obj, DataReceivedEventArgs args)
						{
						    enclog.AppendLine(args.Data);
						});
						proc.Start();
						proc.BeginOutputReadLine();
						proc.WaitForExit();
						string str = GetCriErrorLog();
						if (str.Length > 0)
						{
							Utility.ThrowError("音楽ファイルのコンバートに失敗しました。", str);
						}
						proc.Dispose();

						// コンバートしたファイルを割り当てる
						_ad = dhca;
					}

					// The comment is escaped for XML; the file path is written relative to
					// res_path.
					file.WriteLine("\t\t<SOUND_DATA id=\"" + cnt + "\" comment=\"" + System.Security.SecurityElement.Escape(_csv) + "\" file=\"" + Utility.GetRelativePath(res_path, _ad) + "\" />");
				}
				file.WriteLine("\t</SOUND_LIST>");
				#endregion

				#region SlideSetting
				// The loop flag is 1 only when the slide show is set to loop until stopped.
				int loop = 0;
				// ループのオンオフ
				if (Globals.Main.Application.ActivePresentation.SlideShowSettings.LoopUntilStopped == MsoTriState.msoTrue)
					loop = 1;

				file.WriteLine("\t<SLIDE_SETTING loop=\"" + loop + "\"/>");
				#endregion
				#endregion


				#region メインスライドの解析
				// The most recent background, foreground and static page indexes seen so far, in
				// slide order. Each SLIDE element reports the values found up to and including
				// itself, or 0 if none has appeared yet: with a background page at slide 1, slide
				// 3 reports bgpage 1.
				int _bgpg = 0;
				int _fgpg = 0;
				int _stpg = 0;
				foreach (Microsoft.Office.Interop.PowerPoint.Slide slide in Globals.Main.Application.ActivePresentation.Slides)
				{
					Microsoft.Office.Interop.PowerPoint.Slide sld = slide;
					gLastSlideName = sld.Name;

					// Hidden slides write nothing, not even a snapshot.
					if (sld.SlideShowTransition.Hidden != MsoTriState.msoTrue)
					{
						// 遷移先スライドの個別対応
						int dstId = -1;
						string dstName = "";
						// Records this slide as the current background, foreground or static page
						// before its own SLIDE tag is written.
						switch (gSlideInfo[sld.SlideIndex - 1].mPageType)
						{
							case "static":
								_stpg = sld.SlideIndex;
								break;
							case "background":
								_bgpg = sld.SlideIndex;
								break;
							case "foreground":
								_fgpg = sld.SlideIndex;
								break;
						}
						// Resolves dstId, the 1-based index of the destination slide, where 0
						// means no destination.
						switch (gSlideInfo[sld.SlideIndex - 1].mTransition)
						{
							case "next":
								// From the last standard slide, next wraps around to gFirstPage,
								// or to 0 for the ribbon name checked here.
								if (sld.SlideIndex == gLastPage)
								{
									if (opt.RibbonName == "NPoint")
									{
										dstId = 0;
									}
									else
										dstId = gFirstPage;
								}
								else
								{
									// Array index SlideIndex is the following slide. The scan
									// takes the first standard page from there: from slide 2, with
									// slide 3 hidden, it tests index 2 (slide 3), then index 3,
									// and gives 4.
									for (int i = sld.SlideIndex; i <= gSlideNum; i++)
									{
										if (gSlideInfo[i].mPageType == "standard")
										{
											dstId = gSlideInfo[i].mPageId;
											break;
										}
									}
								}
								break;
							// Mirror image of next: from the first standard slide it wraps to
							// gLastPage, or to 0 for the same ribbon name.
							case "prev":
								if (sld.SlideIndex == gFirstPage)
								{
									if (opt.RibbonName == "NPoint")
									{
										dstId = 0;
									}
									else
										dstId = gLastPage;
								}
								else
								{
									// Index SlideIndex - 2 is the preceding slide, and the scan
									// walks backwards to the nearest standard page.
									for (int i = sld.SlideIndex - 2; i >= 0; i--)
									{
										if (gSlideInfo[i].mPageType == "standard")
										{
											dstId = gSlideInfo[i].mPageId;
											break;
										}
									}
								}
								break;
							case "none":
								dstId = 0;
								break;
							// Any other transition value is a slide id, not an index, and the
							// matching slide's page id becomes the destination. A hidden match
							// gives -1.
							default:
								// ページを検索する
								bool srcFound = false;
								// A value that is not a number makes Convert.ToInt32 throw, which
								// ends in the outer catch of ExecExport.
								int srcId = Convert.ToInt32(gSlideInfo[sld.SlideIndex - 1].mTransition);
								for (int i = 0; i <= gSlideNum; i++)
								{
									if (gSlideInfo[i].mSlideId == srcId)
									{
										dstId = gSlideInfo[i].mPageId;
										srcFound = true;
										break;
									}
								}
								if (srcFound == false)
								{
									if (sld.SlideIndex == gLastPage)
									{
										dstId = gFirstPage;
									}
									else
									{
										for (int i = sld.SlideIndex; i <= gSlideNum; i++)
										{
											if (gSlideInfo[i].mPageType == "standard")
											{
												dstId = gSlideInfo[i].mPageId;
												break;
											}
										}
									}
								}
								break;
						}

						// Only a positive dstId has a name; 0 and -1 leave transition_name empty.
						if (dstId > 0)
							dstName = gSlideInfo[dstId - 1].mSlideName;

						// -1 means the slide has no timed advance; advanceonclick is written as 1
						// or 0.
						float slideTimeLimit = -1;
						string slideAdvaceOnClick = "";
						try
						{
							if (sld.SlideShowTransition.AdvanceOnTime == MsoTriState.msoTrue)
							{
								slideTimeLimit = sld.SlideShowTransition.AdvanceTime;
							}

							if (sld.SlideShowTransition.AdvanceOnClick == MsoTriState.msoTrue)
							{
								slideAdvaceOnClick = "1";
							}
							else
							{
								slideAdvaceOnClick = "0";
							}
						}
						catch (Exception e)
						{
							Utility.ThrowError("スライド設定取得時にエラーが発生しました。", e);
						}


						string colmapfile = "";
						string meshsize = "0";
						// 衝突判定マップの作成
						try
						{
							// Collision maps are built only when CollisionLevel is above 0. The
							// mesh size is taken from the option file read by
							// GetCollisionMeshSize, not from opt.
							if (int.Parse(opt.CollisionLevel) > 0)
							{
								colmapfile = CreateCollisionMap(sld, apefile);
								meshsize = Convert.ToString(GetCollisionMeshSize());
							}
						}
						catch (Exception e)
						{
							Utility.ThrowError("コリジョンマップ作成中にエラーが発生しました。", e);
						}

						// Interop RGB keeps red in the low byte. Adding 0xFF000000 sets a full
						// alpha byte, so a pure red background (0x0000FF) is written as 0xff0000ff
						// in lowercase hexadecimal.
						long bgr = 0xFF000000 + sld.Background.Fill.ForeColor.RGB;
						// The opening tag is left without its closing quote so the optional bgm
						// attribute can follow; the closing quote and bracket are added when the
						// line is written.
						string slide_str = "\t<SLIDE " +
							"page=\"" + sld.SlideIndex + "\" " +
							"type=\"" + gSlideInfo[sld.SlideIndex - 1].mPageType + "\" " +
							"name=\"" + gSlideInfo[sld.SlideIndex - 1].mSlideName + "\" " +
							"bgpage=\"" + _bgpg + "\" " +
							"fgpage=\"" + _fgpg + "\" " +
							"stpage=\"" + _stpg + "\" " +
							"theme=\"" + gSlideInfo[sld.SlideIndex - 1].mTheme + "\" " +
							"bgcolorbgr=\"0x" + Convert.ToString(bgr, 16) + "\" " +
							"advancetime=\"" + slideTimeLimit + "\" " +
							"advanceonclick=\"" + slideAdvaceOnClick + "\" " +
							"transition=\"" + dstId + "\" " +
							"transition_name=\"" + dstName + "\" " +
							"collisionmap=\"" + colmapfile + "\" " +
							"collisionmesh=\"" + meshsize + "\" " +
							"camera=\"" + gSlideInfo[sld.SlideIndex - 1].mCamera;
						
						// BGM情報があれば追加
						if (string.IsNullOrEmpty(gSlideInfo[sld.SlideIndex - 1].mBgm) == false)
						{
							slide_str += "\" bgm=\"" + gSlideInfo[sld.SlideIndex - 1].mBgm;
						}

						file.WriteLine(slide_str + "\">");

                        try
                        {
                            // Only the main sequence is written. Each effect gives its shape id,
                            // its trigger mapped to Click, WithPrev, AfterPrev or unknown, and its
                            // trigger delay.
                            if (sld.TimeLine.MainSequence.Count > 0)
                            {
                                file.WriteLine("\t\t<ANIMATION count=\"" + sld.TimeLine.MainSequence.Count + "\">");
                                string timing = "unknown";
                                foreach (Effect effect in sld.TimeLine.MainSequence)
                                {
                                    Effect efct = effect;

                                    if (efct.Timing.TriggerType == MsoAnimTriggerType.msoAnimTriggerOnPageClick)
                                        timing = "Click";
                                    else if (efct.Timing.TriggerType == MsoAnimTriggerType.msoAnimTriggerWithPrevious)
                                        timing = "WithPrev";
                                    else if (efct.Timing.TriggerType == MsoAnimTriggerType.msoAnimTriggerAfterPrevious)
                                        timing = "AfterPrev";
                                    else
                                        timing = "unknown";

                                    file.WriteLine("\t\t\t<SEQUENCE id=\"" + efct.Shape.Id + "\" timing=\"" + timing + "\" delay=\"" + efct.Timing.TriggerDelayTime + "\" />");
                                }
                                file.WriteLine("\t\t</ANIMATION>");
                            }
                        }
                        catch (Exception e)
                        {
                            Utility.ThrowError("アニメーション解析中にエラーが発生しました。", e);
                        }

                        try
						{
							foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in sld.Shapes)
							{
								Microsoft.Office.Interop.PowerPoint.Shape shp = shape;
								// Set before any work on the shape, so an error raised inside
								// ExportShape is reported with the name of this shape.
								gLastShapeName = shp.Name;

								//プログレスバーを使った進捗ステータスの更新
								Progress.StepBar();
								

								// 除外シェイプは、スルーする
								if (shp.Name != "exclude")
								{
									// メディアは出力しない
									if (shp.Type == MsoShapeType.msoMedia)
									{
										// Media shapes, and shapes named exclude, write nothing;
										// the progress step has already been taken for them.
										continue;
									}
									else if (shp.Type == MsoShapeType.msoLinkedPicture) // リンク型画像
									{
										// The category chosen here is only a default: ExportShape
										// replaces it with the shape's SHAPE type attribute
										// whenever that attribute is set.
										category = "linked_picture";
										ExportShape(sld, shp, width, height, res_path, apefilename, category, file, opt);
									}
									else if (shp.Type == MsoShapeType.msoPicture) // アタッチ型画像
									{
										category = "picture";
										ExportShape(sld, shp, width, height, res_path, apefilename, category, file, opt);
									}
									else if (shp.Type == MsoShapeType.msoAutoShape ||
										shp.Type == MsoShapeType.msoChart ||
										shp.Type == MsoShapeType.msoFreeform ||
										shp.Type == MsoShapeType.msoEmbeddedOLEObject ||
										shp.Type == MsoShapeType.msoLinkedOLEObject ||
										shp.Type == MsoShapeType.msoTable ||
										shp.Type == MsoShapeType.msoSmartArt)
									{
										category = "shape";
										ExportShape(sld, shp, width, height, res_path, apefilename, category, file, opt);
									}
									else if (shp.Type == MsoShapeType.msoGroup)
									{
										category = "shape";
										ExportShape(sld, shp, width, height, res_path, apefilename, category, file, opt);
									}
									else if (shp.Type == MsoShapeType.msoPlaceholder ||
										shp.Type == MsoShapeType.msoTextBox)
									{
										// Placeholders and text boxes with empty text are skipped
										// and get no SHAPE element.
										string txt = shp.TextFrame.TextRange.Text;
										if (string.IsNullOrEmpty(txt))
											continue;

										category = "text";
										ExportShape(sld, shp, width, height, res_path, apefilename, category, file, opt);
									}
									else
									{
										
										// 対応するシェイプ以外は、このタグを出力しない
										if(bool.Parse(opt.ShapeCaution))
										{
											// Unsupported shape types are reported only when
											// ShapeCaution is on; otherwise they are passed over
											// silently.
											Utility.ThrowError("処理できないシェイプです。", "対応しているシェイプをご確認ください。\r\n\r\n[場所]\r\nスライド : " + sld.SlideIndex + "\r\nシェイプ : " + shp.Name);
										}
									}
								}
							}
						}
						catch (Exception e)
						{
							Utility.ThrowError("シェイプ解析中にエラーが発生しました。", e);
						}

						// Closes the SLIDE element opened above, after every child it contains.
						file.WriteLine("\t</SLIDE>");

						// スライドを画像にして保存
						if (bool.Parse(opt.OutputSlide))
						{
							// The snapshot name is <presentation name>_S<slide index>_SLIDE.png;
							// here the presentation name keeps its extension.
							string filename = resdir + "\\" + Globals.Main.Application.ActivePresentation.Name + "_S" + sld.SlideIndex + "_SLIDE.png";
							sld.Export(filename, "png", 0, 0);
						}
					}
				}
				// Back to the placeholder once every slide is written, so a later error is not
				// tied to the last shape.
				gLastSlideName = "不明";
				gLastShapeName = "不明";
				#endregion

				// Switches the dialog to its closing state before the root tag is closed.
				Progress.FinishBar();
				Progress.SetMessage("終了準備中");
				Progress.Refresh();

				file.WriteLine("</EXPORTED_SELLAZA>");

				res = true;
			}
			catch (Exception e)
			{
				// The file is closed before the error is reported, so the partial XML is flushed
				// to disk; if reporting returns, the Close below runs again, which a StreamWriter
				// accepts.
				if (file != null)
					file.Close();
				Utility.ThrowError("エクスポート実行中にエラーが発生しました。" + "\r\n" + "　スライド：" + gLastSlideName + "\r\n" + "　シェイプ：" + gLastShapeName, e);
			}
			if (file != null)
				file.Close();
			// true only after the closing root tag has been written.
			return res;
		}
		#endregion


		/// <summary>
		/// Writes one complete SHAPE element: the opening tag from GetBaseInfo, the category's
		/// child element, then the shared children (colour set, message, page control, sound,
		/// signal, parameter control) and the closing tag. basepath receives the export file's
		/// folder, the base for relative paths, and respath receives the resource folder where
		/// images are created.
		/// </summary>
		public void ExportShape(
			Slide sld, 
			Microsoft.Office.Interop.PowerPoint.Shape shp, 
			int width, int height,
			string basepath, string respath,
			string category,
            StreamWriter file, OptionParam opt)
		{
			string png_str = "";
			// The shape's own type attribute overrides the category the caller chose.
			string at_cat = SellazaShape.GetAttributeParam("SHAPE", "type", ref shp);
			try
			{
				// シェイプを画像として出力したときの大きさ
				int width2 = 0,	height2 = 0;


				// Shapes marked HIDE_SHAPE write nothing at all, not even an opening tag.
				if (SellazaShape.HasAttributeData("HIDE_SHAPE", shp) == true)
				{
					return;
				}

				// カテゴリがある場合は、取得したものを使う
				if (!string.IsNullOrEmpty(at_cat))
				{
					category = at_cat;
				}

				// Each case writes the opening tag and its own child; the shared children after
				// the switch follow every case except the early returns.
				switch (category)
				{
					#region if category == "Area" (エリアのとき)
					// An area renders no image, so its position and size come from the shape's box
					// scaled to the output resolution.
					case "area":
						//エリアの名前を出力
						file.WriteLine("\t\t" + GetBaseInfo(category, sld, shp, width, height, opt, 0, 0, ""));
						file.WriteLine("\t\t\t<AREA name=" + '"' + SellazaShape.GetAttributeParam("AREA", "name", ref shp) + '"' + " />");
						break;
					#endregion
					#region else if category == "Background" (背景シェイプのとき)
					// A background shape is dropped entirely when backgrounds are linked;
					// otherwise it is rendered like an unknown shape.
					case "background":
						// 背景画像をリンクする場合は出力しない
						if (bool.Parse(opt.LinkBackground))
							return;

						goto default;
						
					#endregion
					#region else if category == "ExternalData" (外部データのとき)
					// GetExternalData can render a replacement image and report its pixel size,
					// which then sizes the SHAPE tag. The child element is written only when a
					// file attribute exists.
					case "external_data":
						{
							//外部データシェイプを出力する。
							
							// 画像のサイズを変更して書き出した場合に取得する
							int external_width = 0;
							int external_height = 0;


							// external_width and external_height stay 0 unless a replacement image
							// was rendered.
							string _ed = GetExternalData(shp, basepath, respath, ref external_width, ref external_height);

							file.WriteLine("\t\t" + GetBaseInfo(category, sld, shp, width, height, opt, external_width, external_height, ""));

							if (string.IsNullOrEmpty(_ed))
								break;


							
							file.WriteLine("\t\t\t" + _ed);

						}
						break;
						#endregion
					#region else if category == "Graph" (グラフのとき)
					case "graph":
						{
							file.WriteLine("\t\t" + GetBaseInfo(category, sld, shp, width, height, opt));
							string _gd = GetGraph(shp);
							if (string.IsNullOrEmpty(_gd))
								break;

							file.WriteLine("\t\t\t" + _gd);

						}
						break;
						#endregion
					#region else if category == "Linked_picture" (リンク型の画像のとき)
					case "linked_picture":
						{
							// リンク型の画像として出力する
						
							file.WriteLine("\t\t" + GetBaseInfo(category, sld, shp, width, height, opt));

							// The picture file is not copied; its source path is written relative
							// to the export file's folder.
							string full_path = shp.LinkFormat.SourceFullName;
							// ファイルの相対パスを取得
							full_path = Utility.GetRelativePath(basepath, full_path);
							file.WriteLine("\t\t\t<LINKED_PICTURE file=\"" + full_path + "\" />");

						}
						break;
						#endregion
					#region else if category == "Movie" (動画のとき)
					case "movie":
						{
							file.WriteLine("\t\t" + GetBaseInfo(category, sld, shp, width, height, opt));
							string _ed = GetMovie(shp);
							if (string.IsNullOrEmpty(_ed))
								break;

							file.WriteLine("\t\t\t" + _ed);

						}
						break;
						#endregion
					#region else if category == "Number" (数字のとき)
					case "number":
						{
							file.WriteLine("\t\t" + GetBaseInfo(category, sld, shp, width, height, opt));
							string _ed = GetNumber(shp, basepath);
							if (string.IsNullOrEmpty(_ed))
								break;

							file.WriteLine("\t\t\t" + _ed);

						}
						break;
						#endregion
					#region else if category == "Parts" (現時点で、部品コマンドのシェイプを対応）
					case "parts":
						{
							{
								file.WriteLine("\t\t" + GetBaseInfo(category, sld, shp, width, height, opt));
								// The PARTS element is written straight into the file by
								// ExportParts rather than returned.
								ExportParts(sld, shp, width, height, basepath, respath, category, file, opt);
							}
							break;
						}
						#endregion
					#region else if category == PatternAnimation(パターンアニメーションのとき)
					case "pattern_animation":
						{
							file.WriteLine("\t\t" + GetBaseInfo(category, sld, shp, width, height, opt));

							// GetPatternAnimation writes its PICTURE lines directly into the file
							// before it returns, so the pictures come before the PATTERN_ANIMATION
							// line.
							string _ed = GetPatternAnimation(shp, basepath, file);

							if (string.IsNullOrEmpty(_ed))
								break;

							file.WriteLine("\t\t\t" + _ed);
						}
						break;
						#endregion
					#region else if category == "Pen" (現時点で、ペンコマンドのシェイプを対応）
					case "pen":
						{
							{
								file.WriteLine("\t\t" + GetBaseInfo(category, sld, shp, width, height, opt));

								string _pn = GetPen(shp);
								if (string.IsNullOrEmpty(_pn))
									break;

								file.WriteLine("\t\t\t" + _pn);
							}
							break;
						}
						#endregion
					#region else if category == "Text" (テキストのとき)
					case "text":
						{
							// Text shapes get both a TEXT description and a rendered image, so the
							// viewer can use either one.
							string _tx = GetText(shp.TextFrame);
							bool tex_group = false;

							int _tex_width = 0;
							int _tex_height = 0;
							// The measured image size and path are passed to GetBaseInfo, which
							// makes estimated text margins and strict placement possible for this
							// shape.
							png_str = ExportShapePNG(respath, sld.SlideIndex, shp, width, height, opt, tex_group, ref _tex_width, ref _tex_height);

							if (tex_group)
							{
								file.WriteLine("\t\t" + GetBaseInfo(category, sld, shp, width, height, opt, 0, 0, png_str));
							}
							else
							{
								
								file.WriteLine("\t\t" + GetBaseInfo(category, sld, shp, width, height, opt, _tex_width, _tex_height, png_str));
							}
							file.WriteLine("\t\t\t" + _tx);

							string pic_path = Utility.GetRelativePath(basepath, png_str);
							file.WriteLine("\t\t\t<PICTURE file=\"" + pic_path + "\" />");

						}
						break;
						#endregion
					#region else if category == "TEX_GROUP" (テキスト画像のグループ化）
					case "tex_group":
						// No handling of its own: exported as a picture, like an unknown shape.
						goto default;
						#endregion
					#region else --> 未知のシェイプは無条件で全部画像化して出力という汎用処理になっています。余計な画像を作っている可能性がある。
					default:
						// Unknown categories, groups, auto shapes and pictures all end here:
						// render to PNG, place by the rendered size, and reference the image
						// relative to the export file's folder. If rendering is skipped, the path
						// is empty and the size is 0.
						png_str = ExportShapePNG(respath, sld.SlideIndex, shp, width, height, opt, false, ref width2, ref height2);
						file.WriteLine("\t\t" + GetBaseInfo(category, sld, shp, width, height, opt, width2, height2, png_str));

						string sha_path = Utility.GetRelativePath(basepath, png_str);
						file.WriteLine("\t\t\t<PICTURE file=\"" + sha_path + "\" />");
						break;
						#endregion
				}




				#region  シェイプでもまとめられる共通の処理を記述する（外部、色など）

				//色のセットをやる場合は設定
				GetColorSet(shp, file);

				
				// メッセージコマンド
				string _msg = GetMessage(shp);
				// Each helper returns an empty string when its attribute is missing, and only
				// non-empty results are written, each on its own indented line.
				if (string.IsNullOrEmpty(_msg) == false)
				{
					file.WriteLine("\t\t\t" + _msg);
				}
				
				// ページ操作情報
				string _pg = GetPageControl(sld, shp);
				// Page control reads gSlideInfo, so it depends on the first pass of ExecExport
				// having run.
				if (string.IsNullOrEmpty(_pg) == false)
				{
					file.WriteLine("\t\t\t" + _pg);
				}

				// サウンドエフェクトの設定
				string _se = SoundEffect(shp);
				if (string.IsNullOrEmpty(_se) == false)
				{
					file.WriteLine("\t\t\t" + _se);
				}

				// 信号出力（出力信号、LED制御）
				string _out = GetOutSignalInfo(shp);
				if (string.IsNullOrEmpty(_out) == false)
				{
					file.WriteLine("\t\t\t" + _out);
				}
				// パラメータ制御アニメーション
				string _prm = GetParameterControl(shp);
				if (string.IsNullOrEmpty(_prm) == false)
				{
					file.WriteLine("\t\t\t" + _prm);
				}

				// Every path through the switch that does not return early reaches this closing
				// tag.
				file.WriteLine("\t\t</SHAPE>");
				
				#endregion
			}
			catch (Exception e)
			{
				Utility.ThrowError("シェイプの出力中にエラーが発生しました。", e);
			}
		}

        /// <summary>
        /// Writes a PARTS element naming a template file, the template's nominal size and the
        /// shape's scale against it, with one REPLACE_DRS child for each numbered attribute group.
        /// </summary>
        public void ExportParts(Slide sld, Microsoft.Office.Interop.PowerPoint.Shape shp,
            int width, int height, string base_path, string resource_path, string category, StreamWriter file, OptionParam opt)
        {
            try
            {
                // パーツ情報を設定するサンプルシェイプの解析
                string _file = SellazaShape.GetAttributeParam("PARTS_SAMPLE", "file", ref shp);
                bool import_flag = false;

                string _tagname;
                // The file is looked up in this order: the extracted custom XML folder (only the
                // file name is kept), the Template folder under the install path if the file
                // exists there, and otherwise the presentation's folder.
                if (SellazaShape.HasAttributeData("IMPORT_XML", shp) == true)
                {
                    _tagname = SellazaShape.GetAttributeParam("IMPORT_XML", "tag", ref shp);
                    Utility.ExportFromCustomXML(Globals.Main.Application.ActivePresentation, _tagname, resource_path);
                    resource_path = resource_path + "\\" + _tagname;
                    import_flag = true;
                }

                if (import_flag == true)
                {
                    string[] name = _file.Split('\\');
                    _file = resource_path + "\\" + name[name.GetLength(0) - 1];
                }
                else if (File.Exists(Utility.GetAbsolutePath(Sellaza.SellazaPath + "\\Template", _file)))
                {
                    _file = Utility.GetAbsolutePath(Sellaza.SellazaPath + @"\Template", _file);
                }
                else
                {
                    _file = Utility.GetAbsolutePath(Globals.Main.Application.ActivePresentation.Path, _file);
                }
                // The sample size comes from attributes. The ratios are shape size divided by
                // sample size in the format ###.###, so a 150-point shape on a 100-wide sample
                // gives 1.5, and a 50-point shape gives .5 with no leading zero.
                float bgwidth = Convert.ToSingle(SellazaShape.GetAttributeParam("PARTS_SAMPLE", "width", ref shp));
                float bgheight = Convert.ToSingle(SellazaShape.GetAttributeParam("PARTS_SAMPLE", "height", ref shp));


                // The sizes are rounded half away from zero with MyRound.
                file.WriteLine("\t\t\t<PARTS " +
                    "file=\"" + Utility.GetRelativePath(base_path, _file) + "\" " +
                    "width=\"" +  Convert.ToString(MyRound(bgwidth)) + "\" " +
                    "height=\"" + Convert.ToString(MyRound(bgheight)) + "\" " +
                    "width_ratio=\"" + ((shp.Width / bgwidth).ToString("###.###")) + "\" " +
                    "height_ratio=\"" + ((shp.Height / bgheight).ToString("###.###")) + "\" " +
                    ">"
                );

                file.WriteLine("\t\t\t\t" + "<SPANGLE " + "name=\"" +
                    SellazaShape.GetAttributeParam("PARTS_SAMPLE", "data", ref shp) + "\" " +
                    ">");

                // Groups REPLACE_DRS0, REPLACE_DRS1 and so on are read until one has an empty
                // base.
                int i = 0;
                string _r = "REPLACE_DRS" + Convert.ToString(i);
                string _b = SellazaShape.GetAttributeParam(_r, "base", ref shp);
                while (!string.IsNullOrEmpty(_b))
                {
                    // The replacement is the shape's name followed by the group's str value: a
                    // shape named Btn with str _on gives Btn_on.
                    string _p = shp.Name + SellazaShape.GetAttributeParam(_r, "str", ref shp);

                    file.WriteLine("\t\t\t\t\t" + "<REPLACE_DRS " +
                        "base=\"" + _b + "\" " +
                        "replace=\"" + _p + "\" " +
                        "/>"
                    );

                    i++;
                    _r = "REPLACE_DRS" + Convert.ToString(i);
                    _b = SellazaShape.GetAttributeParam(_r, "base", ref shp);

                }

                file.WriteLine("\t\t\t\t" + "</SPANGLE" + ">");
                file.WriteLine("\t\t\t" + "</PARTS" + ">");
            }
            catch (Exception e)
            {
                Utility.ThrowError("部品サンプルの解析中にエラーが発生しました。" + "（シェイプ名：" + shp.Name + "）", e);
            }
        }

        /// <summary>
        /// Renders shp to a PNG in respath, returns its path and reports the image's pixel size
        /// through iw and ih. It returns an empty string, leaving iw and ih unchanged, when
        /// pictures are skipped or the shape is less than one point wide or high.
        /// </summary>
        public string ExportShapePNG(string respath, long sldindex, Microsoft.Office.Interop.PowerPoint.Shape shp,
            int width, int height, OptionParam opt, bool trim_flag, ref int iw, ref int ih)
		{
			string res = "";
			string pngpath_str = "";
			bool iss = true;
			// The original fill is saved so a colour-set shape can be rendered white and given its
			// colour back afterwards.
			int srcRGB = shp.Fill.ForeColor.RGB;
			bool setSid = false;

			// PNGファイルは出力しない場合
			if (bool.Parse(opt.SkipPicture))
				return res;

			// シェイプのサイズが1未満の場合は出力しない
			if (shp.Width < 1 || shp.Height < 1)
				return res;

			// カラーセットを有効にする場合
			if (SellazaShape.GetAttributeParam("SHAPE", "color_set", ref shp) == "1")
			{
				// Colour-set shapes are rendered with a white fill, so the viewer can tint them
				// with the COLOR_SET entries.
				setSid = true;
				shp.Fill.ForeColor.RGB = 0xFFFFFF;
			}

			try
			{
				// Image names combine the presentation name, the slide index and the shape id, so
				// the same shape on the same slide always maps to the same file within one export.
				int s_n = Globals.Main.Application.ActivePresentation.Name.LastIndexOf(".");
				if (s_n > 0)
				{
					pngpath_str = Path.Combine(respath, Globals.Main.Application.ActivePresentation.Name.Substring(0, s_n - 1) + "_S" + sldindex + "_" + shp.Id + ".png");
				}
				else
				{
					pngpath_str = Path.Combine(respath, Globals.Main.Application.ActivePresentation.Name + "_S" + sldindex + "_" + shp.Id + ".png");
				}

				int wid = 0;
				int hei = 0;

				// 以下のバージョンはPPTに記載されているサイズでそのままおとします。
				float apptVersion = float.Parse(Globals.Main.Application.Version);
				// For application version 14 or lower, the slide size in points is passed as the
				// export size. Newer versions get it scaled by 72/96, so a 960-point-wide slide is
				// exported with width 720.
				if (apptVersion <= 14)
				{
					wid = (int)Globals.Main.Application.ActivePresentation.PageSetup.SlideWidth;
					hei = (int)Globals.Main.Application.ActivePresentation.PageSetup.SlideHeight;
				}
				else
				{
					wid = (int)((float)Globals.Main.Application.ActivePresentation.PageSetup.SlideWidth * 72.0f / 96.0f);
					hei = (int)((float)Globals.Main.Application.ActivePresentation.PageSetup.SlideHeight * 72.0f / 96.0f);
				}

				// ファイルが存在する場合は、すでに出力済みなので画像出力をパスする。
				if (File.Exists(pngpath_str))
				{
					// An existing file means this shape was already rendered earlier in this
					// export, since ExecExport empties the resource folder first; its size is read
					// back and no new render is made.
					Draw::Image im = Draw::Image.FromFile(pngpath_str);
					iw = im.Width;
					ih = im.Height;
					im.Dispose();
					res = pngpath_str;
					return res;
				}
				else
				{
					// Assigning the rounded sizes changes the shape in the open presentation, not
					// only the exported image.
					shp.Width = Convert.ToInt32(shp.Width);    // 小数点以下を丸めておかないと、正しくトリミングできない
					shp.Height = Convert.ToInt32(shp.Height);  // 小数点以下を丸めておかないと、正しくトリミングできない
					// The shape is exported relative to the slide at the size chosen above.
					shp.Export(pngpath_str, PpShapeFormat.ppShapeFormatPNG, wid, hei, PpExportMode.ppRelativeToSlide);


					// Alternative text that parses as XML can request a QR code, which overwrites
					// the rendered PNG with a generated one, or HIDE_SHAPE, which returns an empty
					// path while the rendered file stays on disk. Text that begins with an XML
					// declaration is not examined here.
					if (string.IsNullOrEmpty(shp.AlternativeText) == false && !shp.AlternativeText.StartsWith("<?xml"))
					{
						string source = shp.AlternativeText;
						#region XMLで判定テスト

						XmlDocument doc = new XmlDocument();
						// With no resolver, the parser does not fetch external resources while
						// loading the text.
						doc.XmlResolver = null;
						XmlElement root;

						try
						{
							doc.LoadXml(source);
							root = doc.DocumentElement;
							if (root == null)
							{
								doc = null;
								return null;
							}

							// Only the first QR_CODE element is used; its level is passed on as
							// the QR version.
							XmlNodeList nl = root.GetElementsByTagName("QR_CODE");
							foreach (XmlElement el in nl)
							{
								string data = el.GetAttribute("data");
								int level = Convert.ToInt32(el.GetAttribute("level"));
								CreateQRCode(pngpath_str, data, (int)shp.Width, (int)shp.Height, level);

								break;
							}
							// このタグを優先して、あれば処理する。
							nl = root.GetElementsByTagName("HIDE_SHAPE");
							// Any HIDE_SHAPE element makes the method return an empty path, so no
							// PICTURE reference is written for this shape.
							foreach (XmlElement el in nl)
							{
								// 画像は消す
								return "";
							}
						}catch(XmlException)
						{
							// Alternative text that is not well-formed XML is cleared on the shape
							// itself.
							shp.AlternativeText = "";
						}
						doc = null;

						#endregion
					}


					{
						// The size is read after any QR replacement, so iw and ih describe the
						// final image.
						Draw::Image copy_im = Draw::Image.FromFile(pngpath_str);
						iw = copy_im.Width;
						ih = copy_im.Height;
						copy_im.Dispose();
					}
					{
						#region 差分追加処理
						// 同じテキストで似た画像がすでにある場合は、その画像を共有する
						string text = "";
						// The shape's text is the key used to pair textures in TextList.
						if (shp.HasTextFrame == MsoTriState.msoTrue &&
							shp.TextFrame.HasText == MsoTriState.msoTrue)
							text = shp.TextFrame.TextRange.Text;

						// With OptimizeLevel above 0, every file already in the resource folder is
						// compared with the new image; linked pictures are never shared.
						if (int.Parse(opt.OptimizeLevel) > 0)
						{
							
							if (shp.Type != MsoShapeType.msoLinkedPicture)
							{
								// The new file is in this folder too and compares as similar to
								// itself, but it is only added to TextList further down, so it
								// cannot be matched with itself.
								string[] files = System.IO.Directory.GetFiles(respath);
								foreach (string filepath in files)
								{
									string fpath = filepath;
									if (CheckSimilarFile(pngpath_str, fpath, int.Parse(opt.OptimizeLevel)))
									{
										foreach (TextParam _tex in TextList)
										{
											if (_tex.Texture == fpath)
											{
												if (_tex.Text != text)
													break;

												Draw::Image im2 = Draw::Image.FromFile(fpath);
												int width1 = im2.Width;
												im2.Dispose();

												// When a similar texture with the same text exists,
												// the wider image is kept under the older name and
												// both shapes use it. A new image 200 pixels wide
												// against an old one 180 wide replaces the old file;
												// a narrower new image is deleted.
												if (iw > width1)
												{
													System.IO.File.Delete(fpath);
													System.IO.File.Move(pngpath_str, fpath);
												}
												else
												{
													System.IO.File.Delete(pngpath_str);
												}

												pngpath_str = fpath;

												// iss false stops the search and keeps the shared
												// texture from being registered a second time.
												iss = false;
												break;
											}
										}
									}

									if (!iss)
										break;
								}
							}
						}
						#endregion


						#region 画像を削除しないで重複を足す処理
						// Only a texture kept under its own name is registered; a shared texture
						// is already in the list.
						if (iss == true)
						{
							TextParam tex;
							tex.Text = text;
							tex.Texture = pngpath_str;
							TextList.Add(tex);
						}
						#endregion

						// The returned path is the shared texture's path when one was reused.
						res = pngpath_str;
					}
				}
					

			}
			catch (Exception e)
			{
				Utility.ThrowError("画像の解析中にエラーが発生しました。", e);
			}

			// カラーセットを有効にする場合は白設定した色を戻す
			if (setSid == true)
			{
				// The colour-set shape gets its saved fill colour back.
				shp.Fill.ForeColor.RGB = srcRGB;
			}
			
			return res;
		}

		// 四捨五入
		int MyRound(float Value)
		{

			// Rounds half away from zero: 2.5 gives 3, -2.5 gives -3, and 2.4 gives 2.
			int res = 0;

			if (Value == 0)
				res = 0;
			else if (Value > 0)
				res = (int)(Value + 0.5f);
			else
				res = -(int)((-Value + 0.5f));

			return res;
		}


		/// <summary>
		/// ベースとなる情報を出力する。
		/// </summary>
		/// <param name="category"></param>
		/// <param name="sld"></param>
		/// <param name="shp"></param>
		/// <param name="width"></param>
		/// <param name="height"></param>
		/// <param name="img_width">シェイプを画像出力したときの幅（エラーの場合は0）</param>
		/// <param name="img_height">シェイプを画像出力したときの高さ（エラーの場合は0）</param>
		/// <returns></returns>
		public string GetBaseInfo(string category, Slide sld, Microsoft.Office.Interop.PowerPoint.Shape shp,
			int width, int height, OptionParam opt, int img_width = 0, int img_height = 0, string img_path = "")
		{
			// Builds the opening SHAPE tag with position and size in output pixels. Normally the
			// shape's box in points is scaled by width/SlideWidth and height/SlideHeight; when an
			// image size is known, the box is first replaced by the image size and shifted by
			// estimated margins. In strict mode the offset is measured from a render instead, and
			// the image size is written without scaling.
			string res = "";
			double scaleW = 0;
			double scaleH = 0;
			string name = null;

			float top = shp.Top;
			float left = shp.Left;
			float _width = shp.Width;
			float _height = shp.Height;

			// The type attribute overrides the category here too, so the tag and ExportShape agree
			// on it; a missing effect is written as none.
			string s_attrib = SellazaShape.GetAttributeParam("SHAPE", "type", ref shp);
			string s_effect = SellazaShape.GetAttributeParam("SHAPE", "effect", ref shp);
			string comment = SellazaShape.GetAttributeParam("SHAPE", "comment", ref shp);
			try
			{
				// カテゴリがある場合は、取得したものを使う
				if (!string.IsNullOrEmpty(s_attrib))
				{
					category = s_attrib;
				}

				// エフェクト識別子がなければ指定する
				if (string.IsNullOrEmpty(s_effect))
				{
					s_effect = "none";
				}

				int sx = (int)shp.Left;
				int sy = (int)shp.Top;
				int px = img_width;
				int py = img_height;

				// 厳密な計算（図形しか重複調査しない。テキストは各種条件を満たしたときのみ調査）
				int st_level = int.Parse(opt.StrictLevel);
				bool bGroup = false;
				bool bText = false;
				// グループ化されている場合
				if (shp.Type == MsoShapeType.msoGroup)
				{
					bGroup = true;

					// グループ化されたシェイプの中にテキストが入っていれば、厳密に調査する対象に入れる
					foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in shp.GroupItems)
					{
						if (shape.HasTextFrame == MsoTriState.msoTrue && !string.IsNullOrEmpty(shape.TextFrame.TextRange.Text))
						{
							bText = true;
							break;
						}
					}
				}
				else
				{
					// テキストフレームに文字があれば、厳密に調査する対象に入れる
					if (shp.HasTextFrame == MsoTriState.msoTrue && !string.IsNullOrEmpty(shp.TextFrame.TextRange.Text))
					{
						bText = true;
					}
				}

				// Once strict placement starts, the estimate below is skipped even if the
				// measurement fails.
				bool bStrict = false;
				if (!string.IsNullOrEmpty(img_path) &&
					(st_level == 3 || st_level >= 2 && bGroup == true || st_level >= 1 && bText == true || SellazaShape.HasAttributeData("STRICT", shp) == true))
				{
					// 厳密な調査（他のシェイプと被っている範囲を調査してオフセットを作る）のための処理
					bStrict = true;
					Presentation ppt = Globals.Main.Application.ActivePresentation;

					Draw::Bitmap im = null;
					Draw::Bitmap after = null;
					Slide dupsld = null;

					try
					{
						if (shp == null)
							Utility.ThrowCaution("図形が選択されていません。", "制作ナビ用設定を編集する図形を選択してください。");

						// ダミースライドの作成（スライドの複製）
						int dupindex = ppt.Slides.Count + 1;
						((Slide)sld).Duplicate().MoveTo(dupindex);
						// The slide is duplicated to the end of the deck, and every other shape is
						// removed from the copy. The loop runs downwards because deleting a shape
						// shifts the indexes of the shapes after it.
						dupsld = ppt.Slides[dupindex];

						for (int i = dupsld.Shapes.Count; i > 0; i--)
						{
							if (dupsld.Shapes[i].Id != shp.Id)
							{
								dupsld.Shapes[i].Delete();
							}
						}

						// The work folder is cleared on each call; the slide render goes to
						// img2.png inside it.
						string dupPath = Utility.GetOutputDir() + "\\strict";

						string base2Path = dupPath + "\\img2.png";

						if (Directory.Exists(dupPath))
							Directory.Delete(dupPath, true);

						Directory.CreateDirectory(dupPath);
						#region 別のアプローチ

						// The shape's own rendered PNG is read to find where its visible pixels
						// begin.
						im = new Draw::Bitmap(
							img_path,
							false
						);

						// シェイプの最初の不透明ピクセルと異なる背景色を探す
						int findy = 0;
						// Finds the first non-transparent pixel of the image in row order and
						// derives a contrasting colour by moving each channel 100 toward the other
						// half: 40 becomes 140 and 200 becomes 100. A fully transparent image
						// keeps white and an origin of 0,0.
						int findx = 0;
						bool srcfound = false;
						Draw::Color notcolor = Draw::Color.FromArgb(255, 255, 255, 255);
						for (int y = 0; y < im.Height; y++)
						{
							for (int x = 0; x < im.Width; x++)
							{
								Draw::Color pixel = (Draw::Color)im.GetPixel(x, y);

								if (pixel.A == 0)
									continue;

								notcolor = Draw::Color.FromArgb(255,
									(pixel.R < 128 ? pixel.R + 100 : pixel.R - 100),
									(pixel.G < 128 ? pixel.G + 100 : pixel.G - 100),
									(pixel.B < 128 ? pixel.B + 100 : pixel.B - 100));
								
								srcfound = true;
								findx = x;
								findy = y;
								break;
							}
							if (srcfound)
								break;
						}

						// スライドの出力
						dupsld.FollowMasterBackground = MsoTriState.msoFalse;
						// The copy's background becomes that colour, packed red-low as interop
						// expects, so in the slide render the first pixel that differs from the
						// background is the shape's first visible pixel.
						dupsld.Background.Fill.ForeColor.RGB = (notcolor.B << 16) | (notcolor.G << 8) | (notcolor.R);
						// スライド全体を画像に変換
						((Microsoft.Office.Interop.PowerPoint._Slide)dupsld).Export(
							base2Path,
							"png",
							(int)Globals.Main.Application.ActivePresentation.PageSetup.SlideWidth,
							(int)Globals.Main.Application.ActivePresentation.PageSetup.SlideHeight);


						after = new Draw::Bitmap(
							base2Path,
							false);

						// Scans the slide render in the same row order for the first pixel whose
						// colour differs from the background.
						int fx = 0;
						int fy = 0;
						srcfound = false;
						for (int y = 0; y < after.Height; y++)
						{
							for (int x = 0; x < after.Width; x++)
							{
								Draw::Color pixel = (Draw::Color)after.GetPixel(x, y);

								if (pixel.R == notcolor.R && pixel.G == notcolor.G && pixel.B == notcolor.B)
									continue;
								srcfound = true;
								fx = x;
								fy = y;
								break;
							}
							if (srcfound)
								break;
						}
						
						// The slide position minus the image position gives the image's top-left
						// on the slide render, used directly as x and y. For example, found at
						// 310,205 on the slide and 10,5 in the image gives 300,200.
						sx = fx - findx;
						sy = fy - findy;
						
						// The temporary slide is removed and the bitmaps released before the tag
						// is built.
						dupsld.Delete();
						
						im.Dispose();
						after.Dispose();
						#endregion
					}
					catch (Exception e)
					{
						// ダミースライドを削除する
						if (dupsld != null)
						{
							dupsld.Delete();
						}

						// イメージを開放する
						if (im != null)
							im.Dispose();
						if (after != null)
							after.Dispose();

						// On failure, the copy and the bitmaps are released, a caution is shown,
						// and the shape's integer Left and Top stay as x and y.
						Utility.DispCaution(e);
					}
				}

				if (!bStrict)
				{
					// Converts points to output pixels: a 960-point slide exported at 1920 gives a
					// scale of 2.
					scaleW = width / Globals.Main.Application.ActivePresentation.PageSetup.SlideWidth;
					scaleH = height / Globals.Main.Application.ActivePresentation.PageSetup.SlideHeight;

					// Margins are estimated only when an image was produced; area, graph and
					// similar tags use the shape's own box.
					if (img_width > 0 && img_height > 0)
					{
						#region 元画像の調整を１つの変数に取得
						// growleft and growtop collect how far the image's top-left lies outside
						// the shape box, with negative values meaning further left or up. Each
						// effect can only push them further out, and the most negative candidate
						// wins.
						float growleft = 0, growtop = 0, groww = 0;
						float textleft = 0, texttop = 0;
						float overwi = 0, overhei = 0;
						float glow = 0;

						// 回転させても意味がなさそうだったので、
						// 出力範囲取得時に回転させずに計算するように改善する
						if (shp.Rotation < 0.01f &&
							shp.ThreeD.RotationX < 0.01f &&
							shp.ThreeD.RotationY < 0.01f &&
							shp.ThreeD.RotationZ < 0.01f)
						{

							// テキストは図形が作る座標と違った座標
							// なので、テキストの場合は座標を画像と一緒にする
							if (shp.HasTextFrame == MsoTriState.msoTrue &&
								shp.TextFrame.HasText == MsoTriState.msoTrue)
							{
								// These estimates apply only to unrotated shapes; any rotation
								// takes the centring branch further down.
								string texttext = shp.TextEffect.Text;
								// Lines are counted by splitting at the vertical tab character,
								// the in-paragraph line break; paragraph breaks are not counted.
								int linetext = texttext.Split((char)11).GetLength(0);

								// 向き
								switch (shp.TextFrame.Orientation)
								{
									case MsoTextOrientation.msoTextOrientationHorizontal:
										switch (shp.TextFrame.TextRange.ParagraphFormat.Alignment)
										{
											case PpParagraphAlignment.ppAlignCenter:
												// Centred text wider than its box is centred on the
												// box: a 100-point box with a 140-pixel image gives
												// textleft -20.
												if (_width < img_width)
												{
													// テキストが長いから、できた画像も大きい場合
													textleft = (_width - img_width) / 2;
												}
												break;
											// Worked example for font size 22 and an image wider
											// than the box: growLeft is -10, the inner terms round
											// to -2 and 2, and textleft becomes MyRound(-5 - 2 +
											// 2) = -5.
											case PpParagraphAlignment.ppAlignLeft:
												if (_width < img_width)
												{
													// テキストが長いから、できた画像も大きい場合
													float growLeft = -(shp.TextEffect.FontSize - 12);
													textleft = MyRound(growLeft / 2.0f + MyRound(growLeft / 5.0f) + MyRound(shp.TextEffect.FontSize * 0.08f));
												}
												break;
											case PpParagraphAlignment.ppAlignRight:
												if (_width < img_width)
												{
													// Worked example for font size 22, a 100-point box
													// and a 140-pixel image: grow is 10, o2 is 2 +
													// MyRound(100 + 5 + 2 - 2) = 107, and textleft is
													// 107 - 140 = -33.
													float grow = shp.TextEffect.FontSize - 12;
													int o2 = System.Convert.ToInt32(2 + MyRound(_width + grow / 2.0f + MyRound(grow / 5.0f) - MyRound(shp.TextEffect.FontSize * 0.1f)));
													textleft = (o2 - img_width);
												}
												break;
										}
											switch (shp.TextFrame.VerticalAnchor)
											{
												case MsoVerticalAnchor.msoAnchorMiddle:
													

													// heightr estimates the rendered text height: two
													// lines at size 20 give (2 + 1.11 + 0.2025) x 20 =
													// 66.25, rounded to 66.
													int heightr = System.Convert.ToInt32(MyRound(((float)(linetext) * 1.0f + 1.11f + ((float)(linetext - 1) * 0.2025f)) * shp.TextEffect.FontSize));
													
													if (_height < img_height)
													{
														float diffvar = -0.43f;

														// Continuing with a 50-point box and a 70-pixel
														// image: MyRound((66 - 70) / 2) = -2, plus (50 - 20
														// x 2.2025) / 2 = 2.975, plus 20 x -0.43 = -8.6,
														// gives texttop -7.625.
														texttop = MyRound((heightr - img_height) / 2.0f) + ((_height - (shp.TextEffect.FontSize * (linetext + ((linetext - 1))*0.2025f))) / 2.0f) + (shp.TextEffect.FontSize * diffvar);
                                                    }
													break;
												case MsoVerticalAnchor.msoAnchorTop:
													
													// For fonts above 80 points, a small correction is
													// added: size 90 gives ad = MyRound(0.5) = 1, and
													// texttop becomes -(90 - 10) x 0.4 + 1 = -31. Size
													// 30 gives -8.
													double ad = 0;
													if (shp.TextEffect.FontSize > 80)
														ad = MyRound((shp.TextEffect.FontSize - 80) * 0.05f);

													if (_height < img_height)
													{
														texttop = -(shp.TextEffect.FontSize - 10) * 0.4f + (float)ad;
													}
													break;
												// Bottom-anchored text, size 20 in a 50-point box: h
												// = MyRound(50 + 10 - 2) = 58, so a 70-pixel image
												// gets texttop 58 - 70 = -12.
												case MsoVerticalAnchor.msoAnchorBottom:
													// 微妙にずれるかも
													int h = MyRound(_height + shp.TextEffect.FontSize / 2.0f - 2);

													if (_height < img_height)
													{
														texttop = h - img_height;
                                                    }
													break;
											}

										break;
									case MsoTextOrientation.msoTextOrientationVertical:
										// Text in any of the three non-horizontal orientations is
										// centred on its box: a 100 x 40 box with a 60 x 120 image
										// gives textleft 20 and texttop -40.
										textleft = (shp.Width - img_width) / 2.0f;
										texttop = (shp.Height - img_height) / 2.0f;
										break;
									case MsoTextOrientation.msoTextOrientationUpward:
										textleft = (shp.Width - img_width) / 2.0f;
										texttop = (shp.Height - img_height) / 2.0f;
										break;
									case MsoTextOrientation.msoTextOrientationDownward:
										textleft = (shp.Width - img_width) / 2.0f;
										texttop = (shp.Height - img_height) / 2.0f;
										break;
								}
							}

							#region 線
							// 線の太さ分のずれを取得して
							// レンダリング後の誤差を調整する
							if (shp.Type != MsoShapeType.msoTable &&
								shp.Type != MsoShapeType.msoGroup)
							{
							// A visible outline pushes the image out by half the line weight,
							// because the stroke straddles the edge; linked OLE objects use the
							// full weight. Tables and groups are left out. A 4-point line gives -2
							// for left and top, and 2 for groww.
							if (shp.Line.Visible == MsoTriState.msoTrue &&
								shp.Line.Weight > 0.01f)
							{
								if (shp.Type == MsoShapeType.msoLinkedOLEObject)
								{
									// リンク型のExcelは左には太さ分足りておらず、空白ができてしまう
									
									growleft = -shp.Line.Weight;
									growtop = -shp.Line.Weight;
									groww = shp.Line.Weight;
								}
								else
								{
									growleft = -(shp.Line.Weight / 2.0f);
									growtop = -(shp.Line.Weight / 2.0f);
									groww = (shp.Line.Weight / 2.0f);
								}
							}
							}
							#endregion

							#region 光彩
							if (shp.Type != MsoShapeType.msoTable && 
								shp.Type != MsoShapeType.msoLinkedOLEObject &&
								shp.Type != MsoShapeType.msoGroup)
							{
								// The glow radius is added on top of the outline offset: a 4-point
								// line with a glow of 10 gives -12.
								if (shp.Glow.Radius != 0)
								{
									// とにかく内部からバウンディングしているので外部に押し出す
									growleft = growleft - shp.Glow.Radius;
									growtop = growtop - shp.Glow.Radius;
									glow = shp.Glow.Radius;
								}
							}

							#endregion

							#region 影
							if ( shp.Type != MsoShapeType.msoLinkedOLEObject && shp.Type != MsoShapeType.msoGroup)
							{
								if (shp.Shadow.Visible == MsoTriState.msoTrue)
								{
									float sh_offsetX = 0;
									float sh_offsetY = 0;
									switch (shp.Shadow.Style)
									{
										// Only an outer shadow that reaches up or left matters.
										// Offset 3, blur 4, no glow and groww 2 give 3 - 4 - 0 - 2
										// = -3, so the shadow becomes the candidate for the left
										// edge.
										case MsoShadowStyle.msoShadowStyleOuterShadow:
											sh_offsetX = shp.Shadow.OffsetX - shp.Shadow.Blur - (glow * (shp.Shadow.Size / 100.0f)) - groww;
											sh_offsetY = shp.Shadow.OffsetY - shp.Shadow.Blur - (glow * (shp.Shadow.Size / 100.0f)) - groww;

											// 内側に行く場合に、足りない部分を足す作業
											if (sh_offsetY < 0)
											{
												overhei = sh_offsetY;
											}
											if (sh_offsetX < 0)
											{
												overwi = sh_offsetX;
											}
											break;
									}
								}

								// Shadow reach replaces the current value only when it lies
								// further out.
								if (overwi < growleft)
									growleft = overwi;

								if (overhei < growtop)
									growtop = overhei;
							}
							#endregion

							// The text estimate takes part in the same minimum as the effects.
							if (textleft < growleft)
								growleft = textleft;

							if (texttop < growtop)
								growtop = texttop;

							#region 他
							if (shp.Type != MsoShapeType.msoChart &&
								shp.Type != MsoShapeType.msoLinkedOLEObject &&
								shp.Type != MsoShapeType.msoGroup &&
								shp.Reflection.Type != MsoReflectionType.msoReflectionTypeNone)
							{
								// A reflection's blur affects only the left edge; the top stays
								// unchanged.
								if (-shp.Reflection.Blur < growleft)
								{
									growleft = -shp.Reflection.Blur;
								}
							}

							// Fixed adjustments by type: tables move 2 further out on both edges;
							// charts and linked OLE objects shift by one unit only on an edge that
							// has no outward offset yet; groups are centred on their box whatever
							// was computed above.
							if (shp.Type == MsoShapeType.msoTable)
							{
								growleft = growleft - 2;
								growtop = growtop - 2;
							}
							else if (shp.Type == MsoShapeType.msoChart)
							{
								if (growleft >= 0)
									growleft--;

								if (growtop >= 0)
									growtop++;
							}
							else if (shp.Type == MsoShapeType.msoLinkedOLEObject)
							{
								if (growleft >= 0)
									growleft++;

								if (growtop >= 0)
									growtop--;
							}
							else if (shp.Type == MsoShapeType.msoGroup)
							{
								// A group's image is centred on its box: a 100-wide group rendered
								// 120 wide gives -10.
								growleft = (shp.Width - img_width)/2.0f;
								growtop = (shp.Height - img_height) / 2.0f;
							}
							#endregion
						}
						else
						{
							// 回転している場合は中央に合わせる
							growleft = (shp.Width - img_width) / 2.0f;
							// Rotated shapes, with any 2D or 3D rotation of at least 0.01, are
							// centred on their box instead of using the estimates.
							growtop = (shp.Height - img_height) / 2.0f;

						}

						// From here on the box is the image: its size becomes the image size, and
						// its origin moves by the offsets.
						_width = img_width;
						_height = img_height;

						#endregion

						// The offsets are in points and are scaled together with the position
						// below.
						top += growtop;
						left += growleft;
					}

					// 相対的なサイズに変更する
					sx = Convert.ToInt32(left * scaleW);
					// Convert.ToInt32 rounds halves to even, so 10.5 becomes 10 and 11.5 becomes
					// 12.
					sy = Convert.ToInt32(top * scaleH);
					px = Convert.ToInt32(_width * scaleW);
					py = Convert.ToInt32(_height * scaleH);
				}

				// Double quotes in the name become spaces so they cannot end the attribute early.
				name = shp.Name.Replace("\"", " ");
				res = "<SHAPE "
					+ "id=\"" + shp.Id + "\" "
					+ "type=\"" + category + "\" "
					+ "name=\"" + name + "\" "
					+ "x=\"" + sx + "\" "
					+ "y=\"" + sy + "\" "
					+ "width=\"" + px + "\" "
					+ "height=\"" + py + "\" "
					+ "effect=\"" + s_effect;

				// 親情報があれば追記する
				if(SellazaShape.HasAttributeData("PARENT", shp))
				{
					// A negative id writes parent_name and the negative parent_id; a positive id
					// writes only parent_id; an id of 0, or a missing one, adds neither.
					string par_id = SellazaShape.GetAttributeParam("PARENT", "id", ref shp);
					int id = 0;
					if (!string.IsNullOrEmpty(par_id))
					{
						id = int.Parse(par_id);
					}
					// IDが０未満の場合は、解析中の親のIDがまだわからない状態。
					// この状態にあるときは、名前を出力し、あとはビューワが置き換える。
					if (id <0)
					{
						res = res + "\" parent_name=\"" + SellazaShape.GetAttributeParam("PARENT", "name", ref shp);
					}
					if (id != 0)
					{
						res = res + "\" parent_id=\"" + id;
					}
				}

				if(!string.IsNullOrEmpty(comment))
				{
					res = res + "\" comment=\"" + System.Security.SecurityElement.Escape(comment);
				}

				// Each optional attribute starts by closing the previous value's quote, so this
				// final step closes the last value and the tag.
				res += "\" >";
			}
			catch(Exception)
			{
				throw;
			}
			return res;
		}

		// 動画ファイルを転送する
		private void TransferResourceFiles(string ResourcePath)
		{
			// Passes a resource path to a running helper by starting the sender executable named
			// in StradaExeName with the quoted path as a message argument. It runs only for the
			// controller type checked here, and only when a process with the matching name is
			// running; the first one found triggers a single send to the configured machine on
			// port 7743.
			StradaParam param = SellazaIni.GetStradaParam(Sellaza.StradaIndex);

			// 対応しているコントローラーのみ動作する
			if (param.ControlType != "StradaTabControlR")
				return;

			string StradaExeName = "StradaWinSock.exe";


			
			try
			{
				// The working directory becomes the install folder so the sender starts by its
				// bare file name; this setting applies to the whole process from now on.
				System.Environment.CurrentDirectory = Sellaza.SellazaPath;

				Process[] procs = Process.GetProcessesByName("StradaWinSock");

				//処理(Stradaシミュレータ可視化)
				foreach (Process p in procs)
				{
					if(param.ControlType == "StradaTabControlR")
					{
						// 実処理
						string pstr = @"-msg0=3000;" + "\"" + ResourcePath + "\"";
						// The target machine comes from the controller settings; the message id
						// and the port are fixed.
						pstr += " -target_ip=" + param.MachineName;
						pstr += " -port_no=" + 7743;
						Process.Start(StradaExeName, pstr);
						break;
					}

					// for master type
					Process[] orprocs = Process.GetProcessesByName(Utility.GetSimulatorName());
					if(orprocs.Length > 0)
					{
						// 実処理
						string pstr = @"-msg0=3000;" + "\"" + ResourcePath + "\"";
						Process.Start(StradaExeName, pstr);
						break;
					}
					break;
				}
			}
			catch (Exception e)
			{
				Utility.DispError(e);
				Utility.LogError(e);
			}
		}


		/// <summary>
		/// Copies a linked sound file into the resource folder, replacing any copy already there,
		/// and returns a BGM element. An embedded sound is reported only when optShapeCaution is
		/// set, and shapes that are not sound media give an empty string.
		/// </summary>
		private string GetBGM(Slide sld, Microsoft.Office.Interop.PowerPoint.Shape shp, string basepath, string respath, bool optShapeCaution)
		{
			string res = null;
			res = "";
			

			try
			{
				if (shp.MediaType == PpMediaType.ppMediaTypeSound)
				{
					if (shp.MediaFormat.IsLinked == true)
					{
						// リンク型（外部から再生して、表示が統一されないので、アタッチ型にする）

						string fpath = shp.LinkFormat.SourceFullName;
						// len counts the file name together with its leading backslash, so for
						// C:\snd\b.wav it is 6 and funame is \b.wav.
						int len = fpath.Length - fpath.LastIndexOf(@"\");
						string funame = fpath.Substring(fpath.Length - len, len);
						// リソースに添付ファイルを保存する
						string svpath = respath + @"\" + funame;
						// 出力用タグ
						string ress = respath.Substring(respath.Length - len, len) + @"\" + funame;
						if (File.Exists(svpath))
						{
							File.Delete(svpath);
						}
						File.Copy(fpath, svpath);


						res = "<BGM file=\"" + ress + "\" />";
					}
					else
					{
						if(optShapeCaution)
						Utility.ThrowError("BGM解析中にエラーが発生しました。", "メディアはリンク型をご利用ください。" + "\r\n" + "スライド:" + sld.SlideIndex + "\r\n" + "名前:" + shp.Name);
					}
				}
			}
			catch (Exception)
			{
				throw;
			}

			return res;
		}

		private string GetMovie(Microsoft.Office.Interop.PowerPoint.Shape shp)
		{
			string res = null;
			res = "";
			try
			{
				string _ef = SellazaShape.GetAttributeParam("MOVIE", "file", ref shp);
				if (!string.IsNullOrEmpty(_ef))
				{
					// The movie path is made absolute against the presentation's folder and is
					// written as an absolute path, not a relative one.
					_ef = Utility.GetAbsolutePath(Globals.Main.Application.ActivePresentation.Path, _ef);

					// ここでストラーダの出力先に転送してしまう。
					TransferResourceFiles(_ef);


					res = "<MOVIE file=\"" + _ef + "\" />";
				}
			}
			catch (Exception e)
			{
				Utility.ThrowError("動画ファイルの転送に失敗しました。", e);
			}
			return res;
		}

		/// <summary>
		/// Returns a PEN element only when the PEN type attribute is set; its size and colour are
		/// copied as they are.
		/// </summary>
		private string GetPen(Microsoft.Office.Interop.PowerPoint.Shape shp)
		{
			string res = null;
			res = "";
			try
			{
				string apppenattrib = SellazaShape.GetAttributeParam("PEN", "type", ref shp);
				if (!string.IsNullOrEmpty(apppenattrib))
				{
					// 有効なデータは返す
					string pensize = SellazaShape.GetAttributeParam("PEN", "size", ref shp);
					string pencolor = SellazaShape.GetAttributeParam("PEN", "color", ref shp);
					res = "<PEN type=\"" + apppenattrib + "\" size=\"" + pensize + "\" color=\"" + pencolor + "\" />";
				}
			}
			catch (Exception e)
			{
				Utility.ThrowError("ペンの設定取得に失敗しました。", e);
			}

			return res;
		}

		/// <summary>
		/// Resolves the data file the same way ExportParts does: custom XML folder, then Template
		/// folder, then presentation folder. Returns an EXTERNAL_DATA element whose use_shape_info
		/// is 1 when USE_SHAPE_INFO exists. With REPLACE_IMAGE, the shape can also be rendered as
		/// the named image, and its pixel size is returned through width and height.
		/// </summary>
		private string GetExternalData(Microsoft.Office.Interop.PowerPoint.Shape shp, string base_path, string resource_path, ref int width, ref int height)
		{
			string res = null;
			res = "";

			try
			{
				// 外部ファイルが指定されている場合は、書き出す
				string _file = SellazaShape.GetAttributeParam("EXTERNAL_DATA", "file", ref shp);
				if (!string.IsNullOrEmpty(_file))
				{
					bool import_flag = false;
					// 外部に書き込み
					if (SellazaShape.HasAttributeData("IMPORT_XML", shp))
					{
						string _tagname = SellazaShape.GetAttributeParam("IMPORT_XML", "tag", ref shp);
						Utility.ExportFromCustomXML(Globals.Main.Application.ActivePresentation, _tagname, resource_path);
						resource_path = resource_path + "\\" + _tagname;
						import_flag = true;
					}
					// The flag is written as the number 1 or 0.
					int shapeinfo = 0;
					if (SellazaShape.HasAttributeData("USE_SHAPE_INFO", shp))
					{
						shapeinfo = 1;
					}
					else
					{
						shapeinfo = 0;
					}

					if (import_flag)
					{
						string[] name = _file.Split('\\');
						_file = resource_path + "\\" + name[name.GetLength(0) - 1];
                    }
                    else if (File.Exists(Utility.GetAbsolutePath(Sellaza.SellazaPath + "\\Template", _file)))
                    {
                        _file = Utility.GetAbsolutePath(Sellaza.SellazaPath + @"\Template", _file);
                    }
                    else
                    {
                        _file = Utility.GetAbsolutePath(Globals.Main.Application.ActivePresentation.Path, _file);
                    }
					string _t_data = SellazaShape.GetAttributeParam("EXTERNAL_DATA", "data", ref shp);

					res = "<EXTERNAL_DATA file=\"" + Utility.GetRelativePath(base_path, _file) + "\" " + 
						"data=\"" + _t_data + "\" " +
						"use_shape_info=\"" + shapeinfo + "\" />";



					// 画像置き換えが有る場合は、そのサイズをもらう
					if (SellazaShape.HasAttributeData("REPLACE_IMAGE", shp))
					{
						string str = _file.Substring(0, _file.LastIndexOf("\\")) + "\\resource\\";
						
						if (Directory.Exists(str))
						{
							str = str + SellazaShape.GetAttributeParam("REPLACE_IMAGE", "image", ref shp);

							int apptWidth;
							int apptHeight;
							// The same version-dependent export size as in ExportShapePNG.
							float apptVersion = float.Parse(Globals.Main.Application.Version);
							if (apptVersion <= 14)
							{
								apptWidth = (int)Globals.Main.Application.ActivePresentation.PageSetup.SlideWidth;
								apptHeight = (int)Globals.Main.Application.ActivePresentation.PageSetup.SlideHeight;
							}
							else
							{
								apptWidth = (int)((float)Globals.Main.Application.ActivePresentation.PageSetup.SlideWidth * 72.0f / 96.0f);
								apptHeight = (int)((float)Globals.Main.Application.ActivePresentation.PageSetup.SlideHeight * 72.0f / 96.0f);
							}

							shp.Export(str, PpShapeFormat.ppShapeFormatPNG, apptWidth, apptHeight, PpExportMode.ppRelativeToSlide);

							// ファイルの情報を取得します
							Draw::Image im = Draw::Image.FromFile(str);
							width = im.Width;
							height = im.Height;
							im.Dispose();
						}
					}
				}

			}
			catch (Exception e)
			{
				Utility.ThrowError("外部データの設定取得に失敗しました。", e);
			}
			return res;
		}

		/// <summary>
		/// Returns a SOUND element with the id attribute as it stands, or an empty string when the
		/// shape has none.
		/// </summary>
		private string SoundEffect(Microsoft.Office.Interop.PowerPoint.Shape shp)
		{
			string res = null;
			res = "";
			try
			{
				string soundnum = SellazaShape.GetAttributeParam("SOUND", "id", ref shp);
				if (!string.IsNullOrEmpty(soundnum))
				{
					// 有効なデータは返す
					res = "<SOUND id=\"" + soundnum + "\" />";
				}
			}
			catch (Exception e)
			{
				Utility.ThrowError("サウンドエフェクト解析中にエラーが発生しました。", e);
			}
			return res;
		}

		/// <summary>
		/// Describes a text frame: its text with normalised breaks, the font of the whole range,
		/// colour, word wrap, alignment and margins.
		/// </summary>
		private string GetText(Microsoft.Office.Interop.PowerPoint.TextFrame texframe)
		{
			string res = null;
			res = "";
			string text = null;
			long wordwi = 0;

			string halign = null;
			string valign = null;
			try
			{
				//テキストを作る
				text = texframe.TextRange.Text.Replace("\r\n", "\n");
				// CRLF is handled first so it becomes one LF and not two; lone CRs then become LF,
				// and in-paragraph line breaks become tabs.
				text = text.Replace("\r", "\n");
				text = text.Replace("\t", "\t");
				// 行内改行（垂直タブ）はタブに置換する
				text = text.Replace((char)11, '\t');

				// Written as 1 or 0.
				if (texframe.WordWrap == MsoTriState.msoTrue)
				{
					wordwi = 1;
				}
				else
				{
					wordwi = 0;
				}

				// Alignments not listed, justify among them, fall back to Center.
				PpParagraphAlignment tanri = texframe.TextRange.ParagraphFormat.Alignment;
				switch (tanri)
				{
					case PpParagraphAlignment.ppAlignCenter:
						halign = "Center";
						break;
					case PpParagraphAlignment.ppAlignDistribute:
						halign = "Distribute";
						break;
					case PpParagraphAlignment.ppAlignLeft:
						halign = "Left";
						break;
					case PpParagraphAlignment.ppAlignRight:
						halign = "Right";
						break;
					default:
						halign = "Center";
						break;
				}

				// Unlisted anchors fall back to Middle.
				MsoVerticalAnchor attr = texframe.VerticalAnchor;
				switch (attr)
				{
					case MsoVerticalAnchor.msoAnchorBottom:
						valign = "Bottom";
						break;
					case MsoVerticalAnchor.msoAnchorBottomBaseLine:
						valign = "BottomBaseLine";
						break;
					case MsoVerticalAnchor.msoAnchorMiddle:
						valign = "Middle";
						break;
					case MsoVerticalAnchor.msoAnchorTop:
						valign = "Top";
						break;
					case MsoVerticalAnchor.msoAnchorTopBaseline:
						valign = "TopBaseline";
						break;
					default:
						valign = "Middle";
						break;
				}

				// The same BGR-with-alpha encoding as the slide background: black text is written
				// as 0xff000000.
				long cr = 0xFF000000 + texframe.TextRange.Font.Color.RGB;

				// Only the text is escaped; the font name goes into the attribute as it stands.
				res = "<TEXT "
						+ "text=\"" + System.Security.SecurityElement.Escape(text) + "\" "
						+ "font=\"" + texframe.TextRange.Font.Name + "\" "
						+ "size=\"" + texframe.TextRange.Font.Size + "\" "
						+ "colorbgr" + "=\"0x" + Convert.ToString(cr, 16) + "\" "
						+ "wordwrap=\"" + wordwi + "\" "
						+ "halign=\"" + halign + "\" "
						+ "valign=\"" + valign + "\" "
						+ "margintop=\"" + texframe.MarginTop + "\" "
						+ "marginbottom=\"" + texframe.MarginBottom + "\" "
						+ "marginleft=\"" + texframe.MarginLeft + "\" "
						+ "marginright=\"" + texframe.MarginRight + "\" "
						+ "/>";
			}
			catch (Exception e)
			{
				Utility.ThrowError("テキスト解析中にエラーが発生しました。", e);
			}
			return res;
		}

		/// <summary>
		/// Builds a PAGE element for a shape that has a PAGE type. Only the transition type
		/// computes a destination, with the same gSlideInfo rules as slide transitions but without
		/// wrapping to 0 for a ribbon name; an id lookup also passes over hidden slides. Other
		/// types keep dst_id -1.
		/// </summary>
		private string GetPageControl(Slide sld, Microsoft.Office.Interop.PowerPoint.Shape shp)
		{
			string res = null;
			res = "";
			try
			{
				string type = SellazaShape.GetAttributeParam("PAGE", "type", ref shp);
				if (!string.IsNullOrEmpty(type))
				{
					// srcid is the 1-based index of the slide that holds the shape.
					int srcid = sld.SlideIndex;
					int dstid = -1;

					switch (type)
					{
						// The destination rules mirror the slide transition code in ExecExport.
						case "transition":
							string _dst = SellazaShape.GetAttributeParam("PAGE", "dst", ref shp);
							int i = 0;
							switch (_dst)
							{
								case "next":
									// 次の標準スライド
									if (srcid == gLastPage)
									{
										dstid = gFirstPage;
									}
									else
									{
										for (i = srcid; i <= gSlideNum; i++)
										{
											if (gSlideInfo[i].mPageType == "standard")
											{
												dstid = gSlideInfo[i].mPageId;
												break;
											}
										}
									}
									break;
								case "prev":
									// 前の標準スライド
									if (srcid == gFirstPage)
									{
										dstid = gLastPage;
									}
									else
									{
										for (i = srcid - 2; i >= 0; i--)
										{
											if (gSlideInfo[i].mPageType == "standard")
											{
												dstid = gSlideInfo[i].mPageId;
												break;
											}
										}
									}
									break;
								default:
									// ページを検索する
									bool srcFound = false;
									// An unknown id, or one that belongs only to hidden slides,
									// falls back to the next standard slide, wrapping from the
									// last standard page to the first.
									int dstsrc = System.Convert.ToInt32(_dst);
									for (i = 0; i <= gSlideNum; i++)
									{
										if (gSlideInfo[i].mSlideId == dstsrc && gSlideInfo[i].mPageId != -1)
										{
											dstid = gSlideInfo[i].mPageId;
											srcFound = true;
											break;
										}
									}
									if (srcFound == false)
									{
										if (srcid == gLastPage)
										{
											dstid = gFirstPage;
										}
										else
										{
											for (i = srcid; i <= gSlideNum; i++)
											{
												if (gSlideInfo[i].mPageType == "standard")
												{
													dstid = gSlideInfo[i].mPageId;
													break;
												}
											}
										}
									}
									break;
							}
							break;
					}

					// A positive destination id names its slide; -1 leaves the name empty.
					string dstName = "";
					if (dstid > 0)
						dstName = gSlideInfo[dstid - 1].mSlideName;

					// The source name is looked up through the 0-based slot srcid - 1.
					res = "<PAGE " +
						"type=\"" + type + "\" " +
						"src_id=\"" + (srcid) + "\" " +
						"src_name=\"" + gSlideInfo[srcid - 1].mSlideName + "\" " +
						"dst_id=\"" + (dstid) + "\" " +
						"dst_name=\"" + dstName + "\" />";
				}
			}
			catch (Exception e)
			{
				Utility.ThrowError("ページ操作情報を解析中にエラーが発生しました。", e);
			}
			return res;
		}

		/// <summary>
		/// Returns a MESSAGE element that carries only the element attribute as its name, or an
		/// empty string when that attribute is missing.
		/// </summary>
		private string GetMessage(Microsoft.Office.Interop.PowerPoint.Shape shp)
		{
			string res = null;
			res = "";
			try
			{
				string type = SellazaShape.GetAttributeParam("MESSAGE", "element", ref shp);
				if (!string.IsNullOrEmpty(type))
				{
					res = "<MESSAGE name=\"" + type + "\" ";

					res = res + "/>";
				}
			}
			catch (Exception e)
			{
				Utility.ThrowError("メッセージの設定取得に失敗しました。", e);
			}
			return res;
		}
		/// <summary>
		/// Builds a NUMBER element when a name is set. The set_id, max, min, init, comma, format
		/// and digit values are copied as they stand.
		/// </summary>
		private string GetNumber(Microsoft.Office.Interop.PowerPoint.Shape shp, string base_path)
		{
			string res = null;
			res = "";
			try
			{
				string num_name = SellazaShape.GetAttributeParam("NUMBER", "name", ref shp);
				if (!string.IsNullOrEmpty(num_name))
				{
					string num_ali = SellazaShape.GetAttributeParam("NUMBER", "align", ref shp);
					// left, center and right map to 1, 0 and 3; any other value passes through
					// unchanged.
					if (num_ali == "left")
						num_ali = "1";
					else if (num_ali == "center")
						num_ali = "0";
					else if (num_ali == "right")
						num_ali = "3";

					// float maps to 0 and integer to 1; other values pass through unchanged.
					string num_type = SellazaShape.GetAttributeParam("NUMBER", "type", ref shp);
					if (num_type == "float")
						num_type = "0";
					else if (num_type == "integer")
						num_type = "1";

					res = "<NUMBER " + 
						"name=\"" + num_name + "\" " +
						"set_id=\"" + SellazaShape.GetAttributeParam("NUMBER", "set_id", ref shp) + "\" " +
						"max=\"" + SellazaShape.GetAttributeParam("NUMBER", "max", ref shp) + "\" " +
						"min=\"" + SellazaShape.GetAttributeParam("NUMBER", "min", ref shp) + "\" " +
						"init=\"" + SellazaShape.GetAttributeParam("NUMBER", "init", ref shp) + "\" " +
						"comma=\"" + SellazaShape.GetAttributeParam("NUMBER", "comma", ref shp) + "\" " +
						"align=\"" + num_ali + "\" " +
						"type=\"" + num_type + "\" " +
						"format=\"" + SellazaShape.GetAttributeParam("NUMBER", "format", ref shp) + "\" " +
						"digit=\"" + SellazaShape.GetAttributeParam("NUMBER", "digit", ref shp);

					// The unit attributes are appended only when set, each one closing the
					// previous value's quote.
					string _str = SellazaShape.GetAttributeParam("NUMBER", "pre_unit", ref shp);
					if(!string.IsNullOrEmpty(_str))
					{
						res = res + "\" pre_unit=\"" + _str;
					}
					_str = SellazaShape.GetAttributeParam("NUMBER", "post_unit", ref shp);
					if(!string.IsNullOrEmpty(_str))
					{
						res = res + "\" post_unit=\"" + _str;
					}

					
					res = res + "\" />";
				}
			}
			catch (Exception e)
			{
				Utility.ThrowError("メッセージの設定取得に失敗しました。", e);
			}
			return res;
		}
		/// <summary>
		/// Builds a GRAPH element when a name is set.
		/// </summary>
		private string GetGraph(Microsoft.Office.Interop.PowerPoint.Shape shp)
		{
			string res = "";
			try
			{
				string gr_name = SellazaShape.GetAttributeParam("GRAPH", "name", ref shp);
				if (!string.IsNullOrEmpty(gr_name))
				{
					string _str = SellazaShape.GetAttributeParam("GRAPH", "color1", ref shp);
					// Colours are stored as r,g,b strings and split into separate attributes:
					// 255,128,0 gives color1_r 255, color1_g 128 and color1_b 0. A colour with
					// fewer than three parts makes the index access throw, which is reported as a
					// graph error.
					string[] cor1 = _str.Split(',');

					_str = SellazaShape.GetAttributeParam("GRAPH", "color2", ref shp);
					string[] cor2 = _str.Split(',');

					res = "<GRAPH " +
						"name=\"" + gr_name + "\" " +
						"type=\"" + SellazaShape.GetAttributeParam("GRAPH", "type", ref shp) + "\" " +
						"style=\"" + SellazaShape.GetAttributeParam("GRAPH", "style", ref shp) + "\" " +
						"size=\"" + SellazaShape.GetAttributeParam("GRAPH", "size", ref shp) + "\" " +
						"interval=\"" + SellazaShape.GetAttributeParam("GRAPH", "interval", ref shp) + "\" " +
						"num=\"" + SellazaShape.GetAttributeParam("GRAPH", "num", ref shp) + "\" " +
						"bg=\"" + SellazaShape.GetAttributeParam("GRAPH", "bg", ref shp) + "\" " +
						// 色情報は　数字で取る
						"color1_r=\"" + cor1[0] + "\" " +
						"color1_g=\"" + cor1[1] + "\" " +
						"color1_b=\"" + cor1[2] + "\" " +
						"color2_r=\"" + cor2[0] + "\" " +
						"color2_g=\"" + cor2[1] + "\" " +
						"color2_b=\"" + cor2[2] + "\" " +
						"/>";
				}
			}
			catch (Exception e)
			{
				Utility.ThrowError("グラフの設定取得に失敗しました。", e);
			}
			return res;
		}

		/// <summary>
		/// Writes one PICTURE line for each file in the resolved folder whose name ends in
		/// lowercase .png or .bmp, in the order Directory.GetFiles returns them, then returns the
		/// PATTERN_ANIMATION element. A missing folder, or one with no images, returns an empty
		/// string.
		/// </summary>
		private string GetPatternAnimation(Microsoft.Office.Interop.PowerPoint.Shape shp, string basepath, StreamWriter file)
		{
			string res = "";
			try
			{
				string number = SellazaShape.GetAttributeParam("PATTERN_ANIMATION", "name", ref shp);
				if (!string.IsNullOrEmpty(number))
				{
					// init must parse as an integer even when the folder turns out to be empty.
					int init = int.Parse(SellazaShape.GetAttributeParam("PATTERN_ANIMATION", "init", ref shp));
					string file_path = Utility.GetAbsolutePath(Globals.Main.Application.ActivePresentation.Path, SellazaShape.GetAttributeParam("PATTERN_ANIMATION", "path", ref shp));
					if (Directory.Exists(file_path))
					{
						int imageNumber = 0;
						// The folder path is made absolute against the presentation's folder.
						string[] files = System.IO.Directory.GetFiles(file_path);
						foreach (string filepath in files)
						{
							if (filepath.EndsWith(".png") == true || filepath.EndsWith(".bmp") == true)
							{
								// 画像をシェイプの代わりに出力する
								file.WriteLine("\t\t\t<PICTURE file=\"" + Utility.GetRelativePath(basepath, filepath) + "\" />");
								imageNumber++;
							}
						}
						// init is clamped to the last frame: init 7 with 5 frames gives 4.
						if (imageNumber > 0)
						{
							if (init >= imageNumber)
								init = imageNumber - 1;

							res = "<PATTERN_ANIMATION "
							+ "name=\"" + number + "\" "
							+ "init=\"" + init + "\" />";

						}
					}
				}
			}
			catch (Exception e)
			{
				Utility.ThrowError("パターンアニメーションの設定取得に失敗しました。", e);
			}
			return res;
		}

		private string GetParameterControl(Microsoft.Office.Interop.PowerPoint.Shape shp)
		{
			string res = "";
			try
			{
				
				// 処理
				if (SellazaShape.HasAttributeData("PARAM_CTRL", shp) == true)
				{
					// 今回使うシェイプのフラグ全ての取得
					int flag = int.Parse(SellazaShape.GetAttributeParam("PARAM_CTRL", "flag", ref shp));

					// Flag bits: 1 position range, 2 size range, 4 rotation range, 8 and 16 colour
					// ranges, 32 transparency. The flag 33 turns on the position and transparency
					// ranges only.
					int useX = flag & 0x0001;
					int useSize = flag & 0x0002;
					int useRot = flag & 0x0004;
					int useC0 = flag & 0x0008;
					int useC1 = flag & 0x0010;
					int useTran = flag & 0x0020;

					// フラグ以外は共通で定義
					res = "<PARAMETER_CONTROL "
						+ "name=\"" + SellazaShape.GetAttributeParam("PARAM_CTRL", "name", ref shp) + "\" "
						+ "p_min=\"" + SellazaShape.GetAttributeParam("PARAM_CTRL", "p_min", ref shp) + "\" "
						+ "p_max=\"" + SellazaShape.GetAttributeParam("PARAM_CTRL", "p_max", ref shp) + "\" "
						+ "init=\"" + SellazaShape.GetAttributeParam("PARAM_CTRL", "init", ref shp) + "\" "
						+ "time=\"" + (int)(float.Parse(SellazaShape.GetAttributeParam("PARAM_CTRL", "time", ref shp)) * 60f) + "\" "
						+ "speed_type=\"" + SellazaShape.GetAttributeParam("PARAM_CTRL", "speed_type", ref shp) + "\" "
						+ "pivot=\"" + SellazaShape.GetAttributeParam("PARAM_CTRL", "pivot", ref shp) + "\" "
						+ "use_flag=\"" + SellazaShape.GetAttributeParam("PARAM_CTRL", "flag", ref shp) + "\"";
					// time, and wait_start further down, are converted from seconds to sixtieths:
					// 1.5 gives 90.
					res = res
						+ " add_action=\"" + SellazaShape.GetAttributeParam("PARAM_CTRL", "add_action", ref shp) + "\""
						+ " auto_start=\"" + SellazaShape.GetAttributeParam("PARAM_CTRL", "auto_start", ref shp) + "\"";

					// ターゲットがある場合は待ち時間を出力する
					string wait_str = SellazaShape.GetAttributeParam("PARAM_CTRL", "p_target", ref shp);
					// wait_start is read only when a target is set; otherwise 0 is written.
					if (!string.IsNullOrEmpty(wait_str))
					{
						res = res + " wait_start=\"" + (int)(float.Parse(SellazaShape.GetAttributeParam("PARAM_CTRL", "wait_start", ref shp)) * 60f) + "\"";
					}
					else
                    {
                        res = res + " wait_start=\"0\"";
					}


					// ターゲット
					if (!string.IsNullOrEmpty(wait_str))
					{
						res = res + " p_target=\"" + wait_str + "\"";
					}

					// 移動範囲
					if (useX > 0)
					{
						// 出力します
						res = res
							+ " x_min=\"" + SellazaShape.GetAttributeParam("PARAM_CTRL", "x_min", ref shp) + "\""
							+ " x_max=\"" + SellazaShape.GetAttributeParam("PARAM_CTRL", "x_max", ref shp) + "\""
							+ " y_min=\"" + SellazaShape.GetAttributeParam("PARAM_CTRL", "y_min", ref shp) + "\""
							+ " y_max=\"" + SellazaShape.GetAttributeParam("PARAM_CTRL", "y_max", ref shp) + "\"";
					}

					//  サイズ操作だったら、幅と高さ移動範囲を記述する
					if (useSize > 0)
					{
						// 出力します
						float minW = (float.Parse(SellazaShape.GetAttributeParam("PARAM_CTRL", "w_min", ref shp)) / 100.0f);
						// Size limits are percentages turned into factors with two decimals: 150
						// becomes 1.50.
						float maxW = (float.Parse(SellazaShape.GetAttributeParam("PARAM_CTRL", "w_max", ref shp)) / 100.0f);
						float minH = (float.Parse(SellazaShape.GetAttributeParam("PARAM_CTRL", "h_min", ref shp)) / 100.0f);
						float maxH = (float.Parse(SellazaShape.GetAttributeParam("PARAM_CTRL", "h_max", ref shp)) / 100.0f);
						res = res
							+ " w_min=\"" + minW.ToString("F2") + "\""
							+ " w_max=\"" + maxW.ToString("F2") + "\""
							+ " h_min=\"" + minH.ToString("F2") + "\""
							+ " h_max=\"" + maxH.ToString("F2") + "\"";
					}

					// 回転操作
					if (useRot > 0)
					{
						// 出力します
						res = res
							+ " r_min=\"" + SellazaShape.GetAttributeParam("PARAM_CTRL", "r_min", ref shp) + "\""
							+ " r_max=\"" + SellazaShape.GetAttributeParam("PARAM_CTRL", "r_max", ref shp) + "\"";
					}

					// 色制御
					if (useC0 + useC1 > 0)
					{
						// 出力します
						res = res
							+ " c0_min=\"" + SellazaShape.GetAttributeParam("PARAM_CTRL", "c0_min", ref shp) + "\""
							+ " c0_max=\"" + SellazaShape.GetAttributeParam("PARAM_CTRL", "c0_max", ref shp) + "\""
							+ " c1_min=\"" + SellazaShape.GetAttributeParam("PARAM_CTRL", "c1_min", ref shp) + "\""
							+ " c1_max=\"" + SellazaShape.GetAttributeParam("PARAM_CTRL", "c1_max", ref shp) + "\""
							+ " c2_min=\"" + SellazaShape.GetAttributeParam("PARAM_CTRL", "c2_min", ref shp) + "\""
							+ " c2_max=\"" + SellazaShape.GetAttributeParam("PARAM_CTRL", "c2_max", ref shp) + "\"";
					}

					// 透過率制御
					if (useTran > 0)
					{
						// Alphaはint型なので、int型に変換する必要がある。
						int minT = (255 * int.Parse(SellazaShape.GetAttributeParam("PARAM_CTRL", "t_min", ref shp)) / 100);
						// Transparency percentages become 0 to 255 with integer division: 50 gives
						// 127.
						int maxT = (255 * int.Parse(SellazaShape.GetAttributeParam("PARAM_CTRL", "t_max", ref shp)) / 100);
						res = res
							+ " t_min=\"" + minT + "\""
							+ " t_max=\"" + maxT + "\"";
					}

					// 最後の締め
					res = res + " />";
				}
			}
			catch (Exception e)
			{
				Utility.ThrowError("パラメータ制御の設定取得に失敗しました。", e);
			}
			return res;
		}


		/// <summary>
		/// 信号出力を取得する
		/// </summary>
		/// <param name="shp">取得するシェイプ</param>
		/// <returns>取得して変換したコマンド文字列</returns>
		private string GetOutSignalInfo(Microsoft.Office.Interop.PowerPoint.Shape shp)
		{
			string res = "";
			try
			{
				string led_attrib = SellazaShape.GetAttributeParam("OUT_SIGNAL", "led", ref shp);
				if (!string.IsNullOrEmpty(led_attrib))
				{
					string _set = SellazaShape.GetAttributeParam("OUT_SIGNAL", "out", ref shp);

					// 有効なデータは返す
					res = "<OUT_SIGNAL led=\"" + led_attrib + "\" out=\"" + _set + "\" />";
				}
			}
			catch (Exception e)
			{
				Utility.ThrowError("信号出力情報の設定取得に失敗しました。", e);
			}

			return res;
		}
		/// <summary>
		/// Writes a COLOR_SET element with exactly 24 COLOR entries, color0 to color23, but only
		/// when color_set is 1 and SHAPE_COLOR data exists.
		/// </summary>
		private void GetColorSet(Microsoft.Office.Interop.PowerPoint.Shape shp, StreamWriter file)
		{
			try
			{
				if (SellazaShape.GetAttributeParam("SHAPE", "color_set", ref shp) == "1" &&
					SellazaShape.HasAttributeData("SHAPE_COLOR", shp) == true)
				{
					
					string colsetstr = SellazaShape.GetAttributeParam("SHAPE_COLOR", "name", ref shp);
					file.WriteLine("\t\t\t<COLOR_SET name=\"" + colsetstr + "\" >");

					// 有効なデータは返す
					for(int i=0;i<24;i++)
					{
						// Each entry is an r,g,b string; an entry with fewer than three parts
						// makes the index access throw, which is reported as a colour-set error.
						string key = "color" + i;
						string colred = SellazaShape.GetAttributeParam("SHAPE_COLOR", key, ref shp);

						string[] convRGB = colred.Split(',');
						
						file.WriteLine("\t\t\t\t<COLOR r=\"" + convRGB[0] + "\" g=\"" + convRGB[1] + "\" b=\"" + convRGB[2] +"\" />");
					}

					file.WriteLine("\t\t\t</COLOR_SET>");
				}
			}
			catch (Exception e)
			{
				Utility.ThrowError("カラーセットの設定取得に失敗しました。", e);
			}
		}

		/// <summary>
		/// 画像サイズをカットして変更する処理
		/// </summary>
		/// <param name="png_str"></param>
		/// <param name="shp"></param>
		/// <returns></returns>
		private bool TrimmingImage(string png_str, Microsoft.Office.Interop.PowerPoint.Shape shp)
		{
			// Crops the image at png_str to the shape's size in whole units and saves the result
			// over the same file.
			bool res = false;
			float shap = 2;
			float shwp = 2;
			try
			{
				
				TextFrame Text = null;

				// Horizontal, vertical and vertical far-east text boxes crop from the origin;
				// every other shape starts the crop at twice the surplus.
				if (shp.Type == MsoShapeType.msoTextBox)
				{
					Text = shp.TextFrame;

					if (Text.Orientation == MsoTextOrientation.msoTextOrientationHorizontal)
					{
						shap = 0;
						shwp = 0;
					}
					else if (Text.Orientation == MsoTextOrientation.msoTextOrientationVertical)
					{
						shap = 0;
						shwp = 0;
					}
					else if (Text.Orientation == MsoTextOrientation.msoTextOrientationVerticalFarEast)
					{
						shap = 0;
						shwp = 0;
					}
				}

				Draw::Image im = Draw::Image.FromFile(png_str);

				// A size of zero or less falls back to the image's own dimension.
				int trimw = (int)shp.Width;
				if (trimw <= 0)
					trimw = im.Width;

				int trimh = (int)shp.Height;
				if (trimh <= 0)
					trimh = im.Height;

				// 余白を削る
				int cw = (int)((im.Width - trimw) * shap);
				// An image 120 wide for a 100-wide shape gives cw 40 with factor 2, and 0 for the
				// text boxes above.
				int ch = (int)((im.Height - trimh) * shwp);





				// The source rectangle at cw,ch is copied into a canvas of the shape's size.
				Draw::Rectangle cloneImageRect = new Draw::Rectangle(
					cw,
					ch,
					trimw - 0,
					trimh - 0
				);

				Draw::Rectangle canvasRect = new Draw::Rectangle(
					0,
					0,
					trimw,
					trimh
				);

				Draw::Image canvas = new Draw::Bitmap(trimw, trimh);
				Draw::Graphics g = Draw::Graphics.FromImage(canvas);


				g.DrawImage(im, canvasRect, cloneImageRect, Draw::GraphicsUnit.Pixel);
				g.Dispose();
				im.Dispose();
				canvas.Save(png_str, Draw::Imaging.ImageFormat.Png);
				canvas.Dispose();

				res = true;
			}
			catch (Exception e)
			{
				Utility.ThrowError("画像のトリミング中にエラーが発生しました。", e);
			}

			return res;
		}

		/// <summary>
		/// Maps a text frame's alignment and anchor to a pivot. Horizontal text takes hor from the
		/// alignment (left 0, centre 1, right 2) and ver from the vertical anchor (top 0, middle 1,
		/// bottom 2). Other orientations swap the roles; AnchorNone gives hor 2, and unmatched
		/// values give 1.
		/// </summary>
		private PivotType GetTextPivotType(TextFrame textframe)
		{
			PivotType res = PivotType.CenterCenter;
			int hor = 0;
			int ver = 0;

			try
			{
				// 座標系を考慮したテキストの出力指定用
				if (textframe.Orientation == MsoTextOrientation.msoTextOrientationHorizontal)
				{
					PpParagraphAlignment ali = textframe.TextRange.ParagraphFormat.Alignment;
					switch (ali)
					{
						case PpParagraphAlignment.ppAlignCenter:
							hor = 1;
							break;
						case PpParagraphAlignment.ppAlignLeft:
							hor = 0;
							break;
						case PpParagraphAlignment.ppAlignRight:
							hor = 2;
							break;
						default:
							hor = 1;
							break;
					}

					MsoVerticalAnchor vr = textframe.VerticalAnchor;
					switch (vr)
					{
						case MsoVerticalAnchor.msoAnchorBottom:
							ver = 2;
							break;
						case MsoVerticalAnchor.msoAnchorMiddle:
							ver = 1;
							break;
						case MsoVerticalAnchor.msoAnchorTop:
							ver = 0;
							break;
						default:
							ver = 1;
							break;
					}
				}
				else
				{
					PpParagraphAlignment ali = textframe.TextRange.ParagraphFormat.Alignment;
					switch (ali)
					{
						case PpParagraphAlignment.ppAlignCenter:
							ver = 1;
							break;
						case PpParagraphAlignment.ppAlignLeft:
							ver = 0;
							break;
						case PpParagraphAlignment.ppAlignRight:
							ver = 2;
							break;
						default:
							ver = 1;
							break;
					}

					MsoHorizontalAnchor hrz = textframe.HorizontalAnchor;
					switch (hrz)
					{
						case MsoHorizontalAnchor.msoAnchorNone:
							hor = 2;
							break;
						case MsoHorizontalAnchor.msoAnchorCenter:
							hor = 1;
							break;
						case MsoHorizontalAnchor.msoHorizontalAnchorMixed:
							hor = 1;
							break;
						default:
							hor = 1;
							break;
					}
				}

				// Centred and top-anchored gives 1 + 0 x 3 = 1, CenterTop.
				res = (PivotType)(hor + ver * 3);

			}
			catch (Exception e)
			{
				Utility.ThrowError("テキストのピボット解析中にエラーが発生しました。", e);
			}
			return res;
		}

		/// <summary>
		/// Decides whether two image files look the same at a tolerance set by level. Identical
		/// paths count as similar without any loading, and files that cannot be loaded as images
		/// count as different.
		/// </summary>
		private bool CheckSimilarFile(string fpath1, string fpath2, int level)
		{
			bool res = false;
			if (fpath1 == fpath2)
			{
				return true;
			}

			try
			{
				Draw::Image im1 = null;
				Draw::Image im2 = null;

				try
				{
					im1 = Draw::Image.FromFile(fpath1);
					im2 = Draw::Image.FromFile(fpath2);
				}
				catch (Exception)
				{
					// 比較する画像がファイルでなかった場合は処理しない
					if (im1 != null)
						im1.Dispose();
					return res;
				}

				// 比較したい画像の縦横比が異なる場合は、リターン
				int wi = 32;
				// Tolerance r is 0.02 x level, so level 2 gives 0.04.
				float r = 0.02f * level;
				float imw1 = (float)im1.Width / (float)im1.Height;
				float imw2 = (float)im2.Width / (float)im2.Height;
				if (imw1 > 0)
				{
					// The aspect ratios must differ by no more than r relative to the first image:
					// 2.0 against 2.06 passes at level 2, because 0.03 is within 0.04.
					if (Math.Abs(imw2 - imw1) / imw1 > r)
					{
						im1.Dispose();
						im2.Dispose();
						return res;
					}
				}
				else
				{
					im1.Dispose();
					im2.Dispose();
					return res;
				}

				// Both images are scaled to 32 x 32 with bicubic interpolation, so the comparison
				// ignores their original size.
				Draw::Bitmap bm = new Draw::Bitmap(wi, wi);
				Draw::Bitmap bm2 = new Draw::Bitmap(wi, wi);
				Draw::Graphics g = Draw::Graphics.FromImage(bm);
				g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
				g.DrawImage(im1, 0, 0, wi, wi);
				Draw::Graphics g2 = Draw::Graphics.FromImage(bm2);
				g2.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
				g2.DrawImage(im2, 0, 0, wi, wi);

				int accordance = 0;
				for (int y = 0; y <= wi - 1; ++y)
				{
					for (int x = 0; x <= wi - 1; ++x)
					{
						Draw::Color col1 = bm.GetPixel(x, y);
						Draw::Color col2 = bm2.GetPixel(x, y);

						// A pixel matches when every channel, alpha included, differs by less than
						// r of its full range; at level 2 that is a difference under about 10.
						float dasR2 = (Convert.ToInt32(col1.R) - Convert.ToInt32(col2.R)) / 255.0f;
						float dasG2 = (Convert.ToInt32(col1.G) - Convert.ToInt32(col2.G)) / 255.0f;
						float dasB2 = (Convert.ToInt32(col1.B) - Convert.ToInt32(col2.B)) / 255.0f;
						float dasA2 = (Convert.ToInt32(col1.A) - Convert.ToInt32(col2.A)) / 255.0f;

						// 各成分の差が許容範囲内なら一致とみなす
						if (Math.Abs(dasR2) < r && Math.Abs(dasG2) < r && Math.Abs(dasB2) < r && Math.Abs(dasA2) < r)
						{
							accordance++;
						}
					}
				}

				// The images count as similar when the matches reach 32 x 32 x (1 - r)^2; at level
				// 2 that is 1024 x 0.9216, truncated to 943 pixels.
				int h = (int)(wi * wi * ((1.0F - r)* (1.0F - r)));
				if (accordance >= h)
				{
					res = true;
				}
				im1.Dispose();
				im2.Dispose();

				bm.Dispose();
				bm2.Dispose();

			}
			catch (Exception e)
			{
				Utility.ThrowError("画像比較中にエラーが発生しました。", e);
			}
			return res;
		}


		/// <summary>
		/// コリジョンマップのメッシュサイズを係数から取得する
		/// </summary>
		/// <returns>取得したメッシュサイズ</returns>
		private int GetCollisionMeshSize()
		{
			// Level 0 or less gives 0, levels 1 to 4 give (5 - level) x 4, and level 5 or more
			// gives 1: level 1 gives 16 and level 4 gives 4.
			int res = 0;

			// Reads the collision level from the option file each time it is called.
			OptionParam opt = SellazaIni.GetExportOptionFromFile();
			 
			int lv = int.Parse(opt.CollisionLevel);


			// 0:オフの場合は出力しない
			if (lv <= 0)
				return res;

			// メッシュ値の出力
			if (lv >= 5)
				res = 1;
			else
				res = (5-lv) * 4;

			return res;
		}

		/// <summary>
		/// シェイプIDを元にシェイプの色を設定する
		/// </summary>
		/// <param name="shp">処理するシェイプ</param>
		/// <param name="shpid">色として設定するシェイプID</param>
		private void SetShapeRGBByShapeId(Microsoft.Office.Interop.PowerPoint.Shape shp, int shpid)
		{
			try
			{
				// IDを16進数のRGB値に格納する
				int r = (shpid & 0x00ff0000) >> 16;
				// Only the low 24 bits of the id are used: id 0x012345 gives r 0x01, g 0x23 and b
				// 0x45, and higher bits are lost.
				int g = (shpid & 0x0000ff00) >> 8;
				int b = shpid & 0x000000ff;

				// Text, shadow, outline and 3D are removed and the fill is made solid and opaque,
				// so every rendered pixel of the shape carries exactly the id colour. A group or a
				// picture has no text frame to empty.
				if (shp.HasTextFrame == MsoTriState.msoTrue)
					shp.TextFrame.DeleteText();
				shp.Shadow.Visible = Microsoft.Office.Core.MsoTriState.msoFalse;
				shp.Line.Visible = Microsoft.Office.Core.MsoTriState.msoFalse;
				shp.Fill.Solid();
				shp.Fill.Transparency = 0f;
				// Packed red-low, so the rendered pixel shows R = r, G = g and B = b.
				shp.Fill.ForeColor.RGB = r + (g << 8) + (b << 16);
				shp.ThreeD.Visible = Microsoft.Office.Core.MsoTriState.msoFalse;
			}
			catch(Exception e)
			{
				Utility.ThrowError("シェイプにシェイプIDを元にRGB値を設定できませんでした。", e);
			}
		}

		/// <summary>
		/// コリジョンマップを作成したBitmapをアーカイブにエクスポートする
		/// </summary>
		/// <param name="act_sld">書き出すスライド</param>
		/// <returns>相対パスの作成したファイル名</returns>
		private string CreateCollisionMap(Microsoft.Office.Interop.PowerPoint.Slide act_sld, string apefile)
		{
			// Builds a collision bitmap for one slide. It duplicates the slide to the end, paints
			// the background red, keeps only button shapes recoloured to their id, renders the
			// copy to a temporary BMP, and shrinks that render by the mesh size. The result is
			// saved as <name>_S<index>_COLMAP.bmp in the resource folder, and its relative path is
			// returned.
			string res = null;
			// とりあえず無効値（ダミー値を入れた）
			res = "";



			// The mesh size divides the slide's point size into the map's pixel size.
			int collisionMesh = GetCollisionMeshSize();

			// The slide currently shown is saved so it can be selected again after the temporary
			// slide is deleted.
			Microsoft.Office.Interop.PowerPoint.Presentation ppt = Globals.Main.Application.ActivePresentation;

			// アクティブなビューを取得
			Microsoft.Office.Interop.PowerPoint.Slide Current = Globals.Main.Application.ActiveWindow.View.Slide;




			// ダミースライドを作って処理を行う
			// 複数を出したいけど、枚数を増やしてしまうと調査がやりにくいので、
			// 二重処理を覚悟して処理する
			int dupindex = ppt.Slides.Count + 1;
			// The copy goes to the end of the deck and is deleted on every path that follows.
			act_sld.Duplicate().MoveTo(dupindex);

			Microsoft.Office.Interop.PowerPoint.Slide dupsld = ppt.Slides[dupindex];
			// The background 255 is pure red in the red-low layout. The later pass turns any pixel
			// with red above 0 into white, so an id colour survives only when its red byte is 0,
			// which holds for ids below 65536.
			dupsld.FollowMasterBackground = MsoTriState.msoFalse;
			// 背景は "255"（赤）で指定する
			dupsld.Background.Fill.ForeColor.RGB = (255);


			// スライド内の他のシェイプを削除
			try
			{

				// The loop runs downwards because deleting a shape shifts the indexes of the
				// shapes after it.
				for (int i = dupsld.Shapes.Count; i >= 1; i--)
				{
					Microsoft.Office.Interop.PowerPoint.Shape tshape = dupsld.Shapes[i];

					if (tshape.Type == Microsoft.Office.Core.MsoShapeType.msoGroup)
					{
						// A group counts as a button when the group or any of its members has the
						// button effect without HIDE_SHAPE. The group and all its members then
						// take the group's id colour, so the whole area maps to one id; otherwise
						// the whole group is deleted.
						int grId = tshape.Id;
						bool gridFlag = false;
						if(SellazaShape.GetAttributeParam("SHAPE", "effect", ref tshape) == "button" && SellazaShape.HasAttributeData("HIDE_SHAPE", tshape) == false)
						{
							gridFlag = true;
						}
						foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in tshape.GroupItems)
						{
							Microsoft.Office.Interop.PowerPoint.Shape sharea = shape;
							if (SellazaShape.GetAttributeParam("SHAPE", "effect", ref sharea) == "button" && SellazaShape.HasAttributeData("HIDE_SHAPE", shape) == false)
							{
								gridFlag = true;
							}
						}

						// ボタンのシェイプが含まれていたら、グループ化されたシェイプを全て出力する

						if (gridFlag == true)
						{
							SetShapeRGBByShapeId(tshape, grId);

							foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in tshape.GroupItems)
							{
								SetShapeRGBByShapeId(shape, grId);
							}
							continue;
						}
						else
						{
							tshape.Delete();
						}
					}
					else
					{
						Microsoft.Office.Interop.PowerPoint.Shape attr_shp = null;
						attr_shp = (Microsoft.Office.Interop.PowerPoint.Shape)tshape;
						// A single shape is kept only when its effect is button and it is not
						// hidden.
						if (SellazaShape.GetAttributeParam("SHAPE", "effect", ref attr_shp) == "button" && SellazaShape.HasAttributeData("HIDE_SHAPE", attr_shp) == false)
						{
							SetShapeRGBByShapeId(tshape, tshape.Id);
						}
						else
						{
							tshape.Delete();
						}
					}
				}
			}
			catch (Exception e)
			{
				dupsld.Delete();
				Utility.ThrowError("コリジョンスライド作成中にエラーが発生しました。", e);
			}


			// 指定ファイルの表示・ファイル名作成
			{
				// The resource folder is the export path without its extension; it is created here
				// if missing.
				string filepath = apefile.Substring(0, apefile.LastIndexOf("."));
				if (!Directory.Exists(filepath))
				{
					Directory.CreateDirectory(filepath);
				}

				// The map is named after the presentation without its extension, plus the slide
				// index.
				string filename = Globals.Main.Application.ActivePresentation.Name;

				if (filename.LastIndexOf(".") > 0)
				{
					filename = filename.Substring(0, filename.LastIndexOf(".")) + "_S" + act_sld.SlideIndex + "_COLMAP" + ".bmp";
				}
				else
				{
					filename = filename + "_S" + act_sld.SlideIndex + "_COLMAP" + ".bmp";
				}
				string savebmp = Path.Combine(filepath, filename);

				// 判定画像の作成
				{
					// The full-size render goes to a fixed collision.bmp in the preview folder and
					// is deleted after use.
					string previewDir = Path.Combine(Utility.GetOutputDir(), "Sellaza", "preview");
					string previewDir2 = Path.Combine(previewDir, "preview");
					try
					{
						if (!Directory.Exists(previewDir2))
						{
							Directory.CreateDirectory(previewDir2);
						}

						previewDir2 = Path.Combine(previewDir2, "collision.bmp");


						((Microsoft.Office.Interop.PowerPoint._Slide)dupsld).Export(
							previewDir2,
							"bmp",
							0,
							0);
					}
					catch (Exception e)
					{
						res = "";
						dupsld.Delete();
						Utility.ThrowError("コリジョンスライド出力中にエラーが発生しました。", e);
					}

					int apptW = (int)Globals.Main.Application.ActivePresentation.PageSetup.SlideWidth;
					int apptH = (int)Globals.Main.Application.ActivePresentation.PageSetup.SlideHeight;


					// apptW / collisionMesh is integer division before Ceiling: 960 / 16 gives 60,
					// and 1000 / 16 gives 62.
					int imw = (int)Math.Ceiling((double)(apptW / collisionMesh));
					int imh = (int)Math.Ceiling((double)(apptH / collisionMesh));
					try
					{
						Draw::Image im = Draw::Image.FromFile(previewDir2);

						Draw::Bitmap bm = new Draw::Bitmap(imw, imh, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
						Draw::Graphics g = Draw::Graphics.FromImage(bm);
						// Nearest-neighbour scaling takes colours straight from source pixels, so
						// the id colours are not blended.
						g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
						g.DrawImage(im, 0, 0, imw, imh);
						im.Dispose();

						for (int cy = 0; cy <= imh - 1; cy++)
						{
							for (int cx = 0; cx <= imw - 1; cx++)
							{
								Draw::Color col = bm.GetPixel(cx, cy);
								Draw::Color nowcol = new Draw::Color();

								// 背景（赤）は白にし、それ以外はIDの色を残す
								if (col.R > 0)
								{
									nowcol = Draw::Color.FromArgb(0, 255, 255, 255);
								}
								else
								{
									// Id pixels keep only green and blue, which carry the low 16
									// bits of the id.
									nowcol = Draw::Color.FromArgb(0, 0, col.G, col.B);
								}
								bm.SetPixel(cx, cy, nowcol);
							}
						}
						g.Dispose();
						// The shrunk map is saved under the name built above.
						bm.Save(savebmp, System.Drawing.Imaging.ImageFormat.Bmp);
						bm.Dispose();

					}
					catch (Exception e)
					{
						res = "";
						dupsld.Delete();
						Utility.ThrowError("コリジョンマップ作成中にエラーが発生しました。", e);
					}
					// The temporary slide is removed and the previously shown slide selected
					// again.
					dupsld.Delete();

					Current.Select();
					File.Delete(previewDir2);

					// アーカイブファイル相対
					{
						string basedir = filepath.Substring(0, filepath.LastIndexOf(Path.DirectorySeparatorChar) - 1);
						res = Utility.GetRelativePath(basedir, savebmp);
						return res;
					}
				}// #判定画像の作成
			}
		}

		/// <summary>
		/// QRコードを作成して出力する
		/// </summary>
		/// <param name="path">出力するパス</param>
		/// <param name="str">QRコードに変換する文字列</param>
		/// <param name="version">QRコードのバージョン</param>
		private void CreateQRCode(string path, string str, int width, int height, int version)
		{
			// The native library writes a bitmap derived from path. It is scaled with nearest
			// neighbour to the smaller of width and height and saved as a PNG at path; a
			// non-square shape puts the code in the centre of a transparent canvas.
			try
			{
				string bmppath = path.Substring(0, path.LastIndexOf(".")) + "bmp";
				CreateEncodeData(bmppath, str, version);

				// size is the shorter side, so the code stays square.
				int size = height;
				if (width < height)
					size = width;

				Draw::Image im = Draw::Image.FromFile(bmppath);
				Draw::Bitmap bmp1 = new Draw::Bitmap(size, size);
				Draw::Graphics g1 = Draw::Graphics.FromImage(bmp1);
				g1.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
				g1.DrawImage(im, 0, 0, size, size);
				g1.Dispose();
				im.Dispose();

				if (size == width && size == height)
				{
					bmp1.Save(path, System.Drawing.Imaging.ImageFormat.Png);
				}
				else
				{
					// A 200 x 100 shape gets a 100 x 100 code placed at x 50, y 0.
					Draw::Image canvas = new Draw::Bitmap(width, height);
					Draw::Graphics gp = Draw::Graphics.FromImage(canvas);
					Draw::Rectangle origin3 = new Draw::Rectangle(0, 0, size, size);
					Draw::Rectangle retangle3 = new Draw::Rectangle((width - size)/2, (height - size)/2, size, size);
					gp.DrawImage(bmp1, retangle3, origin3, Draw::GraphicsUnit.Pixel);
					canvas.Save(path, Draw::Imaging.ImageFormat.Png);
					canvas.Dispose();
					gp.Dispose();
					bmp1.Dispose();
				}
			}
			catch (Exception e)
			{
				Utility.ThrowError("QRコード作成中にエラーが発生しました。", e);
			}
		}

		#region Apeファイルをアーカイブ
		/// <summary>
		/// Runs two external tools in turn: the first turns the export file into an .afc file and
		/// the second compiles that into an .afb file, both in the preview folder. The output names
		/// come from the part of apefile beyond the length of the preview folder path, so apefile
		/// must lie under that folder: &lt;out&gt;\Sellaza\preview\demo.xml gives \demo.afc and
		/// \demo.afb there.
		/// </summary>
		public void ConvertApeToAfb(string apefile)
		{
			// The preview folder under the output directory; apefile is expected to begin with
			// this path.
			string output = Utility.GetOutputDir() + @"\Sellaza\preview";
			int difflen = apefile.Length - output.Length;
			string arcbase = apefile.Substring(apefile.Length - difflen, difflen);
			arcbase = arcbase.Substring(0, arcbase.LastIndexOf('.'));
			string outafc = output + arcbase + ".afc";
			string outafb = output + arcbase + @".afb";
			string tracknow = "";

			try
			{
				// AfcBuilderを呼び出す。

				tracknow = "AfcBuilder:afcファイルの作成中にエラーが発生しました。";

				// tracknow names the running stage, so any failure reported by the catches says
				// which tool was involved.
				string file = Sellaza.SellazaPath + @"\AfcBuilder.exe";

				Process p = new Process();
				p.StartInfo.FileName = file;
				p.StartInfo.Arguments = @"""" + apefile + @"""";
				p.StartInfo.CreateNoWindow = true;
				p.StartInfo.UseShellExecute = false;
				p.StartInfo.RedirectStandardOutput = true;
				outputlog = new StringBuilder();
				p.OutputDataReceived += new DataReceivedEventHandler(delegate(object obj, DataReceivedEventArgs args)
				{
					outputlog.AppendLine(args.Data);
				});
				p.Start();
				p.BeginOutputReadLine();
				p.WaitForExit();
				string str = GetToolsErrorLog();
				// A non-zero exit code is reported together with any text the tool wrote between
				// Error tags.
				if (p.ExitCode != 0)
				{
					Utility.ThrowError("afcファイルの作成中にエラーが発生しました。", "apeファイルからafcファイルへのコンバートに失敗しました" + str);

				}
				p.Dispose();

				// The output file must also exist, since a zero exit code alone is not taken as
				// success.
				if (!File.Exists(outafc))
				{
					Utility.ThrowError("afcファイルの作成中にエラーが発生しました。", "afcファイルが存在しません" + str);
				}

				// SpangleCompilerを呼び出す
				tracknow = "SpangleCompiler:afbファイルの作成中にエラーが発生しました。";

				string f2 = Sellaza.SellazaPath + @"\SpangleCompiler.exe";

				// 命令定義ファイル、ライセンスファイルがあれば使う
				string optstr = "";
				// The instruction definition and licence files are passed only when present, each
				// as one quoted option.
				if (File.Exists(Sellaza.SellazaPath + "\\SellazaInstruction.def"))
				{
					optstr = @" ""-script_inst_file_name=" + Sellaza.SellazaPath + "\\SellazaInstruction.def" + @"""";
				}
				if (File.Exists(Utility.GetOutputDir() + "\\sellaza.alic"))
				{
					optstr = optstr + @" ""-alic_file_name=" + Utility.GetOutputDir() + "\\sellaza.alic" + @"""";
				}

				
				Process p2 = new Process();
				p2.StartInfo.FileName = f2;
				p2.StartInfo.Arguments = @"""" + outafc + @"""" + optstr;
				p2.StartInfo.CreateNoWindow = true;
				p2.StartInfo.UseShellExecute = false;
				p2.StartInfo.RedirectStandardOutput = true;
				outputlog = new StringBuilder();
				p2.OutputDataReceived += new DataReceivedEventHandler(delegate(object obj, DataReceivedEventArgs args)
				{
					outputlog.AppendLine(args.Data);
				});
				p2.Start();
				p2.BeginOutputReadLine();
				p2.WaitForExit();
				string str2 = GetToolsErrorLog();
				if (p2.ExitCode != 0)
				{
					Utility.ThrowError("afbファイルの作成中にエラーが発生しました。", "afcファイルのコンパイルに失敗しました" + str2);

				}
				p2.Close();

				if (File.Exists(outafb) == false)
				{
					Utility.ThrowError("afbファイルの作成中にエラーが発生しました。", "afbファイルが存在しません" + str2);
				}
				
			}
			catch (Win32Exception e)
			{
				
				// Failures are shown and logged with the stage from tracknow; they are not
				// rethrown here.
				Utility.DispError(e, tracknow + "\r" + "関連付けられているファイルを開いているときにエラーが発生しました。");
				Utility.LogError(e, tracknow + "\r" + "関連付けられているファイルを開いているときにエラーが発生しました。");
			}
			catch (FileNotFoundException e)
			{
				Utility.DispError(e, tracknow + "\r" + "PATH 環境変数に、引用符を含む文字列があります。");
				Utility.LogError(e, tracknow + "\r" + "PATH 環境変数に、引用符を含む文字列があります。");
			}
			catch (Exception e)
			{
				Utility.DispError(e, tracknow);
				Utility.LogError(e, tracknow);
			}
			
		}
		#endregion
	}
}
