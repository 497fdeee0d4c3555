/*
 * Builds a live device object from a stored hardware row in two steps. First it turns the row's
 * first connection into a serial, modem or TCP/IP connection object. Then it picks the device
 * class by hardware type and hands it that connection. St-Elite devices may also be logged in
 * here, and any login exception is kept in the static ErrorMessage instead of being thrown.
 * Callers get null when the row has no connections, when a StFace_3500 has no TCP/IP connection,
 * or for an unlisted hardware type.
 */
using System.Net.Sockets;

namespace BRIRARIA.Utils.Hardware
{
    using Crypto = Briraria.LockAdaptor.Common.Crypto;

    public class HardwareFactory
    {
        /// <summary>
        /// Shared by every caller and thread, and set only when an St-Elite login throws. It is
        /// never cleared here, so a message may be left over from an earlier call.
        /// </summary>
        public static string ErrorMessage { get; set; } = string.Empty;

        /// <summary>
        /// socket is used only for TCP/IP rows whose IsClientRequester is set. In that case the
        /// given socket is wrapped instead of a new connection being opened by address.
        /// </summary>
        public static BrirariaClocks.Hardware CreateHardware(BRIRARIA.DataAccessLayer.Hardware.Hardware hardware, Socket socket = null)
        {
            // Only Connections[0] is ever read; any further connections on the row are ignored.
            if (hardware.Connections.Count == 0)
                return null;

            BrirariaClocks.Connection connection = null;
            switch (hardware.Connections[0].ConnectionType)
            {
                case DataAccessLayer.Hardware.ConnectionType.Serial:
                    BRIRARIA.DataAccessLayer.Hardware.SerialConnection serialConnection = (BRIRARIA.DataAccessLayer.Hardware.SerialConnection)hardware.Connections[0];
                    connection = new BrirariaClocks.SerialConnection(serialConnection.PortNumber, serialConnection.BaudRate, serialConnection.Parity, serialConnection.ReadTimeout, serialConnection.WriteTimeout);
                    break;
                case DataAccessLayer.Hardware.ConnectionType.Modem:
                    BRIRARIA.DataAccessLayer.Hardware.ModemConnection modemConnection = (BRIRARIA.DataAccessLayer.Hardware.ModemConnection)hardware.Connections[0];
                    connection = new BrirariaClocks.ModemConnection(modemConnection.PortNumber, modemConnection.BaudRate, modemConnection.Parity, modemConnection.ReadTimeout, modemConnection.WriteTimeout)
                                                            {
                                                                IsPulseDialing = modemConnection.IsPulseDialing,
                                                                TelephoneNumber = modemConnection.TelephoneNumber
                                                            };
                    break;
                case DataAccessLayer.Hardware.ConnectionType.TCPIP:
                    BRIRARIA.DataAccessLayer.Hardware.TCPIPConnection tcpipConnection = (BRIRARIA.DataAccessLayer.Hardware.TCPIPConnection)hardware.Connections[0];
                    BrirariaClocks.TCPIPConnection _connection = null;
                    // A client-requester row with a supplied socket wraps that socket. Otherwise a
                    // connection is built from address, port and timeouts, which needs a usable
                    // IPAddress.
                    if (hardware.IsClientRequester && socket != null)
                    {
                        _connection = new BrirariaClocks.TCPIPConnection(socket)
                                                {
                                                    NetworkModuleType = tcpipConnection.ModuleType,
                                                    IsProtected = tcpipConnection.IsProtected,
                                                    Login = tcpipConnection.Login
                                                };
                    }
                    else
                    {
                        // DnsAddress is passed through DnsHelper.ToIPAddress. A non-empty result
                        // overwrites IPAddress on the row's own connection object, so the caller's
                        // object keeps the change. An empty result falls back to the saved
                        // IPAddress.
                        string ipAddress = DnsHelper.ToIPAddress(tcpipConnection.DnsAddress, false);
                        if (!string.IsNullOrEmpty(ipAddress))
                            tcpipConnection.IPAddress = ipAddress;

                        _connection = new BrirariaClocks.TCPIPConnection(tcpipConnection.IPAddress.Trim(), tcpipConnection.PortNumber, tcpipConnection.ReadTimeout, tcpipConnection.WriteTimeout)
                                                {
                                                    NetworkModuleType = tcpipConnection.ModuleType,
                                                    IsProtected = tcpipConnection.IsProtected,
                                                    Login = tcpipConnection.Login
                                                };
                    }
                    // Runs for both branches. The stored module password is decrypted with a fixed
                    // key only when the module is protected; an unprotected module gets an empty
                    // password.
                    _connection.Password = _connection.IsProtected ? Crypto.RijndaelDecrypt(tcpipConnection.Password, "MODULE_PASSWORD_KEY_PLACEHOLDER") : string.Empty;
                    connection = _connection;
                    break;
            }

            switch (hardware.HardwareType)
            {
                case DataAccessLayer.Hardware.HardwareTypes.All:
                case DataAccessLayer.Hardware.HardwareTypes.StElite_119:
                    // PC check mode replaces the timeouts stored on the row. WinKartII gets 5000
                    // ms for reads and writes. Every other protocol gets 1000 ms read, 500 ms
                    // write, and an incomplete-read timeout equal to the read timeout, so 1000 ms.
                    if (hardware.IsInPcCheckMode)
                    {
                        if (hardware.ProtocolType == BrirariaClocks.ProtocolType.WinKartII)
                        {
                            connection.ReadTimeout = 5000;
                            connection.WriteTimeout = 5000;
                        }
                        else
                        {
                            connection.ReadTimeout = 1000;
                            connection.WriteTimeout = 500;
                            connection.ReadInCompleteTimeOut = connection.ReadTimeout;
                        }
                    }

                    var stElite = new BrirariaClocks.Clock(connection, hardware.ProtocolType, hardware.Address, BrirariaClocks.ProtocolType.BRIRARIA_BioRDR);
                    // Login is skipped in PC check mode and whenever no login password is stored.
                    if (!hardware.IsInPcCheckMode && !string.IsNullOrEmpty(hardware.LoginPassword))
                    {
                        string _loginPassword = Crypto.RijndaelDecrypt(hardware.LoginPassword, "LOGIN_PASSWORD_KEY_PLACEHOLDER");
                        try
                        {
                            // If the first login returns false, the code waits 500 ms, logs out,
                            // waits 1 s and tries once more. The second result is not checked, and
                            // the clock is returned whether or not login succeeded.
                            if (!stElite.StzLogin(_loginPassword))
                            {
                                System.Threading.Thread.Sleep(500);
                                stElite.StzLogOut();
                                System.Threading.Thread.Sleep(1000);
                                stElite.StzLogin(_loginPassword);
                            }
                        }
                        catch (System.Exception ex)
                        {
                            // An exception from login or logout only records its message; the
                            // clock is still flagged and returned below.
                            ErrorMessage = "St-Elite login error : " + ex.Message;
                        }
                    }
                    stElite.InPcCheckMode = hardware.IsInPcCheckMode;
                    return stElite;
                case DataAccessLayer.Hardware.HardwareTypes.StFace_3500:
                    // Unlike the cases below, this one tests the connection type and returns null
                    // instead of casting.
                    if (connection is BrirariaClocks.TCPIPConnection)
                        return new BrirariaClocks.StFace((BrirariaClocks.TCPIPConnection)connection) { UseWindowsCurrentYear = true };
                    return null;
                case DataAccessLayer.Hardware.HardwareTypes.StFace_3500_Z:
                    // This and the following types need a TCP/IP connection on the row; the direct
                    // cast throws InvalidCastException for a serial or modem connection.
                    return new BrirariaClocks.StFaceZ((BrirariaClocks.TCPIPConnection)connection, hardware.DeviceId);
                case DataAccessLayer.Hardware.HardwareTypes.EClock:
                case DataAccessLayer.Hardware.HardwareTypes.EClock_E500:
                    // For EClock types, LoginPassword holds a plain version number, not an
                    // encrypted password: "2" gives 2, while empty or non-numeric text gives 1.
                    // TryParse leaves 0 on failure, so the reset to 1 is needed.
                    var verVal = 1;
                    if (!int.TryParse(hardware.LoginPassword, out verVal))
                        verVal = 1;

                    return new BrirariaClocks.EClock_E500((BrirariaClocks.TCPIPConnection)connection, verVal, hardware.DeviceId);
                case DataAccessLayer.Hardware.HardwareTypes.StClockH:
                    return new BrirariaClocks.StClockH((BrirariaClocks.TCPIPConnection)connection, hardware.DeviceId);
                case DataAccessLayer.Hardware.HardwareTypes.StESeye:
                    return new BrirariaClocks.StESeye((BrirariaClocks.TCPIPConnection)connection, hardware.DeviceId);
                case DataAccessLayer.Hardware.HardwareTypes.StSmart:
                    // StSmart is built with the same StClockH class as the StClockH type.
                    return new BrirariaClocks.StClockH((BrirariaClocks.TCPIPConnection)connection, hardware.DeviceId);
                case DataAccessLayer.Hardware.HardwareTypes.PwClock:
                    // DeviceId is narrowed to ushort here, so it must lie within 0 to 65535.
                    return new PwClock((BrirariaClocks.TCPIPConnection)connection, (ushort)hardware.DeviceId);
                case DataAccessLayer.Hardware.HardwareTypes.Finger:
                case DataAccessLayer.Hardware.HardwareTypes.Face:
                case DataAccessLayer.Hardware.HardwareTypes.Face120:    // the Suprema types part 003 names
                case DataAccessLayer.Hardware.HardwareTypes.Biostation:
                case DataAccessLayer.Hardware.HardwareTypes.BioLiteNet:
                    // All five of these types share one BioDevice class that takes only the
                    // connection.
                    return new BrirariaClocks.BioDevice((BrirariaClocks.TCPIPConnection)connection);
                case DataAccessLayer.Hardware.HardwareTypes.Virdi:    // its records come through the service's UCSAPI server
                    return new BrirariaClocks.Face((BrirariaClocks.TCPIPConnection)connection);
                default:
                    return null;
            }
        }
    }
}
