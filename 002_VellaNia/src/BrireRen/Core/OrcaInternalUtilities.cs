/*
 * Static helpers for a tree of OrcaObject nodes in which each node links to its Parent, its first
 * Child and its Next sibling. Reflection reads and writes every public instance property that has
 * both a getter and a setter, and this drives copying, hashing and duplication of single nodes or
 * whole subtrees. Nodes are found by slash-separated paths whose segments may carry a ":n" suffix
 * that picks the n-th sibling of that name, counted from zero, and ".." steps upward when relative
 * lookup is allowed. Byte arrays are written either as Base64 or as a length, a comma and two hex
 * digits per byte, and colons in strings are escaped as "@CLN@".
 */
using System;
using System.Text;
using System.Reflection;

namespace VellaNia.BrireRen.Core {
	/// <summary>
	/// ゲーム環境で動作するオブジェクトに共通のメソッドをもたせるために作成<br/>
	/// </summary>
	public class OrcaInternalUtilities 
	{
		/// <summary>オブジェクト名関連区切り文字</summary>
		public const char ConstNumSplitChar = ':';

		/// <summary>オブジェクトパス区切り文字</summary>
		public const char ConstPathSplitChar = '/';

		/// <summary>相対パス上方移動文字</summary>
		public const string ConstPathRelative = "..";

		/// <summary>
		/// バイナリプロパティののフォーマットタイプ
		/// </summary>
		public enum BinaryType
		{
			/// <summary>OrcaBinaryフォーマット</summary>
			OrcaBinary,
			/// <summary>Base64フォーマット</summary>
			Base64
		}

		/// <summary>XMLで保障が出来ない文字を保障可能文字列に変換するための変換マトリックス</summary>
		private string[,] convStr = 
		{
			{"/",    "@SLASH@"},
		};

		/// <summary>
		/// OrcaCore内で使用する構造体の全プロパティをコピーする<br/>
		/// </summary>
		/// <param name="type">オブジェクトのtype</param>
		/// <param name="destObj">コピー先のオブジェクト</param>
		/// <param name="srcObj">コピー元のオブジェクト</param>
		/// <param name="linkInf">リンク情報もコピーする場合はtrue、それ以外はfalse</param>
		public static void CopyAllProperty(
			Type type,
			OrcaObject destObj,
			OrcaObject srcObj,
			bool linkInf
		)
		{
			// Delegates with enableUndoAttr false, so every readable and writable property is
			// copied.
			CopyAllProperty(type, destObj, srcObj, linkInf, false);
		}

		/// <summary>
		/// OrcaCore内で使用する構造体の全プロパティをコピーする<br/>
		/// </summary>
		/// <param name="type">オブジェクトのtype</param>
		/// <param name="destObj">コピー先のオブジェクト</param>
		/// <param name="srcObj">コピー元のオブジェクト</param>
		/// <param name="linkInf">リンク情報もコピーする場合はtrue、それ以外はfalse</param>
		/// <param name="enableUndoAttr">PropertyにソースからコンテンツにアンドゥすることをonにするAttribute属性が付与されているものは実施しないかどうか</param>
		public static void CopyAllProperty(
			Type type,
			OrcaObject destObj,
			OrcaObject srcObj,
			bool linkInf,
			bool enableUndoAttr
		)
		{
			// The property loop below also overwrites Next, Child and Parent, so dest's own links
			// are saved first and can be put back when linkInf is false.
			OrcaObject preServObjNext;
			OrcaObject preServObjChild;
			OrcaObject preServObjParent;
			preServObjNext   = destObj.Next    ;
			preServObjChild  = destObj.Child   ;
			preServObjParent = destObj.Parent  ;

			// Members are taken from the passed type, not from destObj's runtime type, so only
			// properties visible on that type are copied.
			MemberInfo[] infoArray =
				type.GetMembers(BindingFlags.Public | BindingFlags.Instance);
			foreach(MemberInfo mi in infoArray)
			{
				// プロパティのみに限定
				if(mi.MemberType == MemberTypes.Property)
				{
					PropertyInfo pi = mi as PropertyInfo;
					// Read-only and write-only properties are skipped, because each copied value
					// must be read from src and then written to dest.
					if (pi != null && pi.CanWrite && pi.CanRead) 
					{
						if(enableUndoAttr)
						{
							// Only the first OrcaEnableUndo attribute counts, and a property is
							// skipped only when that attribute is present with EnableUndo false.
							OrcaEnableUndo[] ea = (OrcaEnableUndo [ ])pi.GetCustomAttributes(  
								typeof(OrcaEnableUndo), true   );
	                        if (ea != null && ea.Length > 0 && !ea[0].EnableUndo)
							{
								continue;
							}
						}
						// Each value goes through GetProperty and SetProperty, which look the
						// property up again by name on the same type.
						object val = OrcaInternalUtilities.GetProperty(type, srcObj, mi.Name);
						OrcaInternalUtilities.SetProperty(type, destObj, mi.Name, val);
					}
				}
			}
			// The manager is set after the loop, so no property setter run by the loop can replace
			// it.
			destObj.SetOrcaManager(srcObj.OrcaManager);


			if(linkInf == true)
			{
				// 位置情報は元の値を採用するので、先ほど書き込んだ値は上書きする。
				srcObj.Next   = destObj.Next  ;
				srcObj.Parent = destObj.Parent;
				srcObj.Child  = destObj.Child ;

				// 更新イベントは、こちらを使うようにする。
				srcObj.UpdateProperty -= destObj.GetDelegateUpdateProperty();
				srcObj.UpdateProperty += destObj.GetDelegateUpdateProperty();
			}
			else
			{
				// Restores the links saved at the start, so a copy without link info never
				// attaches dest to src's tree.
				destObj.Next   = preServObjNext	;
				destObj.Child  = preServObjChild;
				destObj.Parent = preServObjParent;
			}
		}

