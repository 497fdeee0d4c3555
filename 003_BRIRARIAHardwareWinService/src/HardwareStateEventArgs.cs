/*
 * Holds the details of one hardware state change for event handlers. The constructor copies each
 * argument into a public settable property, so a handler gets the group, the device's identity and
 * type, the timestamp, the state kind, the numeric code and an untyped payload in a single object.
 */
using System;

namespace BRIRARIA.Hardware.WinService
{
    public class HardwareStateEventArgs : EventArgs
    {
        public int HardwareGroupId { get; set; }

        public string HardwareGroupName { get; set; }

        public int HardwareId { get; set; }

        public int TRTAddress { get; set; }

        public string HardwareName { get; set; }

        public BRIRARIA.DataAccessLayer.Hardware.HardwareTypes HardwareType { get; set; }

        public DateTime DateTime { get; set; }

        public HardwareStateType HardwareStateType { get; set; }

        public int HardwareCode { get; set; }

        /// <summary>
        /// Typed as object, so a handler must cast it before use; the constructor accepts any
        /// value, including null.
        /// </summary>
        public object Data { get; set; }

        public bool IsLimited { get; set; }

        /// <summary>
        /// Every property keeps a public setter, so values can still be changed after construction.
        /// </summary>
        public HardwareStateEventArgs(int hardwareGroupId, string hardwareGroupName, int hardwareId,
            int trtAddress, string hardwareName, BRIRARIA.DataAccessLayer.Hardware.HardwareTypes hardwareType,
            DateTime dateTime, HardwareStateType hardwareStateType, int hardwareCode, object data, bool isLimited = false)
        {
            HardwareGroupId = hardwareGroupId;
            HardwareGroupName = hardwareGroupName;
            HardwareId = hardwareId;
            TRTAddress = trtAddress;
            HardwareName = hardwareName;
            HardwareType = hardwareType;
            DateTime = dateTime;
            HardwareStateType = hardwareStateType;
            HardwareCode = hardwareCode;
            Data = data;
            // Callers that leave out the last argument get false here.
            IsLimited = isLimited;
        }
    }
}
