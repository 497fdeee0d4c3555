namespace BRIRARIA.Hardware.WinService
{
    /// <summary>
    /// Maps a device id of a virtual (database table) clock to the id the service knows it by (VirtualHardwareMap).
    /// </summary>
    public class HardwareCodeMaptable
    {
        public int PrivalinDeviceId { get; set; }

        public int WinServiceDeviceId { get; set; }
    }
}
