namespace BRIRARIA.Hardware.WinService
{
    /// <summary>
    /// A record read from a clock and the result of saving it, as a HardwareThread reports it.
    /// </summary>
    public class RecordData
    {
        public object Record { get; set; }

        public string Result { get; set; }
    }
}
