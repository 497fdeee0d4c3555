/*
 * Carries a date, a time, an Uncertain value and an IoType. A new instance starts with empty
 * strings, Uncertain set to 1 and IoType set to '0'.
 */
namespace BRIRARIA.WinKart
{
    internal class LastIOData
    {
        public string Date { get; set; }

        public string Time { get; set; }

        public decimal Uncertain { get; set; }

        public char IoType { get; set; }

        public LastIOData()
        {
            Date = string.Empty;
            Time = string.Empty;
            Uncertain = 1;
            IoType = '0';
        }
    }
}
