using System.Linq;
using BRIRARIA.DataAccessLayer.Hardware.Entity_Framework;

namespace BRIRARIA.Hardware.WinService
{
    /// <summary>
    /// The Privalin time-attendance service that a hardware group's records go to (its PrivalinTimeAttendance row).
    /// </summary>
    public class TimeAttendanceServiceManager
    {
        public string EndPointIp { get; private set; }

        public int Port { get; private set; }

        public string UserName { get; private set; }

        public string Password { get; private set; }

        /// <summary>
        /// The manager of the group's active Privalin service, or null when the group has none.
        /// </summary>
        public static TimeAttendanceServiceManager Load(string connectionString, int hardwareGroupId)
        {
            using (var entities = EntityContextModel.CreateBrirariaServiceModel(connectionString))
            {
                var row = entities.PrivalinTimeAttendances.FirstOrDefault(p => p.HardwareGroupId == hardwareGroupId && p.IsActive == 1);
                if (row == null)
                    return null;
                return new TimeAttendanceServiceManager
                {
                    EndPointIp = row.EndPointIP,
                    Port = row.Port,
                    UserName = row.UserName,
                    Password = row.Password
                };
            }
        }
    }
}
