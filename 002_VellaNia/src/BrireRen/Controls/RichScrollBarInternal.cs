using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace VellaNia.BrireRen.Controls
{
	/// <summary>
	/// RichScrollBar の拡大縮小を行うコントロールを表します。
	/// </summary>
	public interface IRichScrollBarZoomControl
	{
	}
}

namespace VellaNia.BrireRen.Controls.RichScrollBarInternal.Win32
{
	internal static class NativeMethods
	{
		[StructLayout(LayoutKind.Sequential)]
		public struct SCROLLINFO
		{
			public uint cbSize;
			public uint fMask;
			public int nMin;
			public int nMax;
			public uint nPage;
			public int nPos;
			public int nTrackPos;
		}

		public static int LOWORD(IntPtr value)
		{
			return unchecked((int)value.ToInt64()) & 0xffff;
		}

		private static readonly MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);

		/// <summary>
		/// Hands the message to the window procedure of the control that owns hWnd and returns its result, as
		/// SendMessage does for a window of the calling thread. It stays managed, so it runs where user32.dll does not exist.
		/// </summary>
		public static IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, int lParam)
		{
			Control control = Control.FromHandle(hWnd);
			if (control == null) return IntPtr.Zero;
			object[] args = { Message.Create(hWnd, msg, new IntPtr(wParam), new IntPtr(lParam)) };
			wndProc.Invoke(control, args);
			return ((Message)args[0]).Result;
		}
	}
}
