using System;

namespace VellaNia.DradaVan
{
	/// <summary>
	/// 選択できないプラットフォーム指定属性
	/// </summary>
	public class InvalidTargetAttribute : Attribute
	{
		private TargetType[] targets;

		/// <summary>
		/// InvalidTargetAttribute クラスの新しいインスタンスを初期化します。
		/// </summary>
		/// <param name="targets">選択できないプラットフォーム</param>
		public InvalidTargetAttribute(params TargetType[] targets)
		{
			this.targets = targets;
		}

		/// <summary>
		/// 選択できないプラットフォーム
		/// </summary>
		public TargetType[] Targets
		{
			get { return this.targets; }
		}

		/// <summary>
		/// 指定したプラットフォームへの出力が選択できるかどうか
		/// </summary>
		/// <param name="target">指定するプラットフォーム</param>
		/// <returns>選択できない場合はTrue</returns>
		public bool HasTarget(TargetType target)
		{
			for (int i = 0; i < targets.Length; i++)
			{
				if (target == targets[i])
				{
					return true;
				}
			}

			return false;
		}
	}
}
