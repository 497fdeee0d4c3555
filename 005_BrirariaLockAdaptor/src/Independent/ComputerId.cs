using System;
using System.Linq;
using System.Management;
using System.Security.Cryptography;
using System.Text;
using Briraria.Logging;

namespace Briraria.LockAdaptor.Independent
{
    /// <summary>
    /// The computer's ID that a licence is bound to: 25 characters (five blocks of five on the activation screen) drawn
    /// from a hash of the processor ID and the first disk's serial number, read through WMI.
    /// </summary>
    public class ComputerId
    {
        private const string Alphabet = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";
        private const int IdLength = 25;

        private readonly ApplicationType _applicationType;
        private readonly ILogProvider _logProvider;

        public ComputerId(ApplicationType applicationType, ILogProvider logProvider)
        {
            _applicationType = applicationType;
            _logProvider = logProvider;
        }

        public string ComputerIdValue { get; private set; }

        public string GetComputerId()
        {
            return ReadComputerId(string.Empty);
        }

        /// <summary>
        /// Wintas licences are bound to each computer by name as well.
        /// </summary>
        public string GetComputerId_JustForWintas()
        {
            return ReadComputerId(Environment.MachineName);
        }

        private string ReadComputerId(string extra)
        {
            ComputerIdValue = string.Empty;
            try
            {
                var hardware = ReadWmi("Win32_Processor", "ProcessorId") + "|" + ReadWmi("Win32_DiskDrive", "SerialNumber") + "|" + extra;
                byte[] hash;
                using (var sha = SHA256.Create())
                {
                    hash = sha.ComputeHash(Encoding.UTF8.GetBytes(hardware));
                }
                ComputerIdValue = new string(hash.Take(IdLength).Select(b => Alphabet[b % Alphabet.Length]).ToArray());
            }
            catch (Exception ex)
            {
                _logProvider.Log(string.Format("ComputerId ({0}) Error \r\n {1}", _applicationType, ex.Message), LogLevel.ErrorLog);
            }
            return ComputerIdValue;
        }

        private static string ReadWmi(string wmiClass, string property)
        {
            using (var searcher = new ManagementObjectSearcher("SELECT " + property + " FROM " + wmiClass))
            {
                foreach (var item in searcher.Get())
                {
                    var value = Convert.ToString(item[property]).Trim();
                    if (!string.IsNullOrEmpty(value))
                    {
                        return value;
                    }
                }
            }
            throw new InvalidOperationException(wmiClass + "." + property + " not found");
        }
    }
}
