/*
 * Win32 values that Win7 and WinInfo pass to or read from the window functions: the window style
 * bits (WS_*), the ShowWindow commands (SW_*), the GetWindowLong indexes (GWL_*), the extended
 * style bits (WS_EX_*) and the SetWindowPos flags (SWP_*).
 */
using System;

namespace Intel.WiDi.WindowManager.Management.WinApi.Interop
{
    /// <summary>
    /// The WS_* bits of a window, as GetWindowLong returns them for WinParametric.STYLE.
    /// </summary>
    [Flags]
    internal enum WinStyle
    {
    }

    internal enum WinState
    {
        Normalized = 1,
        Minimized = 2,
        Maximized = 3
    }

    internal enum WinParametric
    {
        STYLE = -16,
        EXTENDEDSTYLE = -20
    }

    [Flags]
    internal enum WinExtendedStyle
    {
        TOPMOST = 0x00000008,
        TOOLWINDOW = 0x00000080
    }

    [Flags]
    internal enum WinPosFlags : uint
    {
        IgnoreResize = 0x0001,
        IgnoreMove = 0x0002,
        IgnoreZOrder = 0x0004,
        DoNotActivate = 0x0010,
        DrawFrame = 0x0020
    }
}
