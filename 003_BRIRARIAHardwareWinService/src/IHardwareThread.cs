namespace BRIRARIA.Hardware.WinService
{
    public delegate void HardwareStateChangedEventHandler(object sender, HardwareStateEventArgs e);

    /// <summary>
    /// A thread that serves one clock: the service starts and stops it and hands it jobs.
    /// </summary>
    public interface IHardwareThread
    {
        int HardwareId { get; }

        string HardwareName { get; set; }

        event HardwareStateChangedEventHandler OnHardwareStateChanged;

        void Start();

        void Stop();

        void AddJob(HardwareJob job);
    }

    /// <summary>
    /// The service's settings that a HardwareThread works by.
    /// </summary>
    public interface IHardwareThreadConfig
    {
        bool HasPingControl { get; set; }

        bool DeviceRepeatCheck { get; set; }

        int DeviceRepeatCheckDuration { get; set; }
    }
}
