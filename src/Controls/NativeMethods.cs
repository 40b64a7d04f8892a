namespace ChartManager.Controls
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The user32.dll functions and types that the views and the single-instance start use.
    /// </summary>
    internal static class NativeMethods
    {
        internal const int WM_PAINT = 0x000F;

        /// <summary>
        /// The fields follow the native layout in order. The four 8-byte reserved fields fill its
        /// 32-byte reserved block, so BeginPaint does not write past the struct.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct PAINTSTRUCT
        {
            public IntPtr hdc;
            public int fErase;
            public int left;
            public int top;
            public int right;
            public int bottom;
            public int fRestore;
            public int fIncUpdate;
            public long reserved1;
            public long reserved2;
            public long reserved3;
            public long reserved4;
        }

        /// <summary>
        /// Must be followed by EndPaint with the same struct.
        /// </summary>
        [DllImport("user32.dll")]
        internal static extern IntPtr BeginPaint(IntPtr hWnd, ref PAINTSTRUCT paintStruct);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool EndPaint(IntPtr hWnd, ref PAINTSTRUCT paintStruct);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);

        [DllImport("user32.dll")]
        internal static extern void SwitchToThisWindow(IntPtr hWnd, [MarshalAs(UnmanagedType.Bool)] bool fAltTab);
    }
}
