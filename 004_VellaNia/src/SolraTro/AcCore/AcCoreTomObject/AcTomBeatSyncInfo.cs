namespace VellaNia.SolraTro.AcCore.AcCoreTomObject {
	/// <summary>
	/// ビートシンク情報
	/// <see cref="AcTomWaveform"/>
	/// </summary>
	class AcTomBeatSyncInfo {

		/// <summary>
		/// Every field in this class defaults to 0 until assigned.
		/// </summary>
		float bpm;
		/// <summary>
		/// BPM(拍子数/分)を取得/設定する
		/// 単位は拍子数/分
		/// </summary>
		public float Bpm {
			set { bpm = value; }
			get { return bpm; }
		}

		int numBeats;
		/// <summary>
		/// ループ長(小節数)を取得/設定する
		/// </summary>
		public int NumBeats {
			set { numBeats = value; }
			get { return numBeats; }
		}

		/// <summary>
		/// BeatDenominator also defaults to 0.
		/// </summary>
		int beatDenominator;
		/// <summary>
		/// ループ分母を取得/設定する
		/// </summary>
		public int BeatDenominator {
			set { beatDenominator = value; }
			get { return beatDenominator; }
		}

		uint syncBeatFlags;
		/// <summary>
		/// 同期情報を取得/設定する
		/// </summary>
		public uint SyncBeatFlags {
			set { syncBeatFlags = value; }
			get { return syncBeatFlags; }
		}

		uint startSample;
		/// <summary>
		/// 演奏区間のループ開始を格納する
		/// 単位はサンプル
		/// </summary>
		public uint StartSample {
			// The setters do not check that StartSample is at most EndSample.
			set { this.startSample = value; }
			get { return startSample; }
		}

		uint endSample;
		/// <summary>
		/// 演奏区間のループ終了を格納する
		/// 単位はサンプル
		/// </summary>
		public uint EndSample {
			set { this.endSample = value; }
			get { return endSample; }
		}

		uint baseRate;
		/// <summary>
		/// 本来の再生周波数を格納する
		/// 単位はHz
		/// </summary>
		public uint BaseRate {
			// With BaseRate in Hz, a span of 48000 samples at BaseRate 48000 lasts one second.
			set { this.baseRate = value; }
			get { return baseRate; }
		}
	}
}
