using System;

namespace VellaNia.BrireRen.Core
{
	/// <summary>
	/// Orcaオブジェクトインターフェイス
	/// </summary>
	public interface IOrcaObject
	{
		#region Eventハンドラ

		/// <summary>
		/// プロパティ更新イベント
		/// </summary>
		[System.ComponentModel.Category("OrcaAction")]
		event EventHandler<OrcaEventArgs> UpdateProperty;

		#endregion

		#region プロパティ


		/// <summary>
		/// 子オブジェクト
		/// </summary>
		[System.ComponentModel.Category("OrcaConnection")]
		[System.ComponentModel.Description("子オブジェクト")]
		[OrcaSerializeable(false)]
		IOrcaObject Child { get; set; }

		/// <summary>
		/// 兄弟のルートオブジェクト
		/// </summary>
		[System.ComponentModel.Category("OrcaConnection")]
		[System.ComponentModel.Description("兄弟のルートオブジェクト")]
		[OrcaSerializeable(false)]
		IOrcaObject SiblingsRoot { get; }

		/// <summary>
		/// 親オブジェクト
		/// </summary>
		[System.ComponentModel.Category("OrcaConnection")]
		[System.ComponentModel.Description("親オブジェクト")]
		[OrcaSerializeable(false)]
		IOrcaObject Parent { get; set; }

		/// <summary>
		/// 次の兄弟オブジェクト
		/// </summary>
		[System.ComponentModel.Category("OrcaConnection")]
		[System.ComponentModel.Description("次の兄弟オブジェクト")]
		[OrcaSerializeable(false)]
		IOrcaObject Next { get; set; }

		/// <summary>
		/// リンク元オブジェクト
		/// </summary>
		[System.ComponentModel.Category("OrcaConnection")]
		[System.ComponentModel.Description("リンク元オブジェクト")]
		[OrcaSerializeable(false)]
		IOrcaObject Prev { get; }

		/// <summary>
		/// 兄弟の数
		/// </summary>
		[System.ComponentModel.Category("OrcaConnection")]
		[System.ComponentModel.Description("兄弟の数")]
		[OrcaSerializeable(false)]
		int Siblings { get; }

		/// <summary>
		/// 子どもの数
		/// </summary>
		[System.ComponentModel.Category("OrcaConnection")]
		[System.ComponentModel.Description("子どもの数")]
		[OrcaSerializeable(false)]
		int Children { get; }

		/// <summary>
		/// インデックス
		/// </summary>
		[System.ComponentModel.Category("OrcaConnection")]
		[System.ComponentModel.Description("インデックス")]
		[OrcaSerializeable(false)]
		int Index { get; }

		/// <summary>
		/// オブジェクト名によるユニークな番号
		/// </summary>
		[System.ComponentModel.Category("OrcaConnection")]
		[System.ComponentModel.Description("オブジェクト名によるユニークな番号")]
		[OrcaSerializeable(false)]
		int UniqueIndex { get; }

		/// <summary>
		/// 深さ
		/// </summary>
		[System.ComponentModel.Category("OrcaConnection")]
		[System.ComponentModel.Description("深さ")]
		[OrcaSerializeable(false)]
		int Depth { get; }

		/// <summary>
		/// ツリー構造のパス
		/// </summary>
		[System.ComponentModel.Category("OrcaConnection")]
		[System.ComponentModel.Description("ツリー構造のパス")]
		[OrcaSerializeable(false)]
		string Path { get; }

		/// <summary>
		/// ユニークなツリー構造のパス
		/// </summary>
		[System.ComponentModel.Category("OrcaConnection")]
		[System.ComponentModel.Description("ユニークなツリー構造のパス")]
		[OrcaSerializeable(false)]
		string UniquePath { get; }

		/// <summary>
		/// 親がいるか否か
		/// </summary>
		[System.ComponentModel.Category("OrcaConnection")]
		[System.ComponentModel.Description("親がいるか否か")]
		[OrcaSerializeable(false)]
		bool HasParent { get; }

		/// <summary>
		/// 兄弟がいるか否か
		/// </summary>
		[System.ComponentModel.Category("OrcaConnection")]
		[System.ComponentModel.Description("兄弟がいるか否か")]
		[OrcaSerializeable(false)]
		bool HasSiblings { get; }

		/// <summary>
		/// マネージャオブジェクト
		/// </summary>
		[System.ComponentModel.Category("OrcaInfo")]
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.Description("マネージャオブジェクト")]
		[OrcaSerializeable(false)]
		OrcaManager OrcaManager { get; }

		/// <summary>
		/// オブジェクトの型
		/// </summary>
		[System.ComponentModel.Category("OrcaInfo")]
		[System.ComponentModel.Description("オブジェクトのタイプ")]
		[OrcaSerializeable(false)]
		System.Type OrcaType { get; }

		/// <summary>
		/// オブジェクト名
		/// </summary>
		[System.ComponentModel.Category("OrcaInfo")]
		[System.ComponentModel.Description("オブジェクトの名前")]
		[OrcaSerializeable(false)]
		string OrcaName { get;set; }

		/// <summary>
		/// ユニークなオブジェクト名
		/// </summary>
		[System.ComponentModel.Category("OrcaInfo")]
		[System.ComponentModel.Description("ユニークなオブジェクト名")]
		[OrcaSerializeable(false)]
		string UniqueOrcaName { get; }

		/// <summary>
		/// 登録更新イベントが有効か否か
		/// </summary>
		[System.ComponentModel.Category("OrcaInfo")]
		[System.ComponentModel.Description("登録更新イベントが有効か否か")]
		[OrcaSerializeable(false)]
		bool EnableUpdateEvent { get; }

		/// <summary>
		/// 子オブジェクトコレクション
		/// </summary>
		[System.ComponentModel.Category("OrcaInfo")]
		[System.ComponentModel.Description("子オブジェクトコレクション")]
		[System.ComponentModel.Browsable(false)]
		[OrcaSerializeable(false)]
		OrcaObjectCollection ChildOrcaObjects { get; }

		#endregion

		#region メソッド
		/// <summary>
		/// オブジェクト包含チェック
		/// </summary>
		/// <param name="child">包含チェックする対象オブジェクト</param>
		/// <returns>自分自身と自分を包含しているオブジェクトに、対象オブジェクトが存在する場合はtrue</returns>
		bool IsIncluded(IOrcaObject child);
		
		/// <summary>
		/// オブジェクトマネージャをセット
		/// </summary>
		/// <param name="orcaManager">オブジェクトマネージャ</param>
		void SetOrcaManager(OrcaManager orcaManager);

		/// <summary>
		/// 更新イベント起動メソッド
		/// </summary>
		/// <param name="e">更新イベンドの引数</param>
		void PerformUpdatePropertyEvent(OrcaEventArgs e);

		/// <summary>
		/// オブジェクトを指定の親の子供に移動
		/// </summary>
		/// <param name="parentObject">移動先親オブジェクト</param>
		/// <returns>成功したらtrue</returns>
		bool MoveTo(IOrcaObject parentObject);

		/// <summary>
		/// オブジェクトを指定の位置に兄弟として挿入
		/// </summary>
		/// <param name="targetObject">挿入位置オブジェクト</param>
		/// <returns>成功したらtrue</returns>
		bool InsertTo(IOrcaObject targetObject);

		/// <summary>
		/// イベント処理へのディスパッチのデリゲート取得
		/// </summary>
		/// <returns>デリゲートを返す</returns>
		EventHandler<OrcaEventArgs> GetDelegateUpdateProperty();
		#endregion
	}
}
