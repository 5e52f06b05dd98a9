/*
 * Holds the contents of a block sequence: playback ratio, AISAC, track, command, block and
 * parameter-initial-value lists, a name, a 32-byte AISAC control map, a cue type and a work size,
 * each behind a plain get/set property. CheckCircuitStructure builds on the child links inherited
 * from AcTomObjectBase. It walks TmpChildList and reports whether a given Guid already appears
 * among the synths, sequences and block sequences reachable from this object. This follows its own
 * summary of checking for mutual references between sequences.
 */
using System;
using System.Collections.Generic;

namespace VellaNia.SolraTro.AcCore.AcCoreTomObject
{
    /// <summary>
    /// ブロックシーケンスの実体
    /// (<see cref="AcTomObjectBase"/>を継承)
    /// </summary>
    class AcTomBlockSequence : AcTomObjectBase
    {
        /// <summary>
        /// 再生レートを格納する
        /// </summary>
        float playbackRatio = 0;

        /// <summary>
        /// AISACを格納する
        /// (<see cref="AcTomAisac"/>)
        /// </summary>
        List<AcTomAisac> aisacList = new List<AcTomAisac>();

        /// <summary>
        /// トラックを格納する
        /// (<see cref="AcTomTrack"/>)
        /// </summary>
        List<AcTomTrack> trackList = new List<AcTomTrack>();

        /// <summary>
        /// ブロックシーケンスの検索キーを格納する
        /// </summary>
        Guid uniqId;

        /// <summary>
        /// ブロックシーケンスの元ID
        /// </summary>
        Guid originalUniqId;

        /// <summary>
        /// コマンドを格納する
        /// </summary>
        List<AcTomCommand> commandList = new List<AcTomCommand>();

        /// <summary>
        /// ブロックを格納する
        /// (<see cref="AcTomBlock"/>)
        /// </summary>
        List<AcTomBlock> blockList = new List<AcTomBlock>();

        /// <summary>
        /// 初期値を格納する
        /// (パラメータ初期値)
        /// </summary>
        List<AcTomCommand> parameterPallet = new List<AcTomCommand>();

        /// <summary>
        /// キューの名前を格納する
        /// </summary>
        string name = string.Empty;

        /// <summary>
        /// AISACマップを格納する
        /// </summary>
        byte[] aisacControlMap = new byte[32];

        /// <summary>
        /// Type has no initializer, so it reads as the enum's zero value until a caller sets it.
        /// </summary>
        AcTomCue.TomCueType type;

        /// <summary>
        /// Worksize is 0 until assigned; nothing in this class computes it.
        /// </summary>
        int worksize;

        #region プロパティ
        /// <summary>
        /// 再生レートを取得/設定する
        /// </summary>
        public float PlaybackRatio
        {
            get { return this.playbackRatio; }
            set { this.playbackRatio = value; }
        }

        /// <summary>
        /// AISACを取得/設定する
        /// (<see cref="AcTomAisac"/>)
        /// </summary>
        public List<AcTomAisac> AisacList
        {
            get { return this.aisacList; }
            set { this.aisacList = value; }
        }

        /// <summary>
        /// トラックを取得/設定する
        /// (<see cref="AcTomTrack"/>)
        /// </summary>
        public List<AcTomTrack> TrackList
        {
            get { return this.trackList; }
            set { this.trackList = value; }
        }

        /// <summary>
        /// ブロックシーケンスの検索キーを取得/設定する
        /// </summary>
        public Guid UniqId
        {
            set { this.uniqId = value; }
            get { return this.uniqId; }
        }

        /// <summary>
        /// ブロックシーケンスの元IDを取得/設定する
        /// </summary>
        public Guid OriginalUniqId
        {
            get { return this.originalUniqId; }
            set { originalUniqId = value; }
        }

        /// <summary>
        /// コマンドを取得/設定する
        /// </summary>
        public List<AcTomCommand> CommandList
        {
            get { return this.commandList; }
            set { this.commandList = value; }
        }

