/*
 * Code-behind for one window list row that turns left-button presses into commands on its
 * WindowListItemViewModel. Each handler first gives the view model a reference to this view if it
 * has none, then runs ReturnFromWiDiScreenCommand or GoToWiDiScreenCommand. In the XAML the start
 * and stop arrow grids call the specific handlers, while the row's image and text use the
 * ambiguous handler.
 */
using System.Windows.Controls;

using Intel.WiDi.WindowManager.ViewModel;
using System.Windows.Input;

namespace Intel.WiDi.WindowManager {
    /// <summary>
    /// Interaction logic for WindowListItemView.xaml
    /// </summary>
    public partial class WindowListItemView : UserControl {
        public WindowListItemView() {
            InitializeComponent();
        }

        /// <summary>
        /// Requires DataContext to be a WindowListItemViewModel; with any other value the as-cast
        /// yields null and the handlers fail on first access.
        /// </summary>
        WindowListItemViewModel WindowListItemDataContext => DataContext as WindowListItemViewModel;

        private void ReturnFromSecondScreenMouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            if(WindowListItemDataContext.View == null) {
                WindowListItemDataContext.View = this;
            }
            WindowListItemDataContext.ReturnFromWiDiScreenCommand.Execute(null);
        }

        private void SendToSecondScreenMouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            if(WindowListItemDataContext.View == null) {
                WindowListItemDataContext.View = this;
            }
            WindowListItemDataContext.GoToWiDiScreenCommand.Execute(null);
        }

        /// <summary>
        /// Depending on whether the window is in a maximized or restored position on the WiDi, 
        /// the arrow pointing right can be a sendto or restore. Determine the direction and use 
        /// the appropriate action. 
        /// </summary>
        private void AmbiguousDirectionMouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            if(WindowListItemDataContext.View == null) {
                WindowListItemDataContext.View = this;
            }
            // StopArrowIsVisible chooses the direction. View is already set by this point, so the
            // handler called next skips its own assignment.
            if (WindowListItemDataContext.StopArrowIsVisible)
                ReturnFromSecondScreenMouseLeftButtonDown(sender, e);
            else // Arrow points right - send to right screen
                SendToSecondScreenMouseLeftButtonDown(sender, e);
        }
    }
}
