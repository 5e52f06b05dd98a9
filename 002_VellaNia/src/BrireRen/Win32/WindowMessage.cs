namespace VellaNia.BrireRen.Win32
{
    /// <summary>
    /// Windows メッセージの番号です。
    /// </summary>
    internal static class WindowMessage
    {
        /// <summary>
        /// These values are the Win32 message numbers and must match them exactly.
        /// </summary>
        public const int WM_SETFOCUS = 0x0007;
        public const int WM_KEYDOWN = 0x0100;
        public const int WM_THEMECHANGED = 0x031A;
    }
}
