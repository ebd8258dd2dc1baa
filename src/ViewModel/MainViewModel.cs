/*
 * Drives the widget's main window. It keeps WindowItems in step with the manager's refreshed list
 * of open windows, moves chosen windows to the wireless display and back, and turns manager state
 * transitions into storyboard animations and messages. Init must run first, with MainWindow
 * already set to the application's MainWindow, because it creates the collection and the
 * WiDiWindowManager that almost every other method uses. Sends and returns are built as actions by
 * CreateWindowAction and run by SendSelection, which may hold them until a connection comes up.
 * Each of these paths ends in SetLargeButtonState, which swaps the start and stop arrows and grows
 * or shrinks the window from the count of items on the WiDi screen.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using Intel.LandGrab.UXAppServices;
using Intel.WiDi.WindowManager.Configuration;
using Intel.WiDi.WindowManager.Management;
using Intel.WiDi.WindowManager.Management.WinApi;
using Intel.WiDi.WindowManager.Utility;
using Action = System.Action;

namespace Intel.WiDi.WindowManager.ViewModel
{
    internal class MainViewModel : ViewModelBase
    {
        #region Delegates and Events
        /// <summary>
        /// Re-raised from the manager's own AdapterScan event, which Init wires up, with this view
        /// model as the sender.
        /// </summary>
        public event EventHandler<AdapterScanEventArgs> AdapterScan;
        #endregion

        #region Fields
        /// <summary>
        /// The amount of time to show messages such as odd error conditions or WiDi not being installed.
        /// </summary>
        private const int DefaultMessageTime = 10;

        /// <summary>
        /// True after SmallToLargeWindow has been started and until LargeToSmallWindow is started,
        /// so SetLargeButtonState never replays the same resize storyboard twice in a row.
        /// </summary>
        private bool _isExpanded;
        private bool _startArrowIsVisible;
        private double _startArrowOpacity;
        private bool _stopArrowIsVisible;
        private double _stopArrowOpacity;
        private bool _ringIsHitTestVisible;
        private bool _menuIsHitTestVisible;
        /// <summary>
        /// Tracks whether MenuShow or MenuHide ran last; only ShowHideMenu flips it.
        /// </summary>
        private bool _menuIsVisible;
        private BitmapSource _programIcon;
        private string _windowTitle;

        #endregion

        #region Properties

        /// <summary>
        /// SetLargeButtonState sets the start and stop arrow properties only in pairs: one arrow
        /// visible with opacity 1, the other hidden with opacity 0.
        /// </summary>
        public bool StartArrowIsVisible
        {
           
            get { return _startArrowIsVisible; }
            set
            {
                _startArrowIsVisible = value;
                this.NotifyPropertyChanged("StartArrowIsVisible");
            }
        }

        public double StartArrowOpacity
        {
          
            get { return _startArrowOpacity; }
            set
            {
                _startArrowOpacity = value;
                this.NotifyPropertyChanged("StartArrowOpacity");
            }
        }

        public bool StopArrowIsVisible
        {
           
            get { return _stopArrowIsVisible; }
            set
            {
                _stopArrowIsVisible = value;
                this.NotifyPropertyChanged("StopArrowIsVisible");
            }
        }

        public double StopArrowOpacity
        {
          
            get { return _stopArrowOpacity; }
            set
            {
                _stopArrowOpacity = value;
                this.NotifyPropertyChanged("StopArrowOpacity");
            }
        }

        /// <summary>
        /// Only UpdateWindowListMenu fills this, with one item per window handle; item 0 is the
        /// first window of the latest refresh.
        /// </summary>
        public ObservableCollection<WindowListItemViewModel> WindowItems
        {
            get;
            private set;
        }

        /// <summary>
        /// Null until Init runs. The list, send and selection methods use it without a null check,
        /// while CurrentAdapterScanState and StartAdapterScan allow for null.
        /// </summary>
        private WiDiWindowManager Manager
        {
            get;
            set;
        }

        /// <summary>
        /// Must be set before Init and must be the application's MainWindow type, because Init and
        /// ShowMessage cast it and the animations look up storyboards in its resources.
        /// </summary>
        internal System.Windows.Window MainWindow
        {
            get;
            set;
        }

        /// <summary>
        /// The icon for the program that is currently being displayed on the WiDi screen
        /// It is possible that the program is not in the drop down list or does not appear to be running
        /// </summary>
        public BitmapSource ProgramIcon
        {
          
            get { return _programIcon; }
            set
            {
                _programIcon = value;
                this.NotifyPropertyChanged("ProgramIcon");
            }
        }

        /// <summary>
        /// return whether spinner ring is clickable or not
        /// </summary>
        public bool RingIsHitTestVisible
        {
           
            get { return _ringIsHitTestVisible; }
            set
            {
                _ringIsHitTestVisible = value;
                this.NotifyPropertyChanged("RingIsHitTestVisible");
            }
        }

        /// <summary>
        /// return whether menu is clickable or not
        /// </summary>
        public bool MenuIsHitTestVisible
        {
           
            get { return _menuIsHitTestVisible; }
            set
            {
                _menuIsHitTestVisible = value;
                this.NotifyPropertyChanged("MenuIsHitTestVisible");
            }
        }

        /// <summary>
        /// The title for the program that is currently being displayed on the WiDi screen
        /// It is possible that the program is not in the drop down list or does not appear to be running
        /// </summary>
        public string WindowTitle
        {
           
            get { return _windowTitle; }
            set
            {
                _windowTitle = value;
                this.NotifyPropertyChanged("WindowTitle");
            }
        }

        public AdapterScanState CurrentAdapterScanState
        {
            get
            {
                // Before Init there is no manager, so the state reads as Disabled.
                return (this.Manager == null) ? AdapterScanState.Disabled : this.Manager.CurrentAdapterScanState;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// HideMenuIfVisible hides the menu if it is currently visible
        /// </summary>
        public void HideMenuIfVisible()
        {
            if (_menuIsVisible)
            {
                this.ShowHideMenu();
            }
        }

        /// <summary>
        /// Loads up all of the windows
        /// </summary>
        public void LoadWindowCollection()
        {
            LoadWindowCollectionInternal();
        }

        private void LoadWindowCollectionInternal()
        {
            // The window's own handle is given to the manager once. Before the WPF window has a
            // handle, the helper returns zero, so the assignment is skipped and tried again on the
            // next refresh.
            if (this.MainWindow != null && Manager.ApplicationWindow == System.IntPtr.Zero)
            {
                var interopHelper = new WindowInteropHelper(this.MainWindow);
                var hwnd = interopHelper.Handle;
                if (hwnd != System.IntPtr.Zero)
                {
                    Manager.ApplicationWindow = hwnd;
                }
            }

            // The manager's refreshed list is the source that UpdateWindowListMenu merges into
            // WindowItems.
            var actual = this.Manager.RefreshWindowList();
            this.UpdateWindowListMenu(actual);
        }

        /// <summary>
        /// Put the Top Most Window on the WiDi Screen
        /// </summary>
        public void SendTopMostWindowToWiDiScreen()
        {
            if (WindowItems == null || WindowItems.Count <= 0)
            {
                return;
            }

            // Works as a toggle. If any item is on the WiDi screen, the first one in list order
            // comes back; otherwise the first item on the computer screen is sent. List order puts
            // the first refreshed window at index 0.
            var windows = WindowItems.Where(wi => wi.WindowLocation == WindowListItemLocation.WiDiScreen);
            WindowListItemViewModel windowToReturnFromWiDiScreen;
            if (windows.Count() > 0)
            {
                windowToReturnFromWiDiScreen = windows.First();
                this.ReturnFromWiDiScreen(windowToReturnFromWiDiScreen);
            }
            else
            {
                var windowListItemViewModel = WindowItems.Where(wi => wi.WindowLocation == WindowListItemLocation.ComputerScreen).First();
                this.SendToWiDiScreen(windowListItemViewModel);
            }
        }

        /// <summary>
        /// toggles menu visibility
        /// </summary>
        public void ShowHideMenu()
        {
            // FindResource throws if a storyboard key is missing; in that case the flag below is
            // not flipped. The storyboards begin with the main window as their containing object.
            if (!_menuIsVisible)
            {
                ((Storyboard)this.MainWindow.FindResource("MenuShow")).Begin(this.MainWindow);
            }
            else
            {
                ((Storyboard)this.MainWindow.FindResource("MenuHide")).Begin(this.MainWindow);
            }
            _menuIsVisible = !_menuIsVisible;
        }

        /// <summary>
        /// Asks the manager to start an adapter scan, if there is a manager.
        /// </summary>
        public bool StartAdapterScan()
        {
            // With no manager this returns false and calls nothing.
            return (this.Manager != null) && this.Manager.StartAdapterScan();
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// The handler is copied to a local before the null check, so a handler removed between the
        /// check and the call is still invoked safely from the copy.
        /// </summary>
        protected void OnAdapterScan(AdapterScanEventArgs e)
        {
            EventHandler<AdapterScanEventArgs> handler = this.AdapterScan;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        #endregion  
        #region Private Functions
        internal void Init()
        {
            // The collection is created here and announced by name at the end, because its private
            // setter raises no change notification.
            this.WindowItems = new ObservableCollection<WindowListItemViewModel>();

            var communicationManager = ((MainWindow)(this.MainWindow)).CommunicationManager;

            this.Manager = new WiDiWindowManager(communicationManager);
            // The handlers are attached before InitializeDisplay, so they are already in place for
            // any transition or scan event raised during it.
            this.Manager.Transition += ManagerTransition;
            this.Manager.AdapterScan += (object o, AdapterScanEventArgs args) => this.OnAdapterScan(args);
            this.Manager.InitializeDisplay();
            this.NotifyPropertyChanged("WindowItems");
        }

        /// <summary>
        /// Returns, without running it, the work for one window. MaximizeAndRememberState sends the
        /// window to the WiDi screen; any other action brings it back with RestorePreviousState.
        /// </summary>
        private Action CreateWindowAction(WindowListItemViewModel window, SendAction sendAction)
        {
            if (window == null)
            {
                throw new ArgumentNullException("window");
            }

            // The window information is read now, when the action is built, not when a deferred
            // action finally runs.
            WinInfo data = window.WindowInformation;
            if (sendAction == SendAction.MaximizeAndRememberState)
            {
                return () =>
                {
                    // The title and icon are cleared first, then set from this window once it is
                    // marked as on the WiDi screen.
                    this.ProgramIcon = null;
                    this.WindowTitle = String.Empty;

                    this.Manager.SendSelectedWindow(data.Window, data.ScreenIndex, data.OtherScreenIndex, SendAction.MaximizeAndRememberState);

                    // The window is taken out of Aero Peek while it is on the external display and
                    // put back in the return branch below.
                    Win7.RemoveFromAeroPeek(data.Window);

                    window.WindowLocation = WindowListItemLocation.WiDiScreen;
                    this.WindowTitle = window.WindowTitle;
                    this.ProgramIcon = window.ProgramIcon;
                };
            }
            else
            {
                return () =>
                {
                    this.Manager.SendSelectedWindow(data.Window, data.ScreenIndex, data.OtherScreenIndex, SendAction.RestorePreviousState);
                    Win7.RestoreAeroPeek(data.Window);
                    window.WindowLocation = WindowListItemLocation.ComputerScreen;

                    // After a return, the header shows the last item still on the WiDi screen. If
                    // none is left, the title and icon keep their previous values.
                    var lastWindowOnWiDiScreen = WindowItems.Where(wi => wi.WindowLocation == WindowListItemLocation.WiDiScreen).LastOrDefault();
                    if (lastWindowOnWiDiScreen != null)
                    {
                        this.WindowTitle = lastWindowOnWiDiScreen.WindowTitle;
                        this.ProgramIcon = lastWindowOnWiDiScreen.ProgramIcon;
                    }
                };
            }
        }

        private void ManagerTransition(object sender, TransitionMessageEventArgs e)
        {
            // Transitions that arrive before MainWindow is set are dropped entirely, both message
            // and animation.
            if (this.MainWindow != null)
            {
                if (!string.IsNullOrEmpty(e.Message))
                {
                    // A message flagged as not visible is shown only when debug mode is turned on
                    // in configuration.
                    if (e.IsVisible || WiDiWidigetSection.Configuration.DebugModeEnabled)
                    {
                        this.ShowMessage(e.Message, MainViewModel.DefaultMessageTime);
                    }
                }
                // In the listed states, the green ring is shown for the connected states and the
                // blue ring only for IdleWiDiNotConnected. States not listed start no animation
                // and leave RingIsHitTestVisible unchanged.
                switch (e.Transition)
                {
                    // Unlike the other cases, this one leaves RingIsHitTestVisible as it was.
                    case WiDiManagerState.IdleUnusable:
                        // WiDi is not installed or not supported: show the branding with both rings hidden.
                        ((Storyboard)this.MainWindow.FindResource("BrandingShow")).Begin();
                        ((Storyboard)this.MainWindow.FindResource("RingGreenHide")).Begin();
                        ((Storyboard)this.MainWindow.FindResource("RingBlueHide")).Begin();
                        break;

                    case WiDiManagerState.IdleWiredConnected:
                        // Connected to a wired display.
                        ((Storyboard)this.MainWindow.FindResource("BrandingShow")).Begin();
                        ((Storyboard)this.MainWindow.FindResource("RingGreenShow")).Begin();
                        ((Storyboard)this.MainWindow.FindResource("RingBlueHide")).Begin();
                        this.RingIsHitTestVisible = true;
                        break;

                    case WiDiManagerState.IdleWiDiConnected:
                        // Connected to a wireless display.
                        this.RingIsHitTestVisible = true;
                        ((Storyboard)this.MainWindow.FindResource("BrandingShow")).Begin();
                        ((Storyboard)this.MainWindow.FindResource("RingGreenShow")).Begin();
                        ((Storyboard)this.MainWindow.FindResource("RingBlueHide")).Begin();
                        break;

                    case WiDiManagerState.IdleWiDiNotConnected:
                        // WiDi is installed but not connected to anything (wired or wireless).
                        this.RingIsHitTestVisible = true;
                        ((Storyboard)this.MainWindow.FindResource("BrandingShow")).Begin();
                        ((Storyboard)this.MainWindow.FindResource("RingGreenHide")).Begin();
                        ((Storyboard)this.MainWindow.FindResource("RingBlueShow")).Begin();
                        break;

                    case WiDiManagerState.IdleWiDiBrandedUnusable:
                        // Branded mode without a connection: show the branding with both rings hidden.
                        this.RingIsHitTestVisible = false;
                        ((Storyboard)this.MainWindow.FindResource("BrandingShow")).Begin();
                        ((Storyboard)this.MainWindow.FindResource("RingGreenHide")).Begin();
                        ((Storyboard)this.MainWindow.FindResource("RingBlueHide")).Begin();
                        break;

                    // The two Active cases do not touch the blue ring's storyboard.
                    case WiDiManagerState.ActiveWiDiBrandedConnected:
                        // Branded mode connected to a WiDi display.
                        this.RingIsHitTestVisible = true;
                        ((Storyboard)this.MainWindow.FindResource("BrandingShow")).Begin();
                        ((Storyboard)this.MainWindow.FindResource("RingGreenShow")).Begin();
                        break;

                    case WiDiManagerState.ActiveWiredConnected:
                        // Connected to a wired display.
                        ((Storyboard)this.MainWindow.FindResource("BrandingShow")).Begin();
                        ((Storyboard)this.MainWindow.FindResource("RingGreenShow")).Begin();
                        this.RingIsHitTestVisible = true;
                        break;
                }
            }
        }

        private void ReturnFromWiDiScreen(WindowListItemViewModel windowListItemViewModel)
        {
            if (windowListItemViewModel == null)
            {
                throw new ArgumentNullException("windowListItemViewModel");
            }

            if (_menuIsVisible)
            {
                this.ShowHideMenu();
            }

            // The location is set here as well as inside the action. When SendSelection defers the
            // action while connecting, the list and the SetLargeButtonState call below already
            // reflect the request.
            Action returnFromWiDiScreen = CreateWindowAction(windowListItemViewModel, SendAction.RestorePreviousState);
            SendSelection(returnFromWiDiScreen);

            windowListItemViewModel.WindowLocation = WindowListItemLocation.ComputerScreen;

            this.SetLargeButtonState();
        }

        private void SendSelection(Action sendSelection)
        {
            if (sendSelection == null)
            {
                throw new ArgumentNullException("sendSelection");
            }

            // The action is held back only when there is one display, WiDi is supported and there
            // is no connection yet. In that case a connection to the default adapter is started,
            // and the action runs once from the next Connected event, but only if a second display
            // is present by then; a ConnectFailed event drops it. In every other case it runs at once.
            if (!WiDiWindowManager.IsTwoDisplays && Manager.WiDiConnection.IsWiDiSupported && !Manager.WiDiConnection.IsConnected())
            {
                Manager.WiDiConnection.ConnectToDefault();
                EventHandler onConnected = null;
                EventHandler onConnectFailed = null;
                onConnected = (e, o) =>
                {
                    onConnectFailed(e, o);
                    if (WiDiWindowManager.IsTwoDisplays)
                    {
                        sendSelection();
                    }
                };
                onConnectFailed = (e, o) =>
                {
                    Manager.WiDiConnection.Connected -= onConnected;
                    Manager.WiDiConnection.ConnectFailed -= onConnectFailed;
                };
                Manager.WiDiConnection.Connected += onConnected;
                Manager.WiDiConnection.ConnectFailed += onConnectFailed;
            }
            else
            {
                sendSelection();
            }

            // This runs before the caller changes the item's location, so the callers call it
            // again afterwards.
            this.SetLargeButtonState();
        }

        private void SendToWiDiScreen(WindowListItemViewModel windowListItemViewModel)
        {
            if (windowListItemViewModel == null)
            {
                throw new ArgumentNullException("windowListItemViewModel");
            }

            if (_menuIsVisible)
            {
                this.ShowHideMenu();
            }

            Action sendToWiDiScreen = CreateWindowAction(windowListItemViewModel, SendAction.MaximizeAndRememberState);
            SendSelection(sendToWiDiScreen);

            windowListItemViewModel.WindowLocation = WindowListItemLocation.WiDiScreen;

            this.SetLargeButtonState();
        }

        private void SetLargeButtonState()
        {
            // Example: one item is on the WiDi screen and the window is not yet expanded. The stop
            // arrow shows, SmallToLargeWindow runs and _isExpanded becomes true. A later call with
            // the same count leaves the size alone.
            var numWindowsOnWiDiScreen = WindowItems.Where(wi => wi.WindowLocation == WindowListItemLocation.WiDiScreen).Count();
            if (numWindowsOnWiDiScreen > 0)
            {
                this.StartArrowOpacity = 0;
                this.StartArrowIsVisible = false;

                this.StopArrowIsVisible = true;
                this.StopArrowOpacity = 1;

                if (!_isExpanded)
                {
                    // _isExpanded changes only when the resource is a Storyboard, so the flag
                    // stays in step with the last resize actually started.
                    Storyboard storyboard = this.MainWindow.FindResource("SmallToLargeWindow") as Storyboard;
                    if (storyboard != null)
                    {
                        storyboard.Begin();
                        _isExpanded = true;
                    }
                }
            }
            else
            {
                this.StopArrowOpacity = 0;
                this.StopArrowIsVisible = false;
                
                this.StartArrowIsVisible = true;
                this.StartArrowOpacity = 1;
                
                if (_isExpanded)
                {
                    object storyBoard = this.MainWindow.FindResource("LargeToSmallWindow");
                    if (storyBoard != null)
                    {
                        (storyBoard as Storyboard).Begin();
                        _isExpanded = false;
                    }
                }
            }
        }

        private void ShowMessage(string message, int duration)
        {
            ((MainWindow)(this.MainWindow)).ShowMessage(message, duration);
        }

        /// <summary>
        /// Merges the refreshed list into WindowItems in place, so existing list items keep their
        /// identity. Items for handles that vanished are removed, new handles get items wired to
        /// SendToWiDiScreen and ReturnFromWiDiScreen, and existing items take the fresh
        /// information.
        /// </summary>
        private void UpdateWindowListMenu(IEnumerable<WinInfo> currentWindowList)
        {
            // Remove windows that are no longer in the current list
            IList<WindowListItemViewModel>   windowsToRemove = new List<WindowListItemViewModel>();
            // Removals are collected first and applied after the loop, because changing an
            // ObservableCollection while enumerating it throws.
            foreach (var wi in this.WindowItems)
            {
                if (!currentWindowList.Select(wl => wl.Window).Contains(wi.WindowInformation.Window))
                {
                    windowsToRemove.Add(wi);
                }
            }
            foreach(var wtr in windowsToRemove)
            {
                this.WindowItems.Remove(wtr);
            }

            foreach (var currentWindow in currentWindowList)
            {
                // Only absent handles are added, which keeps at most one item per handle; the
                // Single call below relies on that.
                if (!this.WindowItems.Select(wi => wi.WindowInformation.Window).Contains(currentWindow.Window))
                {
                    this.WindowItems.Add(
                        new WindowListItemViewModel(currentWindow)
                        {
                            NotifyWantsGoToWiDiScreen = this.SendToWiDiScreen,
                            NotifyWantsReturnFromWiDiScreen = this.ReturnFromWiDiScreen
                        });
                }
                else
                {
                    var existingListItem = this.WindowItems.Where(wi => (wi.WindowInformation.Window == currentWindow.Window)).Single();

                    existingListItem.UpdateWindowInformation(currentWindow);
                }
            }

            // The header's title and icon come from the first item whose location, as it stood
            // before the recompute below, is the WiDi screen.
            if (this.WindowItems.Where(wi => wi.WindowLocation == WindowListItemLocation.WiDiScreen).Count() > 0)
            {
                var listItem = this.WindowItems.Where(wi => wi.WindowLocation == WindowListItemLocation.WiDiScreen).First();

                this.WindowTitle = listItem.WindowTitle;
                this.ProgramIcon = listItem.ProgramIcon;
            }

            // Location is derived from OtherScreenIndex: 1 means the computer screen, and any
            // other value, 0 included, means the WiDi screen.
            foreach (WindowListItemViewModel item in this.WindowItems)
            {
                item.WindowLocation = (item.WindowInformation.OtherScreenIndex == 1) ?
                    WindowListItemLocation.ComputerScreen :
                    WindowListItemLocation.WiDiScreen;
            }

            // After the merge, WindowItems holds exactly the refreshed handles, so a non-empty
            // collection means First below has an element to return.
            if (this.WindowItems.Count() > 0)
            {
                // The first window of the refreshed list is moved to the top of the menu.
                var topmostWindow = currentWindowList.Select(w => w.Window).First();
                var topmostItem = this.WindowItems.Where(wi => wi.WindowInformation.Window == topmostWindow).Single();

                var currentIndex = this.WindowItems.IndexOf(topmostItem);

                if (currentIndex != 0)
                {
                    this.WindowItems.Move(currentIndex, 0);
                }

                //handle Full Screen Item going to computer screen

                if (currentWindowList.Where(wi => wi.OtherScreenIndex == 0).Count() > 0)
                {
                    // Example: items are [A, D, B, C], where D has OtherScreenIndex 2 and C, the
                    // first refreshed entry with 0, sits at index 3. The first WiDi-screen item is
                    // D at index 1, so C moves to index 1, giving [A, C, D, B]. Because 0 maps to
                    // the WiDi screen above, the First call there always finds an item.
                    var topmostOnWiDiScreen = currentWindowList.Where(wi => wi.OtherScreenIndex == 0).First();

                    var topmostOnWiDiScreenItem = this.WindowItems.Where(wi => wi.WindowInformation.Window == topmostOnWiDiScreen.Window).Single();
                    var widiTopmost = this.WindowItems.Where(wi => wi.WindowLocation == WindowListItemLocation.WiDiScreen).First();

                    int topmostOnWiDiScreenIndex = this.WindowItems.IndexOf(topmostOnWiDiScreenItem);
                    int widiTopmostIndex = this.WindowItems.IndexOf(widiTopmost);

                    if (topmostOnWiDiScreenIndex != widiTopmostIndex)
                    {
                        this.WindowItems.Move(topmostOnWiDiScreenIndex, widiTopmostIndex);
                    }
                }
            }

            this.SetLargeButtonState();

            if (this.Manager != null)
            {
                // Only in individual window selection mode does the menu's clickability follow
                // whether any window is listed; otherwise it is left as it was.
                if (WiDiWidigetSection.Configuration.IndividualWindowSelectionModeEnabled)
                {
                    this.MenuIsHitTestVisible = this.WindowItems.Count() > 0;
                }
            }
        }
        #endregion
    }
}
