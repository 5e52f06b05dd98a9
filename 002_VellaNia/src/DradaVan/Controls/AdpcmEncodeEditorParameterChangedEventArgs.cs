/*
 * Carries the values of an ADPCM encode editor parameter change as event data: which element
 * changed, the sampling-rate combo box index, playing time, consumed buffer size and maximum
 * polyphony. The constructor fixes all five values and exposes them read-only. Because it derives
 * from CancelEventArgs, a handler can also set Cancel; what that does is up to the code raising
 * the event.
 */
using System.ComponentModel;

namespace VellaNia.DradaVan.Controls
{
	/// <summary>
	/// AdpcmEncodeEditorバラメータ変更のイベント情報クラスです。
	/// </summary>
	
	public class AdpcmEncodeEditorParameterChangedEventArgs : CancelEventArgs
	{
		/// <summary>
		/// The fields are readonly, so each instance is a snapshot taken when the event is raised;
		/// handlers can change only Cancel.
		/// </summary>
		private readonly VellaNia.DradaVan.Controls.EditTypes editType;
		private readonly int selectedSamplingRateIndex;
		private readonly double playingTime;
		private readonly int soundBufferSize;
		private readonly int polyphony;

		/// <summary>
		/// AdpcmEncodeEditorバラメータ変更のイベント情報クラスのコンストラクタです。
		/// </summary>
		/// <param name="editType">編集種別</param>
		/// <param name="selectedSamplingRateIndex">サンプリングレートコンボボックスの選択されているインデックス</param>
		/// <param name="playingTime">再生時間</param>
		/// <param name="soundBufferSize">消費バッファサイズ</param>
		/// <param name="polyphony">最大ポリフォニー数</param>
		public AdpcmEncodeEditorParameterChangedEventArgs(
			VellaNia.DradaVan.Controls.EditTypes editType,
			int selectedSamplingRateIndex, 
			double playingTime,
			int soundBufferSize,
			int polyphony
			)
		{
			this.editType = editType;
			this.selectedSamplingRateIndex = selectedSamplingRateIndex;
			this.playingTime = playingTime;
			this.soundBufferSize = soundBufferSize;
			this.polyphony = polyphony;
		}

		/// <summary>
		/// 変更のあった要素を取得します。
		/// </summary>
		public VellaNia.DradaVan.Controls.EditTypes EditType
		{
			get	{ return editType; }
		}

		/// <summary>
		/// サンプリングレートコンボボックスの選択されているインデックスを取得します。
		/// </summary>
		public int SelectedSamplingRateIndex
		{
			// This is a position in the combo box list, not a rate value.
			get { return selectedSamplingRateIndex; }
		}

		/// <summary>
		/// 再生時間を取得します。
		/// </summary>
		public double PlayingTime
		{
			get { return playingTime;	}
		}

		/// <summary>
		/// 消費バッファ空間を取得します。
		/// </summary>
		public int SoundBufferSize
		{
			get { return soundBufferSize; }
		}

		/// <summary>
		/// 最大ポリフォニー数を取得します。
		/// </summary>
		public int Polyphony
		{
			get { return polyphony; }
		}
	}
}
