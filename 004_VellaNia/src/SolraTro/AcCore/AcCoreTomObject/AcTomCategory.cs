/*
 * Holds one ACF category setting: a registered name, a category group index, a numeric id, command
 * and AISAC palettes, a 32-byte AISAC control map and a list of default parameter values. Each is
 * read and replaced through a plain get/set property without checks.
 */
using System.Collections.Generic;

namespace VellaNia.SolraTro.AcCore.AcCoreTomObject
{
    /// <summary>
    /// Acfに格納されるカテゴリ設定
    /// </summary>
    public class AcTomCategory
    {
        /// <summary>
        /// カテゴリの登録名を格納する
        /// </summary>
        string name = string.Empty;

        /// <summary>
        /// カテゴリグループのインデックスを格納する
        /// デフォルトは0xffff
        /// </summary>
        ushort groupIndex = 0xffff;

        /// <summary>
        /// 検索キーを格納する
        /// </summary>
        uint id;

        /// <summary>
        /// コマンドパレットの値を格納する
        /// </summary>
        List<AcTomCommand> commandList = new List<AcTomCommand>();

        /// <summary>
        /// AISACパレットの値を格納する
        /// </summary>
        List<AcTomAisac> aisacList = new List<AcTomAisac>();

        /// <summary>
        /// AISACコントロールマップを格納する
        /// </summary>
        byte[] aisacControlMap = new byte[32];

        /// <summary>
        /// デフォルト値を格納する
        /// </summary>
        List<AcTomCommand> parameterPallet = new List<AcTomCommand>();

        #region プロパティ
        /// <summary>
        /// 検索キーを取得/設定する
        /// </summary>
        public uint Id
        {
            // Id is 0 until assigned; nothing in this type makes ids unique.
            set { this.id = value; }
            get { return this.id; }
        }

        /// <summary>
        /// カテゴリの登録名を取得/設定する
        /// </summary>
        public string Name
        {
            set { this.name = value; }
            get { return this.name; }
        }

        /// <summary>
        /// カテゴリグループのインデックスを取得/設定する
        /// </summary>
        public ushort GroupIndex
        {
            // GroupIndex stays 0xffff until set, so a category that was never given a group index
            // reports that value.
            set { this.groupIndex = value; }
            get { return this.groupIndex; }
        }

        /// <summary>
        /// コマンドパレットの値を取得/設定する
        /// </summary>
        public List<AcTomCommand> CommandList
        {
            // Each list setter replaces the whole list reference. A list obtained earlier from the
            // getter is no longer the category's list after a set.
            set { this.commandList = value; }
            get { return this.commandList; }
        }

        /// <summary>
        /// AISACパレットの値を取得/設定する
        /// </summary>
        public List<AcTomAisac> AisacList
        {
            set { this.aisacList = value; }
            get { return this.aisacList; }
        }

        /// <summary>
        /// AISACコントロールマップを取得/設定する
        /// </summary>
        public byte[] AisacControlMap
        {
            // The setter stores the given array as is, with no length check. After assignment the
            // map may no longer be 32 bytes, and it is shared with the caller.
            set { this.aisacControlMap = value; }
            get { return this.aisacControlMap; }
        }

        /// <summary>
        /// デフォルト値の値を取得/設定する
        /// </summary>
        public List<AcTomCommand> ParameterPallet
        {
            set { this.parameterPallet = value; }
            get { return this.parameterPallet; }
        }
        #endregion
    }
}
