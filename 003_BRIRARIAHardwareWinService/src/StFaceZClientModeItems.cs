/*
 * Holds the IP address, serial number and port of one device.
 */
namespace BRIRARIA.Hardware.WinService
{
    public class StFaceZClientModeItems
    {
        public string IP { get; set; }
        public string DeviceSerial { get; set; }
        public int Port { get; set; }
    }
}
