/*
 * The application: starts MainWindow, and shows an exception that nothing else handled in a
 * message box instead of ending the program.
 */
using System.Windows;
using System.Windows.Threading;

namespace Intel.WiDi.WindowManager
{
    public partial class App : Application
    {
        private void ApplicationDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            MessageBox.Show(e.Exception.ToString(), WindowManager.Properties.Resources.UnhandledExceptionHandler, MessageBoxButton.OK, MessageBoxImage.Error);
            e.Handled = true;
        }
    }
}
