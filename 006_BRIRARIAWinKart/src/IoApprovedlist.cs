/*
 * Plain data holder that pairs a numeric Id with a KardNumber and a PerNo.
 */
namespace BRIRARIA.WinKart
{
    public class IoApprovedlist
    {
        public long Id { get; set; }

        public string KardNumber { get; set; }

        public string PerNo { get; set; }
    }
}
