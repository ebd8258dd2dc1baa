/*
 * Holds a snapshot of one top-level window: its handle, state, style, class name, caption,
 * rectangle, icon and screen. Equality and hashing use only the handle, state, caption, class name
 * and style. Two snapshots that differ only in rectangle, icon or screen therefore count as equal,
 * and Equals stays consistent with GetHashCode for hashed collections.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Intel.WiDi.WindowManager.Management.WinApi.Interop;

namespace Intel.WiDi.WindowManager.Management.WinApi
{
    internal class WinInfo
    {
        public WinInfo()
        {
        }

        public WinInfo(IntPtr hWnd, string className, string titlebarCaption, WinState winState, WinStyle winStyle,
                       Rectangle winRect)
        {
            Window = hWnd;
            WindowState = winState;
            WindowStyle = winStyle;
            ClassName = className;
            TitlebarCaption = titlebarCaption;
            WindowRectangle = winRect;
        }

        public IntPtr Window { get; set; }
        public WinState WindowState { get; set; }
        public WinStyle WindowStyle { get; set; }
        public String ClassName { get; set; }
        public String TitlebarCaption { get; set; }
        public Rectangle WindowRectangle;
        public Icon ProgramIcon { get; set; }
        public Screen Screen { get; set; }

        public int OtherScreenIndex
        {
            // Flips between the two screen indexes: 0 gives 1, and 1 gives 0.
            get { return ScreenIndex == 0 ? 1 : 0; }
        }

        public int ScreenIndex
        {
            // Evaluated on every read: 0 when Win7.IsMovableWin(Window, 0) returns true, otherwise
            // 1.
            get { return Win7.IsMovableWin(Window, 0) ? 0 : 1; }
        }

        public bool Equals(WinInfo other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return other.Window.Equals(Window) && Equals(other.WindowState, WindowState) &&
                   Equals(other.TitlebarCaption, TitlebarCaption) &&
                   Equals(other.ClassName, ClassName) &&
                   Equals(other.WindowStyle, WindowStyle);
        }

        public override bool Equals(Object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires an exact type match, so an instance of a derived type never equals a
            // WinInfo.
            if (obj.GetType() != typeof (WinInfo)) return false;
            return Equals((WinInfo) obj);
        }

        public override int GetHashCode()
        {
            // Each step multiplies the running value by 397 and XORs in the next field's hash,
            // wrapping on overflow in the default unchecked context. A null string contributes 0.
            int result = Window.GetHashCode();
            result = (result*397) ^ WindowState.GetHashCode();
            result = (result*397) ^ (TitlebarCaption != null ? TitlebarCaption.GetHashCode() : 0);
            result = (result*397) ^ (ClassName != null ? ClassName.GetHashCode() : 0);
            result = (result*397) ^ WindowStyle.GetHashCode();
            return result;
        }

        public override string ToString()
        {
            // A null caption formats to an empty string.
            return string.Format("{0}", TitlebarCaption);
        }
    }
}
