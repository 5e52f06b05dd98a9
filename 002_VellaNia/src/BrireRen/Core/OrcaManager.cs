/*
 * Manages a tree of OrcaObject nodes linked as first child and next sibling (Parent, Child, Next)
 * under a single rootObject, and sends structural edits through a pair of undo and redo history
 * managers. Add, Delete, Move and Insert, and Create under a parent, first push a record onto the
 * undo manager and clear the redo manager. They then rewire links through the UpdateConnectionType
 * helpers and finish by asking the undo manager to raise its update event. Serialization builds a
 * fresh XML serializer or deserializer per call and copies this manager's flags onto it; a load
 * without a parent replaces the root and wipes both histories. Search, enumeration, counting and
 * sorting walk the links depth-first, each node before its children and then its later siblings.
 * Nested Begin/End and Suspend/Resume pairs are counted so that only the outermost call reaches
 * the history manager.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Xml;
using System.Reflection;
using System.Collections;
using System.Text.RegularExpressions;
using System.ComponentModel;

namespace VellaNia.BrireRen.Core
{
	/// <summary>
	/// オブジェクトダイアグラムを管理するObjectManagerクラスを表します
	/// </summary>
	public class OrcaManager : OrcaObject
	{
		#region Variables / 変数

		/// <summary>
		/// Gearsのメジャーバージョンを取得します
		/// </summary>
		public const int GmiMajorVersion		= 0;
		/// <summary>
		/// Gearsのマイナーバージョンを取得します
		/// </summary>
		public const int GmiMinorVersion		= 99;
		/// <summary>
		/// Gearsのリビジョンバージョンを取得します
		/// </summary>
		public const int GmiRevision			= 51;

		/// <summary>
		/// Gearsの表示名を取得します
		/// </summary>
		public const string GmiDisplayName		= "Orca";
		/// <summary>
		/// Gearsの説明を取得します
		/// </summary>
		public const string GmiDescription		= "";

		/// <summary>
		/// 除外するアセンブリ名を指定するための正規化表現のデフォルトの文字列を取得します
		/// </summary>
		public const string ConstDefaultExcludedAssemblyRegexString = "System.*|mscorlib.*|Microsoft.*|Accessibility.*|vshost.*";

		/// <summary>
		/// 除外するアセンブリ名を指定するための正規化表現のデフォルトの文字列
		/// </summary>
		private string excludedAssemblyRegexString = ConstDefaultExcludedAssemblyRegexString;

		/// <summary>
		/// Holds the recorded operations that Undo replays. ClearObjects creates it, and the
		/// Suspend, UpdateEvent and history-count members all read or toggle flags on this
		/// instance.
		/// </summary>
		private OrcaHistoryManager undoHistoryManager;
		/// <summary>
		/// Counterpart of the undo manager. Every new Create, Add, Move, Insert, Delete or property
		/// update clears it. Redo calls Undo on this instance, and CanRedo reads its CanUndo.
		/// </summary>
		private OrcaHistoryManager redoHistoryManager;
		/// <summary>
		/// Stack that Cut and Copy push onto and Paste pops from. ClearObjects replaces it, which
		/// drops anything copied before.
		/// </summary>
		private OrcaCopyPasteManager copyPasteManager;
		/// <summary>
		/// Top of the managed tree. Create with no parent, UpdateConnectionTypeCreate,
		/// SetRootObject and InitAtDeSerializing assign it. ClearObjects resets it to null, and so
		/// does deleting the node it points to.
		/// </summary>
		private OrcaObject rootObject;

		/// <summary>
		/// These hide the inherited members of the same name only for code holding an
		/// OrcaManager-typed reference. The tree code in this class works through OrcaObject-typed
		/// variables, so it reaches the base members instead.
		/// </summary>
		public new OrcaObject Next;
		public new OrcaObject Child;
		public new OrcaObject Parent;

		/// <summary>
		/// Copied onto every serializer and deserializer this manager builds, and passed to the
		/// path lookup in GetOrcaObjectFromPath. Changing it affects only calls made afterwards.
		/// </summary>
		private bool enableSerializingRelativePath;
		/// <summary>
		/// オブジェクトツリーをシリアライズするときに、パスの階層構造を相対パスで記録するかどうかを示す値を取得または設定します
		/// </summary>
		public bool EnableSerializingRelativePath
		{
			get { return enableSerializingRelativePath; }
			set { enableSerializingRelativePath = value; }
		}


		/// <summary>
		/// Copied onto the serializer in Serialize and in MakeXmlDocument. GetXmlDocument does not
		/// copy it.
		/// </summary>
		private bool enableOutputCopyright	= true;
		/// <summary>
		/// シリアライズの時にCopyrightをアウトプットするかどうかの値を取得または設定します
		/// </summary>
		public bool EnableOutputCopyright
		{
			get { return enableOutputCopyright; }
			set { enableOutputCopyright = value; }
		}

		private bool enableOutputOriginalFilePath	= true;
		/// <summary>
		/// シリアライズの時にOriginalFilePathをアウトプットするかどうかの値を取得または設定します
		/// </summary>
		public bool EnableOutputOriginalFilePath
		{
			get { return enableOutputOriginalFilePath; }
			set { enableOutputOriginalFilePath = value; }
		}

		/// <summary>
		/// Handed to the serializer only by Serialize; MakeXmlDocument and GetXmlDocument leave the
		/// serializer's own setting alone.
		/// </summary>
		private bool enableSerializingSortProperty;
		/// <summary>
		/// オブジェクトツリーをシリアライズするときに、プロパティをアルファベット順にソートするかどうかを示す値を取得または設定します
		/// </summary>
		/// <remarks>
		/// <para>
		/// デフォルトはfalseです
		/// </para>
		/// <para>
		/// 効果としては、例えばA.Xmlと B.xmlの2つの同じデータのオブジェクトを別のバージョンのOrcaManagerで
		/// シリアライズしてもすべてのデータが同一になります
		/// </para>
		/// </remarks>
		public bool EnableSerializingSortProperty
		{
			get { return enableSerializingSortProperty; }
			set { enableSerializingSortProperty = value; }
		}


		/// <summary>
		/// エラーメッセージを格納します
		/// </summary>
		public string ErrorMessage;

		#region Properties / プロパティ

		/// <summary>
		/// 表示するルートを取得します。
		/// </summary>
		public OrcaObject RootObject
		{
			// Read-only from outside. Create consults it when duplicate names are refused and no
			// parent is given, returning the existing root instead of building a second one.
			get { return rootObject; }
		}

		/// <summary>
		/// 保持しているヒストリの数を取得します
		/// </summary>
		public int Histories
		{
			get
			{
				// Returns 0 when there is no undo manager. Otherwise it reports that manager's own
				// count.
				if (undoHistoryManager != null)
				{
					return undoHistoryManager.Histories;
				}
				return 0;
			}
		}

		/// <summary>
		/// Undoの回数を取得します。
		/// </summary>
		public int UndoCount
		{
			get
			{
				// The undo and redo counts come from separate managers, so an undo followed by a
				// redo moves entries between them rather than changing a single counter.
				if (undoHistoryManager != null) return undoHistoryManager.GetHistoryCount();
				return 0;
			}
		}

		/// <summary>
		/// Redoの回数を取得します。
		/// </summary>
		public int RedoCount
		{
			get
			{
				// Reads the redo manager, which Redo drains by calling its Undo.
				if (redoHistoryManager != null) return redoHistoryManager.GetHistoryCount();
				return 0;
			}
		}

		/// <summary>
		/// Undoのイベント数を取得します
		/// </summary>
		public int UndoEventCount
		{
			get
			{
				if (undoHistoryManager != null) return undoHistoryManager.GetHistoryEventCount();
				return 0;
			}
		}

		/// <summary>
		/// Redoのイベント数を取得します
		/// </summary>
		public int RedoEventCount
		{
			get
			{
				if (redoHistoryManager != null) return redoHistoryManager.GetHistoryEventCount();
				return 0;
			}
		}


		/// <summary>
		/// 最大のヒストリ数を指定します
		/// </summary>
		public int? MaxHistoryCount
		{
			set
			{
				// Only the undo manager's limit is set; the redo manager keeps its own. With no
				// undo manager, the setter does nothing and the getter returns null.
				if (undoHistoryManager != null)
				{
					undoHistoryManager.MaxHistoryCount = value;
				}
			}
			get
			{
				if (undoHistoryManager != null)
				{
					return undoHistoryManager.MaxHistoryCount;
				}
				return null;
			}
		}

		/// <summary>
		/// 親に対して通知するかどうかを取得・設定します
		/// </summary>
		public bool EnableParentUpdateEvent
		{
			set
			{
				// The setter writes both managers, but the getter reports only the undo manager's
				// value. The two can differ if either manager's flag is changed directly.
				undoHistoryManager.EnableParentUpdateEvent = value;
				redoHistoryManager.EnableParentUpdateEvent = value;
			}
			get { return undoHistoryManager.EnableParentUpdateEvent; }
		}

		/// <summary>
		/// 変更した際のイベントを通知するかどうかを取得・設定します
		/// </summary>
		public bool UpdateEvent
		{
			set
			{
				// Same split as EnableParentUpdateEvent: set on both, read from undo.
				// AddRange<TOrcaObject> saves and restores event delivery through this property,
				// whereas AddRange, SuspendUpdateEvent and ResumeUpdateEvent touch only the undo
				// manager's flag.
				undoHistoryManager.EnableUpdateEvent = value;
				redoHistoryManager.EnableUpdateEvent = value;
			}
			get { return undoHistoryManager.EnableUpdateEvent; }
		}

		/// <summary>
		/// Redoの許可を取得または設定します
		/// </summary>
		public bool EnableRedo
		{
			set
			{
				// Redo checks the redo manager's copy of this flag and throws
				// InvalidOperationException when it is false.
				redoHistoryManager.EnableRedo = value;
				undoHistoryManager.EnableRedo = value;
			}
			get { return undoHistoryManager.EnableRedo; }
		}

		/// <summary>
		/// Orca名に割り当ててはいけない文字の配列を取得します。
		/// </summary>
		public static char[] InvalidOrcaNameCharactors
		{
			// A new array is built on each read, so callers cannot change the set of forbidden
			// characters. '/' is also the separator GetFullPath writes between names and
			// GetOrcaObjectFromPath splits on.
			get { return new char[] { ':', '/' }; }
		}


		/// <summary>
		/// 除外するアセンブリ名を指定するための正規化表現を取得または設定します
		/// </summary>
		public string ExcludedAssemblyRegexString
		{
			// Handed to each OrcaXmlDeSerializer when it is constructed, so a new value applies
			// only to DeSerialize calls made after it is set.
			set { excludedAssemblyRegexString = value; }
			get { return excludedAssemblyRegexString; }
		}


		/// <summary>
		/// Copied onto each deserializer in every DeSerialize overload that builds one.
		/// </summary>
		private bool enableResolveOrcaLink = true;
		/// <summary>
		/// デシリアライズの際にOrcaLinkを解決するかどうかの値を取得または設定します
		/// </summary>
		public bool EnableResolveOrcaLink
		{
			get { return enableResolveOrcaLink; }
			set { enableResolveOrcaLink = value; }
		}

		/// <summary>
		/// Compression機能を使用するかどうかを示す値を取得または設定します
		/// </summary>
		public bool EnableCompression
		{
			// Copied onto the serializer only in Serialize.
			get;
			set;
		}
		#endregion

		#endregion


		#region Constractors / コンストラクタ

		/// <summary>
		/// OrcaManagerのコンストラクタです。
		/// </summary>
		public OrcaManager()
		{
			// Every constructor goes through ClearObjects, so the paired history managers and the
			// copy buffer exist before any other member is used.
			this.ClearObjects();
		}


		/// <summary>
		/// OrcaManagerのコンストラクタです。
		/// </summary>
		/// <param name="orcaName">OrcaManagerの名前</param>
		public OrcaManager(string orcaName)
		{
			// Sets the name before ClearObjects; Serialize and MakeXmlDocument later pass this
			// name, not the root's, to the serializer.
			this.OrcaName = orcaName;
			this.ClearObjects();
		}


		/// <summary>
		/// OrcaManagerのコンストラクタです。
		/// </summary>
		/// <param name="orcaName">OrcaManagerの名前</param>
		/// <param name="rootObject">ルートオブジェクトへのインスタンス</param>
		public OrcaManager(string orcaName, OrcaObject rootObject)
		{
			this.OrcaName = orcaName;
			this.ClearObjects();
			// The root is assigned after ClearObjects because ClearObjects sets rootObject to
			// null; in the other order the supplied root would be lost.
			this.rootObject = rootObject;
		}


		/// <summary>
		/// OrcaManagerのコンストラクタです。
		/// </summary>
		/// <param name="rootObject">ルートオブジェクトへのインスタンス</param>
		public OrcaManager(OrcaObject rootObject)
		{
			// Same ordering as the named overload: reset first, then keep the supplied root.
			this.ClearObjects();
			this.rootObject = rootObject;
		}

		#endregion


		#region Methods / メソッド
		///-------------------------------------------------------------------------
		/// <summary>
		/// コンストラクタと同様の初期化をします
		/// </summary>
		/// <remarks>
		/// ヒストリもクリアされます
		/// </remarks>
		///-------------------------------------------------------------------------
		public void ClearObjects()
		{
			// Builds brand-new managers rather than clearing the old ones. Settings made earlier
			// through MaxHistoryCount, EnableRedo, UpdateEvent or EnableParentUpdateEvent lived on
			// the old instances and therefore revert, and both histories are discarded with them.
			undoHistoryManager = new OrcaHistoryManager(this);
			undoHistoryManager.Name = "undoHistoryManager";
			redoHistoryManager = new OrcaHistoryManager(this);
			redoHistoryManager.Name = "redoHistoryManager";
			// Links each manager to its partner in both directions, so either one can reach the
			// other.
			undoHistoryManager.ParedHistoryManager = redoHistoryManager;
			redoHistoryManager.ParedHistoryManager = undoHistoryManager;
			// The copy buffer is replaced too, so ClearObjects also empties anything previously
			// cut or copied.
			copyPasteManager = new OrcaCopyPasteManager();
			rootObject = null;
		}


		/// <summary>
		/// RootObjectを設定する
		/// </summary>
		internal void SetRootObject(OrcaObject root)
		{
			// Replaces the root without touching the histories or any links, unlike
			// InitAtDeSerializing, which also clears both histories.
			rootObject = root;
		}

		/// <summary>
		/// OrcaObjectを生成し、parentObjectにぶら下げます
		/// </summary>
		/// <param name="parent">接続先のOrcaObject</param>
		/// <param name="name">生成するOrcaObjectの名前</param>
		/// <param name="type">生成するOrcaObjectのType</param>
		/// <param name="permitSameName">parentに同名のオブジェクトが既に存在する場合に同名にすることを許可するかどうか</param>
		/// <param name="strictName">名称の大文字小文字を区別するかどうか</param>
		/// <exception cref="ArgumentException">OrcaObjectを継承していないType</exception>
		/// <returns>生成されたOrcaObject</returns>
		public OrcaObject Create(OrcaObject parent, string name, Type type, bool permitSameName, bool strictName)
		{
			// typeがOrcaObjectを継承したTypeでなかったらエラー
			bool isOk = false;
			// The name is checked before any lookup, type test or history push, so a rejected name
			// leaves the tree and histories untouched.
			if (IsEnableOrcaName(name) == false)
			{
				string str = string.Format(
							"Orca：The name includes an invalid character. 名前に無効な文字が含まれています。'/' ':' \"{0}/{1}\" type = \"{2}\"",
								parent.OrcaName, name, type.Name);
				throw new ArgumentException(str,"name");
			}
			// When duplicates are refused, an existing object is returned in place of creating
			// one. With no parent this is the current root, whatever its name. With a parent, only
			// direct children are searched (subChild false), and the search accepts any OrcaObject
			// type. The returned object may therefore not be of the requested type, and the
			// generic Create<T> overloads then yield null from their 'as T' cast.
			if (permitSameName == false)
			{
				if (parent == null)
				{
					if (RootObject != null) 
						return RootObject;
				}
				else
				{
					OrcaObject tgt = this.SearchByName(parent, name, false, strictName);
					if (tgt != null)
						return tgt;
				}
			}
			// Decides whether the type derives from OrcaObject by looking for any public instance
			// member whose DeclaringType is exactly OrcaObject; derived types inherit such
			// members. If none is found, InvalidOperationException is thrown before any instance
			// is made.
			MemberInfo[] info = type.GetMembers(BindingFlags.Instance | BindingFlags.Public);
			foreach (MemberInfo mi in info)
			{
				if (mi.DeclaringType == typeof(OrcaObject))
				{
					isOk = true;
					break;
				}
			}
			if (isOk == false)
			{
				throw new InvalidOperationException("Orca：OrcaObjectを継承してください");
			}

			// OrcaObjectを作る
			OrcaObject obj = (OrcaObject)Activator.CreateInstance(type);
			// Activator.CreateInstance needs a public parameterless constructor on the type. Name
			// and manager are assigned after construction and before the object is linked.
			obj.OrcaName = name;
			obj.SetOrcaManager(this);

			// historyを追加する
			if (parent != null)
			{
				// History is pushed only when there is a parent, so creating a root is never
				// recorded and cannot be undone. Clearing the redo manager keeps redo from
				// replaying operations made before this new one.
				undoHistoryManager.AddHistoryOfCreate(parent, obj, null, OrcaHistoryManager.EnumHistoryType.ObjectCreate);
				redoHistoryManager.ClearHistories();
				InvokeUpdateHistoryEvent();
			}

			// parentに接続する
			UpdateConnectionTypeCreate(parent, obj, null);

			// The update event fires after linking, so listeners see the object already in place;
			// passing nulls gives no specific target.
			undoHistoryManager.PerformUpdateEvent(null, null, null, false);

			return obj;
		}


		/// <summary>
		/// OrcaObjectを生成し、parentObjectにぶら下げます
		/// </summary>
		/// <param name="parent">接続先のOrcaObject</param>
		/// <param name="name">生成するOrcaObjectの名前</param>
		/// <param name="type">生成するOrcaObjectのType</param>
		/// <exception cref="ArgumentException">OrcaObjectを継承していないType</exception>
		/// <returns>生成されたOrcaObject</returns>
		public OrcaObject Create(OrcaObject parent, string name, Type type)
		{
			// Defaults permitSameName and strictName to true, so this overload always creates a
			// new object, even beside a child with the same name.
			return Create(parent, name, type, true, true);
		}


		/// <summary>
		/// OrcaObjectを生成します
		/// </summary>
		/// <param name="name">生成するOrcaObjectの名前</param>
		/// <param name="type">生成するOrcaObjectのType</param>
		/// <exception cref="ArgumentException">OrcaObjectを継承していないType</exception>
		/// <returns>生成されたOrcaObject</returns>
		public OrcaObject Create(string name, Type type)
		{
			// With no parent and duplicates permitted, UpdateConnectionTypeCreate makes the new
			// object the root. A second call therefore replaces rootObject rather than adding a
			// sibling.
			return Create(null, name, type);
		}


		/// <summary>
		/// OrcaObjectを生成します
		/// </summary>
		/// <param name="name">生成するOrcaObjectの名前</param>
		/// <param name="type">生成するOrcaObjectのType</param>
		/// <param name="permitSameName">同じ名前を許可するかどうか
		/// </param>
		/// <param name="strictName">名称の大文字小文字を区別するかどうか</param>
		/// <exception cref="ArgumentException">OrcaObjectを継承していないType</exception>
		/// <returns>生成されたOrcaObject</returns>
		public OrcaObject Create(string name, Type type, bool permitSameName, bool strictName)
		{
			// Root-level creation; with permitSameName false, an existing root is returned
			// whatever its name or type.
			return Create(null, name, type, permitSameName, strictName);
		}

		/// <summary>
		/// OrcaObjectを生成します
		/// </summary>
		/// <param name="name">生成するOrcaObjectの名前</param>
		/// <param name="type">生成するOrcaObjectのType</param>
		/// <param name="permitSameName">同じ名前を許可するかどうか</param>
		/// <exception cref="ArgumentException">OrcaObjectを継承していないType</exception>
		/// <returns>生成されたOrcaObject</returns>
		public OrcaObject Create(string name, Type type, bool permitSameName)
		{
			// Same as above with case-sensitive name matching.
			return Create(null, name, type, permitSameName, true);
		}


		/// <summary>
		/// OrcaObjectを生成し、parentObjectにぶら下げます
		/// 返値はOrcaObjectから継承しているジェネリック型にキャスティング済みです。
		/// </summary>
		/// <typeparam name="T">生成するOrcaObjectのType</typeparam>
		/// <param name="parent">接続先のOrcaObject</param>
		/// <param name="name">生成するOrcaObjectの名前</param>
		/// <param name="permitSameName">同じ名前を許可するかどうか</param>
		/// <param name="strictName">名称の大文字小文字を区別するかどうか</param>
		/// <exception cref="ArgumentException">OrcaObjectを継承していないType</exception>
		/// <returns>生成されたOrcaObjectを指定した型にキャストしたもの</returns>
		public T Create<T>(OrcaObject parent, string name, bool permitSameName, bool strictName) where T : OrcaObject
		{
			// Returns null rather than throwing when Create hands back an existing object of
			// another type.
			OrcaObject obj = Create(parent, name, typeof(T), permitSameName, strictName);
			return obj as T;
		}


		/// <summary>
		/// OrcaObjectを生成し、parentObjectにぶら下げます
		/// </summary>
		/// <typeparam name="T">生成するOrcaObjectのType</typeparam>
		/// <param name="parent">接続先のOrcaObject</param>
		/// <param name="name">生成するOrcaObjectの名前</param>
		/// <param name="permitSameName">同じ名前を許可するかどうか</param>
		/// <exception cref="ArgumentException">OrcaObjectを継承していないType</exception>
		/// <returns>生成されたOrcaObjectを指定した型にキャストしたもの</returns>
		public T Create<T>(OrcaObject parent, string name, bool permitSameName) where T : OrcaObject
		{
			OrcaObject obj = Create(parent, name, typeof(T), permitSameName, true);
			return obj as T;
		}


		/// <summary>
		/// OrcaObjectを生成し、parentObjectにぶら下げます
		/// 返値はOrcaObjectから継承しているジェネリック型にキャスティング済みです。
		/// </summary>
		/// <typeparam name="T">生成するOrcaObjectのType</typeparam>
		/// <param name="parent">接続先のOrcaObject</param>
		/// <param name="name">生成するOrcaObjectの名前</param>
		/// <exception cref="ArgumentException">OrcaObjectを継承していないType</exception>
		/// <returns>生成されたOrcaObjectを指定した型にキャストしたもの</returns>
		public T Create<T>(OrcaObject parent, string name) where T : OrcaObject
		{
			OrcaObject obj = Create(parent, name, typeof(T));
			return obj as T;
		}

		/// <summary>
		/// OrcaObjectを生成します
		/// 返値はOrcaObjectから継承しているジェネリック型にキャスティング済みです。
		/// </summary>
		/// <typeparam name="T">生成するOrcaObjectのType</typeparam>
		/// <param name="name">生成するOrcaObjectの名前</param>
		/// <param name="permitSameName">同じ名前を許可するかどうか</param>
		/// <exception cref="ArgumentException">OrcaObjectを継承していないType</exception>
		/// <returns>生成されたOrcaObjectを指定した型にキャストしたもの</returns>
		public T Create<T>(string name, bool permitSameName) where T : OrcaObject
		{
			OrcaObject obj = Create(null, name, typeof(T), permitSameName, true);
			return obj as T;
		}


		/// <summary>
		/// OrcaObjectを生成します
		/// 返値はOrcaObjectから継承しているジェネリック型にキャスティング済みです。
		/// </summary>
		/// <typeparam name="T">生成するOrcaObjectのType</typeparam>
		/// <param name="name">生成するOrcaObjectの名前</param>
		/// <exception cref="ArgumentException">OrcaObjectを継承していないType</exception>
		/// <returns>生成されたOrcaObjectを指定した型にキャストしたもの</returns>
		public T Create<T>(string name) where T : OrcaObject
		{
			OrcaObject obj = Create(null, name, typeof(T));
			return obj as T;
		}


		/// <summary>
		/// Orcaオブジェクトが接続されているかどうかを取得します
		/// </summary>
		internal bool IsConnectedObject(OrcaObject obj)
		{
			// Depthが0なら接続されているとみなす。
			if (obj.OrcaManager != null && obj.IsDepthEquals(0)) return true;
			// A node at depth 0 with a manager counts as connected even without a parent, which is
			// how the root passes as a valid Add parent. Any other node needs both a parent and a
			// manager. MultipleAdd relies on this: it clears the manager so the same node reads as
			// unconnected.
			if (obj.Parent == null || obj.OrcaManager == null) return false;
			return true;
		}


		/// <summary>
		/// parentで指定したオブジェクトの子にactive側が参照しているObjectManagerを追加します
		/// <para>追加されるオブジェクトは名前が同じだったら置き換えます。置き換える際の条件には、大文字と小文字は区別されます。</para>
		/// </summary>
		/// <param name="parent">接続先(親)のオブジェクト</param>
		/// <param name="obj">親に接続するオブジェクト</param>
		/// <returns>成功可否。ただし親がNullなら失敗する。子がNullだと成功する。</returns>
		public bool Add(OrcaObject parent, OrcaObject obj)
		{
			// Passing no last child makes UpdateConnectionTypeCreate find the tail by walking the
			// parent's child list.
			return Add(parent, obj, (OrcaObject)null);
		}


		/// <summary>
		/// parentで指定したオブジェクトの子にactive側が参照しているObjectManagerを追加します
		/// <para>追加されるオブジェクトは名前が同じだったら置き換えます。置き換える際の条件には、大文字と小文字は区別されます。</para>
		/// </summary>
		/// <param name="parent">接続先(親)のオブジェクト</param>
		/// <param name="obj">親に接続するオブジェクト</param>
		/// <param name="parentLastChild">parentのうち最後の子</param>
		/// <returns>成功可否。ただし親がNullなら失敗する。子がNullだと成功する。</returns>
		public bool Add(OrcaObject parent, OrcaObject obj, OrcaObject parentLastChild)
		{
			// もし親が未指定(null)ならFalseを返す。
			if (parent == null || obj == null)
				return false;

			// 親が既に接続済みのOrcaObjectでなければ、失敗する
			if (IsConnectedObject(parent) == false)
				return false;

			// 接続しようとするオブジェクトが既に接続済みの場合は、MultipleAdd()を行う
			if (IsConnectedObject(obj))
			{
				// A node that already has a manager and a parent is routed to MultipleAdd.
				// MultipleAdd sets its manager to null and calls Add again, and that second call
				// fails this check, takes the normal path below, and so does not loop back.
				return MultipleAdd(parent, obj);
			}

			// The name is checked only on the normal path, after the connected case has been
			// routed away.
			if (IsEnableOrcaName(obj.OrcaName) == false)
				throw new ArgumentException("Orca：The name includes an invalid character. 名前に無効な文字が含まれています。'/' ':'", "obj");

			// parentLastChildの指定チェック
			if (parentLastChild != null)
			{
				// The caller's claim that parentLastChild is the parent's tail is verified: it
				// must have no Next and must belong to parent. This lets AddRange<TOrcaObject>
				// append many items without walking the sibling list for each.
				if (parentLastChild.Next != null)
					throw new ArgumentException("The parentLastChild.Next must be null.","parentLastChild");
				if (object.ReferenceEquals(parentLastChild.Parent,parent)==false)
					throw new ArgumentException("The parentLastChild.Parent must be same as parent", "parentLastChild");
			}
			// The record is taken before the manager is set and before linking, with the same
			// parentLastChild, so it reflects the position the object is about to take.
			undoHistoryManager.AddHistoryOfCreate(parent, obj, parentLastChild, OrcaHistoryManager.EnumHistoryType.ObjectCreate);
			redoHistoryManager.ClearHistories();
			InvokeUpdateHistoryEvent();

			// The manager is set before linking, so after this call IsConnectedObject treats the
			// object as connected.
			obj.SetOrcaManager(this);

			// parentに接続する
			UpdateConnectionTypeCreate(parent, obj, parentLastChild);

			// Returns true once linked; only a null argument or an unconnected parent gives false,
			// and bad names or a bad parentLastChild throw instead.
			undoHistoryManager.PerformUpdateEvent(null, null, null, false);
			return true;
		}


		/// <summary>
		/// RangeをParentで指定したオブジェクトの子に追加します
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="objs"></param>
		/// <returns></returns>
		public bool AddRange(OrcaObject parent, OrcaObject[] objs)
		{
			// Update events are switched off directly on the undo manager for the loop and
			// restored to their saved value afterwards. The adds go into one undo group opened on
			// the manager itself, which does not pass through undoGroupCounter. The loop stops at
			// the first failed Add, such as a null entry, and keeps the adds already made. One
			// event is then raised with the whole input array. An empty array returns true with an
			// empty group.
			bool ret = true;
			bool enableUpdate = undoHistoryManager.EnableUpdateEvent;
			undoHistoryManager.EnableUpdateEvent = false;
			undoHistoryManager.BeginUndoGroup();

			// 一つずつ追加する
			foreach (OrcaObject sObj in objs)
			{
				ret = this.Add(parent, sObj);
				if (ret == false)
					break;
			}
			undoHistoryManager.EndUndoGroup();
			undoHistoryManager.EnableUpdateEvent = enableUpdate;
			undoHistoryManager.PerformUpdateEvent(objs, null, null, false);
			return ret;
		}



		/// <summary>
		/// RangeをParentで指定したオブジェクトの子に追加します
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="objs"></param>
		/// <returns></returns>
		public bool AddRange<TOrcaObject>(OrcaObject parent, TOrcaObject[] objs) where TOrcaObject : OrcaObject
		{
			// This variant goes through UpdateEvent and BeginUndoGroup, so both managers' event
			// flags are toggled and the group nests with other counted groups.
			bool ret = true;
			bool enableUpdate = this.UpdateEvent;
			this.UpdateEvent = false;
			this.BeginUndoGroup();
			// The tail is found once and then carried forward. For a parent with three children
			// and two new objects, the first Add appends after the third child, and the second
			// appends after the first new object, so the sibling list is walked once in total. A
			// parent with no children gives null here, and Add then makes the first object
			// parent.Child.
			OrcaObject last = OrcaInternalUtilities.GetLastChild(parent);
			foreach (TOrcaObject sObj in objs)
			{
				ret = this.Add(parent, sObj, last);
				if (ret == false)
					break;
				// The object just added becomes the tail for the next iteration.
				last = sObj;
			}
			this.EndUndoGroup();
			this.UpdateEvent = enableUpdate;
			undoHistoryManager.PerformUpdateEvent(objs, null, null, false);
			return ret;
		}



		/// <summary>
		/// objで指定したオブジェクトを削除(履歴には残す)します
		/// </summary>
		/// <param name="obj">削除するオブジェクト</param>
		/// <returns>成功可否</returns>
		public bool Delete(OrcaObject obj)
		{
			// HistoryManagerに積む
			undoHistoryManager.AddHistoryOfDelete(obj, OrcaHistoryManager.EnumHistoryType.ObjectDelete);
			// The delete is recorded before unlinking, so the record exists even when the unlink
			// below reports false.
			redoHistoryManager.ClearHistories();

			// objを削除する
			bool ret = UpdateConnectionTypeDelete(obj);

			// Returns the unlink result, which is false when the object has no predecessor or
			// parent to detach from.
			undoHistoryManager.PerformUpdateEvent(null, null, null, false);
			return ret;
		}


		/// <summary>
		/// destObjで指定したオブジェクトをtargObjに変更し移動します。
		/// destObj, targObjは同じ階層のオブジェクトでないと失敗します。
		/// </summary>
		/// <param name="destObj">移動されるオブジェクトが格納された位置</param>
		/// <param name="targObj">移動させる先</param>
		/// <returns>
		/// 成功可否
		/// </returns>
		public bool Move(OrcaObject destObj, OrcaObject targObj)
		{
			// Defaults enableMySelf to false, so moving an object under the parent it already has
			// returns false without recording anything.
			return Move(destObj, targObj, false);
		}


		/// <summary>
		/// destObjで指定したオブジェクトをtargObjに変更し移動します。
		/// destObj, targObjは同じ階層のオブジェクトでないと失敗します。
		/// </summary>
		/// <param name="destObj">移動されるオブジェクトが格納された位置</param>
		/// <param name="targObj">移動させる先</param>
		/// <param name="enableMySelf">
		/// <para>targObjが現在所属しているDestObjと同じかどうかのチェック余なしを指定する</para>
		/// <para>Trueならチェックしない。</para>
		/// <para>Falseならチェックを行って、移動できなければFalseを返す</para>
		/// </param>
		/// <returns>
		/// 成功可否
		/// </returns>
		public bool Move(OrcaObject destObj, OrcaObject targObj, bool enableMySelf)
		{

			// destObjが既に親ならば失敗
			if (destObj.Parent == targObj || destObj == targObj) return false;

			// destObjとtargObjが異なるOrcaManager間の操作なら例外
			if (destObj.OrcaManager != targObj.OrcaManager)
			{
				// Here destObj is the new parent and targObj the object being moved. A move is
				// refused when destObj is targObj or destObj's direct parent is targObj, since
				// targObj's subtree moves with it. Objects owned by different managers cause an
				// exception before any history is written.
				throw new InvalidOperationException("異なるOrcaManager間のMoveです");
			}

			// targObjの親がdestObjと同じなら失敗
			if (enableMySelf == false && targObj.Parent == destObj) return false;

			// HistoryManagerに積む
			OrcaHistoryManager.OrcaHistoryObject historyObj = undoHistoryManager.AddHistoryOfTypeMove(targObj, destObj);
			// Clearing redo and notifying history listeners happen before the links change, in the
			// same order as Create and Add.
			redoHistoryManager.ClearHistories();
			InvokeUpdateHistoryEvent();

			// targObjを削除する
			bool ret = UpdateConnectionTypeDelete(targObj);

			// オブジェクトを設定する
			if (ret)
			{
				// Relinking happens only if the unlink succeeded, and it appends targObj as
				// destObj's last child.
				UpdateConnectionTypeCreate(destObj, targObj, null);
			}

			// By now the history target's Parent is destObj if the move succeeded, so listeners
			// get the new parent along with the backup record.
			undoHistoryManager.PerformUpdateEvent(historyObj.targetObject, historyObj.backupObject, historyObj.targetObject.Parent);
			return ret;
		}


		/// <summary>
		/// destObjで指定したオブジェクトの前にtargObjを挿入し、移動します。
		/// destObj, targObjは同じ階層のオブジェクトでないと失敗します。
		/// </summary>
		/// <param name="destObj">移動先のオブジェクトのこの前に挿入される</param>
		/// <param name="targObj">移動させるオブジェクト</param>
		/// <returns>
		/// 成功可否
		/// </returns>
		public bool Insert(OrcaObject destObj, OrcaObject targObj)
		{
			// destObjが親・自分自身なら失敗
			if (destObj.Parent == targObj || destObj == targObj) return false;

			// HistoryManagerに積む
			OrcaHistoryManager.OrcaHistoryObject historyObj =	undoHistoryManager.AddHistoryOfTypeInsert(targObj, destObj);
			// The object is placed directly in front of destObj among destObj's siblings, taking
			// destObj's parent. It is first unlinked from its old spot, then spliced back only if
			// that succeeded. Unlike Move, this method does not compare the two objects' managers.
			redoHistoryManager.ClearHistories();
			InvokeUpdateHistoryEvent();

			// objを削除する
			bool ret = UpdateConnectionTypeDelete(targObj);

			// Orcaオブジェクトを目的の段に積む
			if (ret)
			{
				UpdateConnectionTypeInsert(destObj, targObj);
			}

			// The event names destObj, whose predecessor has just changed, plus the backup taken
			// by the history record.
			undoHistoryManager.PerformUpdateEvent(null, historyObj.backupObject, destObj, false);
			return ret;
		}


		/// <summary>
		/// 指定したOrcaオブジェクトの一番下にある子オブジェクトを取得します
		/// (Nextが接続されていないオブジェクトを英かも取得します)
		/// </summary>
		/// <param name="parent">親のOrcaObject</param>
		/// <returns>親の一番下にある子</returns>
		public OrcaObject GetLastChild(OrcaObject parent)
		{
			// Thin wrapper over OrcaInternalUtilities.GetLastChild, which AddRange<TOrcaObject>
			// and UpdateConnectionTypeCreate call directly.
			return OrcaInternalUtilities.GetLastChild(parent);
		}


		/// <summary>
		/// Orca名に使用当ない文字が含まれているかどうかをチェックします
		/// </summary>
		/// <param name="orcaName">チェック対象のOrca名</param>
		/// <returns>適切なOrca名ならTrue、不適切な名前ならFalse</returns>
		public static bool IsEnableOrcaName(string orcaName)
		{
			// Rejects a name containing any forbidden character. For example, "a/b" finds '/' at
			// index 1 and returns false, while "ab" returns true.
			foreach (char c in InvalidOrcaNameCharactors)
			{
				if (orcaName.IndexOf(c) != -1)
					return false;
			}
			return true;
		}


		/// <summary>
		/// OrcaObjectの中から、名前を指定して検索します
		/// </summary>
		/// <param name="searchRoot">指定したOrcaObjectから探索を開始する</param>
		/// <param name="name">探索する名前</param>
		/// <param name="subChild">序数的に子階層も探索するかどうか</param>
		/// <returns>見つかったOrcaObject、サブの時はNULL</returns>
		public OrcaObject SearchByName(OrcaObject searchRoot, string name, bool subChild)
		{
			// Defaults to case-sensitive matching.
			return SearchByName<OrcaObject>(searchRoot, name, subChild, true);
		}


		/// <summary>
		/// OrcaObjectの中から、名前を指定して検索します
		/// </summary>
		/// <param name="searchRoot">指定したOrcaObjectから探索を開始する</param>
		/// <param name="name">探索する名前</param>
		/// <param name="subChild">序数的に子階層も探索するかどうか</param>
		/// <param name="strictCheck">名前が大文字小文字区別するかどうか</param>
		/// <returns>見つかったOrcaObject、サブの時はNULL</returns>
		public OrcaObject SearchByName(OrcaObject searchRoot, string name, bool subChild, bool strictCheck)
		{
			return SearchByName<OrcaObject>(searchRoot, name, subChild, strictCheck);
		}


		/// <summary>
		/// OrcaObjectの中から、名前を指定して検索します
		/// </summary>
		/// <param name="searchRoot">指定したOrcaObjectから探索を開始する</param>
		/// <param name="name">探索する名前</param>
		/// <param name="subChild">序数的に子階層も探索するかどうか</param>
		/// <param name="strictCheck">名前は大文字小文字を区別するかどうか</param>
		/// <returns>見つかったOrcaObject、サブの時はNULL</returns>
		public T SearchByName<T>(OrcaObject searchRoot, string name, bool subChild,bool strictCheck) where T : OrcaObject
		{
			// Searches only below searchRoot, never searchRoot itself. Each child is tested before
			// its own subtree, and the first match by both name and type wins. With children A
			// (which has child X) and B, a deep search for "X" returns X from A's subtree before B
			// is looked at. Returns null when nothing matches.
			OrcaObject obj = (OrcaObject)searchRoot.Child;
			while (obj != null)
			{
				// A node whose name matches but whose type is not T does not stop the search.
				if (IsSameOrcaName(obj.OrcaName, name, strictCheck) && obj is T)
				{
					return (T)obj;
				}

				if (subChild && obj.Child != null)
				{
					T tgt = SearchByName<T>(obj, name, subChild, strictCheck);
					if (tgt != null)
						return tgt;
				}
				obj = (OrcaObject)obj.Next;
			}

			return null;
		}


		/// <summary>
		/// 文字列が同じかどうかを判定します
		/// </summary>
		/// <param name="a"></param>
		/// <param name="b"></param>
		/// <param name="strictCheck">大文字小文字を区別するかどうか</param>
		/// <returns>同じ名前ならTrue、異なる名前ならFalse。</returns>
		public static bool IsSameOrcaName(string a, string b, bool strictCheck)
		{
			// strictCheckなら大文字小文字を区別する
			if (strictCheck)
			{
				// Strict mode uses string.Equals, an ordinal, case-sensitive comparison. Otherwise
				// both sides are lower-cased with the current culture first. So "Foo" against
				// "FOO" is false when strict and true when not.
				return a.Equals(b);
			}
			else
			{
				return a.ToLower().Equals(b.ToLower());
			}
		}

		/// <summary>
		/// OrcaObjectの中から、名前を指定して検索します
		/// </summary>
		/// <param name="searchRoot">指定したOrcaObjectから探索を開始する</param>
		/// <param name="name">探索する名前</param>
		/// <param name="subChild">序数的に子階層も探索するかどうか</param>
		/// <returns>見つかったOrcaObject、サブの時はNULL</returns>
		public T SearchByName<T>(OrcaObject searchRoot, string name, bool subChild) where T : OrcaObject
		{
			return SearchByName<T>(searchRoot, name, subChild, true);
		}


		/// <summary>
		/// Builds a text outline of obj, its later siblings and all their descendants, one line
		/// each ending in CRLF. A node without a parent prints its Path. Any other node prints
		/// spaces as long as its parent's Path, then '/' and its own name. If the parent's Path is
		/// five characters long, a child named Audio becomes five spaces followed by "/Audio".
		/// </summary>
		private StringBuilder GetFullPath(OrcaObject obj, StringBuilder sb)
		{
			while (obj != null)
			{
				string line = obj.Path;
				if (obj.Parent != null)
				{
					line = "";

					// 親のパスの長さだけ空白を挿入して名前を付ける
					line = line.PadLeft(obj.Parent.Path.Length, ' ') + "/" + obj.OrcaName;
				}
				sb.Append(line + "\r\n");
				if (obj.Child != null)
				{
					// Recursing into the children before moving to the next sibling puts each
					// subtree's lines directly under its parent's line.
					sb = GetFullPath(obj.Child, sb);
				}
				obj = (OrcaObject)obj.Next;
			}
			return sb;
		}


		/// <summary>
		/// 全てのパスの文字列を返す
		/// </summary>
		/// <returns></returns>
		public string GetAllPathString()
		{
			// With no root, the walk below never enters its loop and the result is an empty
			// string.
			OrcaObject obj = rootObject;
			return this.GetAllPathString(obj);
		}


		/// <summary>
		/// 全てのパスの文字列を返す
		/// </summary>
		/// <returns></returns>
		public string GetAllPathString(OrcaObject root)
		{
			StringBuilder sb = new StringBuilder();
			sb = GetFullPath(root, sb);
			return sb.ToString();
		}


		/// <summary>
		/// XmlとしてシリアライズしたときのパスからOrcaObjectを取得します
		/// </summary>
		/// <param name="path">"/ROOT/Audio/TestGraph/aiff000"など</param>
		/// <returns>指定したパスの子にCriMw.BrireRen.Core.OrcaObject</returns>
		public OrcaObject GetOrcaObjectFromPath(string path)
		{
			// Backslashes are turned into forward slashes first, so "\ROOT\Audio" and
			// "/ROOT/Audio" resolve the same way. The relative-path flag selects how the
			// deserializer-style path is read.
			path = path.Replace('\\', '/');
			OrcaObject obj = OrcaInternalUtilities.GetObjectFromOrcaPath(rootObject, path, this.enableSerializingRelativePath);
			return obj;
		}


		/// <summary>
		/// XmlとしてシリアライズしたときのパスからOrcaObjectを取得します
		/// </summary>
		/// <param name="path">"/ROOT/Audio/TestGraph/aiff000"など</param>
		/// <returns>指定したパスの子にCriMw.BrireRen.Core.OrcaObject</returns>
		public T GetOrcaObjectFromPath<T>(string path) where T : OrcaObject
		{
			path = path.Replace('\\', '/');
			OrcaObject obj = OrcaInternalUtilities.GetObjectFromOrcaPath(rootObject, path, this.enableSerializingRelativePath);

			// A path that resolves to an object of another type gives null, just as an unresolved
			// path does.
			return obj as T;
		}

		/// <summary>
		/// シリアライズする
		/// </summary>
		/// <param name="saveFname">シリアライズするファイル名</param>
		/// <param name="progressFunc">他の同じ名前を既ににっているターゲットがあったときのコールバック関数</param>
		/// <param name="userObject">コールバック関数の第3引数に渡すオブジェクトオブジェクト</param>
		/// <returns>成功可否</returns>
		public bool Serialize(string saveFname, DelegateSerializingProgress progressFunc, object userObject)
		{
			// Uses the current root; the two-argument Serialize overload lets a caller serialize a
			// subtree instead.
			return Serialize(saveFname, progressFunc, this.rootObject, userObject);
		}

		/// <summary>
		/// プログレス表示もなくシリアライズします
		/// </summary>
		/// <param name="saveFname">シリアライズするファイル名</param>
		/// <returns>成功可否</returns>
		public bool Serialize(string saveFname)
		{
			return this.Serialize(saveFname, null, null);
		}

		/// <summary>
		/// 指定したRootObject以下，の構造をシリアライズします
		/// </summary>
		/// <param name="saveFname">シリアライズするファイル名</param>
		/// <param name="root">シリアライズするRoot</param>
		/// <returns>成功可否</returns>
		public bool Serialize(string saveFname, OrcaObject root)
		{
			return this.Serialize(saveFname, null, root, null);
		}


		/// <summary>
		/// シリアライズする
		/// </summary>
		/// <param name="saveFname">シリアライズする情報</param>
		/// <param name="progressFunc">他の同じ名前を既ににっているターゲットがあったときのコールバック関数</param>
		/// <param name="root">シリアライズする際に、指定するルート</param>
		/// <param name="user">
		/// <para>プログレス関数の第3引数に渡すユーザ情報</para></param>
		/// <returns>成功可否</returns>
		public bool Serialize(string saveFname, DelegateSerializingProgress progressFunc, OrcaObject root, object user)
		{
			// A new serializer is built for each call, and the five flags are copied onto it at
			// this moment. Its ErrorMessage is copied back whether or not the call succeeded, so
			// ErrorMessage always describes the latest Serialize.
			OrcaXmlSerializer serializer = new OrcaXmlSerializer(this);
			serializer.EnableSerializingRelativePath = this.EnableSerializingRelativePath;
			serializer.EnableOutputCopyright = this.EnableOutputCopyright;
			serializer.EnableOutputOriginalFilePath = this.EnableOutputOriginalFilePath;
			serializer.EnableSerializingSortProperty = this.EnableSerializingSortProperty;
			serializer.EnableCompression = this.EnableCompression;
			// The manager's own OrcaName is passed as the name, even when a subtree root is given.
			var result = serializer.Serialize(saveFname, root, OrcaName, progressFunc, user);
			this.ErrorMessage = serializer.ErrorMessage;
			return result;
		}

		/// <summary>
		/// 指定したRootObject以下，の構造をシリアライズします
		/// </summary>
		/// <param name="root">シリアライズするRoot</param>
		/// <returns>成功可否</returns>
		public System.Xml.XmlDocument GetXmlDocument(OrcaObject root)
		{
			OrcaXmlSerializer serializer = new OrcaXmlSerializer(this);
			// No flags are copied here, so the serializer runs with its own defaults, and the
			// subtree root's name is passed instead of the manager's.
			System.Xml.XmlDocument dom = serializer.GetXmlDocument(root, root.OrcaName); ;
			return dom;
		}


		/// <summary>
		/// プロジェクトの設定などのオブジェクトも含めたXmlDocumentを作成します
		/// </summary>
		/// <returns>作成された</returns>
		public System.Xml.XmlDocument MakeXmlDocument()
		{
			OrcaXmlSerializer serializer = new OrcaXmlSerializer(this);
			serializer.EnableOutputCopyright = this.enableOutputCopyright;
			serializer.EnableOutputOriginalFilePath = this.EnableOutputOriginalFilePath;

			XmlDocument dom = serializer.MakeXmlDocument(rootObject, OrcaName);
			return dom;
		}


		/// <summary>
		/// デシリアライズする
		/// </summary>
		/// <param name="loadFname">デシリアライズするファイル名</param>
		/// <param name="types">デシリアライズするオブジェクトのTypeの値の配列</param>
		/// <param name="progressFunc">他の同じ名前を既ににっているターゲットがあったときのコールバック関数</param>
		/// <param name="userObject">コールバック関数の第3引数に渡すオブジェクトオブジェクト</param>
		/// <returns>成功可否</returns>
		public bool DeSerialize(string loadFname, Type[] types, DelegateSerializingProgress progressFunc, object userObject)
		{

			// InitAtDeSerializing runs even when loading fails. A failed load therefore leaves the
			// manager with a null root and empty histories, and returns false. This overload does
			// not copy the deserializer's ErrorMessage.
			bool ret = true;
			OrcaXmlDeSerializer dslzr = new OrcaXmlDeSerializer(this, this.excludedAssemblyRegexString);
			dslzr.EnableDeSerializingRelativePath = EnableSerializingRelativePath;
			dslzr.EnableResolveOrcaLink = EnableResolveOrcaLink;
			OrcaObject root = dslzr.DeSerialize(loadFname, types, progressFunc, userObject,null);
			if (root == null)
			{
				ret = false;
			}

			InitAtDeSerializing(root);

			return ret;
		}
		/// <summary>
		/// Convenience form without progress callback or user object.
		/// </summary>
		public bool DeSerialize(string loadFname, Type[] types)
		{
			return this.DeSerialize(loadFname, types, null, null);
		}


		/// <summary>
		/// デシリアライズする
		/// </summary>
		/// <param name="loadFname">デシリアライズするファイル名</param>
		/// <param name="asms">デシリアライズするオブジェクトのAssemblyの配列</param>
		/// <param name="progressFunc">他の同じ名前を既ににっているターゲットがあったときのコールバック関数</param>
		/// <param name="parentObject">デシリアライズしたルートを追加する親</param>
		/// <param name="userObject">コールバック関数の第3引数に渡すオブジェクトオブジェクト</param>
		/// <returns>成功可否</returns>
		public bool DeSerialize(string loadFname, Assembly[] asms, DelegateSerializingProgress progressFunc, OrcaObject parentObject, object userObject)
		{
			bool ret = true;

			// XMLファイルからオブジェクト構造を作る

			OrcaXmlDeSerializer dslzr = new OrcaXmlDeSerializer(this, this.excludedAssemblyRegexString);
			dslzr.EnableDeSerializingRelativePath = EnableSerializingRelativePath;
			dslzr.EnableResolveOrcaLink = EnableResolveOrcaLink;
			OrcaObject root = dslzr.DeSerialize(loadFname, asms, progressFunc, userObject, parentObject);
			// With no parent, the loaded tree becomes the new root and the histories are wiped.
			// With a parent, the result is attached through Add, which records an undoable create
			// and leaves older history in place. Add also returns false for a null result, so the
			// return value covers both the load and the attach.
			if (parentObject == null)
			{
				if (root == null)
				{
					ret = false;
				}
				InitAtDeSerializing(root);
			}
			else
			{
				ret = this.Add(parentObject, root);
			}

			return ret;
		}
		/// <summary>
		/// Forwards with no parent, so a load through this overload replaces the root.
		/// </summary>
		public bool DeSerialize(string loadFname, Assembly[] asms, DelegateSerializingProgress progressFunc, object userObject)
		{
			return this.DeSerialize(loadFname, asms, progressFunc, null, userObject);
		}
		/// <summary>
		/// Minimal form that also replaces the root.
		/// </summary>
		public bool DeSerialize(string loadFname, Assembly[] asms)
		{
			return this.DeSerialize(loadFname, asms, null, null);
		}


		/// <summary>
		/// デシリアライズする
		/// </summary>
		/// <param name="loadFname">デシリアライズするファイル名</param>
		/// <param name="asm">デシリアライズするオブジェクトのAssembly</param>
		/// <param name="progressFunc">他の同じ名前を既ににっているターゲットがあったときのコールバック関数</param>
		/// <param name="parentObject">デシリアライズしたルートを追加する親</param>
		/// <param name="userObject">コールバック関数の第3引数に渡すオブジェクトオブジェクト</param>
		/// <returns>成功可否</returns>
		public bool DeSerialize(string loadFname, Assembly asm, DelegateSerializingProgress progressFunc, OrcaObject parentObject, object userObject)
		{
			bool ret = true;

			// XMLファイルからオブジェクト構造を作る
			OrcaXmlDeSerializer dslzr = new OrcaXmlDeSerializer(this, this.excludedAssemblyRegexString);
			dslzr.EnableDeSerializingRelativePath = EnableSerializingRelativePath;
			dslzr.EnableResolveOrcaLink = EnableResolveOrcaLink;
			// The single assembly is wrapped in an array; everything else matches the array
			// overload.
			Assembly[] asms = new Assembly[] { asm };
			OrcaObject root = dslzr.DeSerialize(loadFname, asms, progressFunc, userObject, parentObject);
			if (parentObject == null)
			{
				if (root == null)
				{
					ret = false;
				}

				InitAtDeSerializing(root);
			}
			else
			{
				ret = this.Add(parentObject, root);
			}

			return ret;
		}
		/// <summary>
		/// Forwards with no parent, so the root is replaced.
		/// </summary>
		public bool DeSerialize(string loadFname, Assembly asm, DelegateSerializingProgress progressFunc, object userObject)
		{
			return this.DeSerialize(loadFname, asm, progressFunc, null, userObject);
		}
		public bool DeSerialize(string loadFname, Assembly asm)
		{
			return this.DeSerialize(loadFname, asm, null, null);
		}
		/// <summary>
		/// Loads under the given parent with no progress callback.
		/// </summary>
		public bool DeSerialize(string loadFname, Assembly asm, OrcaObject parentObject)
		{
			return this.DeSerialize(loadFname, asm, null, parentObject, null);
		}



		/// <summary>
		/// デシリアライズする
		/// </summary>
		/// <param name="loadFname">デシリアライズするファイル名</param>
		/// <param name="progressFunc">他の同じ名前を既ににっているターゲットがあったときのコールバック関数</param>
		/// <param name="parentObject">デシリアライズしたルートを追加する親</param>
		/// <param name="userObject">コールバック関数の第3引数に渡すオブジェクトオブジェクト</param>
		/// <returns>成功可否</returns>
		public bool DeSerialize(string loadFname, DelegateSerializingProgress progressFunc, OrcaObject parentObject, object userObject)
		{
			bool ret = true;
			// XMLファイルからオブジェクト構造を作る

			OrcaXmlDeSerializer dslzr = new OrcaXmlDeSerializer(this, this.excludedAssemblyRegexString);
			dslzr.EnableDeSerializingRelativePath = EnableSerializingRelativePath;
			dslzr.EnableResolveOrcaLink = EnableResolveOrcaLink;
			OrcaObject root = dslzr.DeSerialize(loadFname, progressFunc, userObject, parentObject);
			if (root == null)
			{
				ret = false;
			}
			// This overload never calls Add. With a parent, the parent is only handed to the
			// deserializer, and the root and histories are left unchanged.
			if (parentObject == null)
			{
				InitAtDeSerializing(root);
			}

			return ret;
		}
		public bool DeSerialize(string loadFname, DelegateSerializingProgress progressFunc, object userObject)
		{
			return this.DeSerialize(loadFname, progressFunc, null, userObject);
		}

		/// <summary>
		/// The cast picks this progress overload; a bare null would fit the Assembly, Assembly[]
		/// and Type[] overloads equally and not compile.
		/// </summary>
		public bool DeSerialize(string loadFname)
		{
			return this.DeSerialize(loadFname, (DelegateSerializingProgress)null, null, null);
		}
		public bool DeSerialize(string loadFname, OrcaObject parentObject)
		{
			// An OrcaObject in third position matches only the progress-and-parent overload.
			return this.DeSerialize(loadFname, null, parentObject, null);
		}
		public bool DeSerialize(string loadFname, OrcaObject parentObject, out OrcaObject rootObj)
		{
			return this.DeSerialize(loadFname, null, parentObject, null, out rootObj);
		}





		/// <summary>
		/// デシリアライズする
		/// </summary>
		/// <param name="loadFname">デシリアライズするファイル名</param>
		/// <param name="progressFunc">他の同じ名前を既ににっているターゲットがあったときのコールバック関数</param>
		/// <param name="parentObject">デシリアライズしたルートを追加する親</param>
		/// <param name="userObject">コールバック関数の第3引数に渡すオブジェクトオブジェクト</param>
		/// <param name="rootObj">読み込んで作られたオブジェクトの一番ルート</param>
		/// <returns>成功可否</returns>
		public bool DeSerialize(string loadFname, DelegateSerializingProgress progressFunc, OrcaObject parentObject, object userObject, out OrcaObject rootObj)
		{
			bool ret = true;
			// XMLファイルからオブジェクト構造を作る

			OrcaXmlDeSerializer dslzr = new OrcaXmlDeSerializer(this, this.excludedAssemblyRegexString);
			dslzr.EnableDeSerializingRelativePath = EnableSerializingRelativePath;
			dslzr.EnableResolveOrcaLink = EnableResolveOrcaLink;
			rootObj = dslzr.DeSerialize(loadFname, progressFunc, userObject, parentObject);
			// This is the one deserializing overload that copies the deserializer's ErrorMessage
			// into ErrorMessage.
			this.ErrorMessage = dslzr.ErrorMessage;
			if (rootObj == null)
			{
				ret = false;
			}
			if (parentObject == null)
			{
				InitAtDeSerializing(rootObj);
			}

			return ret;
		}


		/// <summary>
		/// DeSirializingのあと、RootObjectのポインタをセットする
		/// </summary>
		private void InitAtDeSerializing(OrcaObject root)
		{
			// Replacing the root also wipes both histories, so Undo cannot reach back to
			// operations made on the previous tree.
			rootObject = root;
			undoHistoryManager.ClearHistories();
			redoHistoryManager.ClearHistories();
		}


		/// <summary>
		/// 並べ替えを行う
		/// </summary>
		/// <param name="sortRoot">並べ替えをする対象のOrcaObject</param>
		/// <param name="sortFunc">並べ替えの基準となる関数</param>
		/// <param name="userObject">並べ替えの基準になる関数の第3引数</param>
		public void Sort(OrcaObject sortRoot, DelegateOrcaSorter sortFunc, object userObject)
		{
			// Sorts direct children only; pass subChild true to sort every level.
			Sort(sortRoot, sortFunc, userObject, false);
		}


		/// <summary>
		/// 並べ替えを行う
		/// </summary>
		/// <param name="sortRoot">並べ替えをする対象のOrcaObject</param>
		/// <param name="sortFunc">並べ替えの基準となる関数</param>
		/// <param name="userObject">並べ替えの基準になる関数の第3引数</param>
		/// <param name="subChild">子の階層以下を並べ替えるかどうか</param>
		public void Sort(OrcaObject sortRoot, DelegateOrcaSorter sortFunc, object userObject, bool subChild)
		{
			// The whole sort runs as one undo group, so its many Insert moves undo together.
			// SortSub calls Sort again for nested levels, and those inner Begin/End pairs only
			// change undoGroupCounter.
			this.BeginUndoGroup();
			SortSub(sortRoot, sortFunc, userObject, subChild);
			this.EndUndoGroup();
		}


		/// <summary>
		/// 並べ替えを行う
		/// </summary>
		/// <param name="sortRoot">並べ替えをする対象のOrcaObject</param>
		/// <param name="sortFunc">並べ替えの基準となる関数</param>
		/// <param name="userObject">並べ替えの基準になる関数の第3引数</param>
		/// <param name="subChild">子の階層以下を並べ替えるかどうか</param>
		public void SortSub(OrcaObject sortRoot, DelegateOrcaSorter sortFunc, object userObject, bool subChild)
		{
			// Children is read once; the loops below rely on the count of children staying the
			// same while the sort reorders them.
			if (sortRoot.Child == null) return;

			// 一つの場合はサーチしない
			int count = sortRoot.Children;
			if (count == 1)
			{
				// A single child needs no reordering at this level, but with subChild its own
				// children are still sorted.
				if (subChild)
				{
					Sort(sortRoot.Child, sortFunc, userObject, subChild);
				}
				return;
			}

			// 番号でソートして、先に再帰みたいな感じで処理する
			for (int i = 0; i < count; i++)
			{
				// Deeper levels are sorted before this one. Each lookup by index walks from the
				// first child, so this pass costs on the order of count squared steps.
				OrcaObject org = GetOrcaChildFromNumber(sortRoot, i);
				if (org.Child != null)
				{
					if (subChild)
					{
						// 再帰で再度ソート
						Sort(org, sortFunc, userObject,subChild);
					}
				}
			}
			// For each position a, nextObj scans the later siblings. The callback returning true
			// leaves the pair as it is. False inserts nextObj in front of preObj, and both
			// references are reset to be fetched again by index. Trace [3,1,2] with a callback
			// meaning pre <= next: (3,1) is false, giving [1,3,2]; (1,2) is true; then at a=1,
			// (3,2) is false, giving [1,2,3].
			OrcaObject preObj = null;
			OrcaObject nextObj = null;
			for (int a = 0; a < count; a++)
			{
				for (int b = a + 1; b < count; b++)
				{
					if(preObj == null || nextObj == null)
					{
						GetOrcaChildFromNumber(sortRoot, a, out preObj, b, out nextObj);
					}
					// The index lookup leaves nextObj null once b passes the end of the list.
					if (nextObj == null)
						break;
					bool isSwap = sortFunc(preObj, nextObj, userObject);
					if (!isSwap)
					{
						Insert(preObj, nextObj);
						preObj = null;
						nextObj = null;
					}
					else
					{
						// No move happened, so the next candidate is simply the following sibling,
						// with no lookup by index.
						nextObj = (OrcaObject)nextObj.Next;
					}
				}
				if (preObj != null)
				{
					// preObj is advanced only if no move reset it; otherwise the lookup at the
					// start of the next inner iteration fetches index a again.
					preObj = (OrcaObject)preObj.Next;
				}
			}
		}


		/// <summary>
		/// ソートを行いますが、そのあとUndoを行うことが出来ません。
		/// </summary>
		/// <param name="sortRoot"></param>
		/// <param name="comparer"></param>
		/// <param name="subChild"></param>
		public void SortCannotUndoButFastSort(OrcaObject sortRoot, IComparer<OrcaObject> comparer, bool subChild)
		{
			// Both histories are wiped before the links are rewritten directly, since this path
			// records nothing, and undo cannot cross it.
			undoHistoryManager.ClearHistories();
			redoHistoryManager.ClearHistories();
			SortCannotUndoButFastSortSub(sortRoot, comparer, subChild);
		}


		void SortCannotUndoButFastSortSub(OrcaObject sortRoot, IComparer<OrcaObject> comparer, bool subChild)
		{
			// A node with no children has nothing to sort; one child needs only its own subtree
			// visited.
			if (sortRoot.Child == null) return;
			// 一つの場合はサーチしない
			if (sortRoot.Children == 1)
			{
				if (subChild)
				{
					SortCannotUndoButFastSortSub(sortRoot.Child, comparer, subChild);
				}
				return;
			}

			// sortRootの子を列挙して、順番を格納し
			List<OrcaObject> clds = this.Enumerate(sortRoot, false);
			clds.Sort(comparer);
			int count = 0;
			int childCount = clds.Count;
			OrcaObject pre = null;
			foreach (OrcaObject o in clds)
			{
				if (pre == null)
				{
					pre = o;
					// The first sorted element becomes its parent's Child. Each later one is
					// chained after the previous one, and its Next is cleared so the last element
					// ends the list. Sorting [C,A,B] yields A as Child, then A.Next set to B,
					// B.Next set to C, and C.Next null.
					o.Parent.Child = o;
				}
				else
				{
					pre.Next = o;
					o.Next = null;
					pre = o;
					count++;
				}
			}
			// Subtrees are handled after this level is relinked. Each one gets its own sort, and
			// the history is not cleared again.
			if (subChild)
			{
				foreach (OrcaObject o in clds)
				{
					if (o.Child != null)
					{
						SortCannotUndoButFastSortSub(o, comparer, subChild);
					}
				}
			}
		}


		/// <summary>
		/// 比べるメソッド名
		/// </summary>
		public class CompareOrca : IComparer<OrcaObject>
		{
			/// <summary>
			/// Returns 0 for every pair, so a sort with this comparer treats all children as equal.
			/// </summary>
			public int Compare(OrcaObject orca1, OrcaObject orca2)
			{
				return 0;
			}
		}


		/// <summary>
		/// 並べ替えを行う
		/// </summary>
		/// <param name="sortRoot">並べ替えをする対象のOrcaObject</param>
		/// <param name="sortFunc">並べ替えの基準となる関数</param>
		public void Sort(OrcaObject sortRoot, DelegateOrcaSorter sortFunc)
		{
			// No user object is passed, and only direct children are sorted.
			this.Sort(sortRoot, sortFunc, null);
		}


		private OrcaObject GetOrcaChildFromNumber(OrcaObject orcaRoot, int num)
		{
			// Walks num Next links from the first child, so callers keep num below the child
			// count, as the loops in SortSub do.
			OrcaObject child = orcaRoot.Child;
			if (num == 0) return child;
			for (int i = 0; i < num; i++)
			{
				child = child.Next;
			}
			return child;
		}

		/// <summary>
		/// Finds two children in a single walk and stops as soon as both are set. Any index past
		/// the end stays null: in a two-child list, indices 0 and 2 give the first child and null.
		/// </summary>
		private void GetOrcaChildFromNumber(OrcaObject orcaRoot, int tgtIdx1, out OrcaObject orca1, int tgtIdx2, out OrcaObject orca2)
		{
			orca1 = null;
			orca2 = null;
			OrcaObject child = orcaRoot.Child;
			int count = 0;
			while (child != null)
			{
				if (count == tgtIdx1)
				{
					orca1 = child;
				}
				if (count == tgtIdx2)
				{
					orca2 = child;
				}
				if (orca1 != null && orca2 != null) return;
				child = (OrcaObject)child.Next;
				count++;
			}
		}


		/// <summary>
		/// オブジェクトを複製する
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="destObject">コピー先</param>
		/// <param name="srcObject">元オブジェクト</param>
		/// <returns>複製後のオブジェクト</returns>
		public T Duplicate<T>(OrcaObject destObject, T srcObject) where T : OrcaObject
		{
			// Makes a deep copy, with sub-objects, through the utility helper and attaches it
			// under destObject through MultipleAdd, so the attach is recorded as an undoable
			// create. MultipleAdd throws InvalidOperationException when its Add fails.
			OrcaObject dupObj = OrcaInternalUtilities.DuplicateObjectWithSubObject(srcObject);
			if (dupObj == null)
				return null;
			var ret = MultipleAdd(destObject, dupObj);
			if (ret == false)
			{
				return null;
			}
			return dupObj as T;
		}


		/// <summary>
		/// オブジェクトを複製する
		/// </summary>
		/// <param name="destObject">コピー先</param>
		/// <param name="srcObject">元オブジェクト</param>
		/// <returns>複製後のオブジェクト</returns>
		public OrcaObject Duplicate(OrcaObject destObject, OrcaObject srcObject)
		{
			return Duplicate<OrcaObject>(destObject, srcObject);
		}


		/// <summary>
		/// オブジェクトを複製する
		/// </summary>
		/// <param name="srcObject">元オブジェクト</param>
		/// <returns>複製後のオブジェクト</returns>
		public T Duplicate<T>(T srcObject) where T : OrcaObject
		{
			// Returns a detached copy. No history is written and the copy is not linked anywhere.
			OrcaObject dupObj = OrcaInternalUtilities.DuplicateObjectWithSubObject(srcObject);
			if (dupObj == null)
				return null;

			return dupObj as T;
		}


		/// <summary>
		/// オブジェクトを複製する
		/// </summary>
		/// <param name="srcObject">元オブジェクト</param>
		/// <returns>複製後のオブジェクト</returns>
		public OrcaObject Duplicate(OrcaObject srcObject)
		{
			return Duplicate<OrcaObject>(srcObject);
		}


		/// <summary>
		/// Arrayで指定したOrcaObjectを上にある子オブジェクトのEventHundlerの領域の参照のリンクも含めて追加を行う
		/// </summary>
		internal bool MultipleAdd(OrcaObject destObject, OrcaObject srcObject)
		{
			// Clearing the manager makes Add treat the object as unconnected, so Add takes its
			// normal path instead of sending it back here. Events are suspended around the Add so
			// that the one event below covers the whole subtree rather than a single node.
			srcObject.SetOrcaManager(null);

			// イベントを一時停止 ---------------
			SuspendUpdateEvent();

			// 追加を行う
			bool ret = Add(destObject, srcObject);

			// イベントを停止解除 ---------------
			ResumeUpdateEvent();

			// 復数のオブジェクトを更新する
			if (ret == false)
			{
				string msessage;
				msessage = "MultipleAddに失敗しました。指定したパラメーターが正しくありません。" + Environment.NewLine;
				msessage += "destObject: " + destObject + Environment.NewLine;
				msessage += "srcObject: " + srcObject;
				// A failed Add throws here, with both objects' ToString text in the message,
				// rather than returning false; events have already been resumed.
				throw new InvalidOperationException(msessage);
			}
			else
			{
				// The event lists the object first and then every descendant, because the whole
				// subtree has moved.
				OrcaObject[] affectObjects = GetChildObjects(srcObject);
				undoHistoryManager.PerformUpdateEvent(affectObjects, null, null, false);
			}

			return true;
		}


		/// <summary>
		/// srcObjで指定したOrcaObjectを下にある子オブジェクトの階層構造も含めて削除する
		/// </summary>
		internal bool MultipleRemove(OrcaObject srcObject)
		{
			// srcObjectアフェクトのために情報を確保する
			OrcaObject[] affectObjects = GetChildObjects(srcObject);

			// イベントを一時停止 ---------------
			SuspendUpdateEvent();

			// 削除を行う
			bool ret = Delete(srcObject);

			// イベントを停止解除 ---------------
			ResumeUpdateEvent();

			// A failed unlink returns false without raising the subtree event, though events have
			// already been resumed.
			if (ret == false) return false;

			// 復数のオブジェクトを更新する
			undoHistoryManager.PerformUpdateEvent(affectObjects, null, null, false);

			return true;
		}


		/// <summary>
		/// 指定したOrcaObject以下のOrcaObjectの配列を取得する
		/// </summary>
		/// <param name="srcObject">指定するOrcaObject</param>
		/// <returns></returns>
		private OrcaObject[] GetChildObjects(OrcaObject srcObject)
		{
			OrcaObject[] affectObjects;
			// Enumerate returns null when srcObject has no children, and the array is then just
			// srcObject. With children A (which has child A1) and B, the result is [srcObject, A,
			// A1, B].
			List<OrcaObject> list = Enumerate(srcObject);
			if (list == null)
			{
				list = new List<OrcaObject>();
				affectObjects = new OrcaObject[1];
			}
			else
			{
				affectObjects = new OrcaObject[list.Count + 1];
			}
			affectObjects[0] = srcObject;
			for (int i = 0; i < list.Count; i++)
			{
				affectObjects[i + 1] = list[i];
			}

			return affectObjects;
		}


		#endregion

		#region Event Invoker / イベント呼び出し

		/// <summary>
		/// HistoryUpdateのデリゲート(引数は通知したOrcaObjectの参照とイベント)
		/// </summary>
		/// <param name="orcaSender">通知したOrcaObject</param>
		/// <param name="e">引数</param>
		private delegate void DelegateUpdateHistory(OrcaObject orcaSender, OrcaEventArgs e);

		/// <summary>
		/// Backing delegate for UpdateHistory; InvokeUpdateHistoryEvent calls it.
		/// </summary>
		private DelegateUpdateHistory hl;

		/// <summary>
		/// ヒストリ更新イベントがあったら通知が来ます
		/// </summary>
		[Description("ヒストリ更新イベント")]
		[Category("OrcaAction")]
		private event DelegateUpdateHistory UpdateHistory
		{
			add
			{
				// Adds a handler without a lock. It reads the current list, builds a combined one
				// and swaps it in only if hl has not changed meanwhile, retrying otherwise, so
				// handlers added at the same time are not lost.
				DelegateUpdateHistory prev_subscribers, subscribers;
				do
				{
					prev_subscribers = this.hl;
					DelegateUpdateHistory new_subscribers = (DelegateUpdateHistory)System.Delegate.Combine(prev_subscribers, value);
					subscribers = System.Threading.Interlocked.CompareExchange<DelegateUpdateHistory>(ref this.hl, new_subscribers, prev_subscribers);
				} while (subscribers != prev_subscribers);
			}
			remove
			{
				// Removal uses the same compare-and-swap retry as add.
				DelegateUpdateHistory prev_subscribers, subscribers;
				do
				{
					prev_subscribers = this.hl;
					DelegateUpdateHistory new_subscribers = (DelegateUpdateHistory)System.Delegate.Remove(prev_subscribers, value);
					subscribers = System.Threading.Interlocked.CompareExchange<DelegateUpdateHistory>(ref this.hl, new_subscribers, prev_subscribers);
				} while (subscribers != prev_subscribers);
			}
		}


		/// <summary>
		/// Histryが更新されたことを通知します。
		/// 一度Begin~End、Undo、Redo処理が終わったら通知する
		/// </summary>
		internal void InvokeUpdateHistoryEvent()
		{
			if (hl != null)
			{
				// The history-changed notice is sent with a null sender and otherwise empty
				// arguments; only the update type says what happened.
				OrcaEventArgs args = new OrcaEventArgs(
						null, null, null, null, OrcaEventArgs.EnumUpdateType.ChangeHistory);
				hl(null, args);
			}
		}


		#endregion

		#region Internal Method / 内部メソッド


		/// <summary>
		/// 作成するときは、親との関係を再設定する
		/// </summary>
		/// <param name="parent">親</param>
		/// <param name="newObj">主に積むObj</param>
		/// <param name="parentLastChild">指定されたparentの最後の子</param>
		internal void UpdateConnectionTypeCreate(OrcaObject parent, OrcaObject newObj, OrcaObject parentLastChild)
		{
			//親を設定する
			newObj.Parent = parent;
			// The new object is appended as the parent's last child, using the tail supplied by
			// the caller or one found by walking. An empty parent takes the object as its Child.
			// With no parent the object becomes the root and replaces any previous one. newObj's
			// own Next is not touched, so it is expected to be null already, as
			// UpdateConnectionTypeDelete leaves it.
			if (parent != null)
			{
				//直属の親への接続を設定する
				//------------------------------
				OrcaObject last = parentLastChild;
				if (last == null)
				{
					last = OrcaInternalUtilities.GetLastChild(parent);
				}
				if (last != null)
				{
					last.Next = newObj;
				}
				else
				{
					parent.Child = newObj;
				}
			}
			else
			{
				this.rootObject = newObj;
			}
		}


		/// <summary>
		/// 挿入するときは、親との関係を再設定する
		/// </summary>
		/// <param name="targetObj">ターゲットOrcaObject</param>
		/// <param name="insObj">挿入するOrcaObject</param>
		internal void UpdateConnectionTypeInsert(OrcaObject targetObj, OrcaObject insObj)
		{
			// targetObjの直前にinsObjを接続する
			OrcaObject prev = targetObj.Prev;
			// Prev is either the previous sibling or, for a first child, the parent itself. For
			// parent P with children A and B, inserting X before A sets P.Child to X; inserting
			// before B sets A.Next to X. Either way X.Next becomes the target. targetObj must have
			// such a predecessor.
			if (object.ReferenceEquals(prev, targetObj.Parent))
			{
				insObj.Parent = prev;
				prev.Child = insObj;
			}
			else
			{
				prev.Next = insObj;
				insObj.Parent = targetObj.Parent;
			}
			insObj.Next = targetObj;
		}

		/// <summary>
		/// 削除するときは、親との関係を再設定する
		/// </summary>
		internal bool UpdateConnectionTypeDelete(OrcaObject targObj)
		{
			// 標的がルートの場合は外す
			if (targObj == this.rootObject)
			{
				// rootObject is cleared before the predecessor check, so it is cleared even when
				// this method then returns false.
				this.rootObject = null;
			}

			// Either the previous sibling is made to skip targObj, or the parent's Child moves to
			// targObj's next sibling. targObj keeps its Parent and its own Child chain, so the
			// subtree stays whole for reinsertion. Its Next is cleared so a later append ends the
			// list correctly. Without a predecessor nothing is changed and false is returned.
			OrcaObject prev = targObj.Prev;
			// 直前の子のチャイルドを消したオブジェクトの次を参照するようにする。
			if (prev != null)
			{
				if (object.ReferenceEquals(prev.Next, targObj))
					prev.Next = targObj.Next;
				if (object.ReferenceEquals(prev, targObj.Parent))
					targObj.Parent.Child = targObj.Next;
				targObj.Next = null;
				return true;
			}
			else
			{
				return false;
			}
		}
		#endregion


		/// <summary>
		/// このインスタンスの文字列表現を返します
		/// </summary>
		public override string ToString()
		{
			// Wraps the base text so the manager is distinguishable from ordinary nodes in logs
			// and in MultipleAdd's exception message.
			return "OrcaManager [" + base.ToString() + "]";
		}

		///-------------------------------------------------------------------------
		/// <summary>
		/// Undoのタグが全て閉じられているかどうかを判定します。
		/// </summary>
		/// <returns></returns>
		///-------------------------------------------------------------------------
		public bool IsUndoTagComplete()
		{
			// Undoのタグが全て閉じられているかどうかを判定する
			bool ret = false;
			// Returns false when there is no undo manager; otherwise it takes that manager's
			// answer.
			if (undoHistoryManager != null)
				ret = undoHistoryManager.IsTagComplete();
			return ret;
		}


		#region Static Methods / 静的メソッド


		/// <summary>
		/// OrcaLinkを解決する
		/// </summary>
		/// <param name="root">解決するOrcaLink</param>
		/// <param name="enableDeSerializingRelativePath"></param>
		/// <param name="dummyErrorMessage"></param>
		public static void ResolveOrcaLink(OrcaObject root, bool enableDeSerializingRelativePath, ref string dummyErrorMessage)
		{
			// Passes the same root as both arguments and null for the fourth; error text comes
			// back through the ref parameter.
			OrcaXmlDeSerializer.ResolveOrcaLink(root, root, enableDeSerializingRelativePath, null, ref dummyErrorMessage);
		}

		/// <summary>
		/// OrcaLinkを解決する
		/// </summary>
		/// <param name="root">解決するOrcaLink</param>
		/// <param name="enableDeSerializingRelativePath"></param>
		public static void ResolveOrcaLink(OrcaObject root, bool enableDeSerializingRelativePath)
		{
			// Any error text the resolver reports is discarded.
			string dummy = null;
			OrcaXmlDeSerializer.ResolveOrcaLink(root, root, enableDeSerializingRelativePath, null, ref dummy);
		}

		#endregion

		#region EnumerateObjects
		/// <summary>
		/// Callback for the predicate-based Enumerate overloads: returning true includes the node.
		/// Children of a rejected node are still visited.
		/// </summary>
		public delegate bool DelegateOrcaEnumerator(OrcaObject orca, object userObject);

		/// <summary>
		/// 並べ替えの基準となる関数のデリゲート
		/// </summary>
		public delegate bool DelegateOrcaSorter(OrcaObject orca1, OrcaObject orca2, object userObject);

		/// <summary>
		/// シリアライズ・デシリアライズの進捗を通知する関数のデリゲート
		/// </summary>
		public delegate bool DelegateSerializingProgress(long currentTags, long maxTags, object userObject);

		int enumerateCapacity = 4;

		/// <summary>
		/// リストを作るときの初期容量を取得・設定します
		/// </summary>
		/// <remarks>
		/// パフォーマンス改善するには、この値を変えてください
		/// </remarks>
		public int EnumerateCapacity
		{
			get { return enumerateCapacity; }
			set { enumerateCapacity = value; }
		}

		#region EnumerateObjectMethods

		/// <summary>
		/// Builds an empty list without a preset capacity.
		/// </summary>
		private static List<T> CreateObjectList<T>() where T : OrcaObject
		{
			List<T> ret = new List<T>();
			return ret;
		}

		/// <summary>
		/// 指定したOrcaObjectより下層にあるオブジェクトを列挙します。
		/// </summary>
		/// <param name="rootObject">列挙の基準となるオブジェクト</param>
		/// <param name="types">戻り値のObjectの型</param>
		/// <param name="name">オブジェクトの名前が一致する場合のみ戻り値に含める</param>
		/// <param name="subChild">孫以下まで見る</param>
		/// <returns>見つかったOrcaObjectの一覧</returns>
		public List<OrcaObject> Enumerate(OrcaObject rootObject, string name, Type[] types, bool subChild)
		{
			// Enumeration starts at rootObject.Child, so rootObject itself is never included, and
			// a null rootObject throws. Types are compared by exact equality against OrcaType, so
			// a subclass does not match a base type listed in the array. An empty result is
			// returned as null, not as an empty list.
			return EnumerateSubAnyTypes(rootObject.Child, name, types, subChild);
		}

		/// <summary>
		/// 指定したOrcaObjectより下層にあるオブジェクトを列挙します。
		/// </summary>
		/// <param name="rootObject">列挙の基準となるオブジェクト</param>
		/// <param name="name">オブジェクトの名前が一致する場合のみ戻り値に含める</param>
		/// <param name="subChild">孫以下まで見る</param>
		/// <returns>見つかったOrcaObjectの一覧</returns>
		public List<OrcaObject> Enumerate(OrcaObject rootObject, string name, bool subChild)
		{
			return EnumerateSubAnyTypes(rootObject.Child, name, null, subChild);
		}

		/// <summary>
		/// 指定したOrcaObjectより下層にあるオブジェクトを列挙します。
		/// </summary>
		/// <param name="rootObject">列挙の基準となるオブジェクト</param>
		/// <param name="name">オブジェクトの名前が一致する場合のみ戻り値に含める</param>
		/// <returns>見つかったOrcaObjectの一覧</returns>
		public List<OrcaObject> Enumerate(OrcaObject rootObject, string name)
		{
			// Deep search with exact, case-sensitive name matching and no type filter.
			return EnumerateSubAnyTypes(rootObject.Child, name, null, true);
		}


		/// <summary>
		/// 指定したOrcaObjectより下層にあるオブジェクトを列挙します。
		/// </summary>
		/// <param name="rootObject">列挙の基準となるオブジェクト</param>
		/// <param name="types">戻り値のObjectの型</param>
		/// <param name="subChild">孫以下まで見る</param>
		/// <returns>見つかったOrcaObjectの一覧</returns>
		public List<OrcaObject> Enumerate(OrcaObject rootObject, Type[] types, bool subChild)
		{
			return EnumerateSubAnyTypes(rootObject.Child, null, types, subChild);
		}
		/// <summary>
		/// 指定したOrcaObjectより下層にあるオブジェクトを列挙します。
		/// </summary>
		/// <param name="rootObject">列挙の基準となるオブジェクト</param>
		/// <param name="type">戻り値のObjectの型</param>
		/// <param name="name">オブジェクトの名前が一致する場合のみ戻り値に含める</param>
		/// <param name="subChild">孫以下まで見る</param>
		/// <returns>見つかったOrcaObjectの一覧</returns>
		public List<OrcaObject> Enumerate(OrcaObject rootObject, string name, Type type, bool subChild)
		{
			// A single type is wrapped in a one-element array and matched exactly.
			Type[] types = new Type[] { type };
			return Enumerate(rootObject, name, types, subChild);
		}


		/// <summary>
		/// 指定したOrcaObjectより下層にあるオブジェクトを列挙します。
		/// </summary>
		/// <param name="rootObject">列挙の基準となるオブジェクト</param>
		/// <param name="type">戻り値のObjectの型</param>
		/// <param name="subChild">孫以下まで見る</param>
		/// <returns>見つかったOrcaObjectの一覧</returns>
		public List<OrcaObject> Enumerate(OrcaObject rootObject, Type type, bool subChild)
		{
			Type[] types = new Type[] { type };
			return Enumerate(rootObject, types, subChild);
		}



		/// <summary>
		/// 指定したOrcaObjectより下層にあるオブジェクトを列挙します。
		/// </summary>
		/// <param name="rootObject">列挙の基準となるオブジェクト</param>
		/// <param name="types">戻り値のObjectの型</param>
		/// <param name="name">オブジェクトの名前が一致する場合のみ戻り値に含める</param>
		/// <returns>見つかったOrcaObjectの一覧</returns>
		public List<OrcaObject> Enumerate(OrcaObject rootObject, string name, Type[] types)
		{
			return EnumerateSubAnyTypes(rootObject.Child, name, types, true);
		}

		/// <summary>
		/// 指定したOrcaObjectより下層にあるオブジェクトを列挙します。
		/// </summary>
		/// <param name="rootObject">列挙の基準となるオブジェクト</param>
		/// <param name="types">戻り値のObjectの型</param>
		/// <returns>見つかったOrcaObjectの一覧</returns>
		public List<OrcaObject> Enumerate(OrcaObject rootObject, Type[] types)
		{
			return EnumerateSubAnyTypes(rootObject.Child, null, types, true);
		}


		/// <summary>
		/// 指定したOrcaObjectより下層にあるオブジェクトを列挙します。
		/// </summary>
		/// <param name="rootObject">列挙の基準となるオブジェクト</param>
		/// <param name="type">戻り値のObjectの型</param>
		/// <param name="name">オブジェクトの名前が一致する場合のみ戻り値に含める</param>
		/// <returns>見つかったOrcaObjectの一覧</returns>
		public List<OrcaObject> Enumerate(OrcaObject rootObject, string name, Type type)
		{
			Type[] types = new Type[] { type };
			return Enumerate(rootObject, name, types, true);
		}


		/// <summary>
		/// 指定したOrcaObjectより下層にあるオブジェクトを列挙します。
		/// </summary>
		/// <param name="rootObject">列挙の基準となるオブジェクト</param>
		/// <param name="type">戻り値のObjectの型</param>
		/// <returns>見つかったOrcaObjectの一覧</returns>
		public List<OrcaObject> Enumerate(OrcaObject rootObject, Type type)
		{
			Type[] types = new Type[] { type };
			return Enumerate(rootObject, types, true);
		}



		/// <summary>
		/// 指定したOrcaObject以下にあるオブジェクトを列挙し、関数ポインタで指定する条件の際のオブジェクトを列挙します。
		/// </summary>
		/// <param name="rootObject">列挙の基準となるオブジェクト</param>
		/// <returns>見つかったOrcaObjectの一覧</returns>
		public List<OrcaObject> Enumerate(OrcaObject rootObject)
		{
			// Returns null for a node with no children; GetChildObjects handles that case.
			if (rootObject.Child == null) return null;
			return this.EnumerateSubAnyTypes(rootObject.Child, null, null, true);
		}



		/// <summary>
		/// 指定したOrcaObject以下にあるオブジェクトを列挙し、関数ポインタで指定する条件の際のオブジェクトを列挙します。
		/// </summary>
		/// <returns>見つかったOrcaObjectの一覧</returns>
		public List<OrcaObject> Enumerate()
		{
			if (this.rootObject == null) return null;
			// Unlike the overloads taking a node, this one starts at the root itself, so for root
			// R with children A and B the result is [R, A, B]. With no root it returns null.
			return this.EnumerateSubAnyTypes(rootObject, null, null, true);
		}


		/// <summary>
		/// 指定したOrcaObject以下にあるオブジェクトを列挙し、関数ポインタで指定する条件の際のオブジェクトを列挙します。
		/// <para>Codeで使用する場合にCastingする必要がありません。</para>
		/// </summary>
		/// <typeparam name="T">列挙するオブジェクトの継承</typeparam>
		/// <param name="rootObject">列挙の基準となるOrcaObject</param>
		/// <param name="name">列挙するオブジェクトの名称が一致するものを見つける</param>
		/// <param name="sub">下層に下がる</param>
		/// <returns>見つかったOrcaObjectの一覧</returns>
		public List<T> Enumerate<T>(OrcaObject rootObject, string name, bool sub) where T : OrcaObject
		{
			// The generic overloads filter with 'is T', so subclasses of T match. When
			// EnableEnumerateRegex is on, the name is a wildcard pattern instead of an exact name.
			return EnumerateSubT<T>(rootObject.Child, name, sub);
		}

		/// <summary>
		/// 指定したOrcaObject以下にあるオブジェクトを列挙し、関数ポインタで指定する条件の際のオブジェクトを列挙します。
		/// <para>Codeで使用する場合にCastingする必要がありません。</para>
		/// </summary>
		/// <typeparam name="T">列挙するオブジェクトの継承</typeparam>
		/// <param name="rootObject">列挙の基準となるOrcaObject</param>
		/// <param name="name">列挙するオブジェクトの名称が一致するものを見つける</param>
		/// <returns>見つかったOrcaObjectの一覧</returns>
		public List<T> Enumerate<T>(OrcaObject rootObject, string name) where T : OrcaObject
		{
			return EnumerateSubT<T>(rootObject.Child, name, true);
		}

		/// <summary>
		/// 指定したOrcaObject以下にあるオブジェクトを列挙し、関数ポインタで指定する条件の際のオブジェクトを列挙します。
		/// <para>Codeで使用する場合にCastingする必要がありません。</para>
		/// </summary>
		/// <typeparam name="T">列挙するオブジェクトの継承</typeparam>
		/// <param name="rootObject">列挙の基準となるOrcaObject</param>
		/// <param name="sub">下層に下がる</param>
		/// <returns>見つかったOrcaObjectの一覧</returns>
		public List<T> Enumerate<T>(OrcaObject rootObject, bool sub) where T : OrcaObject
		{
			return EnumerateSubT<T>(rootObject.Child, null, sub);
		}

		/// <summary>
		/// 指定したOrcaObject以下にあるオブジェクトを列挙し、関数ポインタで指定する条件の際のオブジェクトを列挙します。
		/// <para>Codeで使用する場合にCastingする必要がありません。</para>
		/// </summary>
		/// <typeparam name="T">列挙するオブジェクトの継承</typeparam>
		/// <param name="rootObject">列挙の基準となるOrcaObject</param>
		/// <returns>見つかったOrcaObjectの一覧</returns>
		public List<T> Enumerate<T>(OrcaObject rootObject) where T : OrcaObject
		{
			return EnumerateSubT<T>(rootObject.Child, null, true);
		}

		/// <summary>
		/// 指定したOrcaObject以下にあるオブジェクトを列挙し、関数ポインタで指定する条件の際のオブジェクトを列挙します。
		/// <para>Codeで使用する場合にCastingする必要がありません。</para>
		/// </summary>
		/// <typeparam name="T">列挙するオブジェクトの継承</typeparam>
		/// <param name="name">列挙するオブジェクトの名称が一致するものを見つける</param>
		/// <returns>見つかったOrcaObjectの一覧</returns>
		public List<T> Enumerate<T>(string name) where T : OrcaObject
		{
			// Starts at the root itself, so the root is included when it matches. With no root the
			// walk finds nothing and null is returned.
			return EnumerateSubT<T>(this.rootObject, name, true);
		}

		/// <summary>
		/// 指定したOrcaObject以下にあるオブジェクトを列挙し、関数ポインタで指定する条件の際のオブジェクトを列挙します。
		/// <para>Codeで使用する場合にCastingする必要がありません。</para>
		/// </summary>
		/// <typeparam name="T">列挙するオブジェクトの継承</typeparam>
		/// <returns>見つかったOrcaObjectの一覧</returns>
		public List<T> Enumerate<T>() where T : OrcaObject
		{
			// Returns null both when there is no root and when nothing in the tree is a T.
			if (this.rootObject == null) return null;
			return EnumerateSubT<T>(this.rootObject, null, true);
		}


		/// <summary>
		/// 指定したOrcaObject以下にあるオブジェクトを列挙し、関数ポインタで指定する条件の際のオブジェクトを列挙します。
		/// </summary>
		/// <param name="enumerateFunc">列挙するのにその条件を満たすかどうか調べるための関数ポインタ</param>
		/// <param name="rootObject">列挙の基準となるオブジェクト</param>
		/// <param name="subChild">下層に下がる</param>
		/// <param name="userObject">列挙する関数ポインタのパラメータに入れて渡される任意のオブジェクト</param>
		/// <returns>見つかったOrcaObjectの一覧</returns>
		public List<OrcaObject> Enumerate(DelegateOrcaEnumerator enumerateFunc, OrcaObject rootObject, bool subChild, object userObject)
		{
			List<OrcaObject> list = CreateObjectList<OrcaObject>();
			// Starts below rootObject; the list passed in is filled by the walk and returned, or
			// null when nothing was accepted.
			return EnumerateSub(list, enumerateFunc, rootObject.Child, subChild, userObject);
		}

		/// <summary>
		/// 指定したOrcaObject以下にあるオブジェクトを列挙し、関数ポインタで指定する条件の際のオブジェクトを列挙します。
		/// </summary>
		/// <param name="enumerateFunc">列挙するのにその条件を満たすかどうか調べるための関数ポインタ</param>
		/// <param name="subChild">下層に下がる</param>
		/// <param name="rootObject">列挙の基準となるオブジェクト</param>
		/// <returns>見つかったOrcaObjectの一覧</returns>
		public List<OrcaObject> Enumerate(DelegateOrcaEnumerator enumerateFunc, OrcaObject rootObject, bool subChild)
		{
			List<OrcaObject> list = CreateObjectList<OrcaObject>();
			return EnumerateSub(list, enumerateFunc, rootObject.Child, subChild, null);
		}

		/// <summary>
		/// 指定したOrcaObject以下にあるオブジェクトを列挙し、関数ポインタで指定する条件の際のオブジェクトを列挙します。
		/// </summary>
		/// <param name="enumerateFunc">列挙するのにその条件を満たすかどうか調べるための関数ポインタ</param>
		/// <param name="rootObject">列挙の基準となるオブジェクト</param>
		/// <returns>見つかったOrcaObjectの一覧</returns>
		public List<OrcaObject> Enumerate(DelegateOrcaEnumerator enumerateFunc, OrcaObject rootObject)
		{
			List<OrcaObject> list = CreateObjectList<OrcaObject>();
			return EnumerateSub(list, enumerateFunc, rootObject.Child, true, null);
		}

		/// <summary>
		/// 指定したOrcaObject以下にあるオブジェクトを列挙し、関数ポインタで指定する条件の際のオブジェクトを列挙します。
		/// </summary>
		/// <param name="enumerateFunc">列挙するのにその条件を満たすかどうか調べるための関数ポインタ</param>
		/// <param name="rootObject">列挙の基準となるオブジェクト</param>
		/// <param name="userObject">列挙する関数ポインタのパラメータに入れて渡される任意のオブジェクト</param>
		/// <returns>見つかったOrcaObjectの一覧</returns>
		public List<OrcaObject> Enumerate(DelegateOrcaEnumerator enumerateFunc, OrcaObject rootObject, object userObject)
		{
			List<OrcaObject> list = CreateObjectList<OrcaObject>();
			return EnumerateSub(list, enumerateFunc, rootObject.Child, true, userObject);
		}
		/// <summary>
		/// 指定したOrcaObject以下にあるオブジェクトを列挙し、関数ポインタで指定する条件の際のオブジェクトを列挙します。
		/// </summary>
		/// <param name="enumerateFunc">列挙するのにその条件を満たすかどうか調べるための関数ポインタ</param>
		/// <param name="subChild">下層に下がる</param>
		/// <returns>見つかったOrcaObjectの一覧</returns>
		public List<OrcaObject> Enumerate(DelegateOrcaEnumerator enumerateFunc, bool subChild)
		{
			List<OrcaObject> list = CreateObjectList<OrcaObject>();
			// This overload starts at the root itself rather than below a given node.
			return EnumerateSub(list, enumerateFunc, this.rootObject, subChild, null);
		}
		/// <summary>
		/// 指定したOrcaObject以下にあるオブジェクトを列挙し、関数ポインタで指定する条件の際のオブジェクトを列挙します。
		/// </summary>
		/// <param name="rootObject">列挙の基準となるOrcaObject</param>
		/// <param name="subChild">下層に下がる</param>
		/// <returns>見つかったOrcaObjectの一覧</returns>
		public List<OrcaObject> Enumerate(OrcaObject rootObject, bool subChild)
		{
			List<OrcaObject> list = CreateObjectList<OrcaObject>();
			// With no predicate, every node is included. subChild false yields just the direct
			// children, which SortCannotUndoButFastSortSub relies on.
			return EnumerateSub(list, null, rootObject.Child, subChild, null);
		}

		/// <summary>
		/// Pre-order walk from rootObject across its siblings: each node is tested and added, then
		/// its subtree is walked, then the next sibling. A null start returns null.
		/// </summary>
		private static List<OrcaObject> EnumerateSub(List<OrcaObject> list, DelegateOrcaEnumerator enumerateFunc, OrcaObject rootObject, bool subChild, object userObject)
		{
			OrcaObject current = rootObject;
			if (current == null) return null;
			while (current != null)
			{
				if (enumerateFunc != null)
				{
					bool isEnum = enumerateFunc(current, userObject);
					if (isEnum)
					{
						list.Add(current);
					}
				}
				else
				{
					list.Add(current);
				}
				if (current.Child != null)
				{
					if (subChild)
					{
						list = EnumerateSub(list, enumerateFunc, current.Child, subChild, userObject);
					}
				}
				current = (OrcaObject)current.Next;
			}
			// An empty result is returned as null rather than as an empty list.
			if (list.Count == 0) return null;
			return list;
		}



		private List<T> EnumerateSub<T>(List<T> list, DelegateOrcaEnumerator enumerateFunc, OrcaObject rootObject, bool subChild, object userObject) where T : OrcaObject
		{
			// Every visited node is cast to T, so a node of another type throws
			// InvalidCastException rather than being skipped.
			T current = (T)rootObject;
			if (current == null) return null;
			while (current != null)
			{
				if (enumerateFunc != null)
				{
					bool isEnum = enumerateFunc(current, userObject);
					if (isEnum)
					{
						list.Add((T)current);
					}
				}
				else
				{
					list.Add((T)current);
				}
				if (current.Child != null)
				{
					if (subChild)
					{
						list = this.EnumerateSub<T>(list, enumerateFunc, current.Child, subChild, userObject);
					}
				}
				current = (T)current.Next;
			}

			if (list.Count == 0) return null;
			return list;
		}
		/// <summary>
		/// Foreachで記録する。使用した際には、列挙した分インスタンスを生成します。
		/// </summary>
		/// <typeparam name="T">指定したOrcaObject以下にあるオブジェクトを列挙し、その型のものを返します</typeparam>
		/// <param name="enmRoot">指定するRootのObject</param>
		/// <param name="sub">子以下のOrcaObjectも列挙するかどうか</param>
		/// <returns>foreachで返却される値</returns>
		/// <example>
		/// foreach (var item in orca.GetEnumerator<OrcaObject>(OPO))
		/// {
		///     Console.WriteLine("foreachテスト。:" + item);
		/// }
		/// </example>
		public IEnumerable<T> GetEnumerator<T>(OrcaObject enmRoot, bool sub) where T : OrcaObject
		{
			// Nothing runs until the caller starts iterating, because both this method and the
			// helper are iterators. That includes rebuilding the regex. The walk follows live
			// links, so edits to the tree during a foreach change what is returned.
			IEnumerable<T> enm = this.EnumerateSubYield<T>(enmRoot.Child, null, sub);
			foreach (var itm in enm)
			{
				yield return itm;
			}
		}


		private static bool IsIncludeTypes(Type type, Type[] types)
		{
			// A null array means any type is accepted; otherwise a type must equal one entry
			// exactly.
			if (types == null) return true;

			foreach (Type i in types)
			{
				if (i == type) return true;
			}
			return false;
		}


		/// <summary>
		/// Rebuilds the shared regex on each call when regex mode is on, even for a null name,
		/// which becomes ".*".
		/// </summary>
		private List<T> EnumerateSubT<T>(OrcaObject rootObject, string name, bool sub) where T : OrcaObject
		{
			List<T> list = CreateObjectList<T>();


			// 正規表現で探索しに行くなら・・・
			if (this.enableEnumerateRegex)
			{
				this.UpdateRegex(name);
			}
			list = this.EnumerateSubRecursive<T>(list, rootObject, name, sub);
			if (list.Count == 0) return null;


			return list;
		}

		private IEnumerable<T> EnumerateSubYield<T>(OrcaObject rootObject, string name, bool sub) where T : OrcaObject
		{
			if (this.enableEnumerateRegex)
			{
				this.UpdateRegex(name);
			}
			foreach (var itm in EnumerateSubRecursiveYield<T>(rootObject, name, sub))
			{
				yield return itm;
			}
		}

		/// <summary>
		/// The regex is rebuilt here, but the name test in EnumerateSubRecursiveAnyTypes uses
		/// exact, case-sensitive Equals, so the Type-array overloads ignore EnableEnumerateRegex.
		/// </summary>
		private List<OrcaObject> EnumerateSubAnyTypes(OrcaObject rootObject, string name, Type[] types, bool sub)
		{
			List<OrcaObject> list = CreateObjectList<OrcaObject>();

			// 正規表現で探索しに行くなら・・・
			if (this.enableEnumerateRegex)
			{
				this.UpdateRegex(name);
			}
			list = EnumerateSubRecursiveAnyTypes(list, rootObject, name, types, sub);
			if (list.Count == 0) return null;

			return list;
		}


		private static List<OrcaObject> EnumerateSubRecursiveAnyTypes(List<OrcaObject> list, OrcaObject rootObject, string name, Type[] types, bool sub)
		{
			// A null start returns the list unchanged, which the caller then turns into null if it
			// is empty.
			if (rootObject == null) return list;

			OrcaObject current = rootObject;
			while (current != null)
			{
				if (types == null)
				{
					if (name == null)
					{
						list.Add(current);
					}
					else
					{
						if (current.OrcaName.Equals(name))
						{
							list.Add(current);
						}
					}
				}
				else
				{
					// The type test comes first, and the name test applies only to nodes that pass
					// it.
					if (IsIncludeTypes(current.OrcaType, types))
					{
						if (name == null)
						{
							list.Add(current);
						}
						else
						{
							if (current.OrcaName.Equals(name))
							{
								list.Add(current);
							}
						}
					}
				}
				if (current.Child != null)
				{
					if (sub)
					{
						// The recursive call appends to the same list and returns it, so results
						// accumulate in pre-order.
						list = EnumerateSubRecursiveAnyTypes(list, current.Child, name, types, sub);
					}
				}
				current = (OrcaObject)current.Next;
			}
			return list;
		}

		/// <summary>
		/// 名前を探索する際に、正規表現を使用するかどうかを設定します。
		/// </summary>
		public bool EnableEnumerateRegex
		{
			// Affects only the generic Enumerate<T> overloads and GetEnumerator<T>, whose walks
			// test names against enumRegex.
			set { this.enableEnumerateRegex = value; }
			get { return this.enableEnumerateRegex; }
		}
		private bool enableEnumerateRegex = false;

		/// <summary>
		/// UpdateRegex
		/// </summary>
		/// <param name="inSearchString">探索する文字列</param>
		private void UpdateRegex(string inSearchString)
		{
			// Turns a wildcard into a regex: '.' is escaped first, so the dots added next stay
			// wildcards; '?' becomes one character and '*' becomes any run. The result is
			// upper-cased and matched against upper-cased names, making matching case-insensitive.
			// There are no anchors, so "a*c" becomes "A.*C" and matches "XABCY" as well. Other
			// regex metacharacters such as '(' or '[' are not escaped and keep their regex
			// meaning.
			string pattern = "";
			if ( inSearchString != null )
			{
				pattern = inSearchString;
			}

			//置換
			pattern = pattern.Replace(".", "\\.");	// . → \.
			pattern = pattern.Replace("?", ".");	// ? → .
			pattern = pattern.Replace("*", ".*");	// * → .*

			// 大文字のみ
			pattern = pattern.ToUpper();

			// 空の文字列が入力された際に
			if (string.IsNullOrEmpty(pattern))
			{
				// A null or empty pattern becomes ".*", which matches every name.
				pattern = ".*";
			}
		
			// Kept in a single shared field, so each enumeration call replaces the regex used by
			// any other walk still in progress.
			this.enumRegex = new Regex(pattern);
			
		}
		/// <summary>
		/// Set only by UpdateRegex, and read only when EnableEnumerateRegex is on.
		/// </summary>
		Regex enumRegex;

		private List<T> EnumerateSubRecursive<T>(List<T> list, OrcaObject rootObject, string name, bool sub) where T : OrcaObject
		{
			// A null start returns the list unchanged; EnumerateSubT turns an empty list into
			// null.
			if (rootObject == null) return list;

			OrcaObject current = rootObject;

			while (current != null)
			{
				if (current is T)
				{
					if (name == null)
					{
						list.Add((T)current);
					}
					else
					{
						if (!this.enableEnumerateRegex)
						{
							if (current.OrcaName.Equals(name))
							{
								list.Add((T)current);
							}
						}
						else
						{
							// The name is upper-cased to match the upper-cased pattern, and
							// IsMatch succeeds on a match anywhere in the name.
							if (this.enumRegex.IsMatch(current.OrcaName.ToUpper()))
							{
								list.Add((T)current);
							}
						}
					}
				}
				if (current.Child != null)
				{
					if (sub)
					{
						list = this.EnumerateSubRecursive<T>(list, current.Child, name, sub);
					}
				}
				current = (OrcaObject)current.Next;
			}
			return list;
		}


		/// <summary>
		/// Lazy counterpart of EnumerateSubRecursive with the same filters and order. Each level of
		/// depth adds a nested iterator that every yielded item passes through.
		/// </summary>
		private IEnumerable<T> EnumerateSubRecursiveYield<T>(OrcaObject rootObject, string name, bool sub) where T : OrcaObject
		{
			if (rootObject == null)
				yield break;

			OrcaObject current = rootObject;

			while (current != null)
			{
				var x = current as T;
				if (x != null)
				{
					if (name == null)
					{
						yield return x;
					}
					else
					{
						if (!this.enableEnumerateRegex)
						{
							if (current.OrcaName.Equals(name))
							{
								yield return x;
							}
						}
						else
						{
							if (this.enumRegex.IsMatch(current.OrcaName.ToUpper()))
							{
								yield return x;
							}
						}
					}
				}
				if (current.Child != null)
				{
					if (sub)
					{
						foreach (var itm in this.EnumerateSubRecursiveYield<T>(current.Child, name, sub))
						{
							yield return itm;
						}
					}
				}
				current = (OrcaObject)current.Next;
			}
			yield break;
		}

		#endregion

		#region EnumerateByBaseObject



		/// <summary>
		/// 指定したOrcaObject以下にあるオブジェクトを列挙し、関数ポインタで指定する条件の際のオブジェクトを列挙します。
		/// </summary>
		/// <typeparam name="T">指定したOrcaObject以下にあるオブジェクトを列挙し、その型のものを返します</typeparam>
		/// <param name="rootObject">指定するRootのObject</param>
		/// <param name="subChild">子以下のOrcaObjectも列挙するかどうか</param>
		/// <returns>指定した型の配列</returns>
		public List<T> EnumerateByBaseObject<T>(OrcaObject rootObject, bool subChild) where T : OrcaObject
		{
			// Collects every node below rootObject, or just its direct children, then keeps those
			// that are T, subclasses included. Returns null both when nothing is below rootObject
			// and when nothing matches.
			List<OrcaObject> list = this.Enumerate(rootObject, subChild);
			if (list == null)
				return null;
			List<T> ret = new List<T>();
			foreach (OrcaObject obj in list)
			{
				if (obj is T)
					ret.Add((T)obj);
			}

			if (ret.Count == 0)
				return null;
			return ret;
		}


		/// <summary>
		/// 指定したOrcaObject以下にあるオブジェクトを列挙し、関数ポインタで指定する条件の際のオブジェクトを列挙します。
		/// </summary>
		/// <typeparam name="T">指定したOrcaObject以下にあるオブジェクトを列挙し、その型のものを返します</typeparam>
		/// <param name="rootObject">指定するRootのObject</param>
		/// <returns>指定した型の配列</returns>
		public List<T> EnumerateByBaseObject<T>(OrcaObject rootObject) where T : OrcaObject
		{
			return this.EnumerateByBaseObject<T>(rootObject, true);
		}



		/// <summary>
		/// OrcaManager上で参照できるオブジェクトを列挙して、指定した型のオブジェクトを返します
		/// </summary>
		/// <typeparam name="T">OrcaManagerが保持しているオブジェクトの型</typeparam>
		public List<T> EnumerateByBaseObject<T>() where T : OrcaObject
		{
			// Reads rootObject from the manager returned by the inherited OrcaManager member, not
			// this instance's field.
			return this.EnumerateByBaseObject<T>(this.OrcaManager.rootObject, true);
		}
		#endregion




		#endregion


		/// <summary>
		/// 指定した階層以下にあるオブジェクトの数を得ます。
		/// 指定した階層を含めません
		/// </summary>
		/// <param name="parent">指定する基準になるOrcaObject</param>
		/// <returns>子の数</returns>
		public int GetNumObjects(OrcaObject parent)
		{
			// Counts every descendant of parent, not parent itself. For a root with children A
			// (which has child A1) and B, the count is 3.
			int objs = 0;
			if (parent == null) return 0;
			parent = parent.Child;
			while (parent != null)
			{
				objs++;
				if (parent.Child != null)
				{
					// The recursive call counts the current child's descendants; the child itself
					// was counted just above.
					objs += GetNumObjects(parent);
				}
				parent = (OrcaObject)parent.Next;
			}
			return objs;
		}

		/// <summary>
		/// ツリー構造の全体のオブジェクトの数、委を得ます
		/// 指定した階層を含めます(含めないと0になってしまうので)
		/// </summary>
		/// <returns></returns>
		public int GetNumObjects()
		{
			OrcaObject parent = rootObject;
			// Adds one for the root itself. With no root the recursive count is 0, so this returns
			// 1.
			return GetNumObjects(parent) + 1;
		}



		#region Undo/Redo

		/// <summary>
		/// アンドゥできるかどうかを判定します。
		/// </summary>
		public bool CanUndo
		{
			// Delegates to the undo manager.
			get { return undoHistoryManager.CanUndo; }
		}

		/// <summary>
		/// リドゥできるかどうかを判定します。
		/// </summary>
		public bool CanRedo
		{
			// Redo replays the redo manager's stack through its Undo, so that manager's CanUndo is
			// what says whether a redo is possible.
			get { return redoHistoryManager.CanUndo; }
		}

		/// <summary>
		/// 最新のヒストリの対象となったOrcaObjectの参照を取得します
		/// </summary>
		public OrcaObject HistTargetObject
		{
			get
			{
				// Reports the target recorded by the most recent BeginUpdateProperty, or null if
				// none has run yet.
				if (histObject == null)
					return null;
				return histObject.targetObject;
			}
		}

		/// <summary>
		/// 今何かでプロパティを更新中かどうか
		/// </summary>
		int updatePropertyCounter = 0;

		/// <summary>
		/// undoGroupの再帰処理対応
		/// </summary>
		int undoGroupCounter = 0;

		/// <summary>
		/// 更新を止めた回数
		/// </summary>
		int suspendEventCounter = 0;
		/// <summary>
		/// Counts nesting of SuspendUpdateEvent(true) separately from the plain SuspendUpdateEvent
		/// counter.
		/// </summary>
		int suspendEventStackCounter = 0;

		/// <summary>
		/// 更新を止めたカウンター
		/// </summary>
		int suspendHistoryCounter = 0;

		/// <summary>
		/// BeginUpdateProperty で保存したバックアップ
		/// </summary>
		OrcaHistoryManager.OrcaHistoryObject histObject;

		///-------------------------------------------------------------------------
		/// <summary>
		/// プロパティの更新を開始します。
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="subChild"></param>
		///-------------------------------------------------------------------------
		public void BeginUpdateProperty(OrcaObject obj, bool subChild)
		{
			lock (this)
			{
				// Property updates do not nest: a second Begin before the matching End throws,
				// before any history is touched.
				if (updatePropertyCounter != 0)
				{
					throw new InvalidOperationException("UpdatePropertyが閉じられていません");
				}
				redoHistoryManager.ClearHistories();
				// The record is kept in histObject so that EndUpdateProperty can report its target
				// and backup.
				histObject = undoHistoryManager.AddHistoryOfValueChange(obj, OrcaHistoryManager.EnumHistoryType.ValueChange, subChild);
				InvokeUpdateHistoryEvent();
				updatePropertyCounter++;
			}
		}


		/// <summary>
		/// プロパティの更新を開始します。
		/// </summary>
		/// <param name="obj"></param>
		///-------------------------------------------------------------------------
		public void BeginUpdateProperty(OrcaObject obj)
		{
			this.BeginUpdateProperty(obj, false);
		}

		///-------------------------------------------------------------------------
		/// <summary>
		/// プロパティの更新を解除します。
		/// </summary>
		/// <param name="obj"></param>
		///-------------------------------------------------------------------------
		public void EndUpdateProperty(OrcaObject obj)
		{
			lock (this)
			{
				// Each End must match exactly one Begin. An extra End leaves the counter at -1,
				// and the next BeginUpdateProperty then throws. The event uses histObject from the
				// last Begin; the obj argument is not consulted.
				updatePropertyCounter--;
				undoHistoryManager.PerformUpdateEvent(histObject.targetObject, histObject.backupObject, null);
			}
		}


		///-------------------------------------------------------------------------
		/// <summary>
		/// Undoのスタックを開始します
		/// BeginとEndは必ず対になるように呼びだす必要があります
		/// </summary>
		///-------------------------------------------------------------------------
		public void BeginUndoGroup()
		{
			lock (this)
			{
				// Only the outermost Begin opens a group on the history manager. In Sort's
				// recursion, Begin, Begin, End, End reaches the manager as one Begin and one End.
				if (undoGroupCounter == 0)
				{
					undoHistoryManager.BeginUndoGroup();
				}
				undoGroupCounter++;
			}
		}


		/// <summary>
		/// Undoのスタックを終了する
		/// BeginとEndは必ず対になるように呼びだす必要があります
		/// </summary>
		public void EndUndoGroup()
		{
			lock (this)
			{
				// The counter is decremented before the check, so an unmatched End throws; only
				// the return to zero closes the manager's group.
				undoGroupCounter--;
				if (undoGroupCounter < 0)
				{
					throw new InvalidOperationException("EndUndoGroup呼びすぎ");
				}
				if (undoGroupCounter == 0)
				{
					undoHistoryManager.EndUndoGroup();
				}
			}
		}


		/// <summary>
		/// Undoを行います。
		/// <para>OrcaPropertyかTransformParamでUpdateProperty()メソッドが呼ばれた場合にその回数だけUndoすることが出来ます</para>
		/// <para>Undoはアプリケーション内で任意のUndoを呼べます。</para>
		/// </summary>
		public void Undo()
		{
			lock (this)
			{
				// Both Undo and Redo lock on this instance, as do the other history and suspend
				// methods, so they do not interleave with one another.
				undoHistoryManager.Undo();
			}
		}


		/// <summary>
		/// Redoを行います。
		/// <para>OrcaPropertyかTransformParamでUpdateProperty()メソッドが呼ばれた場合にその回数だけRredoすることが出来ます</para>
		/// <para>Editor上で操作した場合のみRedoも可能になります。</para>
		/// <para>BeginUpdateProperty()&amp;EndUpdateProperty()で囲われた部分も処理できます</para>
		/// </summary>
		public void Redo()
		{
			// The flag is checked before taking the lock and throws when redo is disabled.
			// Otherwise the redo manager's stack is replayed through its Undo.
			if (redoHistoryManager.EnableRedo == false)
				throw new InvalidOperationException("Redoの設定が無効です EnableRedo = true;");
			lock (this)
			{
				redoHistoryManager.Undo();
			}
		}


		/// <summary>
		/// 保持しているヒストリを全て削除する。
		/// </summary>
		public void ClearHistories()
		{
			lock (this)
			{
				// Unlike ClearObjects, this keeps the existing manager instances and their
				// settings.
				undoHistoryManager.ClearHistories();
				redoHistoryManager.ClearHistories();
			}
		}

		/// <summary>
		/// OrcaドキュメントからPerformUpdateEventを抑止したい場合にはこれを使用する
		/// 複数回呼ぶと、同じ回数分ResumeUpdateEventを呼ぶ必要があります。
		/// </summary>
		public void SuspendUpdateEvent()
		{
			lock (this)
			{
				// Only the first of nested calls disables events. AddRange and the UpdateEvent
				// setter change the same flag directly, without this counter.
				if (suspendEventCounter == 0)
				{
					undoHistoryManager.EnableUpdateEvent = false;
				}
				suspendEventCounter++;
			}
		}

		/// <summary>
		/// OrcaドキュメントからPerformUpdateEventを抑止し、更新を保存したい場合にはこれを使用する
		/// </summary>
		public void SuspendUpdateEvent(bool eventStack)
		{
			lock (this)
			{
				// With false nothing happens. With true, the outermost call switches the undo
				// manager to holding events back, using a counter separate from the plain
				// SuspendUpdateEvent.
				if (eventStack)
				{
					if (suspendEventStackCounter == 0)
					{
						undoHistoryManager.IsSuspendedUpdateEvent = true;
					}
					suspendEventStackCounter++;
				}
			}
		}


		/// <summary>
		/// OrcaドキュメントからPerformUpdateEventの抑止を解除します。
		/// </summary>
		public void ResumeUpdateEvent()
		{
			lock (this)
			{
				// Events come back only when the count returns exactly to zero: Suspend, Suspend,
				// Resume leaves them off, and a second Resume turns them on.
				suspendEventCounter--;
				if (suspendEventCounter == 0)
				{
					undoHistoryManager.EnableUpdateEvent = true;
				}
			}
		}

		/// <summary>
		/// OrcaドキュメントからPerformUpdateEventの抑止を解除します。
		/// </summary>
		public void ResumeUpdateEvent(bool eventStack)
		{
			lock (this)
			{
				if (eventStack)
				{
					// On the outermost resume, the held events are replayed first and then the
					// flag is cleared.
					suspendEventStackCounter--;
					if (suspendEventStackCounter == 0)
					{
						undoHistoryManager.PerformSuspendedUpdateEvents();
						undoHistoryManager.IsSuspendedUpdateEvent = false;
					}
				}
			}
		}


		/// <summary>
		/// OrcaドキュメントからUndo/Redoに履歴つみこみを抑止する
		/// 複数回呼ぶと、同じ回数分ResumeHistoryManagerを呼ぶ必要があります。
		/// </summary>
		public void SuspendHistoryManager()
		{
			lock (this)
			{
				// Only the first of nested calls turns off history recording on the undo manager;
				// the redo manager's flag is not changed.
				if (suspendHistoryCounter == 0)
				{
					undoHistoryManager.EnableHistoryManager = false;
				}
				suspendHistoryCounter++;
			}
		}


		/// <summary>
		/// SuspendHistoryManager()メソッドで抑止したつみこみを再開させます
		/// </summary>
		public void ResumeHistoryManager()
		{
			lock (this)
			{
				// Recording resumes only when the count returns exactly to zero.
				suspendHistoryCounter--;
				if (suspendHistoryCounter == 0)
				{
					undoHistoryManager.EnableHistoryManager = true;
				}
			}
		}

		#endregion

		#region Cut & Copy & Paste

		/// <summary>
		/// カットしたりコピーしたオブジェクトを破棄します
		/// </summary>
		public void ClearCopyBuffer()
		{
			// Empties the cut/copy stack without touching the tree.
			copyPasteManager.ClearStack();
		}


		///-------------------------------------------------------------------------
		/// <summary>
		/// CutもしくはCopyを行ったオブジェクトを格納します。
		/// </summary>
		///-------------------------------------------------------------------------
		public void BeginCutCopy()
		{
			// Starting a cut or copy batch empties the stack, so a Paste afterwards sees only
			// objects from this batch. EndCutCopy does nothing.
			copyPasteManager.ClearStack();
		}

		///-------------------------------------------------------------------------
		/// <summary>
		/// CutもしくはCopyを行ったオブジェクトを格納終わります
		/// CopyObjに格納するObkList内を書き替えても反映されません。
		/// </summary>
		///-------------------------------------------------------------------------
		public void EndCutCopy()
		{

		}


		///-------------------------------------------------------------------------
		/// <summary>
		/// ValueのCutを行います、Cutしたオブジェクトはスタックに格納され、ルートの親をNullにします。
		/// </summary>
		///-------------------------------------------------------------------------
		public bool Cut(OrcaCopyPasteStruct property)
		{
			// An object with no parent, such as the root, cannot be cut. The entry is pushed
			// before removal, and MultipleRemove records a delete, so the cut can be undone. Its
			// result is ignored and true is returned.
			if (property.Obj.Parent == null) return false;
			copyPasteManager.PushOrcaObject(property);
			this.MultipleRemove(property.Obj);
			return true;
		}


		///-------------------------------------------------------------------------
		/// <summary>
		/// OrcaのCopyを行います、Cutしたオブジェクトはスタックに格納されます。
		/// </summary>
		///-------------------------------------------------------------------------
		public bool Copy(OrcaCopyPasteStruct property)
		{
			// The struct is pushed as given; no duplicate is made, so a later Paste works on the
			// same object reference.
			copyPasteManager.PushOrcaObject(property);
			return true;
		}


		///-------------------------------------------------------------------------
		/// <summary>
		/// 先頭のValueをスタックからPopし、Paramterの親の子として追加することでペーストを行います
		/// </summary>
		///-------------------------------------------------------------------------
		public OrcaObject Paste(OrcaObject parent)
		{
			// The Parent checked here is the one stored in the popped entry, not the paste target.
			// The popped object itself is attached under parent through MultipleAdd, which throws
			// rather than returning false when its Add fails.
			OrcaCopyPasteStruct param = copyPasteManager.PopOrcaObject();
			if (param.Obj == null || param.Parent == null)
				return null;
			bool ret = this.MultipleAdd(parent, param.Obj);
			if (ret == false)
			{
				return null;
			}
			return param.Obj;
		}


		/// <summary>
		/// スタック中の先頭のコピーした値を返す
		/// </summary>
		/// <returns>The last/ latest copied object in the stack</returns>
		public OrcaCopyPasteStruct PeekLatestCopiedObject()
		{
			// Reads the top entry without removing it.
			return copyPasteManager.PeekOrcaObject();
		}


		/// <summary>
		/// カウントを得ます。カット・コピー・ペーストを行うたびにカウンタが増減します
		/// </summary>
		/// <returns>カウンタの数</returns>
		public int GetCopyCount()
		{
			// The count is kept by the copy manager itself.
			return copyPasteManager.CutCopyCount;
		}


		/// <summary>
		/// Cut/Copy/Pasteで扱われたOrcaObjectの配列を返します
		/// </summary>
		/// <returns></returns>
		public OrcaCopyPasteStruct[] GetCopyObjects()
		{
			// Returns the copy manager's CopyObjects value.
			return copyPasteManager.CopyObjects;
		}
		#endregion
	}
}
