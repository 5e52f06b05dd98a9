/*
 * Holds one reference entry used when building the ACF: a kind from enumAcfReferenceType, up to
 * two names and a numeric Id. Every member is a plain field behind a get/set property with no
 * validation, so any enum value, string or id can be stored. A new instance starts with Type at
 * Non (0), both names as empty strings and Id at uint.MaxValue.
 */
using System;

namespace VellaNia.SolraTro.AcCore.AcCoreTomObject
{
    /// <summary>
    /// ACF生成用の参照情報を格納する
    /// </summary>
    public class AcTomAcfReference
    {
        /// <summary>
        /// 参照Type
        /// </summary>
        public enum enumAcfReferenceType
        {
            /// <summary>
            /// 参照Typeは非選択
            /// </summary>
            Non = 0,

            /// <summary>
            /// ゲーム変数から参照
            /// </summary>
            GameVariableId = 1,

            /// <summary>
            /// ゲーム変数から参照
            /// </summary>
            GameVariableName = 2,

            /// <summary>
            /// カテゴリから参照
            /// </summary>
            Category = 3,

            /// <summary>
            /// グローバルAISAC参照
            /// </summary>
            GlobalAisac = 4,

            /// <summary>
            /// AISACコントロール参照
            /// </summary>
            AisacControlName = 5,

            /// <summary>
            /// ボイスリミットグループ参照
            /// </summary>
            VoiceLimitGroup = 6,

            /// <summary>
            /// セレクタラベル参照
            /// </summary>
            SelectorLabel = 7,

            /// <summary>
            /// セレクタ参照
            /// ゲーム側からセレクタラベルを変数として受け取る
            /// </summary>
            Selector = 8,

            /// <summary>
            /// バス参照
            /// </summary>
            BusName = 9
        }

        /// <summary>
        /// 参照Typeを取得/設定する
        /// </summary>
        AcTomAcfReference.enumAcfReferenceType type;
        public AcTomAcfReference.enumAcfReferenceType Type
        {
            set
            {
                this.type = value;
            }
            get
            {
                // The field already has the enum type, so this cast changes nothing; the getter
                // returns exactly what the setter last stored.
                return (AcTomAcfReference.enumAcfReferenceType)this.type;
            }
        }

        /// <summary>
        /// 参照名を取得/設定する
        /// </summary>
        string name = string.Empty;
        /// <summary>
        /// Name and Name2 start as empty strings, but the setters accept null, so a reader cannot
        /// count on a non-null value once a caller has assigned one.
        /// </summary>
        public string Name
        {
            set
            {
                this.name = value;
            }
            get
            {
                return this.name;
            }
        }

        /// <summary>
        /// 参照名2を取得/設定する
        /// </summary>
        string name2 = string.Empty;
        public string Name2
        {
            set
            {
                this.name2 = value;
            }
            get
            {
                return  this.name2;
            }
        }

        /// <summary>
        /// 参照Idを格納する
        /// 初期値は0xFFFFFFFF
        /// </summary>
        uint id = uint.MaxValue;
        /// <summary>
        /// Id stays at uint.MaxValue until something assigns it, so a reference whose id was never
        /// set reads as that value.
        /// </summary>
        public uint Id
        {
            set
            {
                this.id = value;
            }
            get
            {
                return this.id;
            }
        }
    }
}
