namespace Intel.WiDi.WindowManager.Management
{
    /// <summary>
    /// Whether a wireless adapter scan is running, not running, or cannot run at all.
    /// </summary>
    internal enum AdapterScanState
    {
        Scanning,
        NotScanning,
        Disabled
    }
}
