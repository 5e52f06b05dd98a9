using System;
using System.Reflection;

namespace VellaNia.BrireRen.Utilities {
	/// <summary>
	/// モジュールのバージョン属性を表す<see cref="System.Attribute"/>クラスです。このクラスは継承できません。
	/// </summary>
	[AttributeUsage(AttributeTargets.Class), ModuleVersion("ModuleVersionAttribute", "1.1.0.1")]
	public sealed class ModuleVersionAttribute : Attribute {
		/// <summary>
		/// モジュール名を取得します。
		/// </summary>
		public String ModuleName {
			get { return this.moduleName; }
		}
		/// <summary>
		/// モジュールのバージョンを取得します。
		/// </summary>
		public Version ModuleVersion {
			get { return this.moduleVersion; }
		}
		/// <summary>
		/// モジュールのコメントを取得します。
		/// </summary>
		public String Comment {
			get { return this.comment; }
		}
		/// <summary>
		/// モジュールの説明を取得します。
		/// </summary>
		public String Description {
			get { return this.description; }
		}
		/// <summary>
		/// メジャー バージョン番号を取得します。
		/// </summary>
		public Int32 Major {
			// Major and the other number properties read moduleVersion, so a null Version passed
			// to the four-argument constructor makes them throw NullReferenceException.
			get { return this.moduleVersion.Major; }
		}
		/// <summary>
		/// マイナー バージョン番号を取得します。
		/// </summary>
		public Int32 Minor {
			get { return this.moduleVersion.Minor; }
		}
		/// <summary>
		/// ビルド番号を取得します。
		/// </summary>
		public Int32 Build {
			// Version reports unset parts as -1. Built from (name, 1, 2), Build and Revision are
			// both -1.
			get { return this.moduleVersion.Build; }
		}
		/// <summary>
		/// リビジョン番号を取得します。
		/// </summary>
		public Int32 Revision {
			get { return this.moduleVersion.Revision; }
		}

