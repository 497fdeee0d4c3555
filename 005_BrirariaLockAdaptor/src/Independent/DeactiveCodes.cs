using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Briraria.Logging;

namespace Briraria.LockAdaptor.Independent
{
    /// <summary>
    /// List of the file serials of deactivated licences of one application, one a line in
    /// "{ApplicationType}DeactiveCodes.txt" beside the application.
    /// </summary>
    public class DeactiveCodes
    {
        private readonly ApplicationType _applicationType;
        private readonly ILogProvider _logProvider;

        public DeactiveCodes(ApplicationType applicationType, ILogProvider logProvider)
        {
            _applicationType = applicationType;
            _logProvider = logProvider;
        }

        private string FileName
        {
            get { return Path.Combine(Application.StartupPath, _applicationType + "DeactiveCodes.txt"); }
        }

        public void SaveDeactiveCode(string fileSerial)
        {
            try
            {
                if (string.IsNullOrEmpty(fileSerial))
                {
                    return;
                }
                if (File.Exists(FileName) && File.ReadAllLines(FileName).Contains(fileSerial))
                {
                    return;
                }
                File.AppendAllText(FileName, fileSerial + Environment.NewLine);
            }
            catch (Exception ex)
            {
                _logProvider.Log(string.Format("SaveDeactiveCode Error \r\n {0}", ex.Message), LogLevel.ErrorLog);
            }
        }
    }
}
