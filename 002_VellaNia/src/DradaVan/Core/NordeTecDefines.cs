/*
 * Maps sound-list CSV headers to sound-source property names. ValidCsvHeaders checks that the
 * first eight headers name the supported parameters in a fixed order, comparing without regard to
 * case, and GetPropertyListPairedWithHeaders turns any header row into a parallel array of
 * property names, with empty strings for columns the tool does not use. The two static arrays give
 * the default property order used when no headers are supplied.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel.Design;


using VellaNia.BrireRen.Controls;
using VellaNia.DradaVan.Objects;

using VellaNia.BrireRen.Core;
using VellaNia.DradaVan.Core;

namespace VellaNia.DradaVan.Core
{
    public class NordeTecDefines
    {
        // Csvヘッダ文字列
        const string FensaRaSoundSource_OrcaName = "OrcaName";

        public static bool ValidCsvHeaders(string[] csvHeaders)
        {
            // Order matters: header i must equal the enum name of entry i.
            SoundListCsvParams[] supportedParams = new SoundListCsvParams[] 
            {
                SoundListCsvParams.FilePath,
                SoundListCsvParams.ContentsName,
                SoundListCsvParams.ContentsId,
                SoundListCsvParams.Codec,
                SoundListCsvParams.ResamplingRate,
                SoundListCsvParams.EncodingQuality,
                SoundListCsvParams.Volume,
                SoundListCsvParams.CutoffFrequency
            };

            // サポートするパラメータが格納されていない場合はfalseを返す
            if ((csvHeaders == null) || (csvHeaders.Length < supportedParams.Length))
            {
                // Null or fewer than eight headers fails; headers past the eighth are not checked.
                return false;
            }

            // 格納されている場合は、サポートするパラメータか判断する
            for (int i = 0; i < supportedParams.Length; i++)
            {
                if (csvHeaders[i] == null)
                {
                    return false;
                }
                // Upper-casing both sides makes the comparison case-insensitive, so filepath
                // matches FilePath.
                string csvParam = csvHeaders[i].ToUpper();
                string enumParam = supportedParams[i].ToString().ToUpper();

                if (!String.Equals(csvParam, enumParam))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Default property names, in the same order as the eight parameters checked by
        /// ValidCsvHeaders.
        /// </summary>
        public static string[] SoundSourceCSVFileFormatBase =
            new string[] 
                {
                    "SourceFilePath",
                    FensaRaSoundSource_OrcaName,
                    "Id",
                    "CodecType",
                    "ResamplingRateTextForCSV",
                    "HcaQuality",
                    "Volume",
                    "HcaCutOffFreqTextForCSV"
                };

        /// <summary>
        /// Appended after the base list outside command-line use, giving 15 entries; its five empty
        /// entries map to no property.
        /// </summary>
        public static string[] SoundSourceFileInfoCSVFileFormatBase =
            new string[] 
            {
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                "LastEditDateTime",
                "LastEncodeDateTime"
            };


        /// <summary>
        /// 引数で指定された項目名リストとペアになる、プロパティ名リストを返すstaticメソッド。
        /// CSVの項目を本ツールでは使用できない場合は、空白文字を返す。
        /// </summary>
        /// <param name="csvHeaders">CSVの項目名リスト</param>
        /// <returns>csvHeadersとペアになるプロパティ名リスト</returns>
        public static string[] GetPropertyListPairedWithHeaders(string[] csvHeaders, bool isComandLine)
        {
            List<string> rtnList = new List<string>();
            if (csvHeaders == null)
            {
                // Without headers the default property order is returned: 8 names in command-line
                // use, 15 otherwise.
                rtnList.AddRange(SoundSourceCSVFileFormatBase);
                if (!isComandLine)
                {
                    rtnList.AddRange(SoundSourceFileInfoCSVFileFormatBase);
                }
                return rtnList.ToArray();
            }

            // 大文字の文字列から、SoundListCsvParams型へのマッピング
            Dictionary<string, SoundListCsvParams> paramTypeDic =
                new Dictionary<string, SoundListCsvParams>();

            // Keys are upper-cased enum names, so header lookups ignore case.
            Array paramTypeArray = Enum.GetValues(typeof(SoundListCsvParams));
            foreach (object obj in paramTypeArray)
            {
                if (obj is SoundListCsvParams)
                {
                    paramTypeDic.Add(obj.ToString().ToUpper(), (SoundListCsvParams)obj);
                }
            }

            // The result is parallel to csvHeaders, one entry per header in the same order, so
            // callers can index both arrays together.
            for (int i = 0; i < csvHeaders.Length; i++)
            {
                // 本ツールでサポートしないパラメータが来た場合は、空白文字を返す
                string rtn = string.Empty;

                string paramStr = csvHeaders[i];
                if (string.IsNullOrEmpty(paramStr))
                {
                    rtnList.Add("");
                    continue;
                }

                // A header that names no enum member yields an empty entry.
                string upperParamStr = paramStr.ToUpper();
                if (!paramTypeDic.ContainsKey(upperParamStr))
                {
                    rtnList.Add("");
                    continue;
                }

                SoundListCsvParams paramType = paramTypeDic[upperParamStr];
                // Enum values without a case keep the empty default. Example with isComandLine
                // true: Volume, foo, LastEditedTime map to Volume, empty, empty.
                switch (paramType)
                {
                    case SoundListCsvParams.FilePath:
                        rtn = "SourceFilePath";
                        break;
                    case SoundListCsvParams.ContentsName:
                        rtn = FensaRaSoundSource_OrcaName;
                        break;
                    case SoundListCsvParams.ContentsId:
                        rtn = "Id";
                        break;
                    case SoundListCsvParams.Codec:
                        rtn = "CodecType";
                        break;
                    case SoundListCsvParams.ResamplingRate:
                        rtn = "ResamplingRateTextForCSV";
                        break;
                    case SoundListCsvParams.EncodingQuality:
                        rtn = "HcaQuality";
                        break;
                    case SoundListCsvParams.Volume:
                        rtn = "Volume";
                        break;
                    case SoundListCsvParams.CutoffFrequency:
                        rtn = "HcaCutOffFreqTextForCSV";
                        break;
                    case SoundListCsvParams.StreamType:
                        rtn = "StreamType";
                        break;
                    case SoundListCsvParams.PrefetchTime:
                        rtn = "PrefetchTime";
                        break;
                    case SoundListCsvParams.LastEditedTime:
                        // Both time columns map to a property only outside command-line use.
                        if (!isComandLine)
                        {
                            rtn = "LastEditDateTime";
                        }
                        break;
                    case SoundListCsvParams.LastEncodedTime:
                        if (!isComandLine)
                        {
                            rtn = "LastEncodeDateTime";
                        }
                        break;
                }
                rtnList.Add(rtn);
            }
            return rtnList.ToArray();
        }
    }
}