		/// <summary>
		/// 新しい<see cref="ModuleVersionAttribute"/>クラスのインスタンスを初期化します。
		/// </summary>
		/// <param name="moduleName">モジュール名</param>
		/// <param name="moduleVersion">モジュールのバージョン</param>
		/// <param name="comment">モジュールのコメント</param>
		/// <param name="description">モジュールの説明</param>
		public ModuleVersionAttribute(String moduleName, Version moduleVersion, String description, String comment) {
			// Arguments arrive as description, then comment, in every overload that takes both.
			// Overloads taking a version string parse it with new Version(string), which throws
			// for text with fewer than two parts, such as "1", or for non-numeric parts.
			this.moduleName = moduleName;
			this.moduleVersion = moduleVersion;
			this.description = description;
			this.comment = comment;
		}
		/// <summary>
		/// 新しい<see cref="ModuleVersionAttribute"/>クラスのインスタンスを初期化します。
		/// </summary>
		/// <param name="moduleName">モジュール名</param>
		/// <param name="moduleVersion">モジュールのバージョン</param>
		public ModuleVersionAttribute(String moduleName, Version moduleVersion)
			: this(moduleName, moduleVersion, String.Empty, String.Empty) {
		}
		/// <summary>
		/// 新しい<see cref="ModuleVersionAttribute"/>クラスのインスタンスを初期化します(バージョンは<see cref="System.Version.Version(String)"/>の書式です)。
		/// </summary>
		/// <param name="moduleName">モジュール名</param>
		/// <param name="moduleVersion">モジュールのバージョン</param>
		public ModuleVersionAttribute(String moduleName, String moduleVersion)
			: this(moduleName, new Version(moduleVersion), String.Empty, String.Empty) {
		}
		/// <summary>
		/// 新しい<see cref="ModuleVersionAttribute"/>クラスのインスタンスを初期化します。
		/// </summary>
		/// <param name="moduleName">モジュール名</param>
		/// <param name="major">メジャー バージョン</param>
		/// <param name="minor">マイナー バージョン</param>
		public ModuleVersionAttribute(String moduleName, Int32 major, Int32 minor)
			: this(moduleName, new Version(major, minor), String.Empty, String.Empty) {
		}
		/// <summary>
		/// 新しい<see cref="ModuleVersionAttribute"/>クラスのインスタンスを初期化します。
		/// </summary>
		/// <param name="moduleName">モジュール名</param>
		/// <param name="major">メジャー バージョン</param>
		/// <param name="minor">マイナー バージョン</param>
		/// <param name="build">ビルド番号</param>
		public ModuleVersionAttribute(String moduleName, Int32 major, Int32 minor, Int32 build)
			: this(moduleName, new Version(major, minor, build), String.Empty, String.Empty) {
		}
		/// <summary>
		/// 新しい<see cref="ModuleVersionAttribute"/>クラスのインスタンスを初期化します。
		/// </summary>
		/// <param name="moduleName">モジュール名</param>
		/// <param name="major">メジャー バージョン</param>
		/// <param name="minor">マイナー バージョン</param>
		/// <param name="build">ビルド番号</param>
		/// <param name="revision">リビジョン番号</param>
		public ModuleVersionAttribute(String moduleName, Int32 major, Int32 minor, Int32 build, Int32 revision)
			: this(moduleName, new Version(major, minor, build, revision), String.Empty, String.Empty) {
		}
		/// <summary>
		/// 新しい<see cref="ModuleVersionAttribute"/>クラスのインスタンスを初期化します。
		/// </summary>
		/// <param name="moduleName">モジュール名</param>
		/// <param name="moduleVersion">モジュールのバージョン</param>
		/// <param name="description">モジュールの説明</param>
		public ModuleVersionAttribute(String moduleName, Version moduleVersion, String description)
			: this(moduleName, moduleVersion, description, String.Empty) {
		}
		/// <summary>
		/// 新しい<see cref="ModuleVersionAttribute"/>クラスのインスタンスを初期化します(バージョンは<see cref="System.Version.Version(String)"/>の書式です)。
		/// </summary>
		/// <param name="moduleName">モジュール名</param>
		/// <param name="moduleVersion">モジュールのバージョン</param>
		/// <param name="description">モジュールの説明</param>
		public ModuleVersionAttribute(String moduleName, String moduleVersion, String description)
			: this(moduleName, new Version(moduleVersion), description, String.Empty) {
		}
		/// <summary>
		/// 新しい<see cref="ModuleVersionAttribute"/>クラスのインスタンスを初期化します。
		/// </summary>
		/// <param name="moduleName">モジュール名</param>
		/// <param name="major">メジャー バージョン</param>
		/// <param name="minor">マイナー バージョン</param>
		/// <param name="description">モジュールの説明</param>
		public ModuleVersionAttribute(String moduleName, Int32 major, Int32 minor, String description)
			: this(moduleName, new Version(major, minor), description, String.Empty) {
		}
		/// <summary>
		/// 新しい<see cref="ModuleVersionAttribute"/>クラスのインスタンスを初期化します。
		/// </summary>
		/// <param name="moduleName">モジュール名</param>
		/// <param name="major">メジャー バージョン</param>
		/// <param name="minor">マイナー バージョン</param>
		/// <param name="build">ビルド番号</param>
		/// <param name="description">モジュールの説明</param>
		public ModuleVersionAttribute(String moduleName, Int32 major, Int32 minor, Int32 build, String description)
			: this(moduleName, new Version(major, minor, build), description, String.Empty) {
		}
		/// <summary>
		/// 新しい<see cref="ModuleVersionAttribute"/>クラスのインスタンスを初期化します。
		/// </summary>
		/// <param name="moduleName">モジュール名</param>
		/// <param name="major">メジャー バージョン</param>
		/// <param name="minor">マイナー バージョン</param>
		/// <param name="build">ビルド番号</param>
		/// <param name="revision">リビジョン番号</param>
		/// <param name="description">モジュールの説明</param>
		public ModuleVersionAttribute(String moduleName, Int32 major, Int32 minor, Int32 build, Int32 revision, String description)
			: this(moduleName, new Version(major, minor, build, revision), description, String.Empty) {
		}
		/// <summary>
		/// 新しい<see cref="ModuleVersionAttribute"/>クラスのインスタンスを初期化します。
		/// </summary>
		/// <param name="moduleName">モジュール名</param>
		/// <param name="major">メジャー バージョン</param>
		/// <param name="minor">マイナー バージョン</param>
		/// <param name="build">ビルド番号</param>
		/// <param name="revision">リビジョン番号</param>
		/// <param name="description">モジュールの説明</param>
		/// <param name="comment">モジュールのコメント</param>
		public ModuleVersionAttribute(String moduleName, Int32 major, Int32 minor, Int32 build, Int32 revision, String description, String comment)
			: this(moduleName, new Version(major, minor, build, revision), description, comment) {
		}

		/// <summary>
		/// 現在のインスタンスを表す<see cref="System.String"/>を返します。
		/// </summary>
		/// <returns></returns>
		public override String ToString() {
			return "{{Name=\"" + this.moduleName + "\", Version=\"" + this.moduleVersion + "\"}}";
		}

		/// <summary>
		/// 指定した型の属性を返します。
		/// </summary>
		/// <param name="memberInfo">属性を返す型</param>
		/// <returns>指定した型の属性</returns>
		public static ModuleVersionAttribute AskModuleVersion(MemberInfo memberInfo) {
			try {
				// This overload of Attribute.GetCustomAttributes also searches base classes, so a
				// class without its own tag reports the nearest base class's tag. A null
				// memberInfo raises ArgumentNullException, which the NullReferenceException
				// handler does not catch.
				Attribute[] attributes = GetCustomAttributes(memberInfo, typeof(ModuleVersionAttribute));
				if (attributes != null && (attributes.Length > 0)) {
					return (attributes[0] as ModuleVersionAttribute);
				}
			}
			catch (NullReferenceException) {
			}
			// Reached when the member carries no ModuleVersionAttribute.
			return null;
		}
		/// <summary>
		/// 指定したオブジェクトの属性を返します。
		/// </summary>
		/// <param name="target">属性を返すオブジェクト</param>
		/// <returns>指定したオブジェクトの属性</returns>
		public static ModuleVersionAttribute AskModuleVersion(Object target) {
			if (target == null) {
				throw new ArgumentNullException("target");
			}

			// Uses the runtime type, so a derived instance reports its own class's tag, or an
			// inherited one.
			return AskModuleVersion(target.GetType());
		}

		/// <summary>
		/// All fields are readonly, so an attribute instance never changes after construction.
		/// </summary>
		private readonly String moduleName;
		private readonly Version moduleVersion;
		private readonly String comment;
		private readonly String description;
	}
}
