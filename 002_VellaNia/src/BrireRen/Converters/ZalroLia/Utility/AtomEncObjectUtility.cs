/*
 * Collects static helpers for an audio encoding pipeline. They round sizes to alignment
 * boundaries, estimate encoded sizes from durations or sample counts, derive a bit rate, and give
 * channel limits per codec. They also mix channels, apply gain, and search for a sampling rate
 * that makes a loop length a multiple of 128 samples. No state is kept between calls: ADPCM sizes
 * are delegated to ImaAdpcmWriter and mixing to ConvertSample. GetOutputChannels and MixChannel
 * take the same activeInputChannels and mix mode, so output arrays sized from the first match what
 * the second expects.
 */
using System.IO;
using System.Windows.Forms;
using System;
using VellaNia.BrireRen.Audio.Media;
using VellaNia.BrireRen.Core;
using ConvertSample = VellaNia.BrireRen.Audio.Media.IO.ConvertSample;
using VellaNia.BrireRen.Audio.Media.IO;
using VellaNia.BrireRen.Audio.Media.IO.IMAADPCMencd;

namespace VellaNia.BrireRen.Converters.ZalroLia.Utility
{
    /// <summary>
    /// Utility methods for AtomEnc objects.
    /// </summary>
    public class AtomEncObjectUtility
    {
        /// <summary>
        /// HCAの圧縮率、1/6に相当する値
        /// </summary>
        public const double HcaCompressibility_1DividedBy6 = (double) 1/6;

        /// <summary>
        /// HCAの圧縮率、7/48に相当する値
        /// </summary>
        public const double HcaCompressibility_7DividedBy48 = (double) 7/48;

        /// <summary>
        /// HCAの圧縮率、1/8に相当する値
        /// </summary>
        public const double HcaCompressibility_1DividedBy8 = (double) 1/8;

        /// <summary>
        /// HCAの圧縮率、5/48に相当する値
        /// </summary>
        public const double HcaCompressibility_5DividedBy48 = (double) 5/48;

        /// <summary>
        /// HCAの圧縮率、1/12に相当する値
        /// </summary>
        public const double HcaCompressibility_1DividedBy12 = (double) 1/12;

        /// <summary>
        /// 入力されたサイズを512バイト境界に切り上げる
        /// </summary>
        /// <param name="size">入力</param>
        /// <returns>再エンコードされたサイズ(512バイト境界)</returns>
        public static uint InterPolateEncodeSize(uint size)
        {
            // Uses the round-up overload with a 512-byte alignment.
            return InterPolateEncodeSize(size, 512);
        }

        /// <summary>
        /// 入力されたサイズを指定されたアラインメントに再エンコードする
        /// </summary>
        /// <param name="size">入力</param>
        /// <param name="align">アラインメント</param>
        /// <returns>アライメント境界値</returns>
        public static uint InterPolateEncodeSize(uint size, uint align)
        {
            // Rounds up to the next multiple: size 1000 with align 512 leaves remainder 488, so 24
            // is added to reach 1024. Exact multiples and 0 come back unchanged, and an align of 0
            // throws DivideByZeroException.
            var rev = size % align;
            if (rev != 0)
            {
                size += align - rev;
            }
            return size;
        }

        /// <summary>
        /// 入力されたサイズを指定されたアラインメントに再エンコードする
        /// </summary>
        /// <param name="size">入力</param>
        /// <param name="align">アラインメント</param>
        /// <param name="up">アラインメント境界から1/2を超えている場合/超えていない場合に、アラインメントを切り上げる/切り下げる</param>
        /// <returns>アライメント境界値</returns>
        public static uint InterPolateEncodeSize(uint size, uint align, bool up)
        {
            // Rounds to the nearest multiple instead: a remainder above half the alignment rounds
            // up, otherwise down. With align 512, size 1000 (remainder 488) becomes 1024, 700
            // (remainder 188) becomes 512, and 768 (remainder exactly 256) becomes 512.
            var rev = size % align;
            if (rev != 0)
            {
                if (rev > align/2)
                {
                    size += align - rev;
                }
                else
                {
                    size -= rev;
                }
            }
            return size;
        }

