/*
 * Pairs a copied object with its parent for a copy buffer, and stamps each constructed value with
 * a sequence number drawn from a counter shared by all instances.
 */
using System;

using VellaNia.BrireRen.Core;

namespace VellaNia.BrireRen.Core
{
    /// <summary>
    /// コピーバッファに保持する値を保持する構造体を提供します。
    /// </summary>
    public struct OrcaCopyPasteStruct
    {
        /// <summary>
        /// Shared by every instance; a value made with default or the parameterless constructor
        /// keeps id 0 and does not advance the counter.
        /// </summary>
        private static UInt64 idCounter = 0;
        private readonly UInt64 id;

        private OrcaObject obj;
        private OrcaObject parent;
        public UInt64 Id
        {
            get { return id; }
        }

        public OrcaObject Obj
        {
            get
            {
                return obj;
            }
            set
            {
                obj = value;
            }
        }

        public OrcaObject Parent
        {
            get
            {
                return parent;
            }
            set
            {
                parent = value;
            }
        }

        /// <summary>
        /// 指定した値をインスタンス化対象に設定し、<see cref="VellaNia.BrireRen.Core.OrcaCopyPasteStruct"/>構造体のインスタンスを初期化します。
        /// </summary>
        /// <param name="obj">コピー対象のOrcaObject</param>
        /// <param name="parent">コピー対象のOrcaObjectの親要素</param>
        public OrcaCopyPasteStruct ( OrcaObject parent, OrcaObject obj )
        {
            // Each call takes the current counter value; the counter then wraps to 0 on reaching
            // UInt64.MaxValue, so that value itself is never issued.
            id = idCounter++;

            // オーバーフローが起きた場合はリセットする
            if (idCounter == UInt64.MaxValue)
            {
                idCounter = 0;
            }           
            this.parent = parent;
            this.obj = obj;
        }
    }
}
