/*
 * Holds the display state of one listed window: its title, a lazily built icon image, and which of
 * two arrows is shown for sending the window to the wireless screen or bringing it back. The owner
 * supplies the window snapshot, assigns the two callback delegates and later passes newer
 * snapshots through UpdateWindowInformation. The two commands call those delegates with this item.
 * Setting WindowLocation switches the four arrow properties, and each of those calls
 * NotifyPropertyChanged with its own name.
 */
using System;
using System.Drawing;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using Intel.WiDi.WindowManager.Management.WinApi;
using Intel.WiDi.WindowManager.Management.WinApi.Interop;
using Bitmap = System.Drawing.Bitmap;
using Color = System.Drawing.Color;
using Icon = System.Drawing.Icon;
using ColorConverter=System.Windows.Media.ColorConverter;
using PixelFormat=System.Drawing.Imaging.PixelFormat;

namespace Intel.WiDi.WindowManager.ViewModel
{
    internal class WindowListItemViewModel : ViewModelBase
    {
        private bool _startArrowIsVisible;
        private double _startArrowOpacity;
        private bool _stopArrowIsVisible;
        private double _stopArrowOpacity;
        private WindowListItemLocation _windowLocation;
        /// <summary>
        /// Cached converted icon; it stays null until ProgramIcon is first read while a snapshot is
        /// present.
        /// </summary>
        private BitmapSource programIcon;

        public WindowListItemViewModel(WinInfo windowInformation)
        {
            WindowInformation = windowInformation;
            WindowLocation = WindowListItemLocation.ComputerScreen;
            StartArrowOpacity = 1.0;
            StartArrowIsVisible = true;
            StopArrowOpacity = 0.0;
            StopArrowIsVisible = false;
        }

        public WinInfo WindowInformation { get; private set; }

        public Action<WindowListItemViewModel> NotifyWantsGoToWiDiScreen { get; set;}

        public Action<WindowListItemViewModel> NotifyWantsReturnFromWiDiScreen { get; set; }

        public UserControl View { get; set; } 

        public WindowListItemLocation WindowLocation
        {
            get { return _windowLocation; }
            set
            {
                _windowLocation = value;

                // One arrow ends up visible at full opacity and the other hidden at zero. For
                // ComputerScreen only the start arrow shows, and for WiDiScreen only the stop
                // arrow shows. A value matching neither case leaves all four arrow properties
                // unchanged.
                switch (_windowLocation)
                {
                    case WindowListItemLocation.ComputerScreen:
                        StopArrowOpacity = 0.0;
                        StopArrowIsVisible = false;
                        StartArrowIsVisible = true;
                        StartArrowOpacity = 1.0;
                        break;
                    case WindowListItemLocation.WiDiScreen:
                        StartArrowOpacity = 0.0;
                        StartArrowIsVisible = false;
                        StopArrowIsVisible = true;
                        StopArrowOpacity = 1.0;
                        break;
                }
            }
        }

        public void UpdateWindowInformation(WinInfo windowInformation)
        {
            // Only a changed caption replaces the stored snapshot. A new WinInfo with the same
            // caption is dropped, so its state, rectangle or screen are not taken over. Only
            // WindowTitle is announced, and the cached icon is not rebuilt.
            if (WindowInformation.TitlebarCaption != windowInformation.TitlebarCaption)
            {
                WindowInformation = windowInformation;
                NotifyPropertyChanged("WindowTitle");
            }
        }

        public string WindowTitle
        {
            get { return WindowInformation.TitlebarCaption; }
        }

        public BitmapSource ProgramIcon
        {
            get
            {
                // Built once and reused: the first read with a snapshot converts the icon, and
                // later reads return the cache even after the snapshot is replaced.
                if (programIcon == null)
                {
                    if (WindowInformation != null)
                    {
                        // Requires WindowInformation.ProgramIcon to be set whenever
                        // WindowInformation is set.
                        Icon icon =
                            System.Drawing.Icon.FromHandle(WindowInformation.ProgramIcon.Handle);
                            
                        using (Bitmap bitmap = icon.ToBitmap())
                        {
                            programIcon = LoadBitmap(bitmap);
                        }
                    }
                }

                return programIcon;
            }
        }

        public bool StartArrowIsVisible
        {
            get { return _startArrowIsVisible; }
            set
            {
                _startArrowIsVisible = value;
                NotifyPropertyChanged("StartArrowIsVisible");
            }
        }

        public double StartArrowOpacity
        {
            get { return _startArrowOpacity; }
            set
            {
                _startArrowOpacity = value;
                NotifyPropertyChanged("StartArrowOpacity");
            }
        }

        public bool StopArrowIsVisible
        {
            get { return _stopArrowIsVisible; }
            set
            {
                _stopArrowIsVisible = value;
                NotifyPropertyChanged("StopArrowIsVisible");
            }
        }

        public double StopArrowOpacity
        {
            get { return _stopArrowOpacity; }
            set
            {
                _stopArrowOpacity = value;
                NotifyPropertyChanged("StopArrowOpacity");
            }
        }

        public ICommand GoToWiDiScreenCommand
        {
            get
            {
                // A new command is created on each read. It can always execute, and it does
                // nothing while no callback is assigned.
                return new RelayCommand(
                    param =>
                        {
                            if (NotifyWantsGoToWiDiScreen != null)
                            {
                                NotifyWantsGoToWiDiScreen(this);
                            }
                        },
                        param => true);
            }
        }

        public ICommand ReturnFromWiDiScreenCommand
        {
            get
            {
                // Same pattern as GoToWiDiScreenCommand, but it forwards this item to the return
                // callback.
                return new RelayCommand(
                    param =>
                        {
                            if (NotifyWantsReturnFromWiDiScreen != null)
                            {
                                NotifyWantsReturnFromWiDiScreen(this);
                            }
                        },
                        param => true);
            }
        }

        // Convert a Bitmap to a Bitmap Source!
        private static BitmapSource LoadBitmap(Bitmap source)
        {
            // A null bitmap is rejected. The clone, not the source, is what gets turned into a GDI
            // bitmap handle; the clone and that handle are freed once the pixels are copied.
            if (source == null)
                throw new ArgumentNullException("source"); 
            using (Bitmap clone = source.Clone() as Bitmap)
            {
                // A zero palette handle and Int32Rect.Empty convert the whole bitmap with its own
                // pixels. A clone that is not a Bitmap yields null.
                if (clone == null)
                    return null;
                IntPtr hBitmap = clone.GetHbitmap();
                try
                {
                    return Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, System.Windows.Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                }
                finally
                {
                    NativeMethods.DeleteObject(hBitmap);
                }
            }

        }
    }
}