        /// <summary>
        /// サンプルレートと再生時間からサンプル数を算出する
        /// </summary>
        /// <param name="srate"></param>
        /// <param name="playbackLength"></param>
        /// <returns></returns>
        public static uint CalcSampleFrames(int srate, double playbackLength)
        {
            // Truncates toward zero: 44100 with 2.5 gives 110250, and 44100 with 0.00001 gives 0.
            return (uint)(srate*playbackLength);
        }

        /// <summary>
        /// サンプルレートと再生時間から、ADPCMのサイズを算出する
        /// </summary>
        /// <param name="srate">サンプルレート</param>
        /// <param name="playbackLength">再生時間</param>
        /// <returns>ADPCMサイズ</returns>
        public static uint CalcAdpcmEncodeSize(int srate, double playbackLength)
        {
            var sampleFrames = (uint)(srate*playbackLength);

            // Counts frames for a single channel and adds 32 bytes to the size ImaAdpcmWriter
            // reports.
            return ImaAdpcmWriter.CalcEncodeSize(sampleFrames, 1, srate) + 32;
        }

        /// <summary>
        /// サンプル数、入力サンプリングレート、出力サンプリングレートから、ADPCM化したときのサイズを算出する
        /// </summary>
        /// <param name="sampleLength">サンプル数</param>
        /// <param name="irate">入力サンプリングレート</param>
        /// <param name="orate">出力サンプリングレート</param>
        /// <returns>ADPCMサイズ</returns>
        public static uint CalcAdpcmEncodeSize(uint sampleLength, int irate, int orate)
        {
            // The rate ratio is computed in float and the product truncated: 44100 samples from
            // 44100 to 22050 gives 22050. Unlike the other overload, no 32 bytes are added.
            var osmpl = (uint)(sampleLength*((float)orate/irate));

            return ImaAdpcmWriter.CalcEncodeSize(osmpl, 1, orate);
        }

        // エンコードテンプレートごとの実測値
        private static float[] ahxEncCoe = new[]
											{
												9321.0f,     //0
                                                7767.5f,     //1
												6214.0f,	 //2
												4660.0f,	 //3
												3728.0f,     //4
												3728.0f,	 //5
												3107.0f,	 //6
												3107.0f,	 //7
												2663.0f,	 //8
                                                2330.0f,	 //9
                                                2071.0f,     //10
											};

        /// <summary>
        /// AHX 圧縮後データサイズ計算
        /// </summary>
        /// <param name="playingLength"></param>
        /// <param name="template">エンコードテンプレート</param>
        /// <param name="srate"></param>
        /// <returns>圧縮後サイズ(byte)</returns>
        public static uint CalcAHXEncodeSize(uint playingLength, int template, int srate)
        {
            // Templates 0 through 10 index a per-template factor: playingLength 1000 with template
            // 0 gives 1000 × 9321.0 × 0.001 = 9321 bytes. Any other template falls back to the
            // same rate formula as the two-argument overload.
            if (template >= 0 && template < ahxEncCoe.Length)
            {
                return (uint) (playingLength*ahxEncCoe[template]*0.001);
            }
            else
            {
                return (uint) ((playingLength*srate*2)*0.00025);
            }
        }

        /// <summary>
        /// AHX 圧縮後データサイズ計算
        /// </summary>
        /// <returns>圧縮後サイズ(byte)</returns>
        public static uint CalcAHXEncodeSize(uint playingLength, int srate)
        {
            // uint times int widens to long, so playingLength * srate * 2 is computed in long
            // before scaling: 1000 with 44100 gives 88,200,000 × 0.00025 = 22050 bytes.
            return (uint) ((playingLength*srate*2)*0.00025);
        }