		/// <summary>
		/// OrcaCore内で使用する構造体の全プロパティをコピーする<br/>
		/// </summary>
		/// <param name="destObj">子供を探すコピー先のオブジェクト</param>
		/// <param name="srcObj">子供を探すコピー元のオブジェクト</param>
		/// <param name="enableUndoAttr">PropertyにソースからコンテンツにアンドゥすることをonにするAttribute属性が付与されているものは実施しないかどうか</param>
		public static void CopyAllPropertySubChilds(
			OrcaObject destObj,
			OrcaObject srcObj,
			bool enableUndoAttr
		)
		{
			// Only the nodes below the two roots are copied; the roots' own properties are left
			// alone.
			CopyAllPropertySubChildsRecursive(destObj.Child, srcObj.Child, enableUndoAttr);
		}

        private static void CopyAllPropertySubChildsRecursive(
            OrcaObject destObj,
            OrcaObject srcObj,
            bool enableUndoAttr
        )
		{
            // dest and src are walked in lockstep, so src must have a node of the same OrcaType at
            // every position dest has one, or an InvalidOperationException stops the copy.
            while(destObj!=null)
            {
				if(destObj.OrcaType!=srcObj.OrcaType)
				{
					throw new InvalidOperationException("バックアップオブジェクトとタイプが異なります");
				}
                if (destObj.Child != null)
                {
                    // Children are copied before their parent, so each subtree is finished before
                    // its root node is overwritten.
                    CopyAllPropertySubChildsRecursive(destObj.Child, srcObj.Child, enableUndoAttr);
                }
                // linkInf is false here, so each dest node keeps its own Next, Child and Parent
                // while its other properties come from src.
                OrcaInternalUtilities.CopyAllProperty(destObj.OrcaType, destObj, srcObj, false,enableUndoAttr);
                //次の兄弟へ移動
                destObj=destObj.Next;
                srcObj=srcObj.Next;
            }
		}
		
		/// <summary>
		/// OrcaCore内で使用する構造体のハッシュ値を算出する<br/>
		/// </summary>
		/// <param name="type">オブジェクトのtype</param>
		/// <param name="srcObj">ハッシュ値を抽出したいオブジェクト</param>
		/// <returns>OrcaObjectのプロパティのハッシュ値</returns>
		/// <remarks>Nextに対してはプロパティは考慮しない</remarks>
		public static int CalcHashCode(
			Type type,
			OrcaObject srcObj
		)
		{
			// Combines the values of all readable and writable public properties with XOR, so
			// their order does not matter.
			MemberInfo[] infoArray =
				type.GetMembers(BindingFlags.Public | BindingFlags.Instance);
			int hash = 0;
			foreach(MemberInfo mi in infoArray)
			{
				// プロパティのみに限定
				if(mi.MemberType == MemberTypes.Property)
				{
					PropertyInfo pi = mi as PropertyInfo;
					if (pi != null && pi.CanWrite && pi.CanRead) 
					{
						Object val = OrcaInternalUtilities.GetProperty(type, srcObj, mi.Name);
						// Link properties and null values are left out; with XOR, two properties
						// both holding 5 add 5 ^ 5 = 0 to the hash.
						if( (mi.Name != "Next") && (mi.Name != "Parent") && (mi.Name != "Child") && ( val != null ) )
						{
							hash ^= val.GetHashCode();
						}
					}
				}
			}
			return hash;
		}

