/*
 * Holds the cells currently marked as selected for one TableView, which is fixed at construction,
 * and adds a lookup of a cell by its text.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace VellaNia.BrireRen.Controls
{
    /// <summary>
    /// 視覚的に選択されているアイテムのコレクションを表します。
    /// </summary>
    public class TableViewSelectedCellCollection : List<TableViewRow.TableViewCell>
    {
        private TableView owner;


        #region Constructors

        /// <summary>
        /// <see cref="TableViewSelectedCellCollection"/> クラスの新しいインスタンスを初期化します。
        /// </summary>
        public TableViewSelectedCellCollection(TableView owner)
        {
            this.owner = owner;
        }

        #endregion


        /// <summary>
        /// テキストが一致するセルを取得します。
        /// </summary>
        /// <param name="name">セルのテキスト。</param>
        /// <value>最初に一致したセル。見つからない場合は null。</value>
        public TableViewRow.TableViewCell this[string name]
        {
            get
            {
                // Returns the first cell in list order whose Text equals name by ordinal
                // comparison, or null when none does; later cells with the same text cannot be
                // reached this way.
                foreach (TableViewRow.TableViewCell cell in this)
                {
                    if (string.Equals(cell.Text, name)) return cell;
                }

                return null;
            }
        }


        /// <summary>
        /// この <see cref="TableViewSelectedCellCollection"/> 内のセルが選択されているアイテムを所有する <see cref="TableView"/>。
        /// </summary>
        public TableView Owner
        {
            get { return owner; }
        }
    }
}
