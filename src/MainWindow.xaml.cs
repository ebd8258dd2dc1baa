/*
 * The widget window. It creates the WiDi communication manager and the MainViewModel, makes the
 * view model its data context, refreshes the window list every second, shows the view model's
 * messages for a given time, and keeps a tray icon whose text tells when an adapter scan runs and
 * whose Exit item closes the program.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Intel.LandGrab.UXAppServices;
using Intel.WiDi.WindowManager.Management;
using Intel.WiDi.WindowManager.ViewModel;
using Forms = System.Windows.Forms;

namespace Intel.WiDi.WindowManager
{
    public partial class MainWindow : Window
    {
        private readonly MainViewModel _viewModel;
        private readonly DispatcherTimer _messageTimer = new DispatcherTimer();
        private readonly DispatcherTimer _refreshTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
        private readonly Forms.NotifyIcon _notifyIcon = new Forms.NotifyIcon();

        public MainWindow()
        {
            InitializeComponent();
            Title = Properties.Resources.MainWindow_MainWindow_Intel_WiDi_Widget;
            CommunicationManager = new CommunicationManager();

            // The view model begins most storyboards without a containing object, so each
            // animation is given its target element here.
            foreach (Storyboard storyboard in Resources.Values.OfType<Storyboard>())
            {
                foreach (Timeline animation in storyboard.Children)
                {
                    Storyboard.SetTarget(animation, (DependencyObject)FindName(Storyboard.GetTargetName(animation)));
                }
            }

            _messageTimer.Tick += (sender, e) =>
            {
                _messageTimer.Stop();
                MessageText.Visibility = Visibility.Collapsed;
            };

            _notifyIcon.Icon = System.Drawing.SystemIcons.Application;
            _notifyIcon.Text = Title;
            _notifyIcon.ContextMenuStrip = new Forms.ContextMenuStrip();
            _notifyIcon.ContextMenuStrip.Items.Add(Properties.Resources.MainWindowSystemTrayContextualExit, null, (sender, e) => Close());
            _notifyIcon.Visible = true;

            _viewModel = new MainViewModel { MainWindow = this };
            _viewModel.AdapterScan += (sender, e) =>
                _notifyIcon.Text = e.State == AdapterScanState.Scanning ? Properties.Resources.SystemTrayIconScan : Title;
            DataContext = _viewModel;
            _viewModel.Init();

            _refreshTimer.Tick += (sender, e) => _viewModel.LoadWindowCollection();
            _refreshTimer.Start();

            Closed += (sender, e) =>
            {
                _refreshTimer.Stop();
                _notifyIcon.Dispose();
            };
        }

        public CommunicationManager CommunicationManager { get; private set; }

        /// <summary>
        /// Shows the message under the buttons for the given number of seconds; a newer message
        /// replaces it and starts the time again.
        /// </summary>
        public void ShowMessage(string message, int seconds)
        {
            MessageText.Text = message;
            MessageText.Visibility = Visibility.Visible;
            _messageTimer.Stop();
            _messageTimer.Interval = TimeSpan.FromSeconds(seconds);
            _messageTimer.Start();
        }

        private void LargeButtonClick(object sender, RoutedEventArgs e)
        {
            _viewModel.SendTopMostWindowToWiDiScreen();
        }

        private void MenuButtonClick(object sender, RoutedEventArgs e)
        {
            _viewModel.ShowHideMenu();
        }

        private void RingMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _viewModel.StartAdapterScan();
        }

        private void WindowMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _viewModel.HideMenuIfVisible();
        }
    }
}
