/*
 * Stores three items of extra header information for one AWB file: an ADPCM bank name, a sound
 * buffer size and a polyphony count. AwbMaker.ExportHeaderFile reads SoundBufferSize and Polyphony
 * from each item to write buffer-size macros. The constructor sets all three fields, and each
 * property reads or writes its field with no checks.
 */
using System;

namespace VellaNia.BrireRen.Converters.ZalroLia {
    /// <summary>
    /// AWBヘッダ定義追加情報
    /// </summary>
    public class AwbHeaderAdditionalInfoItem {
        // メンバ変数 ======================================
        private int soundBufferSize = 0;
        private int polyphony = 0;
        /// <summary>
        /// Starts as an empty string, but the constructor replaces it with whatever it is given,
        /// null included.
        /// </summary>
        private string adpcmBankName = String.Empty;

        // コンストラクタ ==================================
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="adpcmBankName">ADPCMバンク名</param>
        /// <param name="soundBufferSize">サウンドバッファサイズ</param>
        /// <param name="polyphony">ポリフォニー数</param>
        public AwbHeaderAdditionalInfoItem(string adpcmBankName, int soundBufferSize, int polyphony) {
            this.adpcmBankName = adpcmBankName;
            this.soundBufferSize = soundBufferSize;
            this.polyphony = polyphony;
        }

        // プロパティ ======================================
        public string AdpcmBankName {
            set { adpcmBankName = value; }
            get { return adpcmBankName; }
        }

        public int SoundBufferSize {
            set { soundBufferSize = value; }
            get { return soundBufferSize; }
        }

        public int Polyphony {
            set { polyphony = value; }
            get { return polyphony; }
        }
    }
}
