using System.Security;

namespace VellaNia.BrireRen.Core
{
	/// <summary>
	/// BaseClass of OrcaSerializer
	/// </summary>
	internal class OrcaXmlSerializerOrigin : OrcaXmlDefinitions
	{
		/// <summary>
		/// Orca箱
		/// </summary>
		protected OrcaManager orcaManager;
		/// <summary>
		/// 進捗バー用タグカウンタ
		/// </summary>
		protected long currentTagCount = 0;
		/// <summary>
		/// 進捗バー用タグカウンタ最大
		/// </summary>
		private long maxTagCount = 0;

		/// <summary>
		/// UserObject
		/// </summary>
		private object userObject;

		/// <summary>
		/// 進捗バー用ファンクションのデリゲート
		/// </summary>
		private OrcaManager.DelegateSerializingProgress progressFunc;


		public string ErrorMessage;

		/// <summary>
		/// Set infomamation for notification of progress
		/// </summary>
		protected void SetProgressInfo( OrcaManager.DelegateSerializingProgress
			progressFunc ,
			object userObject ,
			long maxTagCount )
		{
			// A negative maximum becomes 0 so the callback never receives one.
			if( maxTagCount < 0 ) {
				maxTagCount = 0;
			}
			this.userObject = userObject;
			this.progressFunc = progressFunc;
			this.maxTagCount = maxTagCount;
		}

		/// <summary>
		/// Invoke progress function
		/// </summary>
		/// <returns>
		/// If users want to stop serializing, their function have to return false.
		/// </returns>
		protected bool InvokeProgressFunc()
		{
			// With no callback, serializing always continues.
			if( progressFunc == null ) {
				return true;
			}

			long currentCount = currentTagCount;
			// Clamps so the callback never sees the count past the maximum: 120 of 100 is reported
			// as 100 of 100.
			if( currentCount > maxTagCount ) {
				currentCount = maxTagCount;
			}

			// A false result from the callback means the caller should stop serializing.
			return progressFunc( currentCount , maxTagCount , userObject );
		}
	}
}
