namespace VellaNia.BrireRen.Controls
{
	using System;

	/// <summary>
	/// <see cref="TableMenuSelectColumnHeader"/>の表示文字列、値、イメージの情報です。
	/// </summary>
	public struct TableViewMenuSelectData
	{
		private string display;
		private object value;
		/// <summary>
		/// Read-only. The two-argument constructor sets -1 for "no image".
		/// </summary>
		private int imageIndex;

		/// <summary>
		/// 表示文字列
		/// </summary>
		public string Display
		{
			get
			{
				return this.display;
			}
			set
			{
				this.display = value;
			}
		}

		/// <summary>
		/// 値
		/// </summary>
		public object Value
		{
			get
			{
				return this.value;
			}
			set
			{
				this.value = value;
			}
		}

		/// <summary>
		/// イメージのインデックス
		/// </summary>
		public int ImageIndex
		{
			get
			{
				return this.imageIndex;
			}
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="display">表示文字列</param>
		/// <param name="value">値</param>
		[Obsolete("KeyValuePairを使用してください。DisplayをKeyに変更する必要があります。")]
		public TableViewMenuSelectData(string display, object value)
		{
			this.display = display;
			this.value = value;
			this.imageIndex = -1;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="display">表示文字列</param>
		/// <param name="value">値</param>
		/// <param name="imageIndex">イメージのインデックス</param>
		public TableViewMenuSelectData(string display, object value, int imageIndex)
		{
			this.display = display;
			this.value = value;
			this.imageIndex = imageIndex;
		}

		/// <inheritdoc />
		public override string ToString()
		{
			// A null display or value concatenates as empty text.
			return "Display : " + display + " Value : " + value;
		}
	}
}