        /// <summary>
        ///  プロパティをセットする
        /// </summary>
        /// <param name="type">オブジェクトのType</param>
        /// <param name="target">設定先オブジェクト</param>
        /// <param name="name">プロパティ名</param>
        /// <param name="val">値</param>
        public static void SetProperty(
            Type type,
            Object target,
            String name,
            Object val)
        {
            // Type.GetProperty returns null for an unknown name, and the chained call then throws
            // a NullReferenceException; GetSetMethod also returns null when the setter is not
            // public.
            type.GetProperty(name).GetSetMethod().Invoke(target, new Object[] { val });
        }

        /// <summary>
        ///  引数指定のプロパティ値を返す
        /// </summary>
        /// <param name="type">オブジェクトのType</param>
        /// <param name="target">取得先オブジェクト</param>
        /// <param name="name">プロパティ名</param>
        /// <returns>プロパティ値</returns>
        public static object GetProperty(
            Type type,
            Object target,
            String name)
        {
            // Like SetProperty, an unknown name or a non-public getter ends in a
            // NullReferenceException.
            return type.GetProperty(name).GetGetMethod().Invoke(target, null);
        }

		/// <summary>
		/// バイナリプロパティ値をフォーマットに従い出力
		/// </summary>
		/// <param name="bt">バイナリデータ</param>
		/// <param name="type">フォーマットタイプ</param>
		/// <returns>変換後文字列</returns>
		public static string ConverToOrcaBinaryString(byte[] bt, BinaryType type)
		{
			if(type == BinaryType.Base64)
			{
				return Convert.ToBase64String(bt);
			}
			// OrcaBinary form is the decimal length, a comma, then two uppercase hex digits per
			// byte: {0x0A, 0xFF} becomes "2,0AFF".
			StringBuilder resData = new StringBuilder(bt.Length);
			resData.Append(bt.Length.ToString()+ ",");
			foreach(byte b in bt)
			{
				string s = b.ToString("X2");
				resData.Append(s);
			}
			return resData.ToString();
		}

		/// <summary>
		/// OrcaBinary文字列を読み込んでバイト配列を返す
		/// </summary>
		/// <param name="str">OrcaBinay文字列</param>
		/// <param name="type">フォーマットタイプ</param>
		public static byte[] ConverFromBinaryString(string str, BinaryType type)
		{
			// A null string gives null in both formats.
			if(str == null)
			{
				return null;
			}

			if(type == BinaryType.Base64)
			{
				// Bad Base64 throws a FormatException here, because this branch is outside the try
				// block.
				byte[] r = Convert.FromBase64String(str);
				return r;
			}

			// The length prefix ends at the first comma; a string without a comma makes Substring
			// throw before the try block is reached.
			int ind = str.IndexOf(',');
			byte[] resList = null;
			string s = str.Substring(0, ind);
			try
			{
				// For "2,0AFF" the count is 2 and reading starts after the comma, at index 2,
				// taking "0A" and then "FF".
				int d = int.Parse(s);
				resList = new byte[d];
				ind++;
				for(int i = 0; i < d; i++)
				{
					// Characters past the declared count are ignored; too few characters make
					// Substring throw, and the catch turns that into null.
					string s0 = str.Substring(ind+i*2, 2);
					byte r = Convert.ToByte(s0, 16);
					resList[i] = r;
				}
			}
			catch
			{
				// Any failure to parse the count or a hex pair returns null instead of a partial
				// array.
				return null;
			}

			return resList;
		}

