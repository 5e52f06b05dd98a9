using System;
using System.Collections.Generic;
using VellaNia.BrireRen.Core;

namespace VellaNia.BrireRen.Core
{
    /// <summary>
    /// OrcaObjectコピーのスタック管理機能を提供します。
    /// </summary>
    internal class OrcaCopyPasteManager
    {
        public int CutCopyCount
        {
            get
            {
                if (cpBuffer == null)
                {
                    throw new InvalidOperationException("OrcaCopyPasteManagerを初期化していません。");
                }
                return cpBuffer.Count;
            }
        }

        /// <summary>
        /// OrcaObjectコピー操作のスタック
        /// </summary>
        private List<OrcaCopyPasteStruct> cpBuffer;
        /// <summary>
        /// cpBuffer配列へのアクセスオフセット
        /// </summary>
        private int bufferIndex = -1;

        /// <summary>
        /// Returns a snapshot array that later pushes or clears do not change.
        /// </summary>
        public OrcaCopyPasteStruct[] CopyObjects
        {
            get
            {
                if (cpBuffer == null)
                {
                    return null;
                }
                return cpBuffer.ToArray();
            }
        }

        /// <summary>
        /// 既定のパラメータを使用して<see cref="VellaNia.BrireRen.Core.OrcaCopyPasteManager"/> クラスの新しいインスタンスを初期化します。
        /// </summary>
        public OrcaCopyPasteManager ( )
        {
            // スタックを初期化
            cpBuffer = new List<OrcaCopyPasteStruct>( );
        }

        /// <summary>
        /// <see cref="VellaNia.BrireRen.Core.OrcaCopyPasteManager"/>にOrcaObject、OrcaParent及びそれに属する子のOrcaObjectを複製し追加します。
        /// </summary>
        /// <param name="property">コピー操作にかかわるOrcaObjectとその親</param>
        public void PushOrcaObject ( OrcaCopyPasteStruct property )
        {
            // セットされたorcaObject及びその子OrcaObjectのインスタンスを複製し
            // 複製されたOrcaObjectを、OrcaCopyStructにセットすると同時に
            // バッファの末尾に追加
            OrcaObject copiedOrcaObject = OrcaInternalUtilities.DuplicateObjectWithSubObject ( property.Obj );
            // The stored entry is a duplicate, so later edits to the source object do not reach
            // the buffer. bufferIndex is then moved to the new entry at the end of the buffer.
            cpBuffer.Add ( new OrcaCopyPasteStruct ( property.Parent, copiedOrcaObject ) );

            // オフセットを末尾に設定
            ResetStack ( );
        }

        /// <summary>
        /// <see cref="VellaNia.BrireRen.Core.OrcaCopyPasteManager"/>から、OrcaObjectとOrcaParent、及びそれに属する子のOrcaObjectを複製し、
        /// その複製されたOrcaObjectと該当するOrcaParentを含む<see cref="VellaNia.BrireRen.Core.OrcaCopyPasteStruct"/>を返します。
        /// </summary>
        /// <returns>OrcaObjectのコピー</returns>
        public OrcaCopyPasteStruct PopOrcaObject ( )
        {

            // コピー操作バッファが空の場合は何もしない
            if ( bufferIndex == -1 )
            {
                // An index of −1 means nothing was pushed since construction or ClearStack, and
                // callers get a struct with both fields null.
                return new OrcaCopyPasteStruct ( null, null );
            }

            // 先頭側の要素をバッファから取り出し
            OrcaCopyPasteStruct property = cpBuffer[ bufferIndex ];
            // オフセットを1減算
            bufferIndex--;

            // 未参照要素が0になった場合は、バッファの末尾を参照し直す
            if ( bufferIndex == -1 )
            {
                // Pops never empty the buffer; once the oldest entry is returned, the index wraps
                // to the newest. Pushing A, B, C and then popping four times gives C, B, A, C.
                ResetStack ( );
            }

            // コピーして戻り値を返す
            OrcaObject copiedObject = OrcaInternalUtilities.DuplicateObjectWithSubObject ( property.Obj );
            // Each pop returns a fresh duplicate, so pasting the same entry twice yields
            // independent objects.
            return new OrcaCopyPasteStruct ( property.Parent, copiedObject );
        }

        /// <summary>
        /// コピー操作のスタックを削除します。
        /// </summary>
        public void ClearStack ( )
        {
            cpBuffer.Clear ( );
            bufferIndex = -1;
        }

        /// <summary>
        /// スタックの先頭値を読み込みます
        /// </summary>
        /// <returns>スタック先頭値</returns>
        public OrcaCopyPasteStruct PeekOrcaObject ( )
        {
            // 要素数が0の場合は全項目nullを返す
            if(cpBuffer.Count == 0)
            {
                // Unlike Pop, this returns the stored entry itself without duplicating it.
                // Whenever Count is above 0, bufferIndex is 0 or more, so the index below is in
                // range.
                return new OrcaCopyPasteStruct ( null, null );
            }

            // 端にある要素をバッファから取り出し
            return cpBuffer[bufferIndex];
        }

        /// <summary>
        /// PopOrcaObjectメソッドの未参照数が0になった時のバッファリセット処理
        /// </summary>
        private void ResetStack ( )
        {
            // 一番末尾を参照するようにする
            bufferIndex = cpBuffer.Count - 1;
        }

    }
}
