using System;
using System.Net.Sockets;

namespace ixreRel
{
    /// <summary>
    /// The link library's shared types: the connection block, the status and record structs and
    /// their constants. Written from their uses in the built copy and in part 004's PwClock.
    /// </summary>
    public class NetTypes
    {
        public class LINK_HW_TYPE
        {
            public const byte ixreRel_HW_blockDevice = 6;
            public const byte ixreRel_HW_pw1800_usbOrRS232 = 17;
        }

        /// <summary>Connection block: channel, device and link settings of one call.</summary>
        public class LINK_PARAMS_TYPE
        {
            public byte chType;
            public byte hwType;
            public ushort sysNo;
            public byte sysId;
            public byte comPort;
            public int baudrate;
            public byte ioAuto;
            public byte viaF;
            public byte viaType;
            public byte maxRetry;
            public ushort timeout;
            public ushort blkLen;
            public bool clearPW;
            public byte textFormat;
            public bool saveInStructF;
            public byte dateType;
            public bool appendText;
            public bool encryptF;
            public bool resumeF;
            public bool pw1400inOnLineF;
            public bool pw1410inOnLineF;
            public byte imageSrc;
            public byte verYY;
            public byte verWk;
            public byte verDD;
            public Socket xTCP;
            public string pwIP;
            public int pwPort;
            public int pcPort;
        }

        public struct DATE_TYPE
        {
            public short y;
            public byte m;
            public byte d;
        }

        public struct PW_STATUS_TYPE
        {
            public uint ser;
            public byte[] ver;
            public byte[] biosVer;
            public byte[] dateTime;
            public ushort[] grpCodes;
            public ushort sysCode;
            public byte sysId;
            public byte dateType;
            public byte memPercent;
            public byte reader1;
            public byte reader2;
            public byte readerActive;
            public ushort fCards;
            public ushort records;
            public ushort repeat_secs;
            public byte sup_iso_mode;
            public byte gprsStatus;
            public byte gprsType;
            public byte gprsSignal;
            public byte gprsFlags;
            public byte simType;
            public byte _operator;
            public uint credit;
            public byte sybsNo;
            public byte msgsNo;
            public ushort times;
            public uint fps;
            public ushort newFps;
            public ushort fcs;
            public ushort newFcs;
            public ushort persNo;
            public long firstPers;
            public long lastPers;
            public byte vade_sign;
            public byte food_sign;
            public byte meals_sign;
            public byte ticket_sign;
            public byte guest_sign;
            public byte precell_sign;
            public byte link_enc_disable;
            public byte link_code1;
            public byte link_code2;
            public byte auth_tries;
            public byte pers_sign;
            public bool in_onlineF;
            public bool full_onlineF;
        }

        public struct IN_OUT_RECORD_TYPE
        {
            public uint cardNo;
            public DATE_TYPE xDate;
            public byte hh;
            public byte mn;
            public byte ss;
            public byte ioType;
            public byte flags;
            public byte almosana;
            public byte foodNos;
            public ushort foodCode;
            public byte restNo;
            public byte vadeNo;
            public ushort ticket_snr;
            public byte desert1;
            public byte desert2;
            public byte desert3;
            public byte desert4;
            public byte desert5;
            public byte desert6;
            public byte desert7;
        }

        public struct LOG_RECORD_TYPE
        {
            public uint userId;
            public DATE_TYPE xDate;
            public byte hh;
            public byte mn;
            public byte ss;
            public ushort logCode;
            public byte logType;
            public byte[] logData;
        }

        public struct PERS_RECORD_TYPE
        {
            public uint id;
            public uint pass;
            public byte id_msb;
            public byte iden;
            public byte flags2;
            public byte code1;
            public byte code2;
            public byte code3;
            public byte foods;
            public byte v1_8;
            public byte v9_16;
            public ushort xDate;
            public string name;
        }

        public struct zPERS_RECORD_TYPE
        {
            public string mCode;
            public string name;
            public byte iden;
            public ushort city;
            public uint seq;
            public byte fps;
            public byte fc;
            public byte flags;
        }

        public struct FPS_RECORD_TYPE
        {
            public string mCode;
            public DATE_TYPE xDate;
            public ushort mins;
            public ushort chk;
            public ushort src;
            public byte finger;
            public byte stat;
        }

        public struct ALARM_RECORD_TYPE
        {
            public byte dOWk;
            public byte dayOfWeek;
            public short start;
            public short len;
        }

        public struct ACTIVE_RECORD_TYPE
        {
            public byte dOWk;
            public byte dayOfWeek;
            public short start;
            public short end;
        }

        public struct KEY_CARD_TYPE
        {
            public uint card;
            public byte flags;
        }

        public struct TITLE_RECORD_TYPE
        {
            public byte code;
            public byte flags;
            public string name;
        }

        public struct ONLINE_FRAME_PARAMS
        {
            public ushort cmd;
            public ushort sysNo;
            public ushort hwType;
            public byte dvType;
        }

        public struct ONLINE_RECORD_TYPE
        {
            public uint idNo;
            public byte ioType;
            public byte mYear;
            public byte mMonth;
            public byte mDay;
            public byte hour;
            public byte minute;
            public byte second;
            public byte restNo;
            public byte vadeNo;
            public byte foodNos;
            public ushort foodCode;
            public ushort serialNo;
            public byte desert1;
            public byte desert2;
            public byte desert3;
            public byte desert4;
            public byte desert5;
        }

        public struct ONLINE_QUERY_TYPE
        {
            public uint idNo;
            public byte vNo;
            public byte mYear;
            public byte mMonth;
            public byte mDay;
            public byte hour;
            public byte minute;
            public byte second;
            public byte restNo;
            public byte foodNo;
            public byte desert1;
            public byte desert2;
            public byte desert3;
            public byte desert4;
            public byte desert5;
            public byte desert6;
            public byte desert7;
            public ushort food;
            public ushort food1;
            public ushort food2;
            public ushort food3;
            public ushort food4;
            public ushort food5;
            public ushort food6;
            public ushort food7;
        }
    }
}
