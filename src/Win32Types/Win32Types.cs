// A set of structures for interacting with Win32

using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using Microsoft.Win32;

namespace Win32Types
{
    internal struct POINT
    {
        /// <summary>
        /// Only the field names differ from System.Drawing.Point; the two constructors let either
        /// raw values or a Point fill it.
        /// </summary>
        public int x; // .x to maintain consistency with .cx
        public int y;

        public POINT(int x, int y)
        {
            this.x = x;
            this.y = y;
        }
        public POINT(System.Drawing.Point point)
        {
            x = point.X;
            y = point.Y;
        }
    }

    // This corresponds to Rectangle
    [StructLayout(LayoutKind.Sequential)]
    internal struct RECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
        /// <summary>
        /// Example of the setter: {10,20,110,70} moved to (0,0) becomes {0,0,100,50}, because right
        /// and bottom shift by the same offset as left and top.
        /// </summary>
        public POINT Location
        {
            get { return new POINT(left, top); }
            set // Must preserve Width and Height, and so bump right and bottom
            {
                right -= (left - value.x);
                bottom -= (top - value.y);
                left = value.x;
                top = value.y;
            }
        }

        /// <summary>
        /// Width is the absolute span, so a rectangle whose right lies left of its left edge still
        /// reports a positive size; setting Width keeps left fixed and moves only right.
        /// </summary>
        internal uint Width
        {
            get
            {
                return (uint)Math.Abs(right - left);
            }
            set
            {
                right = left + (int)value;
            }
        }

        /// <summary>
        /// Height works like Width: absolute in the getter, with only bottom moving in the setter.
        /// </summary>
        internal uint Height
        {
            get
            {
                return (uint)Math.Abs(bottom - top);
            }
            set
            {
                bottom = top + (int)value;
            }
        }
        /// <summary>
        /// Text form is left:top:right:bottom, e.g. 0:0:100:50.
        /// </summary>
        public override string ToString()
        {
            return left + ":" + top + ":" + right + ":" + bottom;
        }
    }

    // As corresponds to WindowPos
    [StructLayout(LayoutKind.Sequential)]
    internal struct WINDOWPOS
    {
        public IntPtr hwnd; // window handle
        public IntPtr hwndAfter; // placement-order handle
        public int x;
        public int y;
        public int cx;
        public int cy;
        public uint flags; // Flags corresponding with what's different
        public override string ToString()
        {
            // Casting flags to SWP_Flags prints them through that type's ToString instead of as a
            // raw uint.
            return x + ":" + y + ":" + cx + ":" + cy + ":" + ((SWP_Flags)flags).ToString();
        }
    }

    // SetWindowPos flags, as WINDOWPOS.flags carries them
    [Flags]
    internal enum SWP_Flags : uint
    {
        SWP_NOSIZE = 0x0001,
        SWP_NOMOVE = 0x0002,
        SWP_NOZORDER = 0x0004,
        SWP_NOREDRAW = 0x0008,
        SWP_NOACTIVATE = 0x0010,
        SWP_FRAMECHANGED = 0x0020,
        SWP_SHOWWINDOW = 0x0040,
        SWP_HIDEWINDOW = 0x0080,
        SWP_NOCOPYBITS = 0x0100,
        SWP_NOOWNERZORDER = 0x0200,
        SWP_NOSENDCHANGING = 0x0400,
        SWP_DEFERERASE = 0x2000,
        SWP_ASYNCWINDOWPOS = 0x4000
    }
}
