/*
 * Declares an empty ParkingUtil class and a two-value RollType enum.
 */
namespace BRIRARIA.Parking
{
    public class ParkingUtil
    {
    }

   

    public enum RollType
    {
        /// <summary>
        /// Zero, so an unset or default RollType is ConstantValue.
        /// </summary>
        ConstantValue=0,
        Timely = 1
    }
}