		/// <summary>
		/// パスから番号を消す
		/// </summary>
		public static string GetPathWithoutNumber(string orcaPath)
		{
			// Only the last colon counts: "Box:2" becomes "Box", and "Box" is returned unchanged.
			int pos = orcaPath.LastIndexOf(ConstNumSplitChar);
			if(pos >= 0)
			{
				return orcaPath.Substring(0, pos);
			}
			return orcaPath;
		}

		/// <summary>
		/// パスから番号を取る
		/// </summary>
		public static int GetNumberFromOrcaPath(string orcaPath)
		{
			int pos = orcaPath.LastIndexOf(ConstNumSplitChar);
			if(pos >= 0)
			{
				// "Box:2" gives 2, while "Box:" and "Box" give 0; a suffix that is not a number
				// makes int.Parse throw.
				string s = orcaPath.Substring(pos + 1);
				if(s != "")
				{
					return int.Parse(s);
				}
			}
			return 0;
		}

		/// <summary>
		/// OrcaPathでtrgスタートのオブジェクトを選出する
		/// </summary>
		/// <param name="trg">トップ階層テーブル.</param>
		/// <param name="orcaPath">区切り文字は"/"</param>
		/// <param name="enableRelativePath">相対的な検索を許可します.</param>
		/// <returns>対象オブジェクト</returns>
		/// <remarks>現在のオブジェクトのNextから検索する</remarks>
		public static OrcaObject GetObjectFromOrcaPath(
			OrcaObject trg, 
			string orcaPath, 
			bool enableRelativePath)
		{
			// Leading slashes are dropped, so "/A/B" and "A/B" split into the same segments.
			String trimPath = orcaPath.TrimStart('/'); // ルートを示すスラッシュは除外しておきます。

			string[] sAry = trimPath.Split(ConstPathSplitChar);
			// In absolute mode the segment used at a node is indexed by that node's Depth, so trg
			// is expected to sit at the level matching the first segment.
			int srcDepth = sAry.Length; // 検索パス深度
			int destDepth = sAry.Length - 1; // 対象オブジェクト深度

			int offsetDepth = 0;

			if(trg == null || String.IsNullOrEmpty(orcaPath))
			{
				return null;
			}

			if(enableRelativePath==true)
			{
				// destDepth becomes the depth of the wanted node: each ".." lowers it by one and
				// each name raises it by one.
				destDepth = trg.Depth;

				foreach(string name in sAry)
				{
					if(name.Equals(ConstPathRelative))
					{
						trg = trg.Parent;
						offsetDepth ++;
						destDepth --;
					}
					else
					{
						destDepth ++;
					}
				}

				// The search starts among the children of the node reached after the ".." steps,
				// so a path with no ".." looks among trg's children.
				trg = trg.Child;

				if(trg == null)
				{
					return null;
				}
				// The offset maps a node's Depth onto its segment index: from depth 2, "../C"
				// moves trg to the parent at depth 1 and then to its child at depth 2, giving
				// offset 2 - 1 = 1, so that level reads sAry[1], "C".
				offsetDepth = trg.Depth - offsetDepth;
			}

			while(trg != null)
			{
				int z = trg.Depth;
				// Past the last segment the first segment is used.
				String targ = (z - offsetDepth < srcDepth) ? sAry[z - offsetDepth] : sAry[0];

				int num = GetNumberFromOrcaPath(targ);
				targ = GetPathWithoutNumber(targ);
				while(true)
				{
					if(trg == null)
					{
						return null;
					}
					// Same-named siblings are counted down, so "B:1" skips the first B and stops
					// at the second.
					if(targ.Equals(trg.OrcaName))
					{
						if(num == 0)
						{
							// A match that is not yet at the target depth ends the sibling scan,
							// and the search goes on in that node's children.
							if(destDepth != trg.Depth)
							{
								break;
							}

							return trg;
						}
						num --;
					}
					trg = trg.Next;
				}
				// When the scan finds no match, trg becomes null inside the loop and the method
				// returns null.
				trg = trg.Child;
			}

			return null;
		}

		/// <summary>
		/// 更新イベントを発生させるオブジェクトを検索する
		/// </summary>
		/// <param name="obj">対象のオブジェクト</param>
		public static OrcaObject GetParentObjectFromEnabledEvent(OrcaObject obj)
		{
			while(true)
			{
				// The search starts at the parent, so obj itself is never returned even when its
				// own event is enabled.
				obj = obj.Parent;
				if(obj == null)
				{
					return null;
				}
				if(true == obj.EnableUpdateEvent)
				{
					return obj;
				}
			}
		}

