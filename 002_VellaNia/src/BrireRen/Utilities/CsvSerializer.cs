/*
 * Reads and writes delimited text files as objects of one runtime type, mapping each column by
 * position to a property name from the supplied list. Deserialize opens a file or reader, and
 * ReadCsv splits each line with SplitCsvLine, strips quotes, converts the text with ChangeType and
 * assigns it by reflection, raising ProgressChanged after each line and SerializeError on format
 * failures. Serialize writes an optional header row, then one line per matching item built by
 * SerializeObject. The column order of the properties array is the only link between the two
 * directions, so it must be the same for reading and writing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.ComponentModel;
using System.Reflection;

namespace VellaNia.BrireRen.Utilities
{
    /// <summary>
    /// CSVファイルの読み書きするクラス
    /// </summary>
    public class CsvSerializer : IDisposable
    {
        /// <summary>
        /// A one-character string rather than a char, so it can be used directly with StartsWith,
        /// EndsWith, Replace and Contains.
        /// </summary>
        private const string Tag = "\"";
        private bool disposed;

        #region プロパティ
        private readonly System.Type classType;
        /// <summary>
        /// シリアル化後のクラスの型を取得
        /// </summary>
        public Type ClassType
        {
            get { return classType; }
        }

        /// <summary>
        /// Position in this array is the column index, so property j is read from field j of each
        /// line and written as field j; an empty or null entry leaves that column unmapped in both
        /// directions.
        /// </summary>
        private readonly string[] properties;
        /// <summary>
        /// シリアル化する対象のプロパティ名一覧を取得
        /// </summary>
        public string[] Properties
        {
            get { return properties; }
        }

        private readonly bool hasHeaders;
        /// <summary>
        /// ヘッダがあるか否か。
        /// </summary>
        public bool HasHeaders
        {
            get { return hasHeaders; }
        }
        #endregion

        /// <summary>
        /// Used by the path overloads of Deserialize, GetHeaderCsv and Serialize; the reader
        /// overloads use whatever encoding the caller's reader or writer already has.
        /// </summary>
        private string encodingName = "shift_jis";
        /// <summary>
        /// Only reading splits on this value; the writing methods join with a literal comma
        /// instead.
        /// </summary>
        private char separateChar = ',';
        /// <summary>
        /// CSVのセパレート文字を取得します。
        /// </summary>
        public char SeparateChar
        {
            get { return separateChar; }
        }

        #region コンストラクタ

        #region シリアル化後の型と、読み書きの対象とするプロパティの名前情報を指定

        /// <summary>
        /// クラスタイプと、プロパティ名一覧を指定して、CSVファイルの入出力を行うCsvSerializer クラスの新しいインスタンスを初期化します。
        /// ヘッダ情報はないものと解釈して動作します。
        /// </summary>
        /// <param name="classType">シリアル化後に格納するクラスのタイプ</param>
        /// <param name="properties">シリアル化の対象とするプロパティ名一覧</param>
        public CsvSerializer(Type classType, string[] properties)
        {
            this.classType = classType;
            this.properties = properties;
            this.hasHeaders = false;
        }

        /// <summary>
        /// クラスタイプ、プロパティ名一覧、およびヘッダ情報の有無を指定して、
        /// CSVファイルの入出力を行うCsvSerializer クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="classType">シリアル化後に格納するクラスのタイプ</param>
        /// <param name="properties">シリアル化の対象とするプロパティ名一覧</param>
        /// <param name="headers">ヘッダ情報の有無を設定</param>
        public CsvSerializer(Type classType, string[] properties, bool headers)
        {
            this.classType = classType;
            this.properties = properties;
            this.hasHeaders = headers;
        }
        #endregion

        /// <summary>
        /// CsvSerializer クラスのインスタンスが破棄される時にメモリを開放します。
        /// </summary>
        ~CsvSerializer()
        {
            Dispose(false);
        }
        #endregion

        #region Dispose

        /// <summary>
        /// CsvSerializer クラスの現在のインスタンスによって使用されている、
        /// すべてのリソースを解放します。
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // このインスタンスに対する、破棄メソッドを使用した明示的な呼び出しによって、
            // ガベージ コレクタがファイナライズを行う必要がなくなったことを伝える
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// <para>CsvSerializer クラスの現在のインスタンスによって使用されているアンマネージ リソースを解放し、
        /// オプションでマネージ リソースも解放します。</para>
        /// </summary>
        /// <param name="disposing">
        /// true の場合はマネージ リソースとアンマネージ リソースを解放します。
        /// false の場合はアンマネージ リソースを解放します。
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {

            }
            this.disposed = true;
        }

        #endregion

        #region メソッド
        #region シリアル化と逆シリアル化に伴うイベント

        /// <summary>
        /// 逆シリアル化の進行状況を報告する時に使用するデリゲートを定義
        /// </summary>
        public event ProgressChangedEventHandler ProgressChanged;

        /// <summary>
        /// ProgressChangedイベントを発生させます。
        /// </summary>
        protected virtual void OnProgressChanged(ProgressChangedEventArgs e)
        {
            if (ProgressChanged != null)
            {
                ProgressChanged(this, e);
            }
        }

        /// <summary>
        /// 逆シリアル化の型変換などで発生した問題があるか否かを判断する時に使用するデリゲートを定義
        /// </summary>
        public event CsvSerializeErrorEventHandler SerializeError;

        /// <summary>
        /// SerializeError イベントを発生させます。
        /// </summary>
        protected virtual void OnSerializeError(CsvSerializeErrorEventArgs e)
        {
            if (SerializeError != null)
            {
                SerializeError(this, e);
            }
        }
        #endregion

        #region Deserialize:逆シリアル化（インポート）

        /// <summary>
        /// CSVファイルを逆シリアル化してobjectの配列として返します。
        /// </summary>
        /// <param name="path">CSVファイル名（フルパス）</param>
        /// <returns>型指定にしたがい、インポートした内容からインスタンス生成された配列を返す</returns>
        public object[] Deserialize(string path)
        {
            object[] array = null;
            // FileShare.ReadWrite lets the file be opened even while another process holds it open
            // for writing.
            using (StreamReader stream = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite),
                Encoding.GetEncoding(encodingName)))
            {
                array = Deserialize(stream);
            }
            return array;
        }

        /// <summary>
        /// CSVファイルを逆シリアル化してobjectの配列として返します。
        /// </summary>
        /// <param name="stream">CSVファイルの入力ストリーム</param>
        /// <returns>型指定にしたがい、インポートした内容からインスタンス生成された配列を返す</returns>
        public object[] Deserialize(StreamReader stream)
        {
            List<object> list= ReadCsv<object>(stream);
            // ReadCsv returns null only when a SerializeError handler cancels, so null here means
            // cancelled rather than an empty file, which gives an empty array.
            if (list == null) return null;
            return list.ToArray();
        }

        /// <summary>
        /// CSVファイルからヘッダ情報を取得して文字列配列として返します。
        /// </summary>
        /// <param name="path">CSVファイル名（フルパス）</param>
        /// <returns>ヘッダ情報として格納されている文字列配列</returns>
        public string[] GetHeaderCsv(string path)
        {
            string[] csv = null;
            using (StreamReader stream = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite),
                Encoding.GetEncoding(encodingName)))
            {
                // The header line gets the same split and quote stripping as data rows, but
                // doubled quotes are left doubled here, unlike in ReadCsv.
                csv = SplitCsvLine(stream.ReadLine(), separateChar);
                for (int i = 0; i < csv.Length; i++)
                {
                    if (csv[i] != null)
                    {
                        csv[i] = csv[i].Trim();
                        // Leading whitespace is trimmed first, so a field such as ` "Name"` still
                        // loses its quotes.
                        if (csv[i].StartsWith(Tag))
                            csv[i] = csv[i].Substring(1, csv[i].Length - 1);
                        if (csv[i].EndsWith(Tag))
                            csv[i] = csv[i].Substring(0, csv[i].Length - 1);
                    }
                }
            }
            return csv;
        }

        /// <summary>
        /// StreamReader型変数から、逆シリアルしてCSV情報をList&lt;T>型に格納して返します。
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="stream">CSVファイルの入力ストリーム</param>
        /// <returns>型指定にしたがい、インポートした情報を格納したList&lt;T>を返す</returns>
        private List<T> ReadCsv<T>(StreamReader stream)
        {
            List<T> list = new List<T>();
            int i = 0;
            // Peek returns -1 only at end of stream, so each pass reads exactly one physical line.
            while (stream.Peek() != -1)
            {
                // A separator inside a quoted field does not split it. Quotes are trimmed from
                // each piece afterwards.
                string[] csv = SplitCsvLine(stream.ReadLine(), separateChar);
                // The counter i counts every line read including the header, so when the first
                // line is skipped here, data rows start at i = 1.
                if (i == 0 && this.HasHeaders)
                {
                    i++;
                    continue;
                }
                // The split always returns at least one element, so a blank line still adds an
                // instance with every property left at its default.
                if (csv != null && csv.Length > 0)
                {
                    // The type needs a public parameterless constructor; each row gets a fresh
                    // instance, and unmapped or empty columns keep whatever that constructor set.
                    object item = Activator.CreateInstance(classType);
                    for (int j = 0; j < properties.Length; j++)
                    {
                        string propertyName = properties[j];
                        // Extra fields beyond the property list are ignored, and short lines
                        // simply leave the remaining properties untouched.
                        if (string.IsNullOrEmpty(propertyName) || j >= csv.Length)
                            continue;

                        string valueText = csv[j];
                        if (string.IsNullOrEmpty(valueText))
                            continue;

                        // 前後の" を削除
                        valueText = valueText.Trim();
                        // Whether the field was quoted is recorded before stripping, because only
                        // quoted text may contain the doubled quotes that SplitCsvLine keeps; for
                        // example `"a""b"` becomes `a"b`.
                        bool quoted = valueText.StartsWith(Tag);
                        if (valueText.StartsWith(Tag))
                            valueText = valueText.Substring(1, valueText.Length - 1);
                        if (valueText.EndsWith(Tag))
                            valueText = valueText.Substring(0, valueText.Length - 1);
                        if (quoted)
                            valueText = valueText.Replace(Tag + Tag, Tag);

                        if (string.IsNullOrEmpty(valueText))
                            continue;

                        // An unknown property name stops the whole read with an exception, whereas
                        // SerializeObject just writes an empty field for the same name.
                        PropertyInfo p = classType.GetProperty(propertyName);
                        if (p == null)
                            throw new ArgumentNullException("プロパティがみつからない。" + propertyName);

                        try
                        {
                            object v = p.GetValue(item, null);
                            // The target type is the runtime type of the current value when there
                            // is one, otherwise the declared type; an object-typed property
                            // initialised to 0 therefore receives an int, not the raw string.
                            v = ChangeType(valueText, v != null ? v.GetType() : p.PropertyType);
                            p.SetValue(item, v, null);
                        }
                        catch (FormatException ex)
                        {
                            // For files without a header the first data line gives 1; with a
                            // header the first data line gives 2, matching the physical line
                            // number in the file.
                            int index1 = i + 1;
                            FormatException ex2 = new FormatException(string.Format("{0}\r\nIndex No={1}, Field Name={2}, Value={3}",
                                ex.Message, i + 1, propertyName, valueText), ex);
                            // Only FormatException reaches this handler; other errors from
                            // ChangeType, such as an overflow or an unknown enum name, propagate
                            // directly to the caller.
                            if (SerializeError != null)
                            {
                                CsvSerializeErrorEventArgs ex3 = new CsvSerializeErrorEventArgs(ex2, index1, j, propertyName, valueText);
                                OnSerializeError(ex3);
                                // If the handler does not cancel, the failing property keeps its
                                // default and the row is still added to the list.
                                if (ex3.Cancel)
                                    return null;
                            }
                            else
                            {
                                // 変換できないので、ここで中断する
                                throw ex2;
                            }
                        }
                    }
                    list.Add((T)item);
                }

                // The position is that of the underlying stream, which runs ahead of the parsed
                // line because StreamReader reads in blocks, hence the cap at 100.
                int percentage = Math.Min((int)(stream.BaseStream.Position * 100 / stream.BaseStream.Length), 100);
                OnProgressChanged(new ProgressChangedEventArgs(percentage, null));
                i++;
            }

            // A final 100 is raised even when the loop never ran.
            OnProgressChanged(new ProgressChangedEventArgs(100, null));

            return list;
        }

        internal static string[] SplitCsvLine(string line, char separateChar)
        {
            List<string> fields = new List<string>();
            StringBuilder field = new StringBuilder();
            bool inQuotes = false;
            int pos = 0;
            // Scans character by character, tracking whether the current field is inside quotes;
            // for example `a,"b,c",d` gives `a`, `"b,c"` and `d` with the quotes kept.
            while (pos < line.Length)
            {
                char c = line[pos++];
                // A quote opens quoting only when the field so far is blank or whitespace, so
                // `ab"c` keeps its quote as ordinary text.
                if (c == '"')
                {
                    if (inQuotes)
                    {
                        // Inside quotes a doubled quote is kept doubled and does not close the
                        // field, so `"x""y"` stays as written for ReadCsv to collapse.
                        if (pos < line.Length && line[pos] == '"')
                        {
                            field.Append("\"\"");
                            pos++;
                            continue;
                        }
                        inQuotes = false;
                    }
                    else if (field.ToString().Trim().Length == 0)
                    {
                        // The opening quote is still appended below, so callers must strip it
                        // themselves.
                        inQuotes = true;
                    }
                    field.Append(c);
                }
                else if (c == separateChar && !inQuotes)
                {
                    // Clearing by setting Length to zero reuses the same builder for the next
                    // field.
                    fields.Add(field.ToString());
                    field.Length = 0;
                }
                else
                {
                    field.Append(c);
                }
            }
            // The last field is added even when empty, so a line ending in a separator yields a
            // trailing empty element and an empty line yields one empty string.
            fields.Add(field.ToString());
            return fields.ToArray();
        }
        /// <summary>
        /// 指定した値を指定した型に変換して返す
        /// </summary>
        /// <param name="value">変換対象</param>
        /// <param name="conversionType">変換したい型</param>
        /// <returns>変換後のオブジェクト</returns>
        static private Object ChangeType(Object value, Type conversionType)
        {
            // Nullable types are converted as their underlying type, for example int? as int, and
            // the boxed result is assignable to the nullable property.
            Type underlyingType = Nullable.GetUnderlyingType(conversionType);
            if (underlyingType != null)
                conversionType = underlyingType;

            // string 型はそのまま返す
            if (conversionType == typeof(string))
            {
                return value;
            }

            // Enum.Parse accepts member names or numeric text; it is case-sensitive in this
            // overload.
            if (conversionType.IsEnum)
            {
                // enum 型の変換
                return Enum.Parse(conversionType, (value is string) ? (String)value : value.ToString());
            }
            else if (conversionType.IsValueType)
            {
                // 値型
                return Convert.ChangeType(value, conversionType);
            }
            else if (conversionType.IsClass)
            {
                // 参照型
                throw new ArgumentException(string.Format("{0} 型の変換は未サポートです。", conversionType.Name), "value");
            }
            else
            {
                return null;
            }
        }
        #endregion

        #region Serialize:シリアル化（エクスポート）

        /// <summary>
        /// With HasHeaders, the property names are written first as the header row.
        /// </summary>
        public void Serialize(string path, System.Collections.IEnumerable array)
        {
            using (System.IO.StreamWriter sw = new System.IO.StreamWriter(path, false, Encoding.GetEncoding(encodingName)))
            {
                this.Serialize(sw, array);
            }
        }

        public void Serialize(System.IO.StreamWriter sw, System.Collections.IEnumerable array)
        {
            // The header is the raw property names joined by commas with no quoting, and it
            // includes empty names as empty columns.
            if (this.HasHeaders)
                sw.WriteLine(string.Join(",", properties));
            foreach (Object item in array)
            {
                // The match is exact, so instances of derived types are skipped along with
                // unrelated ones.
                if (item.GetType() != this.classType)
                    continue;

                // The separator here is always a comma regardless of SeparateChar.
                object line = SerializeObject(item, properties, ",");
                sw.WriteLine(line);
            }
        }

        public static object SerializeObject(Object item, string[] propetyNames, string separatedCharctor)
        {
            StringBuilder line = new StringBuilder();

            Type type = item.GetType();

            foreach (string name in propetyNames)
            {
                // An empty name or a name the type lacks still emits a separator, keeping later
                // columns aligned with the property array.
                PropertyInfo propertyInfo = string.IsNullOrEmpty(name) ? null : type.GetProperty(name);
                if (propertyInfo != null)
                {
                    object result = propertyInfo.GetValue(item, null);
                    // Values are written with ToString; a value containing the separator or a quote
                    // is quoted with inner quotes doubled, so it reads back as one field. A null
                    // value writes nothing between the separators.
                    string text = result == null ? string.Empty : result.ToString();
                    // Only the separator and the quote trigger quoting; a value containing a line
                    // break is written unquoted and would be split across lines on reading.
                    if ((!string.IsNullOrEmpty(separatedCharctor) && text.Contains(separatedCharctor))
                        || text.Contains(Tag))
                        text = Tag + text.Replace(Tag, Tag + Tag) + Tag;
                    line.Append(text);
                    // A separator follows every field including the last, so properties A and B
                    // with values 1 and `x,y` produce `1,"x,y",`; on reading, the trailing empty
                    // field lies beyond the property list and is ignored.
                    line.Append(separatedCharctor);
                }
                else
                {
                    line.Append(separatedCharctor);
                }
            }
            return line.ToString();
        }
        #endregion
        #endregion
    }

    /// <summary>
    /// CSVの逆シリアルに時に利用する、エラー（問題発生）時のイベント
    /// </summary>
    public class CsvSerializeErrorEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Holds the physical line number computed in ReadCsv as i + 1, so it counts the header
        /// line when there is one.
        /// </summary>
        public readonly int index;
        /// <summary>
        /// Zero-based position of the column in the properties array, not a position in the header
        /// line.
        /// </summary>
        private readonly int headerIndex;
        public readonly string propertyName;
        public readonly string value;

        private readonly Exception exception;

        /// <summary>
        /// The exception passed in is the wrapping FormatException whose message already includes
        /// the line, field name and value, with the original conversion error as its inner
        /// exception.
        /// </summary>
        public CsvSerializeErrorEventArgs(Exception exception, int index, int headerIndex, string propertyName, string value)
        {
            this.exception = exception;
            this.index = index;
            this.headerIndex = headerIndex;
            this.propertyName = propertyName;
            this.value = value;
        }

        public int Index
        {
            get { return this.index; }
        }
        public int HeaderIndex
        {
            get { return this.headerIndex; }
        }
        public string PropertyName
        {
            get { return propertyName; }
        }
        public string Value
        {
            get { return value; }
        }

        public virtual Exception GetException()
        {
            return this.exception;
        }
    }

}
