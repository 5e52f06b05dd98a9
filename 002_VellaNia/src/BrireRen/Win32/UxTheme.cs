/*
 * Declares native entry points in uxtheme.dll and user32.dll for drawing with visual styles, plus
 * one managed wrapper. Callers open a theme handle for a window with OpenThemeData, draw parts
 * with DrawThemeBackground into a device context such as one from GetWindowDC, and release the
 * handle with CloseThemeData.
 */
namespace VellaNia.BrireRen.Win32
{
    using System;
    using System.Runtime.InteropServices;

    internal class UxTheme
    {
        [DllImport("uxtheme.dll", CharSet=CharSet.Unicode, EntryPoint="IsAppThemed")]
        public static extern bool IsAppThemed();
        /// <summary>
        /// Returns a device context for the whole window, including its non-client area.
        /// </summary>
        [DllImport("user32.dll", EntryPoint="GetWindowDC")]
        public static extern IntPtr GetWindowDC(IntPtr hWnd);
        /// <summary>
        /// IntPtr.Zero means no theme data matched the class list, and a non-zero handle must later
        /// be passed to CloseThemeData.
        /// </summary>
        [DllImport("uxtheme.dll", CharSet=CharSet.Unicode, EntryPoint="OpenThemeData", ExactSpelling=true)]
        public static extern IntPtr OpenThemeData(IntPtr hWnd, string classList);
        [DllImport("uxtheme.dll", EntryPoint="CloseThemeData", ExactSpelling=true)]
        public static extern int CloseThemeData(IntPtr hTheme);
        /// <summary>
        /// Pass IntPtr.Zero as pClipRect for no clipping; the next overload takes a clip rectangle
        /// by reference instead.
        /// </summary>
        [DllImport("uxtheme.dll", EntryPoint="DrawThemeBackground", ExactSpelling=true)]
        public static extern int DrawThemeBackground(IntPtr hTheme, IntPtr hdc, int iPartId, int iStateId, ref RECT pRect, IntPtr pClipRect);
        [DllImport("uxtheme.dll", EntryPoint="DrawThemeBackground", ExactSpelling=true)]
        public static extern int DrawThemeBackground(IntPtr hTheme, IntPtr hdc, int iPartId, int iStateId, ref RECT pRect, ref RECT pClipRect);
        [DllImport("uxtheme.dll", CharSet=CharSet.Unicode, EntryPoint="DrawBackground")]
        public static extern bool DrawBackground(string name, string part, string state, IntPtr hdc, int ox, int oy, int dx, int dy, int clip_ox, int clip_oy, int clip_dx, int clip_dy);
        [DllImport("uxtheme.dll", CharSet=CharSet.Unicode, EntryPoint="DrawTabPageBackground")]
        public static extern bool DrawTabPageBackground(IntPtr hdc, int ox, int oy, int dx, int dy, int clip_ox, int clip_oy, int clip_dx, int clip_dy);
        [DllImport("uxtheme.dll", CharSet=CharSet.Unicode, EntryPoint="DrawGroupBoxBackground")]
        public static extern bool DrawGroupBoxBackground(IntPtr hdc, int ox, int oy, int dx, int dy, int clip_ox, int clip_oy, int clip_dx, int clip_dy);
        [DllImport("uxtheme.dll", CharSet=CharSet.Unicode, EntryPoint="DrawThemeParentBackground")]
        public static extern bool DrawThemeParentBackground(IntPtr hwnd, IntPtr hdc);
        [DllImport("uxtheme.dll", CharSet=CharSet.Unicode, EntryPoint="DrawThemeParentBackground")]
        private static extern bool DrawThemeParentBackground(IntPtr hwnd, IntPtr hdc, ref RECT prc);
        /// <summary>
        /// Takes an origin and a size and limits the parent background drawing to that area through
        /// the private RECT overload.
        /// </summary>
        public static bool DrawThemeParentBackground(IntPtr hwnd, IntPtr hdc, int ox, int oy, int dx, int dy)
        {
            // Converts origin and size to edges: ox 5, oy 10, dx 100, dy 20 gives Left 5, Top 10,
            // Right 105, Bottom 30.
            RECT clip = new RECT(ox, oy, ox + dx, oy + dy);
            return DrawThemeParentBackground(hwnd, hdc, ref clip);
        }
        [DllImport("uxtheme.dll", CharSet=CharSet.Unicode, EntryPoint="GetTextColor")]
        public static extern bool GetTextColor(string name, string part, string state, out int r, out int g, out int b);
    }
}
