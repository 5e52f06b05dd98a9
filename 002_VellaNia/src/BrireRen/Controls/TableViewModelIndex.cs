using System;

namespace VellaNia.BrireRen.Controls
{
    /// <summary>
    /// テーブルビューの行やセルを参照する情報を格納します。
    /// </summary>
    public class TableViewModelIndex
    {
        /// <summary>
        /// Fixed at construction; only Row and IsGeneratedCells change afterwards.
        /// </summary>
        int index;
        TableViewRow row;
        bool isGenaratedCells;
        object data;
        /// <summary>
        /// VellaNia.BrireRen.Controls.TableViewModelIndex クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="index"></param>
        /// <param name="data"></param>
        /// <remarks>適用する TableView.DataSource は格納データのリストである必要があります</remarks>
        public TableViewModelIndex(int index, object data)
        {
            this.index = index;
            this.data = data;
        }

        /// <summary>
        /// 現在格納している参照値を取得します。
        /// </summary>
        public int Index
        {
            get { return index; }
        }

        /// <summary>
        /// この TableViewModelIndex が所有する TableViewRow への参照を取得、または設定します。
        /// TableView 内で使用されるプロパティであり、_使用者は通常使用しません。
        /// </summary>
        public TableViewRow Row
        {
            get { return row; }
            internal set { row = value; }
        }

        /// <summary>
        /// この TableViewModelIndex が所有する DataSource の参照値を取得します。
        /// </summary>
        /// <remarks>
        /// 参照元は DataSource なので、不適切な参照でアプリケーション例外が起こり得るので注意してください
        /// </remarks>
        public object DataPointer
        {
            get { return data; }
        }

        /// <summary>
        /// この TableViewModelIndex が所有するセルが生成されているかどうかを取得、または設定します。
        /// TableView 内で使用されるプロパティであり、_使用者は通常使用しません。
        /// </summary>
        public bool IsGeneratedCells
        {
            get { return isGenaratedCells; }
            set { isGenaratedCells = value; }
        }

        /// <summary>
        /// 指定したセルが生成されているかどうかを判定します。
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public bool HasCell(int index)
        {
            // HasCell, ClearCellValue and ClearCellValueAll forward to Row, which must be assigned
            // first. On a new instance or on Empty it is null.
            return this.row.HasCell(index);
        }

        /// <summary>
        /// 指定したセルの値を null に変更します。
        /// </summary>
        /// <param name="index"></param>
        public void ClearCellValue(int index)
        {
            this.row.ClearCellValue(index);
        }

        /// <summary>
        /// すべてのセルの値を null に変更します。
        /// </summary>
        public void ClearCellValueAll()
        {
            this.row.ClearCellValueAll();
        }

        /// <summary>
        /// 無値（Empty）な TableViewModelIndex インスタンスを取得します。
        /// </summary>
        public static TableViewModelIndex Empty = new TableViewModelIndex(-1, null);
    }
}
