namespace Intel.WiDi.WindowManager.Management
{
    /// <summary>
    /// What WiDiWindowManager.SendSelectedWindow does with a window: send it maximized to the other
    /// screen, remembering where it was, or bring it back to that remembered place and state.
    /// </summary>
    internal enum SendAction
    {
        MaximizeAndRememberState,
        RestorePreviousState
    }
}
