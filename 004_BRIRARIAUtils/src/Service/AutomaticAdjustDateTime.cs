namespace BRIRARIA.Utils.Service
{
    public enum AutomaticAdjustDateTime
    {
        Off,
        UseServerDateTime,
        UseMajorityClockDateTime
    }
}
