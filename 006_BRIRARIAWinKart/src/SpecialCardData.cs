/*
 * Pairs a ClockRecord with a SpecialCard so that the two travel together; the constructor sets
 * both.
 */
using BrirariaClocks;

namespace BRIRARIA.WinKart
{
    internal class SpecialCardData
    {
        public ClockRecord ClockRecord { get; set; }

        public SpecialCard SpecialCard { get; set; }

        public SpecialCardData(ClockRecord clockRecord, SpecialCard specialCard)
        {
            this.ClockRecord = clockRecord;
            this.SpecialCard = specialCard;
        }
    }
}
