/*
 * Computes a track's playing length from its ordered EventList of AcTomCommand entries.
 * CalculateLenght walks the events from a start index and calls itself at each loopStart. The loop
 * body is then measured from the loop's start time and handed back when the matching loopEnd is
 * reached. The running end is kept as a start offset plus a tail, and ulong.MaxValue stands for an
 * endless length. That value stops the walk and passes up through every nesting level, while a
 * sequenceEnd caps the result and sets endFlag for the callers.
 */
using System;
using System.Collections.Generic;

namespace VellaNia.SolraTro.AcCore.AcCoreTomObject
{
    /// <summary>
    /// <see cref="AcTomTrack"/>の親
    /// (<see cref="AcTomObjectBase"></see>を継承する)
    /// Trackの構造を持つ
    /// </summary>
    public class AcTomTrackBase : AcTomObjectBase
    {
        /// <summary>
        /// <see cref="AcTomEnvelope"></see>や<see cref="AcTomNote"></see>の各値を保持する
        /// </summary>
		List<AcTomCommand> eventList = new List<AcTomCommand>();

        #region プロパティ
        /// <summary>
        /// <see cref="AcTomEnvelope"></see>や<see cref="AcTomNote"></see>の各値を取得/設定する
        /// </summary>
        public List<AcTomCommand> EventList
        {
            set { this.eventList = value; }
            get { return this.eventList; }
        }
        #endregion


