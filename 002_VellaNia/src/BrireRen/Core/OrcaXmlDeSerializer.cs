/*
 * Loads an Orca tree from an XML file, which may be Deflate-compressed behind a four-byte marker,
 * and rebuilds it as OrcaObject instances registered in an OrcaManager. DeSerialize first makes a
 * full pass to count elements for progress reporting. It then skips ahead to the first OrcaTree
 * element and creates one object per element that carries a type attribute, filling its properties
 * from the element's attributes through cached string converters. Finally it replaces placeholder
 * link objects by resolving the paths they store against the tree. The shared xmlReader field
 * carries the read position between the helpers, so they only work during a DeSerialize call; type
 * lookups are cached per load, while the property, converter and enum caches live as long as the
 * instance.
 */
namespace VellaNia.BrireRen.Core
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System;
    using System.IO;
    using System.IO.Compression;
    using System.Text.RegularExpressions;
    using System.Xml;
    using System.Globalization;
    using System.Reflection;

	/// @~
	/// <summary>
	/// OrcaxmlをデシリアライズしてOrcaツリーを生成するOrcaXmlDeSerializerクラス。
	/// </summary>
	/// <remarks>
	/// </remarks>
    internal class OrcaXmlDeSerializer : OrcaXmlSerializerOrigin
    {
		/// <summary>
		/// Orcaオブジェクトの基底クラス名
		/// </summary>
		private const string ConstNameOrcaObject = "OrcaObject";

		/// @~
		/// <summary>
		/// OrcaXmlDeSerializerオブジェクト作成する。
		/// </summary>
		/// <remarks>
		/// </remarks>
		/// <param name="orcaManager"></param>
		/// OrcaManager
		/// <param name="excludedAssemblyRegexString"></param>
		/// 除外するアセンブルの正規表現文字列
		public OrcaXmlDeSerializer(OrcaManager orcaManager, string excludedAssemblyRegexString)
		{
			// The manager set here is replaced by the part parent's manager whenever DeSerialize
			// is called with a non-null partParent, and it stays replaced for later calls on this
			// instance.
			this.orcaManager = orcaManager;
			// IsExcludeAssembly matches this pattern against every assembly's full name in the
			// assembly-scanning overloads, and Regex.IsMatch throws on a null pattern, so those
			// overloads need it set.
			this.excludedAssemblyRegexString = excludedAssemblyRegexString;
		}


		/// @~
		/// <summary>
		/// 各Orcaクラスのプロパティの情報。
		/// </summary>
		/// <remarks>
		/// </remarks>
		private readonly Dictionary<Type, PropertyInfo[]> memberList = new Dictionary<Type, PropertyInfo[]>();
		
		/// @~
		/// <summary>
		/// 指定したloadFnameのOrcaXmlファイルからOrcaObjectを作成する。
		/// </summary>
		/// <remarks>
		/// </remarks>
		/// <param name="loadFname"></param>
		/// ロードするパス（ファイル名）
		/// <param name="types"></param>
		/// 生成するオブジェクトの型情報（Orcaクラスの型情報がこのメソッド内で取得されこれに変換結果が代入される）
		/// <param name="progressFunc"></param>
		/// デシリアライズ中に呼ばれる関数
		/// <param name="userObject"></param>
		/// デシリアライズ中に呼ばれる関数に渡されるユーザー引数
		/// <paramref name="OrcaObject"/>
		/// デシリアライズしてできたOrcaオブジェクト
		public OrcaObject DeSerialize(string loadFname, Type[] types, OrcaManager.DelegateSerializingProgress progressFunc, Object userObject, OrcaObject partParent)
		{
			// A missing file returns null before any progress call or cache reset. The other
			// failures below also return null, so the return value alone does not say which step
			// failed, though some of them set ErrorMessage.
			if (File.Exists(loadFname) == false)
			{
				return null;
			}

			bool clearHistory = true;

			// With a part parent the load appends into that parent's manager, so undo histories
			// are kept instead of cleared.
			if (partParent != null)
			{
				// パーツペアレントによるオーバーライド
				orcaManager = partParent.OrcaManager;

				clearHistory = false;
			}

			// タグの数をしらべる（プログレス機能のために）
			long nTag = GetXmlTagCount(loadFname);
			// The count comes from a separate full pass and is -1 when no element exists. The
			// counter reset here advances once per element in CreateOrcaObjectsRecursive and twice
			// more below, once after building and once after link resolution.
			currentTagCount = 0;
			SetProgressInfo(progressFunc, userObject, nTag);
			InvokeProgressFunc();

			// Cleared on each load so type names are looked up against this call's types array;
			// the converter, enum and property caches are not cleared.
			TypeCacheClear();

			byte[] head = new byte[BinHeader.Length];
			using (FileStream fs = new FileStream(loadFname, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			{
				if (fs == null)
				{
					return null;
				}

				Stream currentStream = fs;
				// If the first four bytes equal BinHeader, the stream is already positioned at
				// offset 4, so DeflateStream decompresses everything after the marker. Otherwise,
				// including files shorter than four bytes, the stream is rewound so the XML reader
				// starts at byte 0. GetXmlTagCount repeats the same detection, so both passes read
				// the same content.
				if ((fs.Read(head, 0, BinHeader.Length) == BinHeader.Length) && ByteSequenceEqual(head, BinHeader))
				{
					// 圧縮形式:オープンのし直し
					currentStream = new DeflateStream(fs, CompressionMode.Decompress);
					if (currentStream == null)
					{
						return null;
					}
				}
				else
				{
					currentStream.Seek(0, SeekOrigin.Begin);
				}

				OrcaObject maybeRet = null;

				// Assigning the field rather than a local lets ForwardToSearchOrcaTree,
				// CreateOrcaObjectsRecursive and SetPropertiesFromXmlAttributes continue from one
				// shared position.
				using (xmlReader = XmlReader.Create(currentStream, GetXmlReadSettings()))
				{
					if (ForwardToSearchOrcaTree())
					{
						// Histories are cleared only after an OrcaTree element has been found, so
						// a file without one leaves them untouched.
						if (clearHistory)
						{
							orcaManager.ClearHistories();
						}

						maybeRet = CreateOrcaObjectsRecursive(types, partParent);
					}
					xmlReader.Close();
				}

				currentStream.Close();

				if (maybeRet == null)
				{
					return null;
				}

				// The built subtree is added under the part parent before ResolveOrcaLink runs, so
				// link resolution happens with the subtree already in that manager.
				if (partParent != null)
				{
					partParent.OrcaManager.Add(partParent, maybeRet);
				}

				currentTagCount = currentTagCount + 1;
				InvokeProgressFunc();

				// Resolution walks the returned object, its siblings and all of their descendants.
				// An unresolved path leaves the placeholder in its property and writes
				// ErrorMessage, but the tree is still returned.
				if (enableResolveOrcaLink)
				{
					ResolveOrcaLink(maybeRet, maybeRet, enableDeSerializingRelativePath, memberList, ref ErrorMessage);
				}

				currentTagCount = currentTagCount + 1;
				InvokeProgressFunc();

				orcaManager.PerformUpdatePropertyEvent(new OrcaEventArgs(maybeRet, new OrcaObject[] { maybeRet}, null, null, OrcaEventArgs.EnumUpdateType.DeSerialized));

				return maybeRet;
			}
		}


		/// @~
		/// <summary>
		/// XML読み込み設定を取得する。
		/// </summary>
		/// <remarks>
		/// コメントと空白は無視する。
		/// </remarks>
		/// <returns></returns>
		private XmlReaderSettings GetXmlReadSettings()
		{
			XmlReaderSettings settings = new XmlReaderSettings();
			settings.IgnoreComments = true;
			settings.IgnoreWhitespace = true;
			return settings;
		}


		/// @~
		/// <summary>
		/// バイト列が等しいかどうか判定する。
		/// </summary>
		/// <remarks>
		/// </remarks>
		/// <param name="a"></param>
		/// <param name="b"></param>
		/// <returns></returns>
		private bool ByteSequenceEqual(byte[] a, byte[] b)
		{
			// Called with BinHeader and the bytes just read; arrays of different length are
			// unequal, and otherwise the first differing byte ends the comparison.
			if (a.Length != b.Length)
			{
				return false;
			}

			for (int i = 0; i < a.Length; i++)
			{
				if (a[i] != b[i])
				{
					return false;
				}
			}
			return true;
		}


		/// @~
		/// <summary>
		/// XMLファイル中の要素の数を数える。
		/// </summary>
		/// <remarks>
		/// 要素が無い場合は-1を返す。
		/// </remarks>
		/// <param name="loadFname"></param>
		/// <returns></returns>
		private long GetXmlTagCount(string loadFname)
		{
			long count = 0;
			byte[] head = new byte[BinHeader.Length];
			using (FileStream fs = new FileStream(loadFname, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			{
				Stream currentStream = fs;
				if ((fs.Read(head, 0, BinHeader.Length) == BinHeader.Length) && ByteSequenceEqual(head, BinHeader))
				{
					// 圧縮形式
					currentStream = new DeflateStream(fs, CompressionMode.Decompress);
				}
				else
				{
					currentStream.Seek(0, SeekOrigin.Begin);
				}

				// Every element is counted, including the wrapper elements that
				// ForwardToSearchOrcaTree skips and elements without a type attribute, so the
				// total can exceed the number of objects created.
				XmlReader reader = XmlReader.Create(currentStream, GetXmlReadSettings());
				while (reader.Read())
				{
					if (reader.NodeType == XmlNodeType.Element)
					{
						count++;
					}
				}
				reader.Close();
				currentStream.Close();
			}

			// Zero elements gives -1 rather than 0.
			if (count <= 0)
			{
				return -1;
			}
			return count;
		}


		/// @~
		/// <summary>
		/// 指定したアセンブリ群の型情報を使ってOrcaXmlファイルからOrcaObjectを作成する。
		/// </summary>
		/// <remarks>
		/// </remarks>
		/// <param name="loadFname"></param>
		/// <param name="asms"></param>
		/// <param name="progressFunc"></param>
		/// <param name="userObject"></param>
		/// <param name="partObject"></param>
		/// <returns></returns>
		public OrcaObject DeSerialize(string loadFname, Assembly[] asms, OrcaManager.DelegateSerializingProgress progressFunc, Object userObject, OrcaObject partObject)
		{
			// Type lookup is limited to the given assemblies, minus those matching the exclusion
			// pattern.
			Type[] types = GetTypesFromAssemblies(asms);
			return DeSerialize(loadFname, types, progressFunc, userObject, partObject);
		}


		/// @~
		/// <summary>
		/// カレントドメインの全アセンブリの型情報を使ってOrcaXmlファイルからOrcaObjectを作成する。
		/// </summary>
		/// <remarks>
		/// </remarks>
		/// <param name="loadFname"></param>
		/// <param name="progressFunc"></param>
		/// <param name="userObject"></param>
		/// <param name="partObject"></param>
		/// <returns></returns>
		public OrcaObject DeSerialize(string loadFname, OrcaManager.DelegateSerializingProgress progressFunc, Object userObject, OrcaObject partObject)
		{
			// Uses the assemblies loaded at the moment of the call; the scan is repeated on every
			// call and not cached.
			Assembly[] asms = AppDomain.CurrentDomain.GetAssemblies();
			Type[] types = GetTypesFromAssemblies(asms);
			return DeSerialize(loadFname, types, progressFunc, userObject, partObject);
		}


		/// @~
		/// <summary>
		/// 除外するアセンブリかどうか判定する。
		/// </summary>
		/// <remarks>
		/// </remarks>
		/// <param name="asmname"></param>
		/// <returns></returns>
		private bool IsExcludeAssembly(string asmname)
		{
			// The match is case-insensitive and unanchored, so the pattern can hit anywhere in the
			// full name, which also contains version, culture and public key token.
			bool isMatch = Regex.IsMatch(asmname, excludedAssemblyRegexString, RegexOptions.IgnoreCase);
			return isMatch;
		}


		/// @~
		/// <summary>
		/// 除外されないアセンブリに含まれる型の総数を取得する。
		/// </summary>
		/// <remarks>
		/// </remarks>
		/// <param name="asms"></param>
		/// <returns></returns>
		private int GetNumTypesFromAssemblies(Assembly[] asms)
		{
			// This counting pass sizes the array for GetTypesFromAssemblies. An assembly whose
			// GetTypes throws ReflectionTypeLoadException contributes nothing here, just as in the
			// fill pass.
			int num = 0;
			foreach (Assembly asm in asms)
			{
				if (IsExcludeAssembly(asm.FullName) == false)
				{
					try
					{
						Type[] asmTypes = asm.GetTypes();
						num += asmTypes.Length;
					}
					catch (ReflectionTypeLoadException)
					{
					}
				}
			}
			return num;
		}


		/// @~
		/// <summary>
		/// 除外されないアセンブリに含まれる型情報をすべて取得する。
		/// </summary>
		/// <remarks>
		/// </remarks>
		/// <param name="asms"></param>
		/// <returns></returns>
		private Type[] GetTypesFromAssemblies(Assembly[] asms)
		{
			// The method counts first and then copies. For example, assemblies with 10 and 5
			// types, where the second is excluded, give a 10-element array. The fill loop must
			// skip exactly the assemblies the counting pass skipped for index to end at num.
			int num = GetNumTypesFromAssemblies(asms);
			Type[] result = new Type[num];
			int index = 0;
			foreach (Assembly asm in asms)
			{
				if (IsExcludeAssembly(asm.FullName) == false)
				{
					try
					{
						Type[] asmTypes = asm.GetTypes();
						foreach (Type t in asmTypes)
						{
							result[index++] = t;
						}
					}
					catch (ReflectionTypeLoadException)
					{
					}
				}
			}
			return result;
		}


		/// @~
		/// <summary>
		/// OrcaTreesの中のOrcaTree要素まで読み進める。
		/// </summary>
		/// <remarks>
		/// OrcaTreesの属性からファイルバージョンとリビジョンを取得する。
		/// </remarks>
		/// <returns></returns>
		/// OrcaTreesの中にOrcaTreeが見つかればtrue
		private bool ForwardToSearchOrcaTree()
		{
			// Only elements are examined. OrcaTrees supplies fileVersion and fileRevision (null
			// when an attribute is absent). The first OrcaTree element ends the search with true
			// only if an OrcaTrees element came before it. The reader is left on that OrcaTree
			// element, and CreateOrcaObjectsRecursive takes its starting depth from there.
			bool foundTrees = false;
			while (xmlReader.Read())
			{
				if (xmlReader.NodeType == XmlNodeType.Element)
				{
					string elementName = xmlReader.Name;
					if (elementName == ConstXmlOrcaTrees)
					{
						fileVersion = xmlReader.GetAttribute(ConstXmlFileVersion);
						fileRevision = xmlReader.GetAttribute(ConstXmlFileRevision);
						foundTrees = true;
					}
					else if (elementName == ConstXmlOrcaTree)
					{
						return foundTrees;
					}
				}
			}
			return false;
		}


		/// @~
		/// <summary>
		/// 指定した型のOrcaObjectを生成する。
		/// </summary>
		/// <remarks>
		/// </remarks>
		/// <param name="parent"></param>
		/// <param name="type"></param>
		/// <returns></returns>
		private OrcaObject CreateOrcaObject(OrcaObject parent, Type type)
		{
			// Activator.CreateInstance needs a public parameterless constructor; the new object is
			// not attached to parent or to any tree here.
			OrcaObject obj = (OrcaObject)Activator.CreateInstance(type);
			return obj;
		}


		/// <summary>
		/// With the default true, DeSerialize resolves link paths after building. With false,
		/// Orca-typed properties keep their placeholder objects, whose OrcaName holds the raw path
		/// text.
		/// </summary>
		private bool enableResolveOrcaLink = true;
		
		public bool EnableResolveOrcaLink
		{
			get { return enableResolveOrcaLink; }
			set { enableResolveOrcaLink = value; }
		}

		/// <summary>
		/// With the default false, every link path is resolved from the manager's root object. With
		/// true, paths starting with '/' still resolve from the root, while all others resolve
		/// relative to the object that owns the property.
		/// </summary>
		private bool enableDeSerializingRelativePath = false;
		
		public bool EnableDeSerializingRelativePath
		{
			get { return enableDeSerializingRelativePath; }
			set { enableDeSerializingRelativePath = value; }
		}

		/// <summary>
		/// バイナリ圧縮ヘッダ用定数
		/// </summary>
		private readonly byte[] BinHeader = { (byte)'O', (byte)'R',(byte)'C', (byte)'A' };


		/// <summary>
		/// XMLリーダ
		/// </summary>
		private XmlReader xmlReader;

		/// <summary>
		/// コンバータキャッシュ（高速化キャッシュ）
		/// </summary>
		private readonly Dictionary<Type, Converter<string, object>> converterCache = new Dictionary<Type, Converter<string, object>>();

		/// <summary>
		/// エナム取得キャッシュ（高速化キャッシュ）
		/// </summary>
		private Dictionary<string, object> enumCache = new Dictionary<string, object>();
			
		/// @~
		/// <summary>
		/// 除外するアセンブルの正規表現文字列。デシリアライズで型情報を探すとき除外するアセンブル群を正規表現で表したもの。
		/// </summary>
		/// <remarks>
		/// </remarks>
		private string excludedAssemblyRegexString;


		/// @~
		/// <summary>
		/// 文字列から余計なカッコを取り除く 
		/// </summary>
		/// <remarks>
		/// 生成されたgetter/setterのXMLだと{X="",Y=""}という文字列がずらっと並ぶが
		/// {}の数はとても多く、数百Mバイトの圧縮Orcaファイルだと数百万個ある計算なる。
		/// この関数と文字列テーブルで相当量が圧縮できるかもしれないと小細工してみると大当たり、
		/// 超高速化するうえにメモリやファイルサイズも劇的に小さくなる。
		/// </remarks>
		/// <param name="str"></param>
		/// 文字列からカッコを取り除くもの
		/// <returns></returns>
		/// 取り除いた結果
		private string[] SplitedXY(string str)
		{
			// Example: "{X=10,Y=20}" becomes "10,Y=20}", then "10,20}", then "10,20", and splits
			// into "10" and "20". The callers check the part count.
			str = str.Replace("{X=", "");
			str = str.Replace("Y=", "");
			str = str.Replace("}", "");
			return str.Split(new char[] { ',' });
		}



		/// @~
		/// <summary>
		/// 文字列から余計なカッコを取り除く 
		/// </summary>
		/// <remarks>
		/// </remarks>
		/// <param name="str"></param>
		/// 文字列からカッコを取り除くもの
		/// <returns></returns>
		/// 取り除いた結果
		private string[] SplitedSize(string str)
		{
			// Example: "{Width=3,Height=4}" reduces to "3,4".
			str = str.Replace("{Width=", "");
			str = str.Replace("Height=", "");
			str = str.Replace("}", "");
			return str.Split(new char[] { ',' });
		}



		/// @~
		/// <summary>
		/// 文字列から余計なカッコを取り除く 
		/// </summary>
		/// <remarks>
		/// </remarks>
		/// <param name="str"></param>
		/// 文字列からカッコを取り除くもの
		/// <returns></returns>
		/// 取り除いた結果
		private string[] SplitedRectangle(string str)
		{
			// Example: "{X=1,Y=2,Width=3,Height=4}" reduces to "1,2,3,4": four parts in X, Y,
			// Width, Height order.
			str = str.Replace("{X=", "");
			str = str.Replace("Y=", "");
			str = str.Replace("Width=", "");
			str = str.Replace("Height=", "");
			str = str.Replace("}", "");
			return str.Split(new char[] { ',' });
		}



		/// @~
		/// <summary>
		/// 文字列からSystem.Drawing.Pointへの変換
		/// </summary>
		/// <remarks>
		/// </remarks>
		/// <param name="str"></param>
		/// 文字列
		/// <returns></returns>
		/// 変換結果
		private Point ParseToPoint(string str)
		{
			Point result = new Point();
			string[] vals = SplitedXY(str);
			// Any part count other than 2 leaves the default (0,0). A space after the comma, as in
			// "{X=1, Y=2}", survives the split and is accepted because int.Parse allows
			// surrounding whitespace.
			if (vals.Length == 2)
			{
				result.X = int.Parse(vals[0]);
				result.Y = int.Parse(vals[1]);
			}
			return result;
		}



		/// @~
		/// <summary>
		/// 文字列からSystem.Drawing.Sizeへの変換
		/// </summary>
		/// <remarks>
		/// </remarks>
		/// <param name="str"></param>
		/// 文字列
		/// <returns></returns>
		/// 変換結果
		private Size ParseToSize(string str)
		{
			Size result = new Size();
			string[] vals = SplitedSize(str);
			// Any part count other than 2 returns an empty Size; non-numeric parts throw from
			// int.Parse.
			if (vals.Length == 2)
			{
				result.Width = int.Parse(vals[0]);
				result.Height = int.Parse(vals[1]);
			}
			return result;
		}



		/// @~
		/// <summary>
		/// 文字列からSystem.Drawing.Rectangleへの変換
		/// </summary>
		/// <remarks>
		/// </remarks>
		/// <param name="str"></param>
		/// 文字列
		/// <returns></returns>
		/// 変換結果
		private Rectangle ParseToRectangle(string str)
		{
			Rectangle result = new Rectangle();
			string[] vals = SplitedRectangle(str);
			// Exactly four parts are required; otherwise every field stays 0.
			if (vals.Length == 4)
			{
				result.X = int.Parse(vals[0]);
				result.Y = int.Parse(vals[1]);
				result.Width = int.Parse(vals[2]);
				result.Height = int.Parse(vals[3]);
			}
			return result;
		}



		/// @~
		/// <summary>
		/// 文字列からSystem.Drawing.PointFへの変換
		/// </summary>
		/// <remarks>
		/// </remarks>
		/// <param name="str"></param>
		/// 文字列
		/// <returns></returns>
		/// 変換結果
		private PointF ParseToPointF(string str)
		{
			PointF result = new PointF();
			str = str.Replace("{X=", "");
			string[] vals = SplitedXY(str);
			// float.Parse uses the current culture, so the decimal separator in the file must
			// match it. For example, "{X=1.5,Y=2}" reads as 1.5 only where '.' is the decimal
			// separator.
			if (vals.Length == 2)
			{
				result.X = float.Parse(vals[0]);
				result.Y = float.Parse(vals[1]);
			}
			return result;
		}



		/// @~
		/// <summary>
		/// 文字列からSystem.Drawing.SizeFへの変換
		/// </summary>
		/// <remarks>
		/// </remarks>
		/// <param name="str"></param>
		/// 文字列
		/// <returns></returns>
		/// 変換結果
		private SizeF ParseToSizeF(string str)
		{
			SizeF result = new SizeF();
			string[] vals = SplitedSize(str);
			if (vals.Length == 2)
			{
				// Same culture dependence as ParseToPointF; any part count other than 2 gives an
				// empty SizeF.
				result.Width = float.Parse(vals[0]);
				result.Height = float.Parse(vals[1]);
			}
			return result;
		}



		/// @~
		/// <summary>
		/// 文字列からSystem.Drawing.RectangleFへの変換
		/// </summary>
		/// <remarks>
		/// </remarks>
		/// <param name="str"></param>
		/// 文字列
		/// <returns></returns>
		/// 変換結果
		private RectangleF ParseToRectangleF(string str)
		{
			RectangleF result = new RectangleF();
			string[] vals = SplitedRectangle(str);
			if (vals.Length == 4)
			{
				// Four parts are required, parsed with the current culture; otherwise every field
				// stays 0.
				result.X = float.Parse(vals[0]);
				result.Y = float.Parse(vals[1]);
				result.Width = float.Parse(vals[2]);
				result.Height = float.Parse(vals[3]);
			}
			return result;
		}



		/// @~
		/// <summary>
		/// 文字列からSystem.Guidへの変換
		/// </summary>
		/// <remarks>
		/// </remarks>
		/// <param name="str"></param>
		/// 文字列
		/// <returns></returns>
		/// 変換結果
		private Guid ParseToGuid(string str)
		{
			// Standard Guid text formats are accepted; any other text throws FormatException.
			return new Guid(str);
		}



		/// @~
		/// <summary>
		/// 文字列からSystem.Drawing.Colorへの変換
		/// </summary>
		/// <remarks>
		/// </remarks>
		/// <param name="str"></param>
		/// 文字列
		/// <returns></returns>
		/// 変換結果
		private Color ParseToColor(string str)
		{
			Color color;
			// Empty text gives Color.Empty. A single part goes to Color.FromName. Three parts are
			// red, green and blue with full alpha, so "255,0,128" gives red 255, green 0, blue
			// 128. Four parts put alpha first, so "128,255,0,0" is half-transparent red. Any other
			// count gives Color.Empty.
			if (string.IsNullOrEmpty(str))
			{
				color = Color.Empty;
			}
			else
			{
				string[] rgbvals = str.Split(new char[] { ',' });
				if (rgbvals.Length == 1)
				{
					color = System.Drawing.Color.FromName(str);
				}
				else if (rgbvals.Length == 3)
				{
					color = System.Drawing.Color.FromArgb(int.Parse(rgbvals[0]), int.Parse(rgbvals[1]), int.Parse(rgbvals[2]));
				}
				else if (rgbvals.Length == 4)
				{
					color = System.Drawing.Color.FromArgb(int.Parse(rgbvals[0]), int.Parse(rgbvals[1]), int.Parse(rgbvals[2]), int.Parse(rgbvals[3]));
				}
				else
				{
					color = Color.Empty;
				}
			}
			return color;

		}


		/// @~
		/// <summary>
		/// 型と文字列から型情報を保持するオブジェクトを生成する。
		/// </summary>
		/// <remarks>
		/// </remarks>
		/// <param name="types">全ての方情報配列</param>
		/// <param name="type">分かっている型情報</param>
		/// <param name="str">文字列</param>
		/// <param name="obj">リンクする親のオブジェクト</param>
		/// <returns></returns>
		private object GetTypedObjectFromTypeAndString(Type[] types, Type type, string str, OrcaObject obj)
		{
			Converter<string, object> conv;

			// Converters are cached per requested type for the life of the instance, and each
			// later value of that type reuses the delegate. A nullable type and its underlying
			// type get separate entries but parse identically.
			if (converterCache.TryGetValue(type, out conv) == true)
			{
				// コンバータのキャッシュがみつかったので、速いコンバートを行う。
				return conv(str);
			}

			// Numeric and bool converters use the default Parse overloads, so number format
			// follows the current culture. An empty attribute throws even for a nullable type,
			// because no branch maps text to null.
			if (type == typeof(long) || type == typeof(long?))
			{
				conv = value => long.Parse(value);
			}
			else if (type == typeof(ulong) || type == typeof(ulong?))
			{
				conv = value => ulong.Parse(value);
			}
			else if (type == typeof(int) || type == typeof(int?))
			{
				conv = value => int.Parse(value);
			}
			else if (type == typeof(uint) || type == typeof(uint?))
			{
				conv = value => uint.Parse(value);
			}
			else if (type == typeof(short) || type == typeof(short?))
			{
				conv = value => short.Parse(value);
			}
			else if (type == typeof(ushort) || type == typeof(ushort?))
			{
				conv = value => ushort.Parse(value);
			}
			else if (type == typeof(char) || type == typeof(char?))
			{
				conv = value => char.Parse(value);
			}
			else if (type == typeof(byte) || type == typeof(byte?))
			{
				conv = value => byte.Parse(value);
			}
			else if (type == typeof(double) || type == typeof(double?))
			{
				conv = value => double.Parse(value);
			}
			else if (type == typeof(float) || type == typeof(float?))
			{
				conv = value => float.Parse(value);
			}
			else if (type == typeof(decimal) || type == typeof(decimal?))
			{
				conv = value => decimal.Parse(value);
			}
			else if (type == typeof(bool) || type == typeof(bool?))
			{
				conv = value => bool.Parse(value);
			}
			else if (type == typeof(string))
			{
				conv = value => value;
			}
			else if (type == typeof(DateTime))
			{
				// The "G" pattern is tried under ja-JP, then en-US, then fr-FR, and the first
				// success wins. If all three fail, the converter returns null instead of throwing,
				// and that null is what gets assigned to the property.
				conv = delegate(string value) 
				{
					object result = null;
					try { result = DateTime.ParseExact(value, "G", new CultureInfo("ja-JP", false)); } catch (FormatException) 
					{
						try { result = DateTime.ParseExact(value, "G", new CultureInfo("en-US", false)); } catch (FormatException) 
						{
							try { result = DateTime.ParseExact(value, "G", new CultureInfo("fr-FR", false)); } catch (FormatException) 
							{
								result = null;
							}
						}
					} 
					return result;
				};
			}
			else if (type == typeof(DateTimeOffset))
			{
				// Unlike DateTime, DateTimeOffset has no culture fallback and throws on text it
				// cannot parse.
				conv = value => DateTimeOffset.Parse(value);
			}
			else if (type == typeof(Point))
			{
				conv = delegate(string value) { return ParseToPoint(value); };
			}
			else if (type == typeof(PointF))
			{
				conv = delegate(string value) { return ParseToPointF(value); };
			}
			else if (type == typeof(Size))
			{
				conv = delegate(string value) { return ParseToSize(value); };
			}
			else if (type == typeof(SizeF))
			{
				conv = delegate(string value) { return ParseToSizeF(value); };
			}
			else if (type == typeof(Rectangle))
			{
				conv = delegate(string value) { return ParseToRectangle(value); };
			}
			else if (type == typeof(RectangleF))
			{
				conv = delegate(string value) { return ParseToRectangleF(value); };
			}
			else if (type == typeof(Color))
			{
				conv = delegate(string value) { return ParseToColor(value); };
			}
			else if (type == typeof(Guid))
			{
				conv = delegate(string value) { return ParseToGuid(value); };
			}
			else if (type == typeof(Type))
			{
				// The full string is tried first. If that fails, only the text before the first
				// comma is kept, dropping the assembly name, version and key, and Type.GetType is
				// retried; without an assembly name it searches only the calling assembly and the
				// core library, so the result can still be null.
				conv = delegate(string value)
				{
					Type t = Type.GetType(value);
					if (t == null)
					{
						// バージョンが不明なので最初のカンマを境として２つに分離する
						// バージョンと公開鍵の除去
						int commaFirstPos = value.IndexOf(',');
						string value2 = value.Substring(0, commaFirstPos);
						t = Type.GetType(value2);
					}
					return t;
				};
			}
			else if (type == typeof(Byte[]))
			{
				// Byte arrays are stored as Base64 text and decoded by OrcaInternalUtilities.
				conv = value	=> OrcaInternalUtilities.ConverFromBinaryString(value, OrcaInternalUtilities.BinaryType.Base64); //  byte[]への変換
			}
			else if (IsOrcaDeclared(type) == true)
			{
				// パス指定によるオブジェクト参照は後で解決するので
				// いまは渡された名前のOrcaを生成して返却する
				OrcaObject obj2 = (OrcaObject)Activator.CreateInstance(type);
				// Orca-typed values are never cached. Each one becomes a fresh parentless instance
				// of the property's declared type, carrying the path text as its OrcaName, and
				// ResolveOrcaLink later replaces it with the real object because it has no parent.
				obj2.OrcaName = str;
				return obj2;
			}
			else
			{
				// The converter type is looked up by its name with Type.GetType. A delegate is
				// cached only when that type instantiates as a TypeConverter that can convert from
				// string. The one converter instance is then shared by every later value of that
				// type, and ConvertFrom uses the current culture.
				Attribute o = System.Attribute.GetCustomAttribute(type, typeof(System.ComponentModel.TypeConverterAttribute));
				TypeConverterAttribute typeConvAttr = o as TypeConverterAttribute;
				if (typeConvAttr != null)
				{
					// カスタムコンバータを利用する
					string converterTypeName = typeConvAttr.ConverterTypeName;

					Type cv = Type.GetType(converterTypeName);
					if (cv != null)
					{
						{

							TypeConverter converter = Activator.CreateInstance(cv) as TypeConverter;
							if (converter != null)
							{
								if (converter.CanConvertFrom(typeof(string)) != false)
								{
									conv = value => converter.ConvertFrom(value);
								}
							}
						}
					}
				}
			}

			if (conv != null)
			{
				// 変換インスタンスをキャッシュする
				converterCache.Add(type, conv);
				// キャッシュをつかって速く変換する
				return conv(str);
			}

			// ここからの遅いケースはキャッシュしない

			Type t2 = TypeCacheGetTypeFromTypeCache(types, type.FullName);

			// Types that no converter handles are looked up by full name on each call. Enums go
			// through the enum cache; any other type gets a fresh default instance, and str is
			// ignored.
			if (t2.IsEnum == true) {
				return GetEnumFromEnumCache(t2, str);
			}

			return Activator.CreateInstance(t2);
		}


		/// <summary>
		/// 高速化の為にEnumをキャッシュしてとってくる
		/// </summary>
		/// <param name="type"></param>
		/// <param name="enumName"></param>
		/// <returns></returns>
		private object GetEnumFromEnumCache(Type type, string enumName)
		{
			// The key joins the full type name and the value text; for example, type "A.B" with
			// value "C" gives "A.BC". Enum.Parse is case-sensitive and also accepts
			// comma-separated flag names and numeric text. A failed parse returns null and is not
			// cached, so the same bad text is parsed again next time.
			string m = type.FullName + enumName;

			if (enumCache.ContainsKey(m))
			{
				return enumCache[m];
			}

			try
			{
				object result = Enum.Parse(type, enumName);
				enumCache.Add(m, result);
				return result;

			}
			catch (Exception)
			{
			}

			return null;
		}


		/// @~
		/// <summary>
		/// XMLのアトリビュート情報からプロパティに値をセットする
		/// </summary>
		/// <remarks>
		/// </remarks>
		/// <param name="types">全ての方情報配列</param>
		/// <param name="obj">対象オブジェクト</param>
		/// <param name="type">分かっている型情報</param>
		private void SetPropertiesFromXmlAttributes(Type[] types, OrcaObject obj, Type type)
		{
			PropertyInfo[] members = null;

			// The per-type list holds public instance properties that have a setter, minus the one
			// named by ConstXmlOrcaType, which holds the type name rather than a value.
			// ResolveOrcaLink reuses the same dictionary.
			if (memberList.TryGetValue(type, out members) == true) 
			{
				members = memberList[type];
			}
			else
			{
				members = type.GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
				List<PropertyInfo> newList = new List<PropertyInfo>(members.Length);

				foreach (PropertyInfo pi in members)
				{
					if (pi.CanWrite == true && pi.Name.Equals(ConstXmlOrcaType) == false)
					{
						newList.Add(pi);
					}
				}

				members = newList.ToArray();
				memberList.Add(type, members);
			}

			foreach (System.Reflection.PropertyInfo pi in members)
			{
				// Attribute names equal property names, and the reader must still be on the
				// element being built. A missing attribute leaves the property at whatever value
				// Create gave it.
				string val = xmlReader.GetAttribute(pi.Name);
				if (val != null)
				{
					object newObject = GetTypedObjectFromTypeAndString(types, pi.PropertyType, val, obj);
					OrcaInternalUtilities.SetProperty(type, obj, pi.Name, newObject);
				}
			}
		}


		/// @~
		/// <summary>
		/// OrcaObjectで派生しているかどうかのデシリアライズ用の簡易判定
		/// </summary>
		/// <remarks>
		/// 名前チェックだけ簡易判定。他のケースを調べるためのBaseType経由もあるが名前チェックで抜けてしまえば無視する
		/// </remarks>
		/// <param name="type"></param>
		/// <returns></returns>
		private static bool IsOrcaDeclared(Type type)
		{
			// The walk compares only simple names, so a class named OrcaObject in any namespace
			// counts. A class two levels below OrcaObject returns true on the third check.
			// System.String reaches Object and returns false. Interfaces have no base type and
			// also return false.
			while (type != null)
			{
				if (type.Name.Equals("OrcaObject"))
				{
					return true;
				}
				else if (type.Name.Equals("Object"))
				{
					return false;
				}
				type = type.BaseType;
			}
			return false;
		}


		/// @~
		/// <summary>
		/// オブジェクトの情報からOrcaの情報を解決する
		/// </summary>
		/// <remarks>
		/// </remarks>
		/// <param name="obj"></param>
		/// <param name="root">enableDeSerializingRelativePathをfalseにしたときに参照する場所</param>
		/// <param name="enableDeSerializingRelativePath"></param>
		/// <param name="memberList"></param>
		/// <param name="errorMessage"></param>
		internal static void ResolveOrcaLink(OrcaObject obj, OrcaObject root, bool enableDeSerializingRelativePath, Dictionary<Type, PropertyInfo[]> memberList, ref string errorMessage)
		{
			// Siblings are handled iteratively through Next and children recursively through
			// Child, so recursion depth follows tree depth, not sibling count. A type found in the
			// cache uses its writable-property list; any other type scans all of its public
			// instance members.
			while (obj != null)
			{
				Type t = obj.OrcaType;
				MemberInfo[] members = null;

				if (memberList != null && memberList.ContainsKey(t) == true)
				{
					members = memberList[t];
				}
				else
				{
					members = t.GetMembers(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
				}

				foreach (MemberInfo mi in members)
				{
					// Tree-structure properties are skipped, so link resolution never rewires the
					// tree itself.
					if (mi.Name == "Next" || mi.Name == "Child" || mi.Name == "Parent")
					{
						continue;
					}

					if (mi.MemberType == MemberTypes.Property)
					{
						PropertyInfo pi = mi as PropertyInfo;
						if (pi == null)
						{
							continue;
						}

						if (pi.CanRead == false || pi.CanWrite == false)
						{
							continue;
						}

						if (IsOrcaDeclared(pi.PropertyType) == false)
						{
							continue;
						}

						OrcaObject pio = OrcaInternalUtilities.GetProperty(t, obj, mi.Name) as OrcaObject;

						if (pio == null)
						{
							continue;
						}

						// An object with a parent is already placed in a tree. Only parentless
						// placeholders, such as those built by GetTypedObjectFromTypeAndString,
						// are looked up by their OrcaName.
						if (pio.Parent != null) // 親をロード済みならばパスで解決されているのでなにもしない。
						{
							continue;
						}

						OrcaObject resolvValue = null;

						string nameValue = pio.OrcaName;

						// Absolute lookups start at the root object of the manager that owns root;
						// relative lookups start at the object owning the property.
						if (enableDeSerializingRelativePath == false)
						{
							// 単純な絶対パスでリンクを検出する。
							resolvValue = OrcaInternalUtilities.GetObjectFromOrcaPath(root.OrcaManager.RootObject, pio.OrcaName, false);
						}
						else
						{
							// パーツを取り込んだ状態でロードされることをサポートしたい場合はこちらを呼ぶ

							// 絶対パス検出が可能ならそちらを優先して検出し
							// ついでに /root のみなどルートに張り付きたいリンクをサポートする
							if (nameValue[0] == '/')
							{
								resolvValue = OrcaInternalUtilities.GetObjectFromOrcaPath(root.OrcaManager.RootObject, pio.OrcaName, false);
							}
							// /root がなくてもカレントオブジェクトが自身の下にあるならば
							// そのカレント自身のツリーから相対的に検索する
							else
							{
								resolvValue = OrcaInternalUtilities.GetObjectFromOrcaPath(obj, pio.OrcaName, true);
							}
						}
						
						// Each failure overwrites errorMessage, so after a load only the last
						// unresolved path is reported, and the property keeps its placeholder.
						if (resolvValue == null)
						{
							errorMessage = "[Orca] OrcaLinkパスが見つからない " + pio.OrcaName;
						}
						else
						{
							// 戻り値が重複するので再度セットしてやる
							OrcaInternalUtilities.SetProperty(t, obj, mi.Name, resolvValue);
						}
					}
				}

				if (obj.Child != null)
				{
					ResolveOrcaLink(obj.Child, root, enableDeSerializingRelativePath, memberList, ref errorMessage);
				}

				obj = obj.Next;
			}
		}


		/// @~
		/// <summary>
		/// オブジェクトのリカーシブ生成処理
		/// ここからデシリアライズの主処理中の主処理
		/// </summary>
		/// <remarks>
		/// </remarks>
		/// <param name="types"></param>
		/// <param name="partParent"></param>
		/// <returns></returns>
		private OrcaObject CreateOrcaObjectsRecursive(Type[] types, OrcaObject partParent)
		{
			// stack holds the ancestors of the element being read, and prevDepth starts one level
			// below OrcaTree, so top-level objects get a null parent. Going deeper pushes the last
			// created object as the new parent; an EndElement at a depth other than prevDepth pops
			// one level. Trace with OrcaTree at depth 1: A at 2 gets parent null; empty B at 3
			// pushes A and gets parent A; A's end tag at 2 pops, so the next element at depth 2
			// again gets parent null.
			Stack<OrcaObject> stack = new Stack<OrcaObject>();
			Stack<OrcaObject> dependentChildStack = new Stack<OrcaObject>();
			OrcaObject maybeRetRoot = null; // 返却に使う

			OrcaObject lastObject = null;
			OrcaObject parent = null;
			OrcaObject current = null;

			int prevDepth = xmlReader.Depth + 1; // エッジを拾う

			// 解析ループ
			while (xmlReader.Read())
			{
				// 要素２つからOrcaTreeを再構成して行く
				if (xmlReader.NodeType == XmlNodeType.Element)
				{
					// 要素１つを解析し終わったので進捗カウンタを進める
					currentTagCount++;
					// A false return from the progress callback cancels the load, and DeSerialize
					// then returns null.
					if (InvokeProgressFunc() == false)
					{
						// 途中で中断させられた
						return null;
					}

					// Elementの深さが変化したのでスタック操作をする
					if (prevDepth != xmlReader.Depth)
					{
						// The push happens before the type check below, so an element without a
						// type attribute still adds a level.
						parent = current;
						stack.Push(current);
						prevDepth = xmlReader.Depth;
					}

					// Orcaのタイプ名
					string orcaTypeName = xmlReader.GetAttribute(ConstXmlOrcaType);
					// An element without a type attribute creates nothing; current stays the
					// previously created object.
					if (orcaTypeName == null)
					{
						// タイプ名がなければコネクトの可能性があるのでスキップ
						continue;
					}

					// Orcaのタイプ
					Type orcaType = TypeCacheGetTypeFromTypeCache(types, orcaTypeName);
					// An unknown type, or one that is not an OrcaObject, stops the load with
					// ErrorMessage set. A missing name stops it without any message.
					if (orcaType == null || typeof(OrcaObject).IsAssignableFrom(orcaType) == false)
					{
						ErrorMessage = "[Orca] シリアライズで未知のタイプが検出されました:" + orcaTypeName;
						return null;
					}

					string name = xmlReader.GetAttribute(ConstXmlOrcaName);
					if (name == null)
					{
						return null;
					}

					//
					// デシリアライズコアの一文
					//
					OrcaObject root = orcaManager.RootObject;
					OrcaObject newObject = orcaManager.Create(parent, name, orcaType);
					if (newObject == null)
					{
						ErrorMessage = "[Orca] Create失敗:" + name + ":" + orcaTypeName;
						return null;
					}
					// For a part load, the root captured before Create is put back after each
					// top-level object, so the manager's root stays unchanged by whatever Create
					// did for a parentless object.
					if (partParent != null && parent == null)
					{
						// パーツをアペンドするとルートを返るときのコンバータでルートが生成オブジェクトになってしまうので先頭オブジェクトのみ復元する
						orcaManager.SetRootObject(root);
					}
					// 属性からプロパティに値を設定する
					SetPropertiesFromXmlAttributes(types, newObject, orcaType);

					// 依存するビジュアルチャイルドならば、後続イベントを発生させる
					bool isDependentChild = IsDependentChild(orcaType);
					// A dependent child with content has its Create event held back until its end
					// tag, when CreateOrcaObjectsRecursive sees it on top of both stacks.
					if (isDependentChild == true && xmlReader.IsEmptyElement == false)
					{
						dependentChildStack.Push(newObject);
					}

					//
					// 下記について、自身（子を含まない場合）かつ、子があっても依存ビジュアルチャイルドでない場合は、
					//  「親プロパティ更新」イベントを発生させる
					//
					if ((isDependentChild == false) ||(isDependentChild == true && xmlReader.IsEmptyElement== true))
					{
						orcaManager.PerformUpdatePropertyEvent(new OrcaEventArgs(newObject, new OrcaObject[] { newObject }, null, null, OrcaEventArgs.EnumUpdateType.Create));
					}

					// The newest object becomes the parent if the next element is one level
					// deeper.
					current = newObject;

					// シリアライズするにあたりパーツをマージできるようにオブジェクトの先頭を残すために必要
					if (maybeRetRoot == null)
					{
						// The first object created, which is the first top-level one, is what the
						// method returns.
						maybeRetRoot = newObject;
					}
				}

				//
				// EndElementのケースだが
				// 依存関係が分かっているならばやらない選択肢があるので
				// その選択を初めに判定する
				//
				if (xmlReader.NodeType == XmlNodeType.EndElement)
				{
					// The pop happens only when the depth differs from prevDepth, so an end tag at
					// the same depth, closing a non-empty element with no child elements, leaves
					// the stack unchanged.
					if (prevDepth != xmlReader.Depth)
					{
						if (stack.Count > 0)
						{
							OrcaObject top = stack.Peek();
							//
							// 依存関係があってまだEndElement待ちだったのを閉じる
							//
							if (dependentChildStack.Count > 0 && object.Equals(top, dependentChildStack.Peek()))
							{
								//
								// ネストされた依存関係がすべて閉じてから「親プロパティ更新」イベントを１回だけ発生させる
								//
								orcaManager.PerformUpdatePropertyEvent(new OrcaEventArgs(top, new OrcaObject[] { top }, null, null, OrcaEventArgs.EnumUpdateType.Create));
								dependentChildStack.Pop();
							}

							//
							// 依存関係をとく
							//
							stack.Pop();
							if (stack.Count == 0)
							{
								parent = null; // スタック空のときはnullを渡してやる
							}
							else
							{
								parent = stack.Peek();
							}
						}
						prevDepth = xmlReader.Depth;
					}

					// Reading stops at the end of the first OrcaTree, so any later OrcaTree
					// elements in the file are ignored.
					if (xmlReader.Name.Equals(ConstXmlOrcaTree) == true)
					{
						break;

					}
				}
			}

			// The result is null when no element produced an object.
			return maybeRetRoot;
		}
		
		/// @~
		/// <summary>
		/// OrcaObjectの属性情報にDependentChildAttributeがある依存ビジュアルチャイルドならばtrue
		/// </summary>
		/// <remarks>
		/// </remarks>
		/// <param name="type"></param>
		/// <returns></returns>
		private bool IsDependentChild(Type type)
		{
			// The lookup includes attributes inherited from base classes; a type without the
			// attribute is not a dependent child, and otherwise the attribute's own flag decides.
			Attribute attr = System.Attribute.GetCustomAttribute(type, typeof(DependentChildAttribute));
			if (attr is DependentChildAttribute == false)
			{
				return false;
			}
			DependentChildAttribute d = (DependentChildAttribute)attr;
			return d.IsDependentChild;
		}


		/// <summary>
		/// 型を取得する高速化キャッシュ
		/// </summary>
		private Dictionary<string, Type> typeCacheDic = new Dictionary<string, Type>(100);

		/// @~
		/// <summary>
		/// 引数のtypesからOrcaタイプを検出してキャッシュに乗せて返す
		/// </summary>
		/// <remarks>
		/// 毎回探索は遅いので、キャッシュをはさんで検索する
		/// </remarks>
		/// <param name="types"></param>
		/// <param name="typeName"></param>
		/// <returns></returns>
		private Type TypeCacheGetTypeFromTypeCache(Type[] types, string typeName)
		{
			// Results are cached even when null, so a missing name is searched only once per load.
			// The search tries exact FullName matches in types first and falls back to
			// Type.GetType.
			if (typeCacheDic.ContainsKey(typeName))
			{
				return typeCacheDic[typeName];
			}

			foreach (Type t in types)
			{
				if (t.FullName.Equals(typeName))
				{
					typeCacheDic.Add(typeName, t);
					return t;
				}
			}

			Type maybeNullType = Type.GetType(typeName);
			typeCacheDic.Add(typeName, maybeNullType);
			return maybeNullType;
		}



		/// @~
		/// <summary>
		/// 高速化キャッシュクリア
		/// </summary>
		/// <remarks>
		/// ロード都度クリアする
		/// </remarks>
		private void TypeCacheClear()
		{
			// Called at the start of each DeSerialize, so types from one load's array are not
			// reused in the next.
			typeCacheDic.Clear();
		}


	}

}
