/*
 * What ParseFaceResponse extracts: serial number, command, return value, users, and operation log
 * lines kept verbatim.
 */
using System.Collections.Generic;

namespace Zenmefen.IFaceHttpServer
{
    public interface IFaceResponse
    {
        string DeviceSerialNumber { get; set; }
        string Command { get; set; }
        int ReturnValue { get; set; }
        List<IFaceUser> Users { get; set; }
        List<string> OpLogs { get; set; }
    }
}