        /// <summary>
        /// HCAのコードレートと波形データの再生時間から、圧縮後のサイズを算出する。
        /// ※圧縮率は、1/8で固定とする(ぴったり)
        /// </summary>
        /// <param name="playingLength"></param>
        /// <param name="bps">コードレート</param>
        /// <returns>圧縮サイズ(bytes)</returns>
        public static uint CalcHcaEncodeSize(uint playingLength, int bps)
        {
            // The product widens to long, is scaled by the 1/8 constant, and a fixed 256 bytes is
            // added: 1000 with bps 96 gives 12000 + 256 = 12256.
            return (uint)(playingLength*bps*HcaCompressibility_1DividedBy8) + 256;
        }

        public static int CalcHcaBps(uint srate, short ch, double comp)
        {
            // Adding 0.49999 before truncating rounds to nearest, with an exact .5 rounding down:
            // srate 44100, 2 channels and comp 1/8 give 176.4 + 0.49999, so 176.
            double bps = srate*ch*16*comp*0.001+0.49999;
            return (int)(bps);
        }

        /// <summary>
        /// 波形データのバイト数とサンプリングレートから、再生時間を算出する
        /// </summary>
        /// <param name="srate"></param>
        /// <param name="bufferSize"></param>
        /// <param name="round">時間の誤差を埋めるため、指定された桁数以下で四捨五入する</param>
        /// <returns></returns>
        public static double CalcPlaybackTimeLength(int srate, uint bufferSize, int round)
        {
            // Removes 40 bytes from the size, multiplies by 2, divides by the rate, and truncates
            // to one decimal before rounding to round digits. For example, 100040 bytes at 44100
            // gives 200000 / 44100 = 4.535, truncated to 4.5; round 0 then gives 4, because
            // Math.Round rounds halves to even by default.
            double d = (((double)(bufferSize - 40)) * 2.0);
            d = d / (double)srate;
            d = Math.Floor(d * 10.0) / 10.0;
            return Math.Round(d, round);
        }

