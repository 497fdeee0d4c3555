using System.Collections.Generic;

namespace Zenmefen.IFaceHttpServer
{
    public class FaceResponse : IFaceResponse
    {
        public string DeviceSerialNumber { get; set; }
        public string Command { get; set; }
        public int ReturnValue { get; set; }
        public List<IFaceUser> Users { get; set; }
        public List<string> OpLogs { get; set; }
    }
}
