/*
 * Event data that pairs the control sending a notification with an array of UpdatePropertyStruct
 * entries for changed list items. AhxEncodeEditor.OnItemPropertyChanged walks Items and checks
 * each entry's Target.
 */
using System;

namespace VellaNia.DradaVan.Controls
{
	using BrireRen.Converters.ZalroLia;
	using DradaVan.Objects;

	/// <summary>
	/// ユーザーコントロールが持つ各リスト項目のプロパティが変更されたイベントを通知します。
	/// </summary>
	public class ItemPropertyChangedEventArgs : EventArgs
	{
		private readonly object senderControl;
		private readonly UpdatePropertyStruct[] items;

		/// <summary>
		/// ItemPropertyChangedEventArgsクラスのコンストラクタです。
		/// </summary>
		/// <param name="senderControl">通知を送信したコントロール</param>
		/// <param name="items">更新プロパティ一覧</param>
		public ItemPropertyChangedEventArgs(object senderControl, UpdatePropertyStruct[] items)
		{
			this.senderControl = senderControl;
			// The array reference is stored as given, so later changes made by the sender are
			// visible to handlers; a null array makes a receiver's foreach throw.
			this.items = items;
		}

		/// <summary>
		/// 通知を送信したコントロールを取得します。
		/// </summary>
		public object SenderControl
		{
			get { return this.senderControl; }
		}

		/// <summary>
		/// 更新プロパティ一覧を取得します。
		/// </summary>
		public UpdatePropertyStruct[] Items
		{
			get { return this.items; }
		}
	}

}
