/*
 * Writes a tree of OrcaObject nodes as indented UTF-8 XML, either to a named file or to a
 * temporary file that is read back into an XmlDocument. Serialize counts the nodes for progress
 * reporting and clears a read-only flag on the target. It then opens the stream through
 * CreateFileStream, optionally writing a four-byte header and Deflate-compressing the rest. Next
 * it writes the header, walks the tree in WriteObjectParams and writes the footer. The xmlWriter
 * field is shared state set by each entry point, so the header, footer and attribute writers work
 * only inside that writer's using block. Failures set ErrorMessage and return false or null, and
 * the partial file is deleted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Xml;
using System.IO;
using System.IO.Compression;

namespace VellaNia.BrireRen.Core
{
	//-----------------------------------------------------------------------------
	//	CLASS : OrcaXmlSerializer
	//-----------------------------------------------------------------------------
	/// <summary>
	///	OrcaObject のシリアライザ
	/// </summary>
	/// <remarks>
	///	OrcaObjectをファイルから読み込んだりファイルに書き込んだりする
	/// </remarks>
	///=============================================================================
	#region namespace internal feature Class
	[CLSCompliant(false)]
	internal class OrcaXmlSerializer : OrcaXmlSerializerOrigin
	{
		#region public Define & Class
		#endregion

		#region private Define & Class
		#endregion

		//  書き込み用のXMLライター
		private XmlWriter xmlWriter;

		//  シリアライズ設定
		private bool enableSerializingRelativePath = false;	// 相対パス指定するか
		/// <summary>
		///		相対パスのシリアライズフラグを取得、設定します
		/// </summary>
		public bool EnableSerializingRelativePath
		{
			get { return enableSerializingRelativePath; }
			set { enableSerializingRelativePath = value; }
		}

		/// <summary>
		///		著作権表記の出力フラグを取得、設定します
		/// </summary>
		public bool EnableOutputCopyright
		{
			get { return enableOutputCopyright; }
			set { enableOutputCopyright = value; }
		}

		/// <summary>
		///		絶対パスの出力フラグを取得、設定します
		/// </summary>
		public bool EnableOutputOriginalFilePath
		{
			get { return enableOutputOriginalFilePath; }
			set { enableOutputOriginalFilePath = value; }
		}

		/// <summary>
		///		ソートしてのシリアライズのフラグを取得、設定します
		/// </summary>
		public bool EnableSerializingSortProperty
		{
			get { return enableSerializingSortProperty; }
			set { enableSerializingSortProperty = value; }
		}

		private bool enableOutputCopyright		= true; /// @see OrcaXmlSerializer.EnableOutputCopyright
		/// <summary>
		/// Read by WriteXmlHeader; when false, the save path attribute is left out of the root
		/// element.
		/// </summary>
		private bool enableOutputOriginalFilePath = true; /// @see OrcaXmlSerializer.EnableOutputOriginalFilePath
		/// <summary>
		/// Used only when a type's member list is first built. That list is then kept in
		/// typeMemberCache, so changing this flag later does not reorder types this instance has
		/// already written.
		/// </summary>
		private bool enableSerializingSortProperty;	//  ソートしてシリアライズするか

		// 圧縮出力オプション
		/// <summary>
		///		圧縮出力フラグを取得、設定します。
		/// </summary>
		/// <value></value>
		public bool EnableCompression { get; set; }

		/// <summary>
		///		Header of *.orcz file
		/// </summary>
		private readonly byte[] BinHeader = new byte[] { (byte)'O', (byte)'R', (byte)'C', (byte)'A' };

		// シリアライズキャッシュ
		private Dictionary<string, bool> serializeStrCache = new Dictionary<string, bool>(); // シリアライズ可否キャッシュ（string型）
		/// <summary>
		/// Keyed by OrcaType and never cleared, so the OrcaSerializeable lookup runs once per type
		/// for the lifetime of this instance.
		/// </summary>
		private Dictionary<System.Type, bool> serializeCache = new Dictionary<System.Type, bool>(); // シリアライズ可否キャッシュ（型情報）
		/// <summary>
		/// Holds each type's readable and writable public properties that are not marked
		/// OrcaSerializeable(false), already sorted if sorting was on when the entry was made.
		/// </summary>
		private Dictionary<System.Type, MemberInfo[]> typeMemberCache = new Dictionary<System.Type, MemberInfo[]>();	// 型情報メンバキャッシュ
		/// <summary>
		/// Keyed by the reflected type's full name joined directly to the member name. A null value
		/// records that the member has no OrcaDefaultValueAttribute, so the reflection lookup is
		/// not repeated.
		/// </summary>
		private Dictionary<string, OrcaDefaultValueAttribute> defaultValueCache = new Dictionary<string, OrcaDefaultValueAttribute>(); // 既定値キャッシュ

		/// <summary>
		///		<see cref="OrcaXmlSerializer"/> クラスの、新しいインスタンスを初期化します。
		/// </summary>
		/// <remarks>
		///		只一つの<see cref="OrcaManager"/> インスタンスを持つ、新しいインスタンスを初期化します。
		/// </remarks>
		/// <param name="orcaManager">Orcaマネージャー</param>
		public OrcaXmlSerializer( OrcaManager orcaManager ) {
			// Kept for GetObjectCount, which asks the manager to enumerate the subtree below a
			// root.
			this.orcaManager = orcaManager;
		}

		/// <summary>
		/// 指定したパスに<see cref="OrcaObject"/>をシリアライズして保存します
		/// </summary>
		/// <remarks>進捗通知なしでシリアライズ処理を実行する</remarks>
		/// <param name="saveFname">保存パス</param>
		/// <param name="rootObj">保存を開始する<see cref="OrcaObject"/></param>
		/// <param name="orcaTreeName">Orcaツリー名</param>
		/// <returns>
		///		成功時にtrue 失敗時にfalse
		/// </returns>
		public bool Serialize( string saveFname, OrcaObject rootObj, string orcaTreeName ) {
			// Passes null for both the progress callback and the user object.
			return Serialize( saveFname, rootObj, orcaTreeName, null, null );
		}

		/// <summary>
		///		指定したパスに<see cref="OrcaObject"/> をシリアライズして保存します。
		/// </summary>
		/// <remarks>進捗通知つきでシリアライズ処理を実行する</remarks>
		/// <param name="saveFname">シリアライズ先のファイル名</param>
		/// <param name="rootObj">シリアライズのオブジェクト起点</param>
		/// <param name="orcaTreeName">シリアライズするOrcaTree名</param>
		/// <param name="progressFunc">進捗通知用dgt宣言</param>
		/// <param name="userObject">ユーザ定義オブジェクト。進捗通知用。呼び出し引数に自動的にセットされる。</param>
		/// <returns>
		///		成功時にtrue 失敗時にfalse
		/// </returns>
		public bool Serialize( string saveFname, OrcaObject rootObj
		                       , string orcaTreeName, OrcaManager.DelegateSerializingProgress progressFunc , object userObject ) {
			// A null root throws instead of returning false. Only failures after this point are
			// reported through ErrorMessage.
			if ( rootObj == null ) {
				throw new ArgumentNullException( "rootObj" );
			}
			// The type check runs before the file is opened, so an existing file is not truncated
			// when the root is rejected.
			if ( !IsSerializeable( rootObj ) ) {
				throw new InvalidOperationException( "rootObj is marked as OrcaSerializeable(false)" );
			}

			//	保存前にエラーメッセージを初期化しておく
			ErrorMessage = string.Empty;

			//	オブジェクト数カウント
			long totalCount = GetObjectCount( rootObj );
			// currentTagCount is reset so that each node written by WriteObjectParams counts up
			// from zero against totalCount.
			SetProgressInfo( progressFunc, userObject, totalCount );
			currentTagCount = 0;

			//	進捗表示（キャンセルチェック付き）
			if ( !InvokeProgressFunc() ) return false;

			//	書き込み先が読み取り専用の場合は、書き込み可能に変更する
			if ( File.Exists( saveFname ) ) {
				// Only the ReadOnly bit is removed, and other attributes are kept, so
				// FileMode.Create can then overwrite the file.
				var info = new FileInfo( saveFname );
				if ( info.IsReadOnly ) {
					var attr = File.GetAttributes( saveFname );
					attr &= ~FileAttributes.ReadOnly;
					File.SetAttributes( saveFname, attr );
				}
			}

			//	ファイルストリームの初期化: 失敗した場合は、 ErrorMessage にメッセージが既に格納されています。
			var fs = CreateFileStream( saveFname );
			// CreateFileStream has already put the exception message in ErrorMessage.
			if ( fs == null ) return false;

			//	終了時のクリーンアップ
			using ( var _1 = fs ) {
				//	ストリームの初期化
				Stream stream = fs;

				//	圧縮モードによって ストリームをラップします
				if ( this.EnableCompression ) {
					//	ファイルストリームを明示的に書き込み ストリームをラップする
					fs.Write( BinHeader, 0, BinHeader.Length );
					// The header is written raw to fs before the wrap, so a reader can tell a
					// compressed file from plain XML. leaveOpen is true, so closing the
					// DeflateStream leaves fs for the using block to dispose.
					stream = new DeflateStream( fs, CompressionMode.Compress, true );
				}
				if ( stream != null ) {
					//	オブジェクトのシリアライズ
					var xmlWriterSettings = new XmlWriterSettings();
					xmlWriterSettings.Encoding = System.Text.Encoding.UTF8;
					xmlWriterSettings.Indent = true;
					// Assigns the shared field that WriteXmlHeader, WriteXmlFooter and
					// SubWritePropertyAttributes write through.
					using ( xmlWriter = XmlWriter.Create( stream, xmlWriterSettings ) ) {
						//	ツリーAttribute名の要素のみ書き込み
						WriteXmlHeader( saveFname, orcaTreeName );

						//	オブジェクトリストの書き込み
						//	書き込みに失敗した場合は、ファイルを削除して終了する
						if ( !SerializeSubObjects( rootObj ) ) {
							// The writer and both streams are closed first so the file handle is
							// released before DeleteFile removes the partial output.
							xmlWriter.Close();
							stream.Close();
							fs.Close();
							DeleteFile( saveFname );
							return false;
						}
						//	フッタの書き出し
						WriteXmlFooter();

					}
					// Closing after the writer flushes the remaining compressed data into fs.
					// Without compression this closes fs itself, and the using block disposes it
					// again.
					stream.Close();

					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// シリアライズ対象のオブジェクト数を取得します
		/// </summary>
		/// <param name="rootObject">起点のオブジェクト</param>
		/// <returns>起点を含むオブジェクト数</returns>
		private long GetObjectCount( OrcaObject rootObject ) {
			// Enumerate lists only the nodes below rootObject, so the root is added to the count.
			// For example, three descendants give 4.
			var list = orcaManager.Enumerate(rootObject); //	Children以下のOrcaObjectのリストを取得
			// With no list, only the root is counted.
			if ( list == null ) return 1;
			return list.Count + 1;	//	とりだしたOrca用オブジェクトをリスト化して その数＋１ の値を返す
		}


		/// <summary>
		///		OrcaObjectをXmlDocumentにして返します。
		/// </summary>
		/// <remarks>
		/// 　保存可否判断用の OrcaSerializeableプロパティがfalseの配下のオブジェクトは無視されます。
		/// </remarks>
		/// <param name="rootObj">起点のオブジェクト。排他属性で起点より上階層は無視される。</param>
		/// <param name="orcaTreeName">Orcaツリー名</param>
		/// <returns>成功時はXmlDocument。失敗時はnull。</returns>
		public XmlDocument GetXmlDocument( OrcaObject rootObj, string orcaTreeName ) {
			// The random name has no directory part, so the temporary file is created in the
			// current working directory. This path never wraps the stream in DeflateStream, so
			// EnableCompression has no effect here.
			var randomFileName = System.IO.Path.GetRandomFileName();
			var parentObj = rootObj.Parent;
			long totalCount = GetObjectCount( rootObj );
			// No progress callback is given, but the count and counter are still set for
			// InvokeProgressFunc.
			SetProgressInfo( null, null, totalCount );
			currentTagCount = 0;

			//	進捗表示（キャンセルチェック付き）
			if ( !InvokeProgressFunc() ) return null;

			//	存在する場合は、上書きを前提にファイル 属性をクリアする
			if ( File.Exists( randomFileName ) ) {
				var info = new FileInfo( randomFileName );
				if ( info.IsReadOnly ) {
					var attr = File.GetAttributes( randomFileName );
					attr &= ~FileAttributes.ReadOnly;
					File.SetAttributes( randomFileName, attr );
				}
			}
			//	ファイルストリームの初期化
			//	初期化に失敗した場合は、 ErrorMessage にメッセージが既に格納されています。
			var fileStream = CreateFileStream( randomFileName );
			if ( fileStream == null ) return null;

			//	終了時のクリーンアップ
			using ( var _1 = fileStream ) {
				//	オブジェクトのシリアライズ

				var xmlWriterSettings = new XmlWriterSettings();
				xmlWriterSettings.Encoding = System.Text.Encoding.UTF8;
				xmlWriterSettings.Indent = true;
				using ( xmlWriter = XmlWriter.Create( fileStream, xmlWriterSettings ) ) {
					//	ツリーAttribute名の要素のみ書き込み
					WriteXmlHeader( randomFileName, orcaTreeName );

					//	オブジェクトリストの書き込み
					//	書き込みに失敗した場合は、ファイルを削除して終了する
					if ( !SerializeSubObjects(rootObj) ) {
						// The stream is closed before deletion so the file handle is released.
						xmlWriter.Close();
						fileStream.Close();
						DeleteFile( randomFileName );
						return null;
					}

					//	フッタの書き出し
					WriteXmlFooter();
				}
				fileStream.Close();

				//	XML用オブジェクト
				var retDocument = new XmlDocument();
				// The document is parsed back from the temporary file after the stream has been
				// closed and flushed.
				retDocument.Load( randomFileName );

				//	一時ファイルを削除する、それに失敗した場合
				if ( !DeleteFile( randomFileName ) ) {
					// If the temporary file cannot be removed, the built document is discarded and
					// ErrorMessage holds the reason.
					return null;
				}
				return retDocument;
			}
		}

		/// <summary>
		///		OrcaObjectをXmlDocumentにして返します。
		/// </summary>
		/// <remarks>
		///	保存可否判断用のOrcaSerializeableプロパティがfalseの配下のオブジェクトは無視されます。
		/// </remarks>
		/// <param name="rootObj">起点のオブジェクト</param>
		/// <param name="orcaTreeName">Orcaツリー名</param>
		/// <returns>成功時はXmlDocument。／失敗時はnull。</returns>
		public XmlDocument MakeXmlDocument( OrcaObject rootObj, string orcaTreeName ) {
			string randomFileName = System.IO.Path.GetRandomFileName();
			// This goes through Serialize, so a null or unserializable root throws rather than
			// returning null.
			bool  bResult = Serialize(randomFileName, rootObj, orcaTreeName);
			if (bResult) {
				XmlDocument retDocument = new XmlDocument();
				retDocument.Load(randomFileName);
				DeleteFile(randomFileName);
				return retDocument;
			}
			// Reached when Serialize fails or is cancelled, with ErrorMessage set by the failing
			// step where there is one.
			return null;
		}

		//	ヘッダの書き込み
		private void WriteXmlHeader(string saveFname , string orcaTreeName) {
			// Opens two elements, the trees element and then the tree element. WriteXmlFooter
			// closes exactly these two, and every attribute here must be written before any child
			// element starts.
			xmlWriter.WriteStartDocument();
			xmlWriter.WriteComment(" Orca XML File Format ");
			xmlWriter.WriteStartElement(ConstXmlOrcaTrees);
			if(enableOutputOriginalFilePath) {
				// For GetXmlDocument and MakeXmlDocument, this is the random temporary name, not a
				// user path.
				xmlWriter.WriteAttributeString(ConstXmlOriginalFilePath, saveFname);
			}
			xmlWriter.WriteAttributeString( "ObjectTypeExpression", "Full" );
			// Declares Base64 for binary values, matching the encoding SubWritePropertyAttributes
			// uses for byte arrays.
			xmlWriter.WriteAttributeString("BinaryEncodingType" , OrcaInternalUtilities.BinaryType.Base64.ToString());
			xmlWriter.WriteAttributeString(ConstXmlFileVersion, ConstOrcaFileFormatVerion.ToString());
			xmlWriter.WriteAttributeString(ConstXmlFileRevision, ConstOrcaFileFormatRevision.ToString());
			xmlWriter.WriteStartElement(ConstXmlOrcaTree);
			xmlWriter.WriteAttributeString(ConstXmlOrcaName, orcaTreeName);
		}

		//	フッタの書き込み
		private void WriteXmlFooter() {
			// Closes the tree element and then the trees element that WriteXmlHeader opened.
			xmlWriter.WriteEndElement();
			xmlWriter.WriteEndElement();
			if(enableOutputCopyright) {
				xmlWriter.WriteComment(" Copyright (c) Sample Works Inc. ");
			}
			xmlWriter.WriteComment(" end of document ");
			// Closes any element still open before the document ends.
			xmlWriter.WriteEndDocument();	//	残っているタグはクローズする
		}

		//	オブジェクトの書き込み
		private bool SerializeSubObjects(OrcaObject parentObj) {
			// A null root writes no objects and reports success, leaving an empty tree element.
			if (parentObj == null) return true;

			//	parentObj配下のツリーを走査して書き込み
			if (!WriteObjectParams( parentObj, parentObj )) {
				return false;
			}
			return true;
		}

		//	書き込み
		private bool WriteObjectParams(OrcaObject targetObj , OrcaObject rootObj) {
			// Holds the ancestors whose elements are still open. Popping one closes its element,
			// which keeps the XML nesting equal to the object tree.
			Stack<OrcaObject> enumStack = new Stack<OrcaObject>();

			// The root's element is opened before the loop. At the top of each pass, an element
			// for targetObj is open but has no attributes yet.
			xmlWriter.WriteStartElement(ConstXmlOrca);
			// Walks depth-first through Child and Next without recursion. Siblings of the root are
			// never visited because the root is tested by reference. For root R with children A
			// (which has child A1) and B, the output is R{A{A1},B}. A1 closes itself and A, then B
			// opens, and closing B pops R and ends the walk.
			while (true) {
				if (!IsSerializeable(targetObj)) {
					// An unserializable node is skipped with its whole subtree. Its already-open
					// empty element is reused for the next sibling, and the root takes no sibling.
					targetObj = object.ReferenceEquals(targetObj, rootObj) ? null : targetObj.Next;
					if (targetObj != null) continue;

					// No sibling remains: the empty element is closed and ancestors are popped and
					// closed until one has a sibling or the root is reached.
					if (enumStack.Count > 0) {
						xmlWriter.WriteEndElement();
						while (enumStack.Count > 0) {
							targetObj = enumStack.Pop();
							xmlWriter.WriteEndElement();
							if (object.ReferenceEquals(targetObj, rootObj))
								return true;
							if (targetObj.Next != null)
								break;
						}
						if (targetObj.Next == null)
							return true;
						xmlWriter.WriteStartElement(ConstXmlOrca);
						targetObj = targetObj.Next;
						continue;
					}
					// Reached only when the root itself is unserializable. Serialize rejects that
					// case earlier, but GetXmlDocument does not.
					throw new InvalidOperationException(
						"Cannot write a root object which marked as OrcaSerializeable(false).");
				}

				// Writes the name, the property values and the type as attributes of the open
				// element.
				SubWritePropertyAttributes(targetObj, rootObj);
				currentTagCount++;

				// A false result from the progress check aborts with elements still open. The
				// callers then delete the file.
				if (!InvokeProgressFunc()) return false;

				// Descends: a child element is opened and the parent is pushed so that it is
				// closed later.
				if (targetObj.Child != null) {
					xmlWriter.WriteStartElement(ConstXmlOrca);
					enumStack.Push(targetObj);
					targetObj = targetObj.Child;
				}
				else {
					// The last sibling, or the root itself: its element is closed, then ancestors
					// are popped and closed until one with a sibling is found. An element is
					// opened for that sibling.
					if (targetObj.Next == null || object.ReferenceEquals(targetObj, rootObj)) {
						xmlWriter.WriteEndElement();
						while (true) {
							if (enumStack.Count <= 0)
								return true;
							targetObj = enumStack.Pop();
							xmlWriter.WriteEndElement();
							if (object.ReferenceEquals(targetObj, rootObj))
								return true;
							if (targetObj.Next != null) {
								xmlWriter.WriteStartElement(ConstXmlOrca);
								break;
							}
						}
					}
					else {
						// A middle sibling: its element is closed and one is opened for the next
						// sibling.
						xmlWriter.WriteEndElement();
						xmlWriter.WriteStartElement(ConstXmlOrca);
					}
					// After a pop, targetObj is the ancestor, so this moves to the ancestor's
					// sibling.
					targetObj = targetObj.Next;
				}
			}
			return true;
		}

		//	書き込み判定
		private bool IsSerializeable(MemberInfo m) {
			// The type name and member name are joined with no separator to form the key.
			string searchKey = m.ReflectedType.FullName + m.Name;
			if (serializeStrCache.ContainsKey(searchKey)) {
				return serializeStrCache[searchKey];
			}

			// Inherited attributes count too. Any OrcaSerializeable(false) excludes the member,
			// and a member with no attribute is included.
			Object[] attributes = m.GetCustomAttributes(typeof( OrcaSerializeable ), true);
			if (attributes != null) {
				foreach (OrcaSerializeable atten in attributes ) {
					if ( ! atten.Serializeable ) {
						serializeStrCache.Add( searchKey, false );
						return false;
					}
				}
			}
			serializeStrCache.Add(searchKey, true);
			return true;
		}

		//	値が既定値かどうか判定
		private bool IsEqualDefaultValue(MemberInfo m, Object value) {
			bool ret = false;
			OrcaDefaultValueAttribute defaultValue = null;

			string searchKey = m.ReflectedType.FullName + m.Name;
			if (defaultValueCache.ContainsKey(searchKey)) {
				defaultValue = defaultValueCache[searchKey];
			}
			else {
				var attribs = m.GetCustomAttributes(typeof(OrcaDefaultValueAttribute), true);
				if (attribs != null && attribs.Length > 0) {
					// Only the first matching attribute is used.
					defaultValue = (OrcaDefaultValueAttribute)attribs[0];
					defaultValueCache.Add(searchKey, defaultValue);
				}
				else {
					defaultValueCache.Add(searchKey, null);
				}
			}

			//	アトリビュートで指定された値と、実際の値を比較して、等価かどうか返す
			if (defaultValue != null && OrcaDefaultValueAttribute.Equals( defaultValue, value)) {
				ret = true;
			}

			// Members without an OrcaDefaultValueAttribute are never treated as default, so they
			// are written whenever their value is non-null.
			return ret;
		}

		//	シリアライズ可否判定
		private bool IsSerializeable(OrcaObject obj) {
			// Uses OrcaType rather than the runtime type as both the key and the attribute source.
			System.Type t = obj.OrcaType;
			if (serializeCache.ContainsKey(t))
				return serializeCache[t];

			OrcaSerializeable attr =
				(OrcaSerializeable) Attribute.GetCustomAttribute(t, typeof (OrcaSerializeable));
			// A type with no OrcaSerializeable attribute is serializable.
			if (attr == null) {
				serializeCache.Add(t, true);
				return true;
			}
			if (!attr.Serializeable) {
				serializeCache.Add(t, false);
				return false;
			}
			serializeCache.Add(t, true);
			return true;
		}

		//	アトリビュートの書き込み
		private void SubWritePropertyAttributes(OrcaObject targetObj, OrcaObject rootObj) {
			System.Type t = targetObj.OrcaType;
			// The name is written first and the type name last, with the property attributes
			// between them.
			xmlWriter.WriteAttributeString(ConstXmlOrcaName, targetObj.OrcaName);

			//	書き込み対象のアトリビュートをリストアップする
			MemberInfo[] mis = null;
			if (typeMemberCache.ContainsKey(t)) {
				mis = typeMemberCache[t];
			}
			else {
				// Keeps only public instance properties that can be both read and written and are
				// not excluded by IsSerializeable.
				mis = t.GetMembers(BindingFlags.Instance | BindingFlags.Public);
				var list = new List<MemberInfo>();

				foreach (var mi in mis) {
					if (mi.MemberType == MemberTypes.Property) {
						var pi = mi as PropertyInfo;
						if (pi != null) {
							if (pi.CanRead && pi.CanWrite && IsSerializeable(mi)) {
								list.Add(mi);
							}
						}
					}
				}
				//	sortして要素を出力するか
				if (this.EnableSerializingSortProperty) {
					// Sorts by name when the flag is on. Otherwise the order is whatever
					// GetMembers returns.
					list.Sort((mi1, mi2) => String.Compare(mi1.Name, mi2.Name));
				}
				mis = list.ToArray();
				typeMemberCache.Add(t, mis);
			}

			//	属性値の書き出し
			foreach (var mi in mis) {
				var o = OrcaInternalUtilities.GetProperty(t, targetObj, mi.Name);
				// Null property values produce no attribute at all.
				if (o != null) {
					string result = string.Empty;
					//	値が既定値かどうか判定し、既定値であれば書き込みを行わない
					if (IsEqualDefaultValue(mi, o)) continue;

					// 属性値の判定
					// オブジェクト型（とりあえず、OrcaObject派生）がここに入ります
					var orcaObj = o as OrcaObject;
					// A property that refers to another OrcaObject is written as a path, absolute
					// or relative to targetObj.
					if (orcaObj != null) {
						if (!EnableSerializingRelativePath ) {
							result = orcaObj.UniquePath;
						}
						else {
							result = OrcaInternalUtilities.GetRelativeUniquePath( targetObj, orcaObj );
						}
					}
					
					//	byte[]であり、かつ、シリアライズによっては、BASE64 形式の文字列に変換する
					if (string.IsNullOrEmpty(result))
					{
						// Each conversion step below runs only while result is still empty. Byte
						// arrays become a Base64 string.
						var byteArray = o as byte[];
						if (byteArray != null) {
							result = OrcaInternalUtilities.ConverToOrcaBinaryString( byteArray, OrcaInternalUtilities.BinaryType.Base64 );
						}
					}



					//	文字列変換子が指定されていれば割り振る
					if ( string.IsNullOrEmpty( result ) ) {
						// The converter is looked up from the value's runtime type and must
						// convert both to and from string. If the named type cannot be resolved,
						// the later fallbacks apply.
						var at = Attribute.GetCustomAttribute(o.GetType(), typeof (TypeConverterAttribute)) as TypeConverterAttribute;
						if (at != null) {
							string cnvName = at.ConverterTypeName;
							System.Type cnvType = System.Type.GetType( cnvName );
							if ( cnvType != null ) {
								var cnv = Activator.CreateInstance( cnvType ) as System.ComponentModel.TypeConverter;
								if (cnv != null && cnv.CanConvertFrom(typeof (string)) && cnv.CanConvertTo(typeof (string))) {
									result = cnv.ConvertTo(o, typeof (string)) as string;
								}
							}
						}
					}

					if (string.IsNullOrEmpty(result)) {
						var type = o.GetType();
						if (type == typeof (System.Drawing.Color)) {
							if (string.IsNullOrEmpty(result)) {
								result = "";
							}
						}
						else if (typeof (System.Type).IsAssignableFrom(type)) {
							var mytype = (System.Type)o;
							var resultStr = mytype.AssemblyQualifiedName;
							if ( resultStr != null) {
								resultStr = System.Text.RegularExpressions.Regex.Replace(resultStr, ", Version=\\d+.\\d+.\\d+.\\d+", String.Empty);
								resultStr = System.Text.RegularExpressions.Regex.Replace(resultStr, ", Culture=\\w+", String.Empty);
								resultStr = System.Text.RegularExpressions.Regex.Replace(resultStr, ", PublicKeyToken=\\w+", String.Empty);
							}
							result = resultStr;
						}
						else if (type == typeof (DateTime)) {
							var dt = (DateTime) o;
							// In this custom format, "/" is replaced by the current culture's date
							// separator.
							result = dt.ToString("yyyy/MM/dd H:mm:ss");
						}
						else {
							// Any other value uses ToString, which for numeric types follows the
							// current culture.
							result = o.ToString();
						}
					}

					// The XML attribute takes the property's name.
					xmlWriter.WriteAttributeString(mi.Name, result);
				}
			}

			//	タイプ名を出力する
			xmlWriter.WriteAttributeString(ConstXmlOrcaType, targetObj.OrcaType.ToString());
		}

		//	書き込み用のファイルストリームを生成する
		private FileStream CreateFileStream(string saveFname) {
			try {
				// FileMode.Create truncates an existing file or creates a new one. The derived
				// exception types below are caught before ArgumentException and IOException, as C#
				// requires.
				return new FileStream(saveFname, FileMode.Create, FileAccess.Write, FileShare.Write);
			}
			catch (ArgumentNullException ex) {
				//	信じられないことが起こりました
				ErrorMessage = ex.Message;
			}
			catch (NotSupportedException ex) {
				//	パスはファイル パスではなく、名前付きパイプ
				ErrorMessage = ex.Message;
			}
			catch (FileNotFoundException ex) {
				//	ファイルが見つかりませんでした
				ErrorMessage = ex.Message;
			}
			catch (System.Security.SecurityException ex) {
				//	呼び出し側にこの操作を実行するのに、必要な許可を持っていません
				ErrorMessage = ex.Message;
			}
			catch (DirectoryNotFoundException ex) {
				//	ファイルが見つからないか、パス上のディレクトリが無効です。(例: マップしていないドライブにあります)。
				ErrorMessage = ex.Message;
			}
			catch ( UnauthorizedAccessException ex) {
				//	アクセス モード、FileAccess オブジェクトのオブジェクトで指定された要求に応じて、ファイルを開くことはできません。
				//	ファイルが読み取り専用で、要求があるアクセススレッドで、ファイルへの書き込みができない。
				ErrorMessage = ex.Message;
			}
			catch (PathTooLongException ex) {
				//	長いパスと共に名前付きパイプにアクセスしようとすると
				ErrorMessage = ex.Message;
			}
			catch (ArgumentOutOfRangeException ex) {
				//	パス名はファイルを指していません。
				ErrorMessage = ex.Message;
			}
			catch (ArgumentException ex) {
				//	保存パスが異常です
				ErrorMessage = ex.Message;
			}
			catch (IOException ex) {
				//	ファイルを作成するための十分な領域がありません
				ErrorMessage = ex.Message;
			}

			// Returned after any of the caught exceptions. Other exception types propagate to the
			// caller.
			return null;
		}

		//	書き込み後の不要ファイル削除用メソッド
		private bool DeleteFile(string filePath) {
			try {
				// File.Delete does not throw when the file does not exist, so a missing file
				// counts as success.
				File.Delete( filePath );
			}
			catch (ArgumentNullException ex) {
				//	信じられないことが起こりました
				ErrorMessage = ex.Message;
				return false;
			}
			catch ( ArgumentException ex ) {
				//	保存パスが異常です
				ErrorMessage = ex.Message;
				return false;
			}
			catch ( DirectoryNotFoundException ex ) {
				//	指定されたパスで見つかりません。
				ErrorMessage = ex.Message;
				return false;
			}
			catch ( NotSupportedException ex ) {
				//	このプラットフォームではサポートされていません。
				ErrorMessage = ex.Message;
				return false;
			}
			catch ( UnauthorizedAccessException ex ) {
				//	アクセスが拒否されました。
				ErrorMessage = ex.Message;
				return false;
			}
			catch ( PathTooLongException ex ) {
				//	このデバイスでサポートされていない長いパスを使用してアクセスを試みたかも知れません。
				ErrorMessage = ex.Message;
				return false;
			}
			catch ( IOException ex ) {
				//	ファイルは、オペレーティング システムによって開かれているようだ。
				ErrorMessage = ex.Message;
				return false;
			}
			
			// Failures return false with the message in ErrorMessage.
			return true;
		}
	}
	#endregion
}
//=============================================================================
//	End of File
//=============================================================================
