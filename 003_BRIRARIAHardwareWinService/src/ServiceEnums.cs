namespace BRIRARIA.Hardware.WinService
{
    /// <summary>
    /// The hardwares a monitor user may see when his list is not limited.
    /// </summary>
    public enum LimitedType
    {
        NoLimit
    }

    /// <summary>
    /// Access modes of a Virdi access log that mark a mission or a leave.
    /// </summary>
    public enum VirdiAccessModes
    {
        MissionCard = 1,
        QuasiLeave = 2
    }

    /// <summary>
    /// Connection states of a Virdi terminal.
    /// </summary>
    public enum VirdiDeviceStatusIds
    {
        Connected = 1,
        Disconnected = 2
    }
}
