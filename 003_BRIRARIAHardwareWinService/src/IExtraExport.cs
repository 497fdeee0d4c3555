namespace BRIRARIA.Hardware.WinService
{
    /// <summary>
    /// A third-party output that a plug-in in the Exports folder exports (MEF); each HardwareThread
    /// hands itself to it.
    /// </summary>
    public interface IExtraExport
    {
        void AddHardwareThreadToList(IHardwareThread hardwareThread);
    }
}
