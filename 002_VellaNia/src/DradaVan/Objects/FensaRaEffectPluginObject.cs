/*
 * Wraps one effect plugin host together with its library path, bypass flag and parameter values.
 * The parameters are stored as a comma-separated string through EffectParams. LoadPlugin pushes
 * them into the host after loading, and Refresh pulls them back and sets IsUpdate when anything
 * differs from the last stored values. ProcessReplacing sends audio through the host only while
 * the plugin is loaded, is not a synth and is not bypassed.
 */
using System;
using System.Collections.Generic;
using System.Text;
using VellaNia.BrireRen.Audio.Vst;
using VellaNia.BrireRen.Core;


namespace VellaNia.DradaVan.Objects
{
	/// <summary>
	/// VSTエフェクトプラグインデータオブジェクト
	/// </summary>
	public class FensaRaEffectPluginObject
		: OrcaObject
	{
		#region メンバ変数

		/// <summary>
		/// Each object creates its own host; LoadPlugin and Refresh treat a zero Handle as "not
		/// loaded".
		/// </summary>
		VstHost vstEffect = new VstHost();
		string libFilePath = string.Empty;
		bool bypass = false;
		/// <summary>
		/// Values stored by parameter index; null means no values have been recorded.
		/// </summary>
		private float[] effectParamValues;
		bool isUpdate = false;
		#endregion メンバ変数

		#region コンストラクタ
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public FensaRaEffectPluginObject()
		{
		}

		public FensaRaEffectPluginObject( string name )
		{
			this.OrcaName = name;
		}
		#endregion コンストラクタ
		#region プロパティ
		[OrcaSerializeable( false )]
		public VstHost		VstEffect { get { return this.vstEffect; } set { this.vstEffect = value; } }

		/// <summary>
		/// プラグインファイルパスの取得/設定
		/// </summary>
		public string LibFilePath
		{
			get
			{
				return this.libFilePath;
			}
			set
			{
				this.libFilePath = value;
			}
		}

		public bool			Bypass { get { return this.bypass; } set { this.bypass = value; } }

		/// <summary>
		/// Text form of EffectParamValues; for example, the values 0.5 and 1 read as "0.5, 1", and
		/// setting the property parses text in that form back into values.
		/// </summary>
		public string		EffectParams {
			get {
				return ParamsToString( this.effectParamValues );
			}
			set {
				this.EffectParamValues = StringToParams( value );
			}
		}

		/// <summary>
		/// パラメータの値
		/// </summary>
		[OrcaSerializeable( false )]
		public float[]		EffectParamValues { get { return this.effectParamValues; } set { this.effectParamValues = value; } }

		/// <summary>
		/// パラメータ値配列を文字列化
		/// </summary>
		/// <param name="paramValues"></param>
		/// <returns></returns>
		string ParamsToString( float[] paramValues )
		{
			StringBuilder sb = new StringBuilder();
			if( this.effectParamValues != null ) {
				foreach( float paramValue in paramValues ) {
					float val = (float)paramValue;
					if( sb.Length == 0 ) {
						sb.Append( val.ToString() );
					} else {
						sb.Append( ", " + val.ToString() );
					}
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// 文字列をパラメータ値配列に変換
		/// </summary>
		/// <param name="text"></param>
		/// <returns></returns>
		float[] StringToParams( string text )
		{
			// Empty pieces are dropped and pieces that do not parse are skipped, so "0.5, abc, 1"
			// gives [0.5, 1]; float.TryParse accepts the space after each comma. Text containing
			// no numbers gives null, not an empty array.
			string[] strings = text.Split( new char[] {','}, StringSplitOptions.RemoveEmptyEntries );

			List<float> result = new List<float>();
			foreach( string str in strings ) {
				float ret = 0f;
				if( float.TryParse( str, out ret ) ) {
					result.Add( ret );
				}
			}
			if( result.Count <= 0 ) return null;
			return result.ToArray();
		}

		#endregion プロパティ

		#region メソッド
		/// <summary>
		/// VST読み込みメソッド
		/// </summary>
		/// <param name="pluginFilePath"></param>
		public void	LoadPlugin( string pluginFilePath )
		{
			// The stored values are applied by index after loading, so values restored through
			// EffectParams take effect on the newly loaded plugin.
			vstEffect.LoadPlugin( pluginFilePath );
			this.LibFilePath = pluginFilePath;

			if( this.effectParamValues != null ) {
				// パラメータ設定
				for( int i = 0; i < this.effectParamValues.Length; ++i ) {
					this.vstEffect.SetParameter( i, this.effectParamValues[i] );
				}
			}
		}

		public void LoadPlugin()
		{
			// Loads only when there is a host, nothing is loaded yet and a path is known, so
			// repeated calls do not reload.
			if( this.vstEffect != null
			 && this.vstEffect.Handle == IntPtr.Zero
			 && string.IsNullOrEmpty( this.LibFilePath ) == false )
			{
				this.LoadPlugin( this.LibFilePath );
			}
		}

		public void			ClosePlugin()
		{
		}

		[OrcaSerializeable( false )]
		public bool		IsUpdate { get { return this.isUpdate; } set { this.isUpdate = value; } }
		public void			Refresh()
		{
			// Cleared first, so the flag reflects only this call.
			this.isUpdate = false;
			if( this.vstEffect != null && this.vstEffect.Handle != IntPtr.Zero ) {
				List<float> paramValues = new List<float>();
				int paramNum = this.vstEffect.NumParam;
				for( int i = 0; i < paramNum; ++i ) {
					float val = this.vstEffect.GetParameter( i );
					paramValues.Add( val );
				}
				// A change is flagged when bypass differs, the parameter count differs, any value
				// differs, or no values were stored before; for example, stored [0.5, 1] compared
				// with host [0.5, 0.8] sets the flag.
				if( this.Bypass != this.vstEffect.Bypass ) {
					this.Bypass = this.vstEffect.Bypass;
					this.isUpdate = true;
				}
				if( this.EffectParamValues != null ) {
					if( paramValues.Count == this.EffectParamValues.Length ) {
						for( int i = 0; i < paramValues.Count && i < this.EffectParamValues.Length; ++i ) {
							if( this.EffectParamValues[i] != paramValues[i] ) {
								this.isUpdate = true;
								break;
							}
						}
					} else {
						this.isUpdate = true;
					}
				} else {
					this.isUpdate = true;
				}
				// The host's current state then replaces the stored values, so the next Refresh
				// compares against these.
				this.LibFilePath = this.vstEffect.LibName;
				this.EffectParamValues = paramValues.ToArray();
			} else {
				// With no loaded plugin the path is cleared, after which LoadPlugin() with no
				// argument has no path to load.
				this.LibFilePath = string.Empty;
			}
		}
		protected void ProcessReplacing( float[][] inputs, float[][] outputs, int blockSize )
		{
			// When any of these conditions fails, this method leaves outputs untouched.
			if( this.VstEffect != null
			 && this.VstEffect.Handle != IntPtr.Zero
			 && this.VstEffect.IsSynth == false
			 && this.VstEffect.Bypass == false )
			 {
				this.VstEffect.ProcessReplacing( inputs, outputs, blockSize );
			 }
		}
		#endregion メソッド
	}
}
