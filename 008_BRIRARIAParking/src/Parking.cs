namespace BRIRARIA.Parking
{
    /// <summary>
    /// The parking settings of a hand-reader parking device and the parking database they apply to.
    /// </summary>
    public class Parking
    {
        public string ConnectionString { get; }

        public bool UsePcCheck { get; }

        public int IOState { get; }

        public int EntranceType { get; }

        public int ExitType { get; }

        public int PaymentRoleId { get; }

        public Parking(string connectionString, bool usePcCheck, int ioState, int entranceType, int exitType, int paymentRoleId)
        {
            ConnectionString = connectionString;
            UsePcCheck = usePcCheck;
            IOState = ioState;
            EntranceType = entranceType;
            ExitType = exitType;
            PaymentRoleId = paymentRoleId;
        }
    }
}