		/// <summary>
		/// 共通のルートオブジェクトを検索する
		/// </summary>
		/// <param name="srcObj">対象オブジェクト</param>
		/// <param name="dstObj">道のり先オブジェクト</param>
		/// <returns>共通のルートオブジェクト</returns>
		private static OrcaObject GetCommonRootObject(OrcaObject srcObj, OrcaObject dstObj)
		{
			// Takes dst and each of its ancestors in turn, checking each against src and all of
			// src's ancestors, and returns the first match, the nearest shared ancestor; nodes in
			// separate trees give null.
			OrcaObject destBaseObj = dstObj;
			while(true)
			{
				OrcaObject srcBaseObj = srcObj;
				while(true)
				{
					// Nodes are compared by reference.
					if(srcBaseObj == destBaseObj)
					{
						return srcBaseObj;
					}

					if(srcBaseObj.Parent == null)
					{
						break;
					}
					srcBaseObj = srcBaseObj.Parent;
				}

				if(destBaseObj.Parent == null)
				{
					break;
				}
				destBaseObj = destBaseObj.Parent;
			}
			return null;
		}

		/// <summary>
		/// もう一つのオブジェクトから相対的にオブジェクトを指し示すパスを得ます。
		/// </summary>
		/// <param name="objBase">パスの中心となるオブジェクト</param>
		/// <param name="trgObj">対象オブジェクト</param>
		/// <returns>相対的なパス</returns>
		public static String GetRelativeUniquePath(
			OrcaObject objBase, 
			OrcaObject trgObj)
		{
			String resultPath = null;

			OrcaObject comObj = GetCommonRootObject(objBase, trgObj);
			// When trgObj is objBase itself or lies below it, the result is trgObj's Path minus
			// objBase's Path, assuming the one is a prefix of the other.
			if(comObj == objBase)
			{
				String baseP = objBase.Path;
				String trgP = trgObj.Path;
				resultPath = trgP.Substring(baseP.Length). Trim(ConstPathSplitChar);
			}
			else
			{
				// Counts the ".." steps from objBase up to the shared ancestor.
				int depth = objBase.Depth - comObj.Depth;
				String baseP = comObj.Path;
				String trgP = trgObj.Path;

				// With objBase at depth 2, a shared ancestor at depth 0 with Path "/R" and
				// trgObj's Path "/R/C", the result is "../.." + "/C", giving "../../C".
				resultPath = MakeRelPath(depth) + trgP.Substring(baseP.Length);
			}
			return resultPath;
		}

		/// <summary>
		/// 相対パスを生成する。
		/// </summary>
		/// <param name="depth">深さ</param>
		/// <returns>相対パス</returns>
		private static String MakeRelPath(int depth)
		{
			StringBuilder strBld = new StringBuilder();

			for(;depth > 0;depth --)
			{
				// Depth 3 builds "../../../", and the trim removes the final slash; a depth of 0
				// or less gives an empty string.
				strBld.Append(ConstPathRelative);
				strBld.Append(ConstPathSplitChar);
			}

			return strBld.ToString().Trim(ConstPathSplitChar);
		}

		/// <summary>
		/// 更新イベントを発生させる子インスタンスを返す<br />
		/// 子供は降りて最後尾の兄弟になる。
		/// </summary>
		/// <param name="obj">検索対象</param>
		/// <returns>更新イベントを発生させる子</returns>
		public static OrcaObject GetChildObjectFromEnabledEvent(OrcaObject obj)
		{
			while(true)
			{
				// Each level is scanned through its whole sibling chain, but the descent always
				// goes through the first child, so the later siblings' subtrees are never
				// searched.
				obj = obj.Child;
				if(obj == null)
				{
					return null;
				}

				// The first sibling whose update event is enabled wins.
				for(OrcaObject sib = obj; sib != null; sib = sib.Next)
				{
					if(true == sib.EnableUpdateEvent)
					{
						return sib;
					}
				}
			}
		}

		/// <summary>
		/// 一番後ろの子供を返す
		/// </summary>
		/// <param name="parent">親</param>
		/// <returns>子インスタンス</returns>
		public static OrcaObject GetLastChild(OrcaObject parent)
		{
			if(parent == null)
			{
				return null;
			}
			// Walks the Next chain to its end, so the cost grows with the number of children.
			OrcaObject obj = parent.Child;
			if(obj == null)
			{
				return null;
			}
			while(true)
			{
				if(obj.Next == null)
				{
					return obj;
				}
				obj = obj.Next;
			}
		}

