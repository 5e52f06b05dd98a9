/*
 * Sound bank for the DSADPCM codec that adds a sound buffer size and a polyphony count to the base
 * bank. CalcEncodeFileSize turns a source's encode frames into seconds and asks the ADPCM size
 * helper for a byte count. CanEncodeSoundSource accepts a source only if it is non-null, its
 * EncodeFileSize is within SoundBufferSize, and it exists. The constructor loads the ADPCM rate
 * table and selects its default entry.
 */
using System;
using VellaNia.DradaVan.Core;
using VellaNia.BrireRen.Converters.ZalroLia.Utility;
using VellaNia.BrireRen.Utilities;
using VellaNia.BrireRen.Core;
using VellaNia.BrireRen.Converters.ZalroLia;

namespace VellaNia.DradaVan.Objects
{
    /// <summary>
    /// ADPCMプラグインで使用するサウンドバンクのクラス
    /// </summary>
    public class FensaRaAdpcmBank : FensaRaSoundBank
    {
        /// <summary>デフォルトで設定するサンプリング周波数のインデックス</summary>
        public const int DefaultSamplingRateIndex = 2;

        #region メンバ変数
        private FensaRaSoundSource maximumLengthSoundSource = null;

        /// <summary>サウンドバッファのサイズ</summary>
        private uint soundBufferSize = 16896;

        /// <summary>最大発声数</summary>
        private uint polyphony = 8;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public FensaRaAdpcmBank() 
            : base(EnumEncodeCodecs.DSADPCM)
        {
            // サンプリング周波数の設定
            this.ResamplingRateTable = FensaRaObjectUtility.DefaultAdpcmResamplingRateObjects();
            // DefaultRateIndex returns this class's constant, so a new bank selects entry 2 of the
            // ADPCM table.
            this.SelectedResamplingRateIndex = DefaultRateIndex;
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// サウンドバッファのサイズ
        /// </summary>
        [CsvSerializable()]
        public uint SoundBufferSize
        {
            // The default is 16896 bytes. The setter takes any value, so a size of 0 would pass
            // only sources whose EncodeFileSize is 0.
            get { return this.soundBufferSize; }
            set { this.soundBufferSize = value; }
        }

        /// <summary>
        /// ポリフォニー
        /// </summary>
        [CsvSerializable()]
        public uint Polyphony
        {
            get { return this.polyphony; }
            set
            {
                // Polyphony is clamped to at least 1, so assigning 0 stores 1.
                if (value < 1)
                {
                    value = 1;
                }
                this.polyphony = value;
            }
        }

        /// <summary>
        /// デフォルトで設定するサンプリング周波数の配列のインデックス
        /// </summary>
        [OrcaSerializeable(false)]
        public override int DefaultRateIndex
        {
            get { return DefaultSamplingRateIndex; }
        }
        #endregion

        #region プロパティ(隠蔽されたもの)
        /// <summary>
        /// BufferSizeUnitのうち、一番大きいものです
        /// </summary>
        [OrcaSerializeable(false)]
        private FensaRaSoundSource MaximumLengthSoundSource
        {
            get { return maximumLengthSoundSource; }
            set { maximumLengthSoundSource = value; }
        }
        #endregion

        #region メソッド
        /// <summary>
        /// 指定サウンドソースが現在のサウンドバッファサイズ以内であるかを判定します
        /// </summary>
        /// <param name="soundSource"></param>
        /// <returns></returns>
        public bool IsLessSoundBufferSize(FensaRaSoundSource soundSource)
        {
            // The comparison is strict, so a source whose EncodeFileSize equals SoundBufferSize
            // still counts as fitting. EncodeFileSize is read from the source as it stands and is
            // not recalculated here.
            if (soundSource.EncodeFileSize > this.SoundBufferSize)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 指定のサウンドソースがエンコード可能かどうか判定する(サウンドバッファサイズのチェック）
        /// </summary>
        /// <param name="soundSource"></param>
        /// <returns></returns>
        public override bool CanEncodeSoundSource(FensaRaSoundSource soundSource)
        {
            // Null is rejected before IsLessSoundBufferSize reads the source. A source that fits
            // the buffer still fails when Exists is false.
            if (soundSource == null || !IsLessSoundBufferSize(soundSource))
            {
                return false;
            }
            return soundSource.Exists;
        }

        /// <summary>
        /// エンコード後のファイルサイズを計算する
        /// </summary>
        /// <param name="soundSource">処理対象のサウンドソース</param>
        /// <returns>エンコード後のファイルサイズ(単位 : Byte)</returns>
        public override int CalcEncodeFileSize(FensaRaSoundSource soundSource)
        {
            uint sampleFrames 
                = soundSource.EncodeSampleFrames;
            // The duration in seconds is EncodeSampleFrames divided by the source's SamplingRate.
            // It is forced to 0 when either value is 0, which avoids a division by zero; for
            // example, 88200 frames at 44100 give 2.0.
            double duration 
                = sampleFrames > 0 && soundSource.SamplingRate > 0 ?
                    (double)sampleFrames / soundSource.SamplingRate : 0;
            // The size helper receives the source's target ReSamplingRate together with the
            // duration computed from the original rate.
            return (int)AtomEncObjectUtility.CalcAdpcmEncodeSize(soundSource.ReSamplingRate, duration);
        }
        #endregion

        #region 静的プロパティ
        /// <summary>最大総サウンドバッファサイズ</summary>
        public static int MaximumTotalSoundBufferSize = 3999744; 
        #endregion
    }
}
