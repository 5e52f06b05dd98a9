/*
 * Wraps a native sampling-rate conversion library in a disposable class. Each instance owns one
 * native converter handle, created in the constructor or adopted from Clone, and destroyed once by
 * Dispose or the finalizer. Rate, quality and filter-memory settings are read and written straight
 * through to that handle. Convert feeds a block of samples and copies whatever the native side
 * returns into a managed array, and Flash drains what is still held after the last block. The
 * short overloads go through the double ones using grow-only scratch arrays, then round the
 * results back to 16-bit with clipping.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

namespace VellaNia.BrireRen.Converters
{
    /// <summary>
    /// サンプリングレート変換ライブラリ
    /// C#(.NET Framework) インターフェース
    /// </summary>
    public class SamplingRateConverter : IDisposable
    {
        #region [拡張]

        /// <summary>
        /// サンプリングレート変換DLLのパスを返します
        /// </summary>
        public static string SamplingRateConverterPath
        {
            get
            {
                // The path is computed on first access and cached in a static field, so every
                // later call returns the same string without touching reflection again.
                if (String.IsNullOrEmpty(rateConverterPathPath))
                {
                    // The library file is looked for beside the assembly that contains this class,
                    // so the folder is taken from the executing assembly's location and joined
                    // with DllPath.
                    Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();

                    // アセンブリのフルパスを取得。
                    String asmFullPath = asm.Location;

                    // アセンブリのフルパスからフォルダだけを切り出す。
                    asmFullPath = System.IO.Path.GetDirectoryName(asmFullPath);

                    // フォルダと、dllのファイル名を結合して、dllのフルパスを生成する。
                    rateConverterPathPath = Path.Combine(asmFullPath, DllPath);
                }
                return rateConverterPathPath;
            }
        }

        /// <summary>
        /// ライブラリ名
        /// </summary>
        public static string LibName
        {
            get
            {
                // The native call writes the name into this buffer, so it is given a capacity of
                // 1024 characters before the call.
                StringBuilder libName = new StringBuilder(1024);
                srcGetLibraryName(libName);
                return libName.ToString();
            }
        }

        /// <summary>
        /// ライブラリのバージョン
        /// </summary>
        public static string Version
        {
            get
            {
                // Filled the same way as LibName, through a 1024-character buffer that the native
                // call writes into.
                StringBuilder libVersion = new StringBuilder(1024);
                srcGetLibraryVersion(libVersion);
                return libVersion.ToString();
            }
        }
        #endregion

        #region [DllImport]
        //extern "C" int srcGetLibraryName(char *libName);
        [DllImport("CriSamplingRateConverter.dll", SetLastError = false)]
        private static extern int srcGetLibraryName(StringBuilder libName);

        //extern "C" int srcGetLibraryVersion(char *libVersion);
        [DllImport("CriSamplingRateConverter.dll", SetLastError = false)]
        private static extern int srcGetLibraryVersion(StringBuilder libVersion);

        //extern "C" int srcInitialize(void);
        [DllImport("CriSamplingRateConverter.dll", SetLastError = false)]
        extern public static int srcInitialize();

        //extern "C" int srcFinalize(void); 
        [DllImport("CriSamplingRateConverter.dll", SetLastError = false)]
        extern public static int srcFinalize();

        //extern "C" int srcCreateSRateConverter(srconv_t *psrconv);
        [DllImport("CriSamplingRateConverter.dll", SetLastError = false)]
        private static extern int srcCreateSRateConverter(
                                        [In, Out]ref IntPtr psrconv);

        //extern "C" int srcCloneSRateConverter(srconv_t isrconv, srconv_t *osrconv);
        [DllImport("CriSamplingRateConverter.dll", SetLastError = false)]
        private static extern int srcCloneSRateConverter(IntPtr isrconv,
                                        [In, Out]ref IntPtr osrconv);

        //extern "C" int srcDestory (srconv_t psrconv);
        [DllImport("CriSamplingRateConverter.dll", SetLastError = false)]
        private static extern int srcDestory(IntPtr psrconv);

        //extern "C" int srcGetMaximumFilterMemorySize(srconv_t psrconv, cri_int64* nbyte);
        [DllImport("CriSamplingRateConverter.dll", SetLastError = false)]
        private static extern int srcGetMaximumFilterMemorySize(IntPtr psrconv, ref long nbyte);

        //extern "C" int srcSetMaximumFilterMemorySize(srconv_t psrconv, cri_int64 nbyte);
        [DllImport("CriSamplingRateConverter.dll", SetLastError = false)]
        private static extern int srcSetMaximumFilterMemorySize(IntPtr psrconv, long nbyte);

        //extern "C" int srcSetRate(srconv_t psrconv, cri_int32 ifreq, cri_int32 ofreq);
        [DllImport("CriSamplingRateConverter.dll", SetLastError = false)]
        private static extern int srcSetRate(IntPtr psrconv, int ifreq, int ofreq);

        //extern "C" int srcGetRate(srconv_t psrconv, cri_int32 *ifreq, cri_int32 *ofreq);
        [DllImport("CriSamplingRateConverter.dll", SetLastError = false)]
        private static extern int srcGetRate(IntPtr psrconv, ref int ifreq, ref int ofreq);

        //extern "C" int srcGetQuality(srconv_t psrconv, cri_int32 *qy);
        [DllImport("CriSamplingRateConverter.dll", SetLastError = false)]
        private static extern int srcGetQuality(IntPtr psrconv, ref int qy);

        //extern "C" int srcSetQuality(srconv_t psrconv, cri_int32 qy);
        [DllImport("CriSamplingRateConverter.dll", SetLastError = false)]
        private static extern int srcSetQuality(IntPtr psrconv, int qy);

        //extern "C" int srcReset(srconv_t psrconv);
        [DllImport("CriSamplingRateConverter.dll", SetLastError = false)]
        private static extern int srcReset(IntPtr psrconv);

        //extern "C" int srcConvertPosition(srconv_t psrconv, cri_int64 iposition, cri_int64* oposition);
        [DllImport("CriSamplingRateConverter.dll", SetLastError = false)]
        private static extern int srcConvertPosition(IntPtr psrconv, long iposition, ref long oposition);

        //extern "C" void srcConvert(srconv_t psrconv,  cri_sfloat *ibuf, cri_int32 ismpl, cri_sfloat **obuf, cri_int32 *osmpl);
        [DllImport("CriSamplingRateConverter.dll", SetLastError = false)]
        private static extern void srcConvert(IntPtr psrconv, double[] ibuf, int ismpl,
                                        [In, Out]ref IntPtr obuf, ref int osmpl);

        //extern "C" void srcFlush(srconv_t psrconv,  cri_sfloat **obuf, cri_int32 *osmpl);
        [DllImport("CriSamplingRateConverter.dll", SetLastError = false)]
        private static extern void srcFlush(IntPtr psrconv,
                                [In, Out]ref IntPtr obuf, ref int osmpl);
        #endregion

        #region フィールドメソッド
        /// <summary>
        /// File name of the native library; the DllImport attributes name the same file, and
        /// SamplingRateConverterPath joins it to the assembly folder.
        /// </summary>
        public const string DllPath = "CriSamplingRateConverter.dll";

        private static string rateConverterPathPath = String.Empty;

        /// <summary>
        /// Native converter handle owned by this instance; IntPtr.Zero means none was created or it
        /// has already been destroyed.
        /// </summary>
        private IntPtr psrconv = IntPtr.Zero;

        /// <summary>
        /// 最大品質値
        /// </summary>
        public const int MAXIMUM_QUALITY = 10;

        /// <summary>
        /// 最小品質値
        /// </summary>
        public const int MINIMUM_QUALITY = 3;

        /// <summary>
        /// Set by Dispose; the handle check in Dispose is what stops the native destroy from
        /// running twice.
        /// </summary>
        private bool disposed = false;

        //Convert拡張用コンバータバッファ
        private double[] tibuf;     //入力バッファ拡張用
        /// <summary>
        /// tibuf and tobuf are scratch arrays for the short overloads and only ever grow; tobuf is
        /// shared by Convert(short[]) and Flash(short[]), so its contents are meaningful only up to
        /// the last reported sample count.
        /// </summary>
        private double[] tobuf;     //出力バッファ拡張用
        #endregion

        #region [コンストラクタ]
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SamplingRateConverter()
        {
            // The native call fills psrconv with a fresh handle, and every other instance method
            // passes this handle back to the library.
            srcCreateSRateConverter(ref psrconv);
        }

        public SamplingRateConverter(IntPtr psrconv)
        {
            // Adopts an existing handle without creating a new one, so this instance becomes
            // responsible for destroying it; Clone relies on this.
            this.psrconv = psrconv;
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~SamplingRateConverter()
        {
            // If Dispose was never called, the finalizer still destroys the native handle.
            Dispose(false);
        }
        #endregion

        /// <summary>
        /// 破棄処理 
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Once the handle is destroyed the finalizer has nothing left to do, so finalization
            // is suppressed.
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

            // Zeroing the handle after destroying it makes repeated Dispose calls, or a finalizer
            // run after Dispose, skip the native destroy.
            if (psrconv != IntPtr.Zero)
            {
                srcDestory(psrconv);
                psrconv = IntPtr.Zero;
            }
        }

        /// <summary>
        /// 最大フィルターメモリサイズ
        /// </summary>
        public Int64 MaximumFilterMemorySize
        {
            get
            {
                long nbyte = 0;
                // Reads and writes go straight to the native converter; no value is cached on the
                // managed side.
                srcGetMaximumFilterMemorySize(psrconv, ref nbyte);
                return nbyte;
            }
            set
            {
                srcSetMaximumFilterMemorySize(psrconv, value);
            }
        }

        /// <summary>
        /// 入力サンプリングレート
        /// </summary>
        public int InputRate
        {
            get
            {
                int ifreq = 0, ofreq = 0;
                // The native call returns both rates at once; this property keeps only the input
                // rate, and OutputRate makes its own separate call.
                srcGetRate(psrconv, ref ifreq, ref ofreq);
                return ifreq;
            }
        }

        /// <summary>
        /// 出力サンプリングレート
        /// </summary>
        public int OutputRate
        {
            get
            {
                int ifreq = 0, ofreq = 0;
                srcGetRate(psrconv, ref ifreq, ref ofreq);
                return ofreq;
            }
        }

        /// <summary>
        /// クオリティ
        /// </summary>
        public int Quality
        {
            get
            {
                int qy = 0;
                srcGetQuality(psrconv, ref qy);
                return qy;
            }
            set
            {
                srcSetQuality(psrconv, value);
            }
        }

        /// <summary>
        /// リセット
        /// </summary>
        public void Reset()
        {
            srcReset(psrconv);
        }

        /// <summary>
        /// 指定したコンバータを複製した新しいオブジェクトを返します
        /// </summary>
        /// <returns>新しいオブジェクト</returns>
        public SamplingRateConverter Clone()
        {
            IntPtr opsrconv = IntPtr.Zero;

            // The library builds a second native converter from this one, and the new wrapper
            // takes ownership of that handle, so both objects must be disposed separately.
            srcCloneSRateConverter(psrconv, ref opsrconv);

            return new SamplingRateConverter(opsrconv);
        }

        /// <summary>
        /// サンプリングレートを指定する
        /// </summary>
        /// <param name="ifreq">入力サンプリングレート</param>
        /// <param name="ofreq">出力サンプリングレート</param>
        public void SetRate(int ifreq, int ofreq)
        {
            // Both rates are set in one native call; InputRate and OutputRate read them back.
            srcSetRate(psrconv, ifreq, ofreq);
        }

        /// <summary>
        /// Float64(-32768 to 32767) to Int16
        /// </summary>
        /// <param name="val64">変換元の　Float64 値</param>
        /// <returns>変換後の Int16 値</returns>
        private static short Float64ToInt16(Double val64)
        {
            short val16;

            #region 四捨五入かクリッピング
            // Out-of-range values are clipped first, then the rest are rounded half away from
            // zero: 1.6 becomes 2.1 and truncates to 2, -1.6 becomes -2.1 and truncates to -2, and
            // 40000.0 clips to 32767.
            if (val64 > 32767.0)
            {
                val16 = 32767;		/* クリッピング */
            }
            else if (val64 < -32768.0)
            {
                val16 = -32768;		/* クリッピング */
            }
            else if (val64 >= 0)
            {
                val16 = (short)(val64 + (0.5));	/* 四捨五入	*/
            }
            else
            {
                val16 = (short)(val64 - (0.5));	/* 四捨五入	*/
            }
            #endregion

            return val16;
        }

        /// <summary>
        /// ポジション変換処理
        /// </summary>
        /// <param name="position">位置情報</param>
        /// <param name="baseRate">元サンプリングレート</param>
        /// <param name="newRate">求められるべきレート</param>
        /// <returns>変換された位置情報</returns>
        public static long ConvertPosition(long position, uint baseRate, uint newRate)
        {
            long cnvPos;

            // Equal rates return the position unchanged, with no floating-point round trip.
            if (baseRate == newRate)
            {
                cnvPos = position;
            }
            else
            {
                // Scales by newRate/baseRate and rounds by adding 0.5 before truncating: position
                // 1000 from 48000 to 44100 gives 918.75 + 0.5 = 919.25, so 919. Unlike
                // GetConvertPosition, this needs no native converter.
                cnvPos = (long)(((double)newRate / (double)baseRate * position) + (0.5));
            }

            return cnvPos;
        }

        /// <summary>
        /// ポジション変換処理の結果値を返します
        /// <remarks>演算を行わないので、読みだす前にConvertしておく必要があります</remarks>
        /// </summary>
        /// <param name="iposition">位置情報</param>
        /// <returns>ポジション</returns>
        public long GetConvertPosition(long iposition)
        {
            long oposition = 0;

            // Unlike the static ConvertPosition, this asks the native converter for the mapping,
            // using the rates set on this handle.
            srcConvertPosition(psrconv, iposition, ref oposition);

            return oposition;
        }


        /// <summary>
        /// 変換処理
        /// </summary>
        /// <param name="ibuf">入力バッファ</param>
        /// <param name="ismpl">入力サンプル数</param>
        /// <param name="obuf">出力バッファ</param>
        /// <param name="osmpl">出力サンプル数</param>
        public void Convert(Double[] ibuf, int ismpl,
                            ref Double[] obuf, ref int osmpl)
        {
            IntPtr loc_obuf = IntPtr.Zero;

            // The library hands back its output as a pointer to native memory plus a count, rather
            // than filling a managed array.
            srcConvert(psrconv, ibuf, ismpl, ref loc_obuf, ref osmpl);

            // When no samples come out, obuf is left as it was, so its old contents must not be
            // read past the returned osmpl.
            if (osmpl > 0)
            {
                // obuf is reallocated only when it is missing or too small, so a caller that keeps
                // passing the same array avoids new allocations; the array may be longer than
                // osmpl.
                if (obuf == null || obuf.Length < osmpl)
                {
                    obuf = new Double[osmpl];
                }

                // Copies exactly osmpl doubles from the native buffer into the start of obuf.
                Marshal.Copy(loc_obuf, obuf, 0, osmpl);
            }
        }

        /// <summary>
        /// 変換処理
        /// </summary>
        /// <param name="ibuf">入力バッファ</param>
        /// <param name="ismpl">入力サンプル数</param>
        /// <param name="obuf">出力バッファ</param>
        /// <param name="osmpl">出力サンプル数</param>
        public void Convert(short[] ibuf, int ismpl,
                            ref short[] obuf, ref int osmpl)
        {
            //入力バッファサイズを拡張する(常に最大サイズを確保しておき再コストを防ぐ)
            if (tibuf == null || tibuf.Length < ismpl)
            {
                // Grows to the largest ismpl seen so far; ibuf must hold at least ismpl elements.
                tibuf = new Double[ismpl];
            }

            //入力バッファコピー
            for (var i = 0; i < ismpl; ++i)
            {
                tibuf[i] = ibuf[i];
            }

            // The double overload does the native work and may replace tobuf with a larger array;
            // osmpl comes back as the output count.
            Convert(tibuf, ismpl, ref tobuf, ref osmpl);

            //出力バッファサイズを拡張する(常に最大サイズを確保しておき再コストを防ぐ)
            if (obuf == null || obuf.Length < osmpl)
            {
                // If osmpl is zero and obuf is null, this produces an empty array rather than
                // leaving obuf null.
                obuf = new short[osmpl];
            }

            //float(double) -> short 変換
            for (var i = 0; i < osmpl; ++i)
            {
                // Only the first osmpl entries of tobuf are read, because the array may be longer
                // from an earlier call.
                obuf[i] = Float64ToInt16(tobuf[i]);
            }
        }

        /// <summary>
        /// バッファに残った値をフラッシュする
        /// </summary>
        /// <param name="obuf">出力バッファ</param>
        /// <param name="osmpl">出力サンプル数</param>
        public void Flash(ref Double[] obuf, ref int osmpl)
        {
            IntPtr loc_obuf = IntPtr.Zero;

            //double型に保存される
            srcFlush(psrconv, ref loc_obuf, ref osmpl);

            // Follows the same copy rules as Convert: nothing is copied or allocated when the
            // flush returns no samples.
            if (osmpl > 0)
            {
                if (obuf == null || obuf.Length < osmpl)
                {
                    obuf = new Double[osmpl];
                }

                Marshal.Copy(loc_obuf, obuf, 0, osmpl);
            }
        }

        /// <summary>
        /// バッファに残った値をフラッシュする
        /// </summary>
        /// <param name="obuf">出力バッファ</param>
        /// <param name="osmpl">出力サンプル数</param>
        public void Flash(ref short[] obuf, ref int osmpl)
        {
            // Drains into the shared tobuf scratch array, then rounds and clips each sample
            // exactly as Convert(short[]) does.
            Flash(ref tobuf, ref osmpl);

            //出力バッファサイズを拡張する(常に最大サイズを確保しておき再コストを防ぐ)
            if (obuf == null || obuf.Length < osmpl)
            {
                obuf = new short[osmpl];
            }

            //float(double) -> short 変換(flash時に入力後の出力バッファ数を取得しFloat64ToInt16　byte数合わせ)
            for (var i = 0; i < osmpl; ++i)
            {
                obuf[i] = Float64ToInt16(tobuf[i]);
            }
        }
    }
}
