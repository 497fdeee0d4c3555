/*
 * Twelve members with implicit values from 0, so Month1 is 0 and Month12 is 11; casting 4 gives
 * Month5.
 */
namespace BRIRARIA.Utils.Hardware
{
    public enum Months
    {
        Month1,
        Month2,
        Month3,
        Month4,
        Month5,
        Month6,
        Month7,
        Month8,
        Month9,
        Month10,
        Month11,
        Month12
    }
}
