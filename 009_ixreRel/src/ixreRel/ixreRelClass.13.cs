/*
 * Declares plain value types nested in ixreRelClass: a frame header, plus per-device records that
 * hold validity, system number and a year/week/day version.
 */
using System.IO.Ports;
using System.Windows.Forms;
using System.Net.NetworkInformation;
using Dialer;

namespace ixreRel
{
    public partial class ixreRelClass
    {
        public struct FRAME_A_HEADER_TYPE
        {
            public byte frmType;
            public byte hdrLen;
            /// <summary>
            /// frmLen is 16 bits wide, so it cannot hold a frame length above 65535.
            /// </summary>
            public ushort frmLen;
            public ushort dest;
            public ushort cmd;
            public ushort src;
            public byte linkBits;
            public byte SystemId;
            public byte FrameNumber;
            public byte errNo;
        }

        public struct PW1600_TEST_TYPE
        {
            public byte valid;
            public ushort SystemNumber;
            public byte encDisable;
            public byte VersionYear;
            public byte VersionWeek;
            public byte VersionDay;
        }

        public struct PW1600_TEST_ARRAY
        {
            /// <summary>
            /// Nothing in this struct ties RecordCount to the length of recs.
            /// </summary>
            public short RecordCount;
            public ixreRelClass.PW1600_TEST_TYPE[] recs;
        }

        public struct DEVICE_TEST_RESULT
        {
            public byte valid;
            public byte hwType;
            public ushort SystemNumber;
            public byte VersionYear;
            public byte VersionWeek;
            public byte VersionDay;
        }
    }
}