        /// <summary>
        /// OSにファイルの書き込みを禁止するアトリビュートの解除を行います
        /// </summary>
        /// <param name="filePath"></param>
        public static void UnlockReadOnlyState(string filePath)
        {
            // A missing file is ignored; only the ReadOnly flag is cleared and every other
            // attribute is written back unchanged, and SetAttributes is skipped when the flag is
            // not set.
            if (File.Exists(filePath))
            {
                // 読み取り専用属性がある場合は、属性を削除

                FileAttributes attributes = File.GetAttributes(filePath);
                bool isRead = (attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;

                if (isRead)
                {
                    attributes = attributes & ~FileAttributes.ReadOnly;
                    File.SetAttributes(filePath, attributes);
                }
            }
        }

        public static ushort GetOutputMaxChannel(EnumEncodeCodecs codec)
        {
            // Codecs not named in any case keep the starting value of 1.
            var mc = 1;
            switch (codec)
            {
                case EnumEncodeCodecs.DSADPCM:
                case EnumEncodeCodecs.AHX:
                case EnumEncodeCodecs.VAG:
                case EnumEncodeCodecs.WIIADPCM:
                case EnumEncodeCodecs.WIIUADPCM:
                case EnumEncodeCodecs._3DSADPCM:
                case EnumEncodeCodecs.VITAVAG:
                case EnumEncodeCodecs.Nintendo3dsAdpcm:
                case EnumEncodeCodecs.ADPCM3DS:
                case EnumEncodeCodecs.ADPCMWII:
                case EnumEncodeCodecs.PSP2VAG:
                    mc = 1;
                    break;
                case EnumEncodeCodecs.PSPATRAC3:
                case EnumEncodeCodecs.PSPATRAC3PLUS:
                case EnumEncodeCodecs.VITAATRAC9:
                case EnumEncodeCodecs.PSP2ATRAC9:
				case EnumEncodeCodecs.ATRAC3:
                    mc = 2;
                    break;
                case EnumEncodeCodecs.ADX:
                case EnumEncodeCodecs.HCA:
                case EnumEncodeCodecs.HCAMX:
				case EnumEncodeCodecs.PS4ATRAC9:
                case EnumEncodeCodecs.XMA:
                    mc = 8;
                    break;
                default:
                    break;
            }

            return (ushort)mc;
        }

        public static ushort GetOutputChannels(ushort channel, int[] activeInputChannels, EnumChannelMixMode channelMixMode)
        {
            ushort oc = channel;
            // The requested count is first capped to the number of selected inputs, then reshaped
            // by the mix mode: 6 channels with two active inputs under StereoToMono becomes 2,
            // then 1. DownMixToMono always yields 1, and DownMixToStereo only narrows counts of 3
            // or more.
            if (activeInputChannels != null && oc > activeInputChannels.Length)
            {
                oc = (ushort)activeInputChannels.Length;
            }

            switch (channelMixMode)
            {
                case EnumChannelMixMode.StereoToMono:
                    oc = oc == 2 ? (ushort)1 : oc;
                    break;
                case EnumChannelMixMode.MonoToStereo:
                    oc = oc == 1 ? (ushort)2 : oc;
                    break;
                case EnumChannelMixMode.DownMixToMono:
                    oc = 1;
                    break;
                case EnumChannelMixMode.DownMixToStereo:
                    oc = oc >= 3 ? (ushort)2 : oc;
                    break;
                case EnumChannelMixMode.None:
                default:
                    break;
            }

            return oc;
        }

        public static void MixChannel(double[][] ibuf, int[] activeInputChannels, double[][] obuf, EnumChannelMixMode channelMixMode, double gain)
        {
            bool fMixed = false;

            // ミックスする入力チャンネルを選択する
            double[][] nibuf = ibuf;
            if (activeInputChannels != null)
            {
                // nibuf holds only the selected channels, in the order given by
                // activeInputChannels; its arrays are the same objects as in ibuf, and entries at
                // or beyond ibuf.Length stay null.
                nibuf = new double[activeInputChannels.Length][];
                for (var i = 0; i < ibuf.Length && (i < nibuf.Length && i < activeInputChannels.Length); i++)
                {
                    var ii = activeInputChannels[i];
                    nibuf[i] = ibuf[ii];
                }
            }

            // Each mix path runs only when the channel counts fit it; any mode whose counts do not
            // match leaves fMixed false and falls through to a plain gain copy.
            switch (channelMixMode)
            {
                case EnumChannelMixMode.StereoToMono:
                    // ステレオからモノに変換
                    if (nibuf.Length == 2 && obuf.Length == 1)
                    {
                        ConvertSample.ConvertMono(nibuf, ref obuf[0], 0.7071 * gain);
                        fMixed = true;
                    }
                    break;
                case EnumChannelMixMode.MonoToStereo:
                    // モノからステレオに変換
                    if (nibuf.Length == 1 && obuf.Length == 2)
                    {
                        ConvertSample.ConvertMonoToStereo(nibuf[0], ref obuf, 0.7071 * gain);
                        fMixed = true;
                    }
                    break;
                case EnumChannelMixMode.DownMixToMono:
                    if (nibuf.Length == 2 && obuf.Length == 1)
                    {
                        // ステレオからモノに変換
                        ConvertSample.ConvertMono(nibuf, ref obuf[0], 0.7071 * gain);
                        fMixed = true;
                    }
                    // The two checks here cannot both match, since one needs exactly 2 inputs and
                    // the other 4, 6 or 8; the sample count passed to DownMix comes from the first
                    // output channel.
                    if (nibuf.Length == 4 || nibuf.Length == 6 || nibuf.Length == 8)
                    {
                        // ダウンミックス
                        ConvertSample.DownMix(nibuf, obuf, nibuf.Length, obuf.Length, (uint)obuf[0].Length, gain);
                        fMixed = true;
                    }
                    break;
                case EnumChannelMixMode.DownMixToStereo:
                    if (nibuf.Length == 4 || nibuf.Length == 6 || nibuf.Length == 8)
                    {
                        // ダウンミックス
                        ConvertSample.DownMix(nibuf, obuf, nibuf.Length, obuf.Length, (uint)obuf[0].Length, gain);
                        fMixed = true;
                    }
                    break;
                case EnumChannelMixMode.None:
                    break;
            }

            if (!fMixed)
            {
                // With no mix applied, channels are copied pairwise up to the shorter of the two
                // arrays, so any extra output channels are left untouched.
                CopySamples(nibuf, obuf, gain);
            }
        }

        public static void CopySamples(double[][] ibuf, double[][] obuf, double gain)
        {
            // Copies only as many channels and samples as both sides have; a gain of 1.0 skips the
            // multiplication.
            for (var ch = 0; ch < ibuf.Length && ch < obuf.Length; ch++)
            {
                var isp = ibuf[ch];
                var osp = obuf[ch];

                if (gain != 1.0)
                {
                    for (var i = 0; i < isp.Length && i < osp.Length; i++)
                    {
                        osp[i] = isp[i]*gain;
                    }
                }
                else
                {
                    for (var i = 0; i < isp.Length && i < osp.Length; i++)
                    {
                        osp[i] = isp[i];
                    }
                }
            }
        }

        public static void ChangeVolume(double[][] buf, double gain)
        {
            // Scales every sample in place; a gain of exactly 1.0 returns without touching the
            // buffers.
            if (gain != 1.0)
            {
                for (var ch = 0; ch < buf.Length; ch++)
                {
                    var sp = buf[ch];
                    for (var i = 0; i < sp.Length; i++)
                    {
                        sp[i] *= gain;
                    }
                }
            }
        }

        // HCAの制約事情により、サンプリングレートを再計算する処理
        public static bool CalculateSamplingRate(int input_rate, int loop_length,
                                                 int output_rate, out int converted_rate,
                                                 out int converted_length)
        {
            int result_rate;
            int result_length;

            // Searches upward from output_rate for the first rate whose rounded loop length,
            // loop_length × rate / input_rate, is a multiple of 128. With input_rate 44100,
            // loop_length 44100 and output_rate 44100 the length equals the rate, so this search
            // stops at 44160 (345 × 128).
            int rate_1 = output_rate;
            while (true)
            {
                int length = (int)(((double)rate_1 / (double)input_rate * (double)loop_length) + 0.5);

                if ((length % 128) == 0)
                {
                    break;
                }

                rate_1++;
            }

            // Searches downward the same way; a length of 0 is a multiple of 128, so this search
            // stops once the length rounds to 0. In the example it stops at 44032 (344 × 128).
            int rate_2 = output_rate;
            int length_2;
            while (true)
            {
                length_2 = (int)(((double)rate_2 / (double)input_rate * (double)loop_length) + 0.5);

                if ((length_2 % 128) == 0)
                {
                    break;
                }

                rate_2--;
            }

            int distance_1 = Math.Abs(rate_1 - output_rate);
            int distance_2 = Math.Abs(rate_2 - output_rate);

            // The nearer rate wins, with ties going to the lower one, unless the downward search
            // ended at a length of 0 or less. In the example 44160 is 60 away and 44032 is 68
            // away, so 44160 is returned with length 44160. When output_rate already gives a
            // multiple of 128, both searches stop there and that rate is kept.
            if ( length_2 <= 0 || distance_1 < distance_2)
            {
                result_rate = rate_1;
                result_length = (int)(((double)rate_1 / (double)input_rate * (double)loop_length) + 0.5);
            }
            else
            {
                result_rate = rate_2;
                result_length = length_2;
            }

            converted_rate = result_rate;
            converted_length = result_length;

            // Always reports true; the result is carried in the two out parameters.
            return true;
        }
    }
}
