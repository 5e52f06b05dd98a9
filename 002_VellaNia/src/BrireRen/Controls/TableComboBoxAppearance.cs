/*
 * Holds the per-column combo box display options of a TableComboBoxColumnHeader, which creates one
 * for itself and shows it in the designer through TableComboBoxAppearanceConverter. ShowEditor
 * controls whether the drop-down button is painted in idle cells. EditorStateChangeAllwaysNotify
 * is read when a selection is committed.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;

namespace VellaNia.BrireRen.Controls {
    /// <summary>
    /// <see cref="TableComboBoxColumnHeader"/>のエディタの表示方法を定義します。
    /// </summary>
    [TypeConverter(typeof(TableComboBoxAppearanceConverter))]
    public class TableComboBoxAppearance : IDisposable {

        // 保持コンテナ
        private TableComboBoxColumnHeader owner;

        private bool showEditor;
        private bool editorStateChangeAllways = false;

		internal TableComboBoxAppearance(TableComboBoxColumnHeader owner) {
            this.owner = owner;
		}

		[Description("編集待機状態のときComboBoxのイメージを表示するかどうかを示します。")]
		[Category("表示")]
		[DefaultValue(false)]
		public bool ShowEditor {
			get {
				return this.showEditor;
			}
			set {
				// Only a real change repaints the owner's view, and only when the column is
				// attached to a view. Setting the same value again does nothing.
				if (value != this.showEditor) {
					this.showEditor = value;
					// ビューを再描画する
					if (this.owner.View != null) {
                        this.owner.View.Invalidate();
					}
				}
			}
		}

        [Description("ComboBoxのSelectIndexChangedが発生したとき、" +
            "常にCellChnagedイベントを発生させるかどうかを示します。")]
		[DefaultValue(false)]
        public bool EditorStateChangeAllwaysNotify
		{
            get { return this.editorStateChangeAllways; }
            set { this.editorStateChangeAllways = value; }
		}

        /// <summary>
        ///     <see cref="TableComboBoxAppearance"/>で使用しているリソースを
        ///     適切なリソースに解放する。
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Dispose() {
        }
    }
}
