/*
 * Runs one native converter per audio channel so that multichannel buffers are resampled with
 * identical settings. The constructor initializes the native library and Dispose finalizes it
 * after disposing every channel converter, so Initialize has to run between the two. Initialize
 * configures the first converter and clones it for the remaining channels; Convert and Flush then
 * walk the channels in list order. ConvertAll cuts whole signals into blocks, feeds them through
 * Convert, and appends each channel's output to growing lists. It flushes at the end and raises
 * progress and completion events synchronously along the way.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;

namespace VellaNia.BrireRen.Converters
{
    /// <summary>
    /// サンプリングレート変換処理(複数CH拡張用クラス)
    /// </summary>
    public class SamplingRateConverterEx : IDisposable
    {
        private bool disposed = false;

        #region Events

        /// <summary>
        /// 読み込み完了通知
        /// </summary>
        public event AsyncCompletedEventHandler LoadCompleted;

        /// <summary>
        /// 読み込み進捗通知
        /// </summary>
        public event ProgressChangedEventHandler LoadProgressChanged;

        /// <summary>
        /// 読み込み完了通知
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnLoadCompleted(AsyncCompletedEventArgs e)
        {
            // Handlers run synchronously on the thread that called ConvertAll, before it
            // continues.
            if (LoadCompleted != null)
            {
                LoadCompleted(this, e);
            }
        }

        /// <summary>
        /// 読み込み進捗通知
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnLoadProgressChanged(ProgressChangedEventArgs e)
        {
            if (LoadProgressChanged != null)
            {
                LoadProgressChanged(this, e);
            }
        }

        #endregion

        #region Contractor/Destractor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SamplingRateConverterEx()
        {
            // Library-wide initialization runs once per instance; Dispose pairs it with
            // srcFinalize.
            SamplingRateConverter.srcInitialize();
            this.initialized = true;

            // While the list is empty, Convert and Flush do nothing, and ConvertPosition throws
            // because it reads the first entry.
            converters = new List<SamplingRateConverter>();
        }

        /// <summary>
        /// 破棄処理 
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// 破棄処理 
        /// </summary>
        /// <param name="disposing">各オーナーが所有している、すべてのマネージオブジェクトを解放するには true、アンマネージリソースだけを解放するには false</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
            }
            this.disposed = true;

            // Channel converters are destroyed before the library is finalized, so no native
            // handle outlives the library.
            Clear();

            //一つでも初期化した場合はFinalizeを呼ぶこと
            if (initialized)
            {
                // initialized is cleared after finalizing, so a second Dispose does not finalize
                // the library again.
                SamplingRateConverter.srcFinalize();
                initialized = false;
            }
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~SamplingRateConverterEx()
        {
            Dispose(false);
        }
        #endregion

        #region Fields

        /// <summary>
        /// サンプリングレート変換処理のライブラリの初期化状態
        /// </summary>
        private bool initialized = false;
        /// <summary>
        /// コンバータのリスト
        /// </summary>
        private readonly List<SamplingRateConverter> converters;
        /// <summary>
        /// 合計サンプル
        /// </summary>
        private Int64 totalSamples = 0;
        #endregion

        #region Property
        /// <summary>
        /// 現在のコンバータ群から出力される合計サンプル値
        /// </summary>
        public Int64 TotalSamples
        {
            get
            {
                return totalSamples;
            }
        }
        #endregion

        #region Method
        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="channels">コンバータ群のチャンネル</param>
        /// <param name="ifreq">入力レート</param>
        /// <param name="ofreq">出力レート</param>
        /// <param name="quality">クオリティ</param>
        public void Initialize(int channels, int ifreq, int ofreq, int quality)
        {
            //一度クリアする
            Clear();

            // Clear runs first, so Initialize can be called again with new channels or rates and
            // the old handles are disposed rather than kept. Quality and rates are set only on the
            // first converter, because each clone is made from it and starts with the same
            // settings.
            var src = new SamplingRateConverter();
            src.Quality = quality;
            src.SetRate(ifreq, ofreq);
            converters.Add(src);

            //2chめ以降はクローンを作成
            for (var i = 1; i < channels; i++)
            {
                // A channel count of 0 or 1 still leaves exactly one converter, since the first is
                // created before this loop.
                var newSrc = src.Clone();
                converters.Add(newSrc);
            }
        }

        /// <summary>
        /// 削除
        /// </summary>
        public void Clear()
        {
            // Each converter's native handle is destroyed before the list is emptied; the library
            // itself stays initialized.
            if (converters.Count > 0)
            {
                foreach (var converter in converters)
                {
                    converter.Dispose();
                }
                converters.Clear();
            }
        }

        /// <summary>
        /// 全コンバータをリセットする
        /// </summary>
        private void Reset()
        {
            for (var i = 0; i < converters.Count; i++)
            {
                converters[i].Reset();
            }
        }

        /// <summary>
        /// double型に変換
        /// </summary>
        /// <param name="ibuf">入力バッファ</param>
        /// <param name="ismpl">入力サンプル数</param>
        /// <param name="obuf">出力バッファ</param>
        /// <param name="osize">出力サンプル数</param>
        public void Convert(double[][] ibuf, int ismpl, ref double[][] obuf, ref int osize)
        {
            // ibuf and obuf need at least one entry per converter; obuf[i] is passed by reference
            // so the channel converter can allocate or grow it in place. osize is overwritten for
            // every channel, so after the loop it holds the last channel's count, which callers
            // use for all channels.
            for (var i = 0; i < converters.Count; i++)
            {
                converters[i].Convert(ibuf[i], ismpl, ref obuf[i], ref osize);
            }
        }

        /// <summary>
        /// short型に変換
        /// </summary>
        /// <param name="ibuf">入力バッファ</param>
        /// <param name="ismpl">入力サンプル数</param>
        /// <param name="obuf">出力バッファ</param>
        /// <param name="osize">出力サンプル数</param>
        public void Convert(short[][] ibuf, int ismpl, ref short[][] obuf, ref int osize)
        {
            // Follows the same per-channel rules as the double overload, but goes through each
            // converter's short conversion with its rounding and clipping.
            for (var i = 0; i < converters.Count; i++)
            {
                converters[i].Convert(ibuf[i], ismpl, ref obuf[i], ref osize);
            }
        }

        /// <summary>
        /// double型でバッファをフラッシュ
        /// </summary>
        /// <param name="obuf">出力バッファ</param>
        /// <param name="osize">出力サンプル数</param>
        public void Flush(ref double[][] obuf, ref int osize)
        {
            // Drains every channel after the last block; osize again ends as the last channel's
            // count.
            for (var i = 0; i < converters.Count; i++)
            {
                converters[i].Flash(ref obuf[i], ref osize);
            }
        }

        /// <summary>
        /// short型でバッファをフラッシュ
        /// </summary>
        /// <param name="obuf">出力バッファ</param>
        /// <param name="osize">出力サンプル数</param>
        public void Flush(ref short[][] obuf, ref int osize)
        {
            for (var i = 0; i < converters.Count; i++)
            {
                converters[i].Flash(ref obuf[i], ref osize);
            }
        }

        /// <summary>
        /// 一定ブロック単位ごとにサンプリング変換を行う（同期処理）
        /// </summary>
        /// <param name="ibuf"></param>
        /// <param name="ismpl"></param>
        /// <returns></returns>
        public short[][] ConvertAll(short[][] ibuf, int ismpl, int blockSize)
        {
            // ibuf.Length must match the channel count given to Initialize, because output is read
            // from obuf for every input channel.
            var cntChannels = ibuf.Length;
            var offset = 0;

            var osize = 0;
            //出力バッファ
            var obuf = new short[cntChannels][];
            //変換前ソース
            var tibuf = new short[cntChannels][];

            var result = new List<List<short>>();

            for (var i = 0; i < cntChannels; i++)
            {
                // Each channel gets a fixed blockSize scratch array that is reused for every
                // block. With ismpl 0 the block loop never runs and no progress event is raised,
                // so the result holds only flushed samples.
                tibuf[i] = new short[blockSize];
                result.Add(new List<short>());
            }

            //指定ブロックサイズの含有長さから、ブロック分割してサンプリング変換を行う
            while (offset < ismpl)
            {
                // Every block is full except possibly the last: with ismpl 10000 and blockSize
                // 4096 the blocks are 4096, 4096 and 1808.
                var iblockSize = (offset + blockSize <= ismpl ? blockSize : ismpl - offset);

                //ブロック単位でコピー
                for (var ch = 0; ch < cntChannels; ch++)
                {
                    // Copying into the fixed scratch arrays means Convert always receives arrays
                    // that start at index 0.
                    Array.Copy(ibuf[ch], offset, tibuf[ch], 0, iblockSize);
                }

                //ブロック出力
                Convert(tibuf, iblockSize, ref obuf, ref osize);

                // Converters can hold samples back, so a block may yield no output; nothing is
                // appended in that case.
                if (osize > 0)
                {
                    for (var oc = 0; oc < cntChannels; oc++)
                    {
                        for (var oo = 0; oo < osize; oo++)
                        {
                            result[oc].Add(obuf[oc][oo]);
                        }
                    }
                }
                //次のポジション移動
                offset += iblockSize;
                // The product is taken in long so that offset * 100 cannot overflow int on long
                // inputs; for the example above the reported percentages are 40, 81 and 100.
                OnLoadProgressChanged(new ProgressChangedEventArgs((int)((long)offset * 100 / ismpl), null));
            }

            // Flush has to come after the last block to collect the samples still held in the
            // converters; they are appended after the block output.
            Flush(ref obuf, ref osize);
            //すべてフラッシュ、ポインタ移動（サンプリング変換終了）
            for (var oc = 0; oc < cntChannels; oc++)
            {
                for (var of = 0; of < osize; of++)
                {
                    result[oc].Add(obuf[oc][of]);
                }
            }

            // Completion reports no error and no cancellation, and is raised before the lists are
            // turned into arrays.
            OnLoadCompleted(new AsyncCompletedEventArgs(null, false, null));

            var short_result = new short[result.Count][];
            //格納し終わったらToArray
            for (var i = 0; i < cntChannels; i++)
            {
                // Each channel's list becomes its own array; the lengths match when every
                // converter produced the same counts.
                short_result[i] = result[i].ToArray();
            }

            return short_result;
        }

        /// <summary>
        /// 一定ブロック単位ごとにサンプリング変換を行う（同期処理）
        /// </summary>
        /// <param name="ibuf"></param>
        /// <param name="ismpl"></param>
        /// <returns></returns>
        public Double[][] ConvertAll(Double[][] ibuf, int ismpl, int blockSize)
        {
            // Runs the same block loop as the short overload, but samples stay as doubles with no
            // rounding or clipping.
            var cntChannels = ibuf.Length;
            var offset = 0;

            var osize = 0;
            //出力バッファ
            var obuf = new Double[cntChannels][];
            //変換前ソース
            var tibuf = new double[cntChannels][];

            var result = new List<List<double>>();

            for (var i = 0; i < cntChannels; i++)
            {
                tibuf[i] = new double[blockSize];
                result.Add(new List<double>());
            }

            //指定ブロックサイズの含有長さから、ブロック分割してサンプリング変換を行う
            while (offset < ismpl)
            {
                var iblockSize = (offset + blockSize <= ismpl ? blockSize : ismpl - offset);

                //ブロック単位でコピー
                for (var ch = 0; ch < cntChannels; ch++)
                {
                    Array.Copy(ibuf[ch], offset, tibuf[ch], 0, iblockSize);
                }

                //ブロック出力
                Convert(tibuf, iblockSize, ref obuf, ref osize);

                if (osize > 0)
                {
                    for (var oc = 0; oc < cntChannels; oc++)
                    {
                        for (var oo = 0; oo < osize; oo++)
                        {
                            result[oc].Add(obuf[oc][oo]);
                        }
                    }
                }
                //次のポジション移動
                offset += iblockSize;
                OnLoadProgressChanged(new ProgressChangedEventArgs((int)((long)offset * 100 / ismpl), null));
            }

            Flush(ref obuf, ref osize);
            //すべてフラッシュ、ポインタ移動（サンプリング変換終了）
            for (var oc = 0; oc < cntChannels; oc++)
            {
                for (var of = 0; of < osize; of++)
                {
                    result[oc].Add(obuf[oc][of]);
                }
            }

            OnLoadCompleted(new AsyncCompletedEventArgs(null, false, null));

            var double_result = new double[result.Count][];
            //格納し終わったらToArray
            for (var i = 0; i < cntChannels; i++)
            {
                double_result[i] = result[i].ToArray();
            }
            return double_result;
        }

        /// <summary>
        /// 位置情報を変換する
        /// </summary>
        /// <param name="ipos"></param>
        /// <returns></returns>
        public Int64 ConvertPosition(uint ipos)
        {
            // Positions are mapped by the first channel's converter alone, since every channel is
            // cloned from it with the same rates; the uint argument widens to long for the call.
            var src = converters[0];
            return src.GetConvertPosition(ipos);
        }
        #endregion
    }
}
