namespace Intel.WiDi.WindowManager.Management
{
    /// <summary>
    /// The display situation that WiDiWindowManager reports. Idle states have no window on the
    /// second screen and Active states have one there; Wired means a wired second display and
    /// Unusable means no window can be sent.
    /// </summary>
    internal enum WiDiManagerState
    {
        IdleUnusable,
        IdleWiredConnected,
        IdleWiDiConnected,
        IdleWiDiNotConnected,
        IdleWiDiBrandedUnusable,
        ActiveWiDiBrandedConnected,
        ActiveWiredConnected
    }
}
