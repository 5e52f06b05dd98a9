/*
 * Groups effect plugin objects as children: InitPluings loads each child plugin once, and IsUpdate
 * refreshes every child from its host and reports whether any of them changed.
 */
using System.ComponentModel;
using VellaNia.BrireRen.Audio.Vst;
using VellaNia.BrireRen.Core;


namespace VellaNia.DradaVan.Objects
{
	/// <summary>
	/// VSTエフェクトプラグインのコレクション
	/// </summary>
	[DesignTimeVisible( false )]
	public class FensaRaEffectPluginCollection
		: BrireRen.Core.OrcaObject
	{
		/// <summary>
		/// Set after the first InitPluings call, so later calls skip loading.
		/// </summary>
		bool noLoad = false;

		#region プロパティ
		#endregion プロパティ
		#region コンストラクタ
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public FensaRaEffectPluginCollection()
		{
		}
		#endregion コンストラクタ
		#region メソッド
		public void Add( FensaRaEffectPluginObject item )
		{
		}
		[OrcaSerializeable( false )]
		public bool			IsUpdate {
			get {
				bool ret = false;
				// There is no early exit, so every child is refreshed even after one has reported
				// a change.
				foreach( FensaRaEffectPluginObject plugin in this.ChildOrcaObjects ) {
					plugin.Refresh();
					if( plugin.IsUpdate ) ret = true;
				}
				return ret;
			}
		}

		/// <summary>
		/// プラグインをロード
		/// </summary>
		public void InitPluings()
		{
			if( noLoad == false ) {
				foreach( FensaRaEffectPluginObject pluginData in this.ChildOrcaObjects ) {
					pluginData.LoadPlugin();
				}
			}
			noLoad = true;
		}
		#endregion メソッド

	}
}