        #region メソッド
        /// <summary>
        /// Trackの長さを計算する
        /// </summary>
        /// <param name="index">該当するTrack内のindex</param>
        /// <param name="endId">"loop_type_sequence_end"が含まれる場合はそのindex値</param>
        /// <param name="count">"loop_type_sequence_end"のカウント値</param>
        /// <param name="startTime">length計算開始時間</param>
        /// <param name="inLength">親classでもある<see cref="AcTomObjectBase"/>のlengthを格納する変数</param>
        /// <param name="endFlag">ループを終端するときのフラグ</param>
        /// <returns>index返却(set)</returns>
        public ushort CalculateLenght(ushort index, uint endId, uint count, uint startTime, ref ulong inLength, ref bool endFlag, ref uint loopTime)
        {
            // length is the start offset of the event that currently ends last, and
            // totalTailLength is how long it lasts after that offset; their sum is the running end
            // time.
            ulong length = 0;
            ulong tailLength = 0;
            ulong totalTailLength = 0;

            ushort tmpIndex;
            ushort ret;

            // time is the base that start times are measured from; sequenceStart commands push it
            // forward.
            uint time = startTime;

            // This pre-scan sets endFlag if a sequenceEnd occurs anywhere at or after index, or
            // leaves it true if the caller already set it. A true endFlag keeps otherwise endless
            // events from forcing ulong.MaxValue.
            for(tmpIndex=index; tmpIndex<this.EventList.Count; tmpIndex++)
            {
                if(this.EventList[tmpIndex].Type==enumTomCommand.sequenceEnd)
                {
                    endFlag = true;
                }
                if(endFlag)
                {
                    break;
                }
            }

            for (tmpIndex=index; tmpIndex<this.EventList.Count; tmpIndex++)
            {
                switch (this.EventList[tmpIndex].Type)
                {
                    //-----<< Aコマンド >>---------------------------------
                    // コマンド識別(短→長)
                    case enumTomCommand.loopStart:
                        // ループ開始
                        ret = CalculateLenght((ushort)(tmpIndex+1), this.EventList[tmpIndex].ValueUint32[0], this.EventList[tmpIndex].ValueUint32[1], this.EventList[tmpIndex].StartTime, ref tailLength, ref endFlag, ref loopTime);
                        // The nested call receives the loop id (ValueUint32[0]), the loop count
                        // (ValueUint32[1]) and the loop's StartTime as its base. It writes the
                        // loop length into tailLength and returns the index of the matching
                        // loopEnd. An endless loop is passed straight up and ends this walk.
                        if(tailLength == ulong.MaxValue)
                        {
                            inLength = tailLength;
                            return (ushort)this.EventList.Count;
                        }
                        // The loop replaces the current end only if it ends later or a sequenceEnd
                        // lies ahead. For example, with an end of 800 so far, a loop at 500 with
                        // tailLength 1200 ends at 1700 and becomes the new end.
                        if (endFlag || (length+totalTailLength) < this.EventList[tmpIndex].StartTime + tailLength)
                        {
                            length = (ulong)this.EventList[tmpIndex].StartTime;
                            totalTailLength = tailLength;
                        }
                        // This jumps to the loopEnd index returned by the nested call; the for
                        // increment then moves past it, so the loop body is not walked twice at
                        // this level.
                        tmpIndex = ret;
                        break;

                    // A loopEnd whose id differs from endId belongs to another loop and is ignored
                    // here.
                    case enumTomCommand.loopEnd:
                        // ループ終了
                        if(endId==this.EventList[tmpIndex].ValueUint32[0])
                        {
                            if (count != uint.MaxValue)
                            {
                                // 無限ループでない
                                tailLength = (ulong)(this.EventList[tmpIndex].ValueUint32[1]) * (ulong)(count + 1);
                                // The result is the larger of two values: count+1 whole periods,
                                // and the content end plus count extra periods. With period
                                // ValueUint32[1]=1000, count=2 and content ending at 1500, the two
                                // are 3000 and 3500, so inLength is 3500.
                                if ((length + totalTailLength + this.EventList[tmpIndex].ValueUint32[1] * count) < tailLength)
                                {
                                    inLength = (ulong)tailLength;
                                }
                                else
                                {
                                    inLength = (ulong)(length + totalTailLength + this.EventList[tmpIndex].ValueUint32[1] * count);
                                }
                                // loopTime is shared by reference across all nesting levels and
                                // gains the count extra periods, so later events are offset by the
                                // repeats; with the numbers above it grows by 2000.
                                loopTime = (uint)((ulong)loopTime + (ulong)this.EventList[tmpIndex].ValueUint32[1] * (ulong)count);
                            }
                            else
                            {
                                // 無限ループ
                                inLength = ulong.MaxValue;
                            }
                            // This returns the loopEnd index to the loopStart case of the calling
                            // level.
                            return tmpIndex;
                        }
                        break;

                    case enumTomCommand.noteOn:     // fall through
                    case enumTomCommand.noteOnWithNo:
                        // ノイトオン
                        if (this.EventList[tmpIndex].ReferenceItem.Length == ulong.MaxValue)
                        {
                            // 未設定のWF
                            length = this.EventList[tmpIndex].StartTime - time + loopTime;
                            // A referenced object whose Length is ulong.MaxValue makes the track
                            // endless unless a sequenceEnd lies ahead. In that case only the
                            // note's start offset counts.
                            if (!endFlag)
                            {
                                totalTailLength = ulong.MaxValue;
                            }
                        }
                        else
                        {
                            // The comparison is done on int values. With no prior end, a note at
                            // StartTime 500 with time 0, loopTime 0 and referenced Length 1200
                            // gives 0 < 1700, so length becomes 500 and totalTailLength 1200.
                            if ((int)(length + totalTailLength) < (int)(this.EventList[tmpIndex].StartTime - time + loopTime) + (int)this.EventList[tmpIndex].ReferenceItem.Length)
                            {
                                // 最大長を更新する場合
                                if ((int)(this.EventList[tmpIndex].StartTime - time) >= 0)
                                {
                                    length = this.EventList[tmpIndex].StartTime - time + loopTime;
                                    totalTailLength = this.EventList[tmpIndex].ReferenceItem.Length;
                                }
                                else
                                {
                                    // A note starting before time leaves length unchanged and
                                    // folds the start difference into the tail instead of the
                                    // offset.
                                    totalTailLength = this.EventList[tmpIndex].ReferenceItem.Length + ((ulong)this.EventList[tmpIndex].StartTime - (ulong)time);
                                }
                            }
                        }
                        break;

                    case enumTomCommand.nop:        // fall through
                    case enumTomCommand.noteOff:
                        // ノートオフ
                        break;

                    // An endless periodic repeat records its offset. Without a sequenceEnd ahead,
                    // it forces ulong.MaxValue, like a note whose referenced length is unset.
                    case enumTomCommand.autoRepeatInterval:
                        // 周期リピート(無限)
                        length = this.EventList[tmpIndex].StartTime - time + loopTime;
                        if (!endFlag)
                        {
                            totalTailLength = ulong.MaxValue;
                        }
                        break;

                    case enumTomCommand.autoRepeatIntervalWithNum:
                        // 周期リピート
                        length = this.EventList[tmpIndex].StartTime - time + loopTime;
                        // A counted repeat's tail is ValueUint32[0] times ValueUint32[2], computed
                        // in ulong; for example, 250 and 4 give 1000. It replaces the previous end
                        // even if that ended later.
                        totalTailLength = (ulong)this.EventList[tmpIndex].ValueUint32[0] * (ulong)this.EventList[tmpIndex].ValueUint32[2];
                        break;

                    // A sequence start moves the base time forward by ValueUint32[0], so later
                    // start times are measured from the shifted base.
                    case enumTomCommand.sequenceStart:			    // fall through
                    case enumTomCommand.sequenceStartRandom:
                        // シーケンス
                        time += this.EventList[tmpIndex].ValueUint32[0];
                        break;

                    case enumTomCommand.sequenceEnd:
                        // A sequenceEnd fixes the length at its own offset, ignoring any tail. It
                        // returns Count, so each enclosing level also stops walking after taking
                        // this value.
                        inLength = this.EventList[tmpIndex].StartTime-time+loopTime;
                        endFlag = true;
                        return (ushort)this.EventList.Count;

                    // Any other command counts as ending at its start offset with no tail,
                    // replacing whatever end was recorded before.
                    default:
                        // それ以外
                        length = this.EventList[tmpIndex].StartTime - time+loopTime;
                        totalTailLength = (ulong)0;
                        break;
                }
                // Once the tail is endless, nothing later can change the result, so the walk stops
                // early.
                if(totalTailLength == ulong.MaxValue)
                {
                    break;
                }
            }

            // Without a matching loopEnd or a sequenceEnd, the result is offset plus tail, or
            // ulong.MaxValue if endless. The returned index is where the walk stopped: Count when
            // it ran to the end.
            if (totalTailLength != ulong.MaxValue)
            {
                inLength = length + totalTailLength;
            }
            else
            {
                inLength = totalTailLength;
            }
            return tmpIndex;
        }
        #endregion
    }
}
