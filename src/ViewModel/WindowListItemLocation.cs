namespace Intel.WiDi.WindowManager.ViewModel
{
    /// <summary>
    /// The screen a listed window is on.
    /// </summary>
    internal enum WindowListItemLocation
    {
        ComputerScreen,
        WiDiScreen
    }
}
