/*
 * Holds a category group's registered name, starting as an empty string, behind a plain get/set
 * property.
 */
namespace VellaNia.SolraTro.AcCore.AcCoreTomObject
{
    /// <summary>
    /// Acfに格納されるカテゴリグループ設定
    /// </summary>
    public class AcTomCategoryGroup
    {
        /// <summary>
        /// グループの登録名を格納する
        /// </summary>
        string name = string.Empty;

        #region プロパティ
        /// <summary>
        /// グループの登録名を取得/設定する
        /// </summary>
        public string Name
        {
            set { this.name = value; }
            get { return this.name; }
        }
        #endregion
    }
}
