/*
 * Holds one device's id, firmware version, status, IP address and clock value; FirmwareVersion
 * starts empty rather than null.
 */
using System;

namespace BRIRARIA.Hardware.WinService
{
    public class VirdiDevice
    {
        public long DeviceId { get; set; }
        public string FirmwareVersion { get; set; } = "";
        public int StatusId { get; set; }
        public string DeviceIP { get; set; }
        public DateTime CurrentDateTime { get; set; }
    }
}
