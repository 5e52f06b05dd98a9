/*
 * Holds a rectangle by its four edges, in the layout Win32 expects, for passing by reference to
 * native drawing calls. ToString derives size from the edges: 10, 20, 110, 70 gives width 100 and
 * height 50.
 */
namespace VellaNia.BrireRen.Win32
{
    using System;

    [Serializable]
    public struct RECT
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
        public RECT(int left, int top, int right, int bottom)
        {
            this.Left = left;
            this.Top = top;
            this.Right = right;
            this.Bottom = bottom;
        }

        public override string ToString()
        {
            string str = base.ToString();
            return (str + string.Format("X={0}, Y={1}, Width={2}, Heigth={3}", this.Left, this.Top, this.Right - this.Left, this.Bottom - this.Top));
        }
    }
}
