// Stand-in for TINYLib, the COM object of the TINY USB dongle (Tiny.ocx, Windows only): the members TinyLock calls.
// There is no dongle here: TinyErrCode always reports 1, the code for "dongle not found".
using System.Runtime.InteropServices;

namespace TINYLib
{
    [Guid("0CA5A93D-F6BD-4398-809A-9F767276EF77")]
    public interface Tiny
    {
        bool ShowTinyInfo { get; set; }
        bool Initialize { get; set; }
        string UserPassWord { get; set; }
        short TinyErrCode { get; }
        string SpecialID { get; }
        string SerialNumber { get; }
        void DisconnectFromTinyHID();
    }

    [Guid("0CA5A93D-F6BD-4398-809A-9F767276EF77")]
    public class TinyClass : Tiny
    {
        private const short NotFound = 1;

        public bool ShowTinyInfo { get; set; }

        public bool Initialize { get; set; }

        public string UserPassWord { get; set; }

        public short TinyErrCode
        {
            get { return NotFound; }
        }

        public string SpecialID
        {
            get { return string.Empty; }
        }

        public string SerialNumber
        {
            get { return string.Empty; }
        }

        public void DisconnectFromTinyHID()
        {
        }
    }
}
