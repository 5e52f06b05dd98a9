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

		/// <summary>
		/// Mono's ScrollBar is managed: it scrolls from handlers on its own MouseDown, MouseUp and MouseMove events,
		/// where Windows leaves that to the native bar, which the flat style does not create. The flat bar scrolls by
		/// itself, so those handlers are detached while it is flat and attached again otherwise. Where ScrollBar has
		/// no such handlers nothing happens.
		/// </summary>
		public static void SetManagedScrollHandlers(ScrollBar bar, bool attached)
		{
			foreach (string name in new[] { "MouseDown", "MouseUp", "MouseMove" })
			{
				MethodInfo handler = typeof(ScrollBar).GetMethod("On" + name + "SB", BindingFlags.Instance | BindingFlags.NonPublic);
				if (handler == null) continue;
				EventInfo ev = typeof(Control).GetEvent(name);
				Delegate d = Delegate.CreateDelegate(typeof(MouseEventHandler), bar, handler);
				ev.RemoveEventHandler(bar, d);
				if (attached) ev.AddEventHandler(bar, d);
			}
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
