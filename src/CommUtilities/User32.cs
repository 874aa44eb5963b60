/*
 * Imports the Win32 HideCaret call, which hides the caret of the given window.
 */
using System;
using System.Runtime.InteropServices;

namespace Zenvitor.CommUtilities
{
    public static class User32
    {
        [DllImport("user32.dll")]
        public static extern bool HideCaret(IntPtr hWnd);
    }
}
