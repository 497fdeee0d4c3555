using BRIRARIA.DataAccessLayer.Hardware;

namespace BRIRARIA.Hardware.WinService
{
    /// <summary>
    /// The WinKart output of one hardware group and the state of its intelligent I/O state processing (IISP).
    /// </summary>
    public class WinKartData
    {
        public int HardwareGroupId { get; set; }

        public string HardwareGroupName { get; set; }

        public BRIRARIA.WinKart.WinKart WinKart { get; set; }

        public IntelligentIOStateProcessing IISP { get; set; }

        public bool IsActive { get; set; }

        public bool IsIntelligentIOStateProcessingLevel1FirstActive { get; set; }

        public bool NewRecordsReady { get; set; }

        public bool IsInIntelligentIOStateProcessing { get; set; }

        public bool Canceled { get; set; }

        public bool SendState { get; set; }

        public int LastGetRecordTickCount { get; set; }
    }
}
