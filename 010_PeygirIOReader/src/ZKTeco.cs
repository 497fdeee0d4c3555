/*
 * Connects to a networked attendance device through the zkemkeeper CZKEM object, sets the device
 * clock to the local clock, and returns its general log records as formatted strings. ReadIOs is
 * the entry point: it calls Connect, which makes a new CZKEM instance in objCZKEM, then loads the
 * log, reads it record by record, keeps records whose TimeData passes IsInOrOut, and disconnects.
 * ReadIOs does not call the text helpers time, verificationMode or InorOut.
 */
using System;
using System.Linq;
using System.Collections;
using zkemkeeper;

namespace PeygirIOReader
{
    class ZKTeco
    {
        protected string IP;
        protected int Port;

        /// <summary>
        /// Replaced on every Connect call, and ReadIOs uses it only after Connect has succeeded.
        /// </summary>
        protected CZKEM objCZKEM;

        public ZKTeco(string ip, int port)
        {
            IP = ip;
            Port = port;
        }

        /// <summary>
        /// Returns false and prints a message on failure. On success it writes the local time to
        /// the device, so every read also resets the device clock.
        /// </summary>
        bool Connect()
        {
            objCZKEM = new zkemkeeper.CZKEMClass();

            if(objCZKEM.Connect_Net(IP, Port) == true)
            {
                objCZKEM.SetDeviceTime2(objCZKEM.MachineNumber, System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, System.DateTime.Now.Hour, System.DateTime.Now.Minute, System.DateTime.Now.Second);

                return true;
            }
            else
            {
                Console.WriteLine("Connection Failed!");
                return false;
            }
        }

        public ArrayList ReadIOs()
        {
            if (Connect())
            {
                // get data from machine
                if (objCZKEM.ReadGeneralLogData(objCZKEM.MachineNumber))
                {
                    ArrayList IOs_list = new ArrayList();
                    string IO = "";
                    string sdwEnrollNumber;
                    int TimeInOut;
                    int TimeData;
                    int idwYear;
                    int idwMonth;
                    int idwDay;
                    int idwHour;
                    int idwMinute;
                    int idwSecond;
                    // Fixed at 1 and written into every record, while the log reads use
                    // objCZKEM.MachineNumber.
                    int udwEMachineNo = 1;
                    int idwErrorCode;

                    objCZKEM.GetWorkCode(udwEMachineNo, out idwErrorCode);

                    // Reads one record per call and stops when the call returns false.
                    while (objCZKEM.SSR_GetGeneralLogData(objCZKEM.MachineNumber, out sdwEnrollNumber, out TimeInOut, out TimeData, out idwHour, out idwMinute, out idwSecond, out idwMonth, out idwDay, out idwYear, ref idwErrorCode))
                    {
                        // Example: enroll "12" at 08:05:09 on 3/7/2024 with TimeInOut 1 and
                        // TimeData 0 gives "12 080509 03072024 001 000 1 000". The year has four
                        // digits, because D2 only sets a minimum width.
                        IO = string.Format("{0} {1:D2}{2:D2}{3:D2} {4:D2}{5:D2}{6:D2} {7:D3} {8:D3} {9} 000", sdwEnrollNumber, idwHour, idwMinute, idwSecond, idwMonth, idwDay, idwYear, TimeInOut, TimeData, udwEMachineNo);
                        
                        // The filter tests TimeData, not TimeInOut, so only records with TimeData
                        // 0 or 1 are kept.
                        if(IsInOrOut(TimeData))
                            IOs_list.Add(IO);
                    }

                    objCZKEM.Disconnect();
                    return IOs_list;
                }
                else
                {
                    objCZKEM.Disconnect();
                    // A failed log load returns null, as a failed connection does, so callers
                    // cannot tell the two apart. An empty list means the log loaded but had no
                    // matching records.
                    return null;
                }
            }
            else
            {
                return null;
            }
        }
        protected string time(int Time)
        {
            string Temp = "";

            if (Time < 10)
            {
                Temp = "0" + Time.ToString();
            }
            else
            {
                Temp = Time.ToString();
            }

            return Temp;
        }

        /// <summary>
        /// Codes other than 0, 1 and 2 give an empty string.
        /// </summary>
        protected string verificationMode(int verifyMode)
        {
            string Temp = "";

            switch (verifyMode)
            {
                case 0:
                    Temp = "Password";
                    break;
                case 1:
                    Temp = "Fingerprint";
                    break;
                case 2:
                    Temp = "Card";
                    break;
            }

            return Temp;
        }

        protected bool IsInOrOut(int InOut)
        {
            switch (InOut)
            {
                case 0:
                    return true;

                case 1:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Codes outside 0 to 5 give an empty string.
        /// </summary>
        protected string InorOut(int InOut)
        {
            string Temp = "";

            switch (InOut)
            {
                case 0:
                    Temp = "IN";
                    break;

                case 1:
                    Temp = "OUT";
                    break;

                case 2:
                    Temp = "BREAK-OUT";
                    break;

                case 3:
                    Temp = "BREAK-IN";
                    break;

                case 4:
                    Temp = "OVERTIME-IN";
                    break;

                case 5:
                    Temp = "OVERTIME-OUT";
                    break;
            }

            return Temp;
        }
    }
}