		/// <summary>
		/// オブジェクトを複製する
		/// </summary>
		/// <param name="obj">対象</param>
		/// <param name="linkInf">リンク情報もコピーする場合はtrue、それ以外はfalse</param>
		/// <returns>複製したオブジェクト</returns>
		public static OrcaObject DuplicateObject(OrcaObject obj, bool linkInf)
		{
			// OrcaType must have a public parameterless constructor for CreateInstance to succeed.
			OrcaObject dstObj = (OrcaObject)System.Activator.CreateInstance(obj.OrcaType);
			OrcaInternalUtilities.CopyAllProperty(obj.OrcaType, dstObj, obj, linkInf);
			// Without link info the copy is fully detached and has no parent, child or sibling.
			if(linkInf == false)
			{
				dstObj.Next = null;
				dstObj.Parent = null;
				dstObj.Child = null;
			}
			return dstObj;
		}

		/// <summary>
		/// サブオブジェクト込みのコピーを行う。
		/// </summary>
		/// <param name="parentObj">複製元</param>
		/// <returns>複製先</returns>
		public static OrcaObject DuplicateObjectWithSubObject(OrcaObject parentObj)
		{
			// The top copy starts detached, and its children are rebuilt as new nodes rather than
			// shared with the source.
			OrcaObject dupObj = DuplicateObject(parentObj, false);
			if(parentObj.Child != null)
			{
				DuplicateObjectWithSubObjectRecurcive(dupObj, parentObj.Child);
			}
			return dupObj;
		}

		/// <summary>
		/// 再起的にサブオブジェクト込みのコピーを行います。
		/// </summary>
		/// <param name="dupParent">複製先親インスタンス</param>
		/// <param name="orgTarg">複製元兄弟インスタンス</param>
		/// <returns>複製先兄弟インスタンス</returns>
		private static OrcaObject DuplicateObjectWithSubObjectRecurcive(OrcaObject dupParent, OrcaObject orgTarg)
		{
			// Returns the copy of the last sibling in the chain, or null when orgTarg is null.
			OrcaObject targList = orgTarg;
			OrcaObject resObj = null;
			while(true)
			{
				if(targList == null)
				{
					return resObj;
				}

				// 複製して末尾に追加する
				OrcaObject tmpObj = DuplicateObject(targList, false);
				// Each copy is linked to its new parent and appended after the last existing
				// child, so siblings keep their source order.
				tmpObj.Parent = dupParent;
				if(dupParent.Child == null)
				{
					dupParent.Child = tmpObj;
				}
				else
				{
					// Finding the end again for every sibling makes appending cost grow with the
					// square of the sibling count.
					OrcaObject ll = GetLastChild(dupParent);
					if(ll == null)
					{
						throw new InvalidOperationException("Orca ConnectionError");
					}
					ll.Next = tmpObj;
				}

				// 子どもがいる場合は再帰的に増やす
				if(targList.Child != null)
				{
					// Recursion happens after the copy is linked, so each child subtree is built
					// under a parent that is already in place.
					DuplicateObjectWithSubObjectRecurcive(tmpObj, targList.Child);
				}

				// Records the copy made in this pass, so when the chain ends the returned value is
				// the copy of the last source sibling.
				resObj = tmpObj;
				targList = targList.Next;
			}
		}

		/// <summary>
		/// 文字列のXML対応文字列化
		/// </summary>
		/// <param name="str">オリジナル文字列</param>
		/// <returns>変換後文字列</returns>
		public static string ConvertStringToXmlString(string str)
		{
			// "a:b" becomes "a@CLN@b"; a null string throws a NullReferenceException.
			str = str.Replace(":", "@CLN@");
			return str;
		}

		/// <summary>
		/// XML対応文字列の文字列化
		/// </summary>
		/// <param name="str">オリジナル文字列</param>
		/// <returns>変換後文字列</returns>
		public static string ConvertXmlStringToString(string str)
		{
			// Turns each "@CLN@" back into a colon, undoing ConvertStringToXmlString.
			str = str.Replace("@CLN@", ":");
			return str;
		}
	}
}