        /// <summary>
        /// ブロックを取得/設定する
        /// (<see cref="AcTomBlock"/>)
        /// </summary>
        public List<AcTomBlock> BlockList
        {
            get { return this.blockList; }
            set { this.blockList = value; }
        }

        /// <summary>
        /// 初期値を取得/設定する
        /// (パラメータ初期値)
        /// </summary>
        public List<AcTomCommand> ParameterPallet
        {
            get { return this.parameterPallet; }
            set { this.parameterPallet = value; }
        }

        /// <summary>
        /// キューの名前を取得/設定する
        /// </summary>
        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        /// <summary>
        /// AISACマップを取得/設定する
        /// </summary>
        public byte[] AisacControlMap
        {
            // Assigning replaces the array reference itself. The 32-byte default lasts only until
            // a caller sets another array, and a caller that keeps that array shares it with this
            // object.
            set { this.aisacControlMap = value; }
            get { return this.aisacControlMap; }
        }

        /// <summary>
        /// キュータイプを取得/設定する
        /// </summary>
        public AcTomCue.TomCueType Type
        {
            get { return this.type; }
            set { this.type = value; }
        }

        /// <summary>
        /// ワークメモリバッファのサイズを取得/設定する
        /// </summary>
        public int Worksize
        {
            get { return this.worksize;  }
            set { this.worksize = value; }
        }
        #endregion

        #region メソッド
        /// <summary>
        /// シーケンス間の相互参照を行っていないかチェック機能
        /// 引数でわたってきた値を検索し、再帰的に参照エラーが発生していないか調べる
        /// </summary>
        /// <param name="targetGuid">検索対象のGuid</param>
        /// <returns>true：エラー false：正常</returns>
        public bool CheckCircuitStructure(Guid targetGuid) {
            // The first pass compares direct children only, so a match one level down is found
            // before any recursion starts. Synths are matched on UniqId, while sequences and block
            // sequences are matched on OriginalUniqId. Children of any other type are skipped in
            // both passes.
            foreach (object e in this.TmpChildList) {
                if (e is AcTomSynth) {
                    AcTomSynth synthTmp = (AcTomSynth)e;
                    // For example, if this block sequence directly contains a synth whose UniqId
                    // equals targetGuid, the method returns true here without looking at that
                    // synth's own children.
                    if (synthTmp.UniqId == targetGuid) {
                        return true;
                    }
                }
                else if (e is AcTomSequence) {
                    AcTomSequence sequenceTmp = (AcTomSequence)e;
                    if(sequenceTmp.OriginalUniqId == targetGuid) {
                        return true;
                    }
                }
                else if (e is AcTomBlockSequence) {
                    AcTomBlockSequence blockSeqTmp = (AcTomBlockSequence)e;
                    if (blockSeqTmp.OriginalUniqId == targetGuid) {
                        return true;
                    }
                }
            }

            //再帰的に調べる
            foreach (object e in this.TmpChildList) {
                // The second pass descends into each synth, sequence and block sequence in list
                // order. It stops at the first child whose own check returns true. An empty
                // TmpChildList skips both loops.
                if (e is AcTomSynth) {
                    AcTomSynth synthTmp = (AcTomSynth)e;
                    if (synthTmp.CheckCircuitStructure(targetGuid)) {
                        return true;
                    }
                }
                else if (e is AcTomSequence) {
                    AcTomSequence sequenceTmp = (AcTomSequence)e;
                    if (sequenceTmp.CheckCircuitStructure(targetGuid)) {
                        return true;
                    }
                }
                else if (e is AcTomBlockSequence) {
                    AcTomBlockSequence blockSeqTmp = (AcTomBlockSequence)e;
                    if (blockSeqTmp.CheckCircuitStructure(targetGuid)) {
                        return true;
                    }
                }

            }
            // false is reached only when no direct child matched and no nested check reported the
            // Guid. A block sequence whose TmpChildList holds no synth, sequence or block sequence
            // returns false at once.
            return false;
        }
        #endregion
    }
}
