/*
 * Three date-time adjustment modes valued 0 to 2, plus two aliases: NotAdjust is 0 and
 * AlwaysAdjust is 1.
 */
namespace BRIRARIA.Utils.Service
{
    public enum AutomaticAdjustDateTime
    {
        Off,
        UseServerDateTime,
        UseMajorityClockDateTime,

        // part 003's names
        NotAdjust = Off,
        AlwaysAdjust = UseServerDateTime
    }
}
