/*
 * An observable list of window snapshots that adds nothing to ObservableCollection.
 */
using System.Collections.ObjectModel;

namespace Intel.WiDi.WindowManager.Management.WinApi
{
    internal class WinInfoDirectory : ObservableCollection<WinInfo>
    {
    }
}
