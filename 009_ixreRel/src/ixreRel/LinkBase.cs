/*
 * Builds outgoing device frames in TX_buf and sends them over a serial port, a UDP client or a TCP
 * socket, chosen by cbf.chType. It reads and checks the replies into RX_buf, and it also converts
 * dates between the solar and Christian calendars. A command exchange first fills TX_buf with a
 * header from frame_header, frame_A_header or frame_B_header, then adds data and a checksum.
 * send_this_frame then transmits the frame, and RETRY_get_PW_ack waits for the reply, resending
 * between attempts. The header builders must run first because they set carrsNos, TX_bytes,
 * currCmd and currFrmNo, which the checksum, send and receive code all depend on. Results travel
 * through the shared link_status field, and the new-format receive paths leave the reply's frame
 * type byte at RX_buf[RX_index+1].
 */
using System;
using System.Windows.Forms;
using System.IO.Ports;
using System.Net;
using System.Threading;
using System.Net.Sockets;

namespace ixreRel
{
	internal partial class LinkBase
	{
		// form defined in NetTypes
		public const byte FRM_PW1400 = 1;
		public const byte FRM_PW1410 = 2;
		public const byte FRM_RAW_DATA	=3;

		#region (*)  - cmd errNo defined
		// link_status defined
		public const short link_ok				=0;
		public const short LINK_OK				=0;
		public const short link_to				=1001;
		public const short link_err		=1002;
		// xGetStatus defined
		public const byte	xGetStatus			=0;
		public const byte xGetChkSum		=1;
		public const byte xGetMvStatus		=2;
		public const byte xGetMvResp		=3;
		public const byte xGetNewAck		=4;
		public const byte xGetIBlks			=6;

		public const int PW_PORT			=10001;

		// RC types defined
		private const byte rcType14		=14;
		private const byte J_RC_TYPE15	=15;

		// SEND_DATA_HDR_LEN defined
		public const byte SEND_DATA_HDR_LEN	=10;

		// suggested subfunctions defined
		public const byte SUB_WO_FINGERS	=1;
		public const byte SUB_F_CARDS	=2;
		// new suggested subfunctions defined
		public const byte SUB_TERMINATE	=3;
		public const byte SUB_GET_RAM	=4;
		public const byte SUB_GET_IOS	=5;
		public const byte SUB_MOVE_HEAD	=6;
		public const byte SUB_FOOD_LIST	=7;
		public const byte SUB_FOOD_PROG	=8;
		public const byte SUB_GET_DAYS_TBL	=9;
		public const byte CMD_GPRS_HOURS			=1;
		public const byte CMD_DISCNT_GPRS			=2;
		public const byte CMD_SET_TIME		=3;
		public const byte CMD_CLEAR_ITEM	=4;
		public const byte CMD_WRITE_DATA	=5;
		public const byte statusCmd			=6;
		public const byte CMD_OLD_STATUS =6;
		public const byte CMD_READ_DATA	=7;
		public const byte passCmd			=8;
		public const byte CMD_PASSWORD	=8;
		public const byte CMD_NEW_STATUS	=9;
		public const byte monitorCmd		=10;
		public const byte CMD_MONITOR		=10;
		public const byte groupCmd			=11;
		public const byte CMD_GROUPS		=11;
		public const byte modeCmd			=12;
		public const byte CMD_IO_MODE		=12;
		public const byte allowedCmd		=13;
		public const byte newFCardsCmd		=14;
		public const byte magcmd			=15;
		public const byte dumpCmd			=27;
		public const byte kCardsCmd			=29;
		public const byte keys1200Cmd		=29;
		public const byte blkCmd			=30;
		public const byte fcardscmd			=31;
		public const byte alarmCmd			=32;
		public const byte ioCardsCmd		=33;
		public const byte anavinCmd			=34;
		public const byte actsCmd			=35;
		public const byte lightCmd			=36;
		public const byte CMD_DAYLIGHT		=36;
		public const byte hysInitCm			=37;
		public const byte hangupCmd			=38;
		public const byte onceCmd			=39;
		public const byte newOnvCmd			=40;
		public const byte recoverCmd		=41;
		public const byte paramsCmd			=43;
		public const byte vadeMenuCmd		=44;
		public const byte terminateCmd		=45;
		public const byte guestsCmd			=46;
		public const byte formCmd			=47;
		public const byte lastRecCmd		=48;
		public const byte scanCmd			=49;
		public const byte keys1400Cmd		=50;
		public const byte CMD_1400KEYS		=50;
		public const byte newKCardsCmd		=50;
		public const byte woFngrCmd			=51;
		public const byte mv1200Cmd=60;
		public const byte getTempBufCmd=61;
		public const byte mv1200EndCmd=62;
		public const byte clrTempBufCmd=63;
		public const byte fastMvCmd=64;
		public const byte sendAudioCmd=121;

		public const byte zCMD_CLEAR_CARDS  = 147;
		public const byte zCMD_SEND_CARDS   = 148;
		public const byte zCMD_GET_CARDS    = 149;
		public const byte zGetTmplsListCmd  = 150;
		public const byte zDownloadTmplCmd  = 151;
		public const byte zUploadTmplCmd    = 152;
		public const byte zEraseTmplCmd     = 153;
		public const byte eraseAllTmplCmd		= 154;

		public const byte IfInMntrCmd  = 91;
		public const byte adjustPWMCmd = 92;

		public const byte	sendAckCmd		=95;
		public const byte waitCardCmd		= 99;
		public const byte senseCardCmd		=100;

		public const byte initHayesCmd		=101;
		public const byte dialHayesCmd		=102;
		public const byte manualConnectCmd	=103;
		public const byte hangupHayesCmd	=104;
		
		public const byte sendNewAckCmd		=105;
		public const byte newFormCmd		=106;
		#endregion

		// look for io_type_mask
		public const byte CH_232_MASK=0x01;
		/// <summary>
		/// One bit per channel. The header builders put the bit for cbf.chType into header byte 10
		/// and add CH_VIA_MASK when cbf.viaF is 1; channel types 2 and 8 share the second bit.
		/// </summary>
		public const byte CH_422_MASM=0x02;
		public const byte CH_MDM_MASK=0x04;
		public const byte CH_HYS_MASK=0x08;
		public const byte CH_485_MASK=0x10;
		public const byte CH_NET_MASK=0x20;
		public const byte CH_USB_MASK=0x40;
		public const byte CH_VIA_MASK=0x80;

		// carriers and frame formats
		public const byte syncc				=221;
		/// <summary>
		/// Every outgoing frame begins with carrsNos-1 carrier bytes and one syncc. The receivers
		/// need six consecutive carrier bytes and then a syncc before they read a frame, and
		/// pcCarrier is the carrier they expect in replies.
		/// </summary>
		public const byte pcCarrier			=238;
		public const byte ioCarrier			=113;
		public const byte scanCarr			=112;
		public const byte baudCar			=68;
		public const byte all485Carr		=162;
		public const byte sc485Carr			=178;
		public const byte baudAck			=204;

		/// <summary>
		/// Type A headers are 14 bytes and type B headers are 26. Each frame carries its total
		/// length, header plus data plus a 2-byte little-endian checksum, as a little-endian pair
		/// at header bytes 2 and 3.
		/// </summary>
		public const byte typeAHeader		=200;
		public const byte typeAHdrLen		=14;
		public const byte typeAErrNoPos		=14;
		public const byte typeBHeader		=201;
		public const byte typeBHdrLen		=26;
		public const byte typeBDataPos		=27;
		public const byte typeCHeader		=202;
		public const byte typeCHdrLen		=7;
		public const byte dataHdrLen		=19;
		public const byte FRM_B_TYPE		=201;
		public const byte FRM_B_HDR_LEN		=26;
		public const byte FRM_B_DATA_POS	=27;
		public const byte FRM_A_HDR_LEN		=14;
		public const byte OLD_FRM_HDR_LEN	=25;

		public const int CBR_19200=19200;
		public const int CBR_9600=9600;
		public const int CBR_4800=4800;
		public const int CBR_2400=2400;
		public const int CBR_1200=1200;
		public const int CBR_38400=38400;
		public const int CBR_57600=57600;
		public const int CBR_115200=115200;
		public const int CBR_230400=230400;
		public const int CBR_460800=460800;
		public const int CBR_921600=921600;

		/// <summary>
		/// Parsed reply header. set_RX_HEADER and gprs_set_RX_HEADER fill it from little-endian
		/// pairs, and dataLen is the frame length minus 14 header bytes and 2 checksum bytes; chk
		/// and carr are not set by those parsers.
		/// </summary>
		public struct FRAME_A_HEADER_TYPE
		{
			public byte frmType;
			public byte hdrLen;
			public ushort frmLen;
			public ushort dest;
			public ushort cmd;
			public ushort source;
			public byte linkBits;
			public byte sysId;
			public byte frmNo;
			public byte errNo;
			public ushort chk;
			public byte carr;
			public ushort dataLen;
		}

		/// <summary>
		/// Offsets into a status reply, counted from RX_index. Every new-format receive path leaves
		/// the frame type at RX_index+1, and most of these positions hold 4-byte little-endian
		/// values read with get_frame_buffer_long.
		/// </summary>
		private const byte WO_FINGERS_POS			= 15;
		private const byte WO_FINGERS_TOP_POS		= 19;
		private const byte WO_FINGERS_BOT_POS		= 23;
		private const byte F_CARDS_POS				= 27;
		private const byte F_CARDS_TOP_POS			= 31;
		private const byte F_CARDS_BOT_POS			= 35;
		private const byte TEDAD_POS				= 39;
		private const byte HEAD_POS					= 43;
		private const byte TAIL_POS					= 47;
		private const byte IO_BUF_POS				= 51;
		private const byte IO_BUF_END_POS			= 55;
		private const byte IO_REC_TYPE_POS			= 59;
		private const byte PW800_BUF_POS			= 60;
		private const byte PW800_REC_LEN_POS		= 64;
		private const byte FOOD_PROG_TOP_POS		= 65;
		private const byte FOOD_PROG_BOT_POS		= 69;
		private const byte FOOD_LIST_TOP_POS		= 73;
		private const byte FOOD_LIST_BOT_POS		= 77;

		private const byte SW_VER_YY_POS			= 81;
		private const byte SW_VER_WK_POS			= 82;
		private const byte SYS_SERIAL_POS			= 83;

		private static bool receiveDoneF;

		private static ushort tcpBytes;
		/// <summary>
		/// Set by get_pw1410_NEW_status when the reported firmware is year 90 week 37 or later.
		/// When set, type B headers get bit 0x80 in byte 13, and get_PW_ack0 requires the reply's
		/// frame number to match.
		/// </summary>
		public bool useFrmNoF;
		private byte frmChkLo;
		private byte frmChkHi;
		/// <summary>
		/// Command and frame number of the last header built; wait_GPRS_FRAME discards replies
		/// whose header does not carry these same values.
		/// </summary>
		private ushort currCmd;
		private byte currFrmNo;
		private IPEndPoint RemoteIpEndPoint;

		public byte sw_ver_YY;
		public byte sw_ver_WK;
		/// <summary>
		/// Preamble length, set by set_carrier_params. It is also the TX_buf index of the first
		/// header byte, so every header write and every checksum is offset by it.
		/// </summary>
		public short carrsNos;
		public short link_status;
		public NetTypes.LINK_PARAMS_TYPE cbf;	// CONNECT BLOCK FIELD
		/// <summary>
		/// Copy of the link-bits header byte written by the last header builder.
		/// </summary>
		public byte bonesLink;

		/// <summary>
		/// Header of the last new-format reply. RETRY_get_PW_ack reads errNo from it to decide
		/// whether to retry.
		/// </summary>
		public FRAME_A_HEADER_TYPE RX_hdr;

		/// <summary>
		/// Sum stored by get_sum for old-format frames; the old-format receive paths compare the
		/// checksum the device returns against it.
		/// </summary>
		public ushort check_sum;
		/// <summary>
		/// Receive buffer of 5000 bytes. On the UDP channel it is replaced by the array
		/// UdpClient.Receive returns, so its length then equals the last datagram's.
		/// </summary>
		public byte[] RX_buf;
		public byte[] TX_buf;
		/// <summary>
		/// RX_bytes counts the bytes stored by the old-format readers, and RX_index marks where the
		/// current frame begins in RX_buf. TX_bytes is set by the header builders.
		/// </summary>
		public short RX_bytes;
		public short RX_index;
		public short TX_bytes;

		private UdpClient udpClient;
		public SerialPort comPort;
		/// <summary>
		/// True only when open_COM opened a serial port; the close methods check it before touching
		/// comPort.
		/// </summary>
		public bool comUsedF;

		public byte ioRecType;

		/// <summary>
		/// Address ranges taken from the status reply by get_pw1410_NEW_status.
		/// </summary>
		public uint wo_fingers_top;
		public uint wo_fingers_bot;
		public uint food_prog_top;
		public uint food_prog_bot;
		public uint food_list_top;
		public uint food_list_bot;
		public uint f_cards_top;
		public uint f_cards_bot;

		public uint pw1410_pw800_buf;
		public uint pw1410_pw800_recLen;
		public uint pw1410_tedad;
		public uint pw1410_head;
		public uint pw1410_tail;
		public uint pw1410_ioBuf_top;
		public uint pw1410_ioBuf_end;
		public byte pw1410_ioRec_len;
		public byte pw1410_ioRec_type;

		public uint sysSerNo;
		public uint gateNumber;

		/// <summary>
		/// Assembles four bytes starting at ix, least significant first. For example, bytes
		/// 0x01,0x02,0x03,0x04 give 0x04030201.
		/// </summary>
		public uint get_frame_buffer_long(byte ix)
		{
			uint hi,lo,res,tmp;

			res=RX_buf[ix];
			tmp=RX_buf[ix+1];
			tmp<<=8;
			lo=RX_buf[ix+2];
			lo<<=16;
			hi=RX_buf[ix+3];
			hi<<=24;
			return(hi+lo+tmp+res);
		}
		/// <summary>
		/// Sends a type-B status request with no data and parses the reply's fields into this
		/// object's public members. It returns link_status, and the fields are left unchanged when
		/// the exchange fails.
		/// </summary>
		public short get_pw1410_NEW_status()
		{
			short hdrIdx=0;
			short dLen=0;
			// With zero data length, hdrIdx comes back as the index just past the 26-byte header,
			// which is exactly where the checksum goes.
			frame_B_header(ref hdrIdx,dLen,CMD_NEW_STATUS,1);
			ushort csm=new_get_sum(dLen);
			put_checkSum(hdrIdx,csm);
			send_this_frame();
			// One call to RETRY_get_PW_ack covers up to cbf.maxRetry attempts; the reply lands in
			// RX_buf with its frame type at RX_index+1.
			RETRY_get_PW_ack(false,cbf.maxRetry,CMD_NEW_STATUS,0,1);
			if(link_status!=0)
				return(link_status);
			// Frame length from the little-endian pair at header bytes 2 and 3, which sit at
			// RX_index+3 and RX_index+4.
			ushort len=(ushort)((ushort)(RX_buf[RX_index+4]*256)+(ushort)RX_buf[RX_index+3]);
			// Only frames longer than 112 bytes reach the version bytes at offsets 81 and 82;
			// shorter replies are treated as version 0/0, which also disables the serial number
			// and frame-number checks below.
			if(len>112)
			{
				sw_ver_YY=RX_buf[RX_index+(int)(SW_VER_YY_POS)];
				sw_ver_WK=RX_buf[RX_index+(int)(SW_VER_WK_POS)];
			}
			else
			{
				sw_ver_YY=0;
				sw_ver_WK=0;
			}
			wo_fingers_top=get_frame_buffer_long((byte)(RX_index+(int)(WO_FINGERS_TOP_POS)));
			wo_fingers_bot=get_frame_buffer_long((byte)(RX_index+(int)(WO_FINGERS_BOT_POS)));
			f_cards_top=get_frame_buffer_long((byte)(RX_index+(int)(F_CARDS_TOP_POS)));
			f_cards_bot=get_frame_buffer_long((byte)(RX_index+(int)(F_CARDS_BOT_POS)));
			pw1410_tedad=get_frame_buffer_long((byte)(RX_index+(int)(TEDAD_POS)));
			pw1410_head=get_frame_buffer_long((byte)(RX_index+(int)(HEAD_POS)));
			pw1410_tail=get_frame_buffer_long((byte)(RX_index+(int)(TAIL_POS)));
			pw1410_ioBuf_top=get_frame_buffer_long((byte)(RX_index+(int)(IO_BUF_POS)));
			pw1410_ioBuf_end=get_frame_buffer_long((byte)(RX_index+(int)(IO_BUF_END_POS)));
			pw1410_ioRec_type=RX_buf[(byte)(RX_index+(int)(IO_REC_TYPE_POS))];
			pw1410_pw800_buf=get_frame_buffer_long((byte)(RX_index+(int)(PW800_BUF_POS)));
			pw1410_pw800_recLen=RX_buf[(byte)(RX_index+(int)(PW800_REC_LEN_POS))];
			food_prog_top=get_frame_buffer_long((byte)(RX_index+(int)(FOOD_PROG_TOP_POS)));
			food_prog_bot=get_frame_buffer_long((byte)(RX_index+(int)(FOOD_PROG_BOT_POS)));
			food_list_top=get_frame_buffer_long((byte)(RX_index+(int)(FOOD_LIST_TOP_POS)));
			food_list_bot=get_frame_buffer_long((byte)(RX_index+(int)(FOOD_LIST_BOT_POS)));
			// Versions compare as year then week. For example, 90/18 and 91/01 pass, while 90/17
			// and 89/52 fail.
			if(sw_ver_YY>90||(sw_ver_YY==90&&sw_ver_WK>=18))
				sysSerNo=get_frame_buffer_long((byte)(RX_index+(int)(SYS_SERIAL_POS)));
			else
				sysSerNo=0;
			if(sw_ver_YY>90||(sw_ver_YY==90&&sw_ver_WK>=37))
				useFrmNoF=true;
			else
				useFrmNoF=false;
			// The record length is set only for the two known record types; any other type leaves
			// the previous pw1410_ioRec_len.
			if(pw1410_ioRec_type==rcType14)
				pw1410_ioRec_len=14;
			else if(pw1410_ioRec_type==J_RC_TYPE15)
				pw1410_ioRec_len=20;
			return(link_status);
		}
		// time funcs tables
		private byte[] m_table=
			{
				10,30,
				11,30,
				9,29,
				11,31,
				10,31,
				10,31,
				9,31,
				9,31,
				9,31,
				8,30,
				9,30,
				9,30
			};
		/// <summary>
		/// Pairs of (day offset, month length) for each solar month, indexed by (month-1)*2 in
		/// new_shToMil. m_table above has the same layout per Christian month and is used by
		/// new_milToSh.
		/// </summary>
		private byte[] sh_table=
			{
				20,31,
				20,30,
				21,31,
				21,30,
				22,31,
				22,31,
				22,30,
				22,31,
				21,30,
				21,31,
				20,31,
				19,28
			};
		/// <summary>
		/// One 0/1 flag per two-digit solar year. chk_shams_leap rotates the index so that year 76
		/// reads entry 0 and year 75 reads entry 99.
		/// </summary>
		private byte[] shams_leap_tbl=
			{
				0,0,0,1,0,0,0,1,0,0,
				0,1,0,0,0,1,0,0,0,1,
				0,0,0,1,0,0,0,1,0,0,
				0,0,1,0,0,0,1,0,0,0,
				1,0,0,0,1,0,0,0,1,0,
				0,0,1,0,0,0,1,0,0,0,
				1,0,0,0,0,1,0,0,0,1,
				0,0,0,1,0,0,0,1,0,0,
				0,1,0,0,0,1,0,0,0,1,
				0,0,0,1,0,0,0,0,1,0
			};

		/// <summary>
		/// The frame-number check starts off until a status reply proves the firmware supports it.
		/// </summary>
		public LinkBase()
		{
			useFrmNoF=false;
			RX_buf=new byte[5000];
			TX_buf=new byte[5000];
		}
		// send func defined
		public short send_ETHERNET(byte[] txBuf,short len)
		{
			// On any send exception, the error is logged and link_err is both stored and returned;
			// success returns 0 without changing link_status.
			try
			{
				udpClient.Send(txBuf,len);
			
			}
			catch (Exception err)
			{
				Console.WriteLine(err.ToString());
				link_status=link_err;
				return(link_err);
			}
			return (0);
		}
		public void send_this_frame()	//	only called in pw1410/1500 mode
		{
			short i;
			// The count written is TX_bytes+1 bytes, starting at TX_buf[0].
			short size_of_pak=((short)(TX_bytes+1));
			if(cbf.chType==4)
			{
				
				// Channel type 4 returns here with link_status cleared, before any of the writes
				// below.
				i=1;
				link_status=0;
				while(link_status==0&&i<=TX_bytes)
				{
					i++;
				}
				return;
			}
			// Channel 6 uses UDP and channel 10 uses the TCP socket, and 2007 marks a TCP send
			// failure. Every other type writes to comPort, so open_COM must have run for those
			// types.
			if(cbf.chType!=6&&cbf.chType!=10)
				comPort.Write(TX_buf,0,(int)size_of_pak);
			else
				if(cbf.chType==6)
				send_ETHERNET(TX_buf,size_of_pak);
			else
				if(cbf.chType==10)
			{
				try
				{
					cbf.xTCP.Send((byte[])TX_buf,0,size_of_pak,SocketFlags.None);
					link_status=LINK_OK;
				}
				catch
				{
					link_status=2007;
				}
			}
		}
		/// <summary>
		/// Hardware types 4 and 5 use the new type A/B frames, the short preamble and the header
		/// checks in get_PW_ack0; all other types use the old format.
		/// </summary>
		public bool pw1410_or_pw1500()
		{
			if(cbf.hwType==4||cbf.hwType==5)
				return true;
			else
				return false;			
		}
		/// <summary>
		/// Picks the preamble length and carrier byte. New-format hardware uses 10 bytes, or 20 on
		/// UDP; older hardware uses 100, or 220 on UDP. Channels 5 and 6 send the low byte of sysNo
		/// as carrier, and the rest send pcCarrier.
		/// </summary>
		public void set_carrier_params(ref byte carr)
		{
			if(!pw1410_or_pw1500())
			{
				if(cbf.chType==6)
					carrsNos=220;
				else
					carrsNos=100;
			}
			else
			{
				if(cbf.chType==6)
					carrsNos=20;
				else
					carrsNos=10;
			}
			if(cbf.chType==6||cbf.chType==5)
				carr=(byte)cbf.sysNo;
			else
				carr=pcCarrier;
		}
		/// <summary>
		/// Old-format checksum: a 16-bit wrapping sum of the 25 header bytes plus the data,
		/// starting at carrsNos. It is kept in check_sum so the reply's echoed sum can be compared
		/// with it.
		/// </summary>
		public ushort get_sum(short dataLen)
		{
			short i,j;
			ushort sum=0;
			j=(short)(25+dataLen);
			i=0;
			for(;i<j;i++)
				sum+=(ushort)TX_buf[carrsNos+i];
			check_sum=sum;
			return(sum);
		}
		// packet management function defined
		public void frame_header(ushort cmd,short datLen,ref short j)
		{
			// Builds the old 25-byte header, followed by data and 4 trailing bytes.
			short i;
			byte carr=0;

			// The total frame length, 25+datLen+4, is written big-endian at bytes 2 and 3, unlike
			// the little-endian type A/B headers. For datLen 10 the bytes are 0 and 39.
			j=(short)(25+datLen+4);
			set_carrier_params(ref carr);
			for(i=0;i<carrsNos-1;i++)
				TX_buf[i]=carr;
			// The sync byte sits just before carrsNos, so the header always begins at index
			// carrsNos.
			TX_buf[carrsNos-1]=syncc;
			TX_buf[carrsNos]=(byte)cbf.sysNo;
			TX_buf[carrsNos+1]=(byte)cmd;
			TX_buf[carrsNos+2]=(byte)(j/256);//highByte;
			TX_buf[carrsNos+3]=(byte)(j%256);//lowByte;
			for(i=0;i<21;i++)
				TX_buf[carrsNos+4+i]=0;
			TX_buf[carrsNos+16]=0;TX_buf[carrsNos+17]=0;TX_buf[carrsNos+18]=0;
			TX_buf[carrsNos+19]=0x60;
			TX_buf[carrsNos+20]=0;
			// Link bits by channel type: 3→0x01, 2 and 8→0x02, 1→0x04, 4→0x08, 5→0x10, 6→0x20. Any
			// other type leaves 0, and 0x80 is added below when going via another unit.
			switch(cbf.chType)
			{
				case 3:
					TX_buf[carrsNos+20]+=0x1;
					break;
				case 2:
					TX_buf[carrsNos+20]+=0x02;
					break;
				case 1:
					TX_buf[carrsNos+20]+=0x04;
					break;
				case 4:
					TX_buf[carrsNos+20]+=0x08;
					break;
				case 5:
					TX_buf[carrsNos+20]+=0x10;
					break;
				case 6:
					TX_buf[carrsNos+20]+=0x20;
					break;
				case 8:
					TX_buf[carrsNos+20]+=0x02;
					break;
			}
			if(cbf.viaF==1)
				TX_buf[carrsNos+20]+=(byte)0x80;
			bonesLink=TX_buf[carrsNos+20];
			// System id code is 10 for sysId 1 and 51 for sysId 2, otherwise 0. A sysNo of 0
			// overrides the code with 255.
			switch(cbf.sysId)
			{
				case 1:
					TX_buf[carrsNos+21]=10;
					break;
				case 2:
					TX_buf[carrsNos+21]=51;
					break;
				default:
					TX_buf[carrsNos+21]=0;
					break;
			}
			if(cbf.sysNo==0)
				TX_buf[carrsNos+21]=255;

			TX_buf[carrsNos+22]=0;
			TX_buf[carrsNos+23]=0;
			if(cbf.viaF==1)
			{
				TX_buf[carrsNos+22]=cbf.hwType;
			}
			// j is reused to return the data start index. For example, with carrsNos 100 and
			// datLen 10, j is 125 and TX_bytes is 139.
			j=(short)(carrsNos+25);
			TX_bytes=(short)(carrsNos+25+datLen+4);
		}
		public bool initConnect(ushort no,bool chkOnce)
		{
			link_status=LINK_OK;
			if(cbf.chType!=2||cbf.chType!=1)
				return(true);
			else
				return(false);
		}
		public void init232(int baud)
		{
			comPort.BaudRate=baud;
		}
		/// <summary>
		/// Reads one byte using comPort.ReadTimeout. On any exception it sets link_to and returns
		/// 255, so callers must test link_status, because 255 can also be a real byte.
		/// </summary>
		public byte get_COMM()
		{
			try
			{
				int c=comPort.ReadByte();
				link_status=LINK_OK;
				return((byte)c);
			}
			catch
			{
				link_status=link_to;
				return(255);
			}
		}
		/// <summary>
		/// Waits for six consecutive carr bytes; any other byte restarts the count, and tmOut is
		/// the limit per byte. It then skips bytes, with a 100 ms limit each, until a syncc
		/// arrives. It returns false with link_to on any timeout.
		/// </summary>
		public bool wait_sync(ushort tmOut,byte carr)
		{
			byte c;
			byte carrs=0;
			link_status=link_to;
			comPort.ReadTimeout=tmOut;
			do
			{
				c=get_COMM();
				if(link_status==link_to)
					return(false);
				if(c==carr)
					carrs++;
				else
					carrs=0;
			} while(carrs<6);
			comPort.ReadTimeout=100;
			do
			{
				c=get_COMM();
				if(link_status==link_to)
					return(false);
			} while(c!=syncc);
			link_status=LINK_OK;
			return(true);
		}

		/// <summary>
		/// Only channel types 2, 3, 5 and 8 use a serial port. For the other types comUsedF is
		/// cleared and nothing is opened.
		/// </summary>
		public void open_COM()
		{
			if ((cbf.chType==3)||(cbf.chType==5)||
				(cbf.chType==2)||(cbf.chType==8))
				comUsedF=true;
			else
			{
				comUsedF=false;
				return;
			}
			comPort=new SerialPort();
			comPort.PortName="COM"+cbf.comPort.ToString();
			// The port name is "COM" followed by cbf.comPort, for example COM3; the framing
			// settings are applied after Open.
			comPort.Open();
			comPort.Parity=Parity.None;
			comPort.DataBits=8;
			comPort.StopBits=StopBits.One;
		}
		public void close_COM()
		{
			if (comUsedF==true)
				comPort.Close();
		}
		/// <summary>
		/// Closes the UDP client on channel 6 and otherwise the serial port if one was opened; the
		/// channel-10 socket is not touched here.
		/// </summary>
		public void close_MEDIA()
		{
			if(cbf.chType==6)
				udpClient.Close();
			else if (comUsedF==true)
				comPort.Close();
		}
		public void setBreak()
		{
			comPort.BreakState=true;
		}
		public void offBreak()
		{
			comPort.BreakState=false;
		}

		/// <summary>
		/// Sets the serial speed on both the PC and the device. It returns true on every path that
		/// finishes.
		/// </summary>
		public bool setBaud232(int baud,byte sysN,bool globalF)
		{
			byte hdl;
			bool resVal=true;
			byte ix;
			byte[] phabt=new byte[80];
			// New-format hardware, a global request, or a via link of type 4 or 5 only needs the
			// local speed change followed by a short break and two 0x80 bytes. Unless globalF is
			// set, the method stops there.
			if((pw1410_or_pw1500()||globalF)||
				(cbf.viaF==1&&(cbf.viaType==4||cbf.viaType==5)))
			{
				init232(baud);
				setBreak();
				Thread.Sleep(15);
				offBreak();
				Thread.Sleep(2);
				for(ix=0;ix<3;ix++)
					phabt[ix]=0x80;
				comPort.Write(phabt,0,2);
				resVal=true;
				Thread.Sleep(5);
				if(globalF==false)
					return(resVal);
			}
			// Speed code sent to the device: 115200→10, 57600→9, 38400→8, 9600→2; 19200 and any
			// other rate →1.
			switch (baud)
			{
				case CBR_115200:
					hdl=10;
					break;
				case CBR_57600:
					hdl=9;
					break;
				case CBR_38400:
					hdl=8;
					break;
				case CBR_19200:
					hdl=1;
					break;
				case CBR_9600:
					hdl=2;
					break;
				default:
					hdl=1;
					break;
			}

			link_status=0;
			// The speed command is always sent at 2400 baud, after a 500 ms break.
			init232(CBR_2400);
			setBreak();
			Thread.Sleep(500);
			offBreak();
			resVal=false;
			if (link_status==0)
			{
				// Packet of 56 bytes: 50 baudCar, syncc, system number, three zeros and the speed
				// code.
				for(ix=0;ix<50;ix++)
					phabt[ix]=baudCar;
				phabt[50]=syncc;
				phabt[51]=sysN;
				phabt[52]=0;
				phabt[53]=0;
				phabt[54]=0;
				phabt[55]=hdl;
				comPort.Write(phabt,0,56);
				Thread.Sleep(200);
				// After 200 ms both sides switch to the new speed, and a second preamble is sent
				// at that rate.
				init232(baud);
				Thread.Sleep(200);
				for(ix=0;ix<50;ix++)
					phabt[ix]=baudCar;
				phabt[50]=syncc;
				comPort.Write(phabt,0,51);
				resVal=true;
			}
			return(resVal);
		}
		/// <summary>
		/// Channels 4, 6, 7 and 10 need no speed setup. Serial channels 3, 5 and 8 without ioAuto
		/// only set the local port speed. Channel 2 returns true without a handshake, and all other
		/// cases go through setBaud232.
		/// </summary>
		public bool setBaud(ushort sysNo,bool globalF)
		{
			bool resVal=true;
			link_status=0;
			if (cbf.chType==7)
				return true;
			if (cbf.chType==4)
				return true;
			if (cbf.chType==6)
    			return true;
			if (cbf.chType==10)
      				return true;
			byte baudMask=new byte();
			baudMask=0x01;
			if((cbf.ioAuto==0)&&(cbf.chType==3||cbf.chType==5||cbf.chType==8))
			{
				init232(cbf.baudrate);
				return true;
			}
			baudMask&=0x0f;
			if (cbf.chType==2)
				{
				if(cbf.ioAuto==1)
					baudMask+=0x80;
				}
			resVal=true;
			if(cbf.chType!=2)
				resVal=setBaud232(cbf.baudrate,(byte)sysNo,globalF);
			return(resVal);
		}
		/// <summary>
		/// Builds a type-B header and returns in j the index where data starts. For example, with
		/// carrsNos 10 and dataLen 10, the length field is 38, data starts at 36, the checksum goes
		/// at 46 and 47, and TX_bytes is 48.
		/// </summary>
		public void frame_B_header(ref short j,short dataLen,ushort cmd,byte frmNo)
		{
			byte i;
			byte carr=0;
			short frmLen;
			// The TCP channel always uses the shorter type-A header instead.
			if(cbf.chType==10)
			{
				frame_A_header(ref j,dataLen,cmd,frmNo);
				return;
			}
			set_carrier_params(ref carr);
			// This preamble fill assumes carrsNos is at least 1; set_carrier_params always sets it
			// to 10 or more.
			for(i=0;i<carrsNos-1;i++)
				TX_buf[i]=carr;
			TX_buf[carrsNos-1]=syncc;
			TX_buf[carrsNos]=FRM_B_TYPE;
			TX_buf[carrsNos+1]=FRM_B_HDR_LEN;
			// The frame length counts the header, the data and the 2 checksum bytes, but not the
			// preamble.
			frmLen=(short)(FRM_B_HDR_LEN+dataLen+2);
			TX_buf[carrsNos+2]=(byte)(frmLen%256);
			TX_buf[carrsNos+3]=(byte)(frmLen/256);
			TX_buf[carrsNos+4]=(byte)(cbf.sysNo%256);
			TX_buf[carrsNos+5]=(byte)(cbf.sysNo/256);
			TX_buf[carrsNos+6]=(byte)(cmd%256);
			TX_buf[carrsNos+7]=(byte)(cmd/256);
			// Source 0xffff. Replies are accepted only when their destination is 0xffff and their
			// source is cbf.sysNo.
			TX_buf[carrsNos+8]=0xff;
			TX_buf[carrsNos+9]=0xff;
			switch(cbf.chType)
			{
				case 3:
					TX_buf[carrsNos+10]=CH_232_MASK;
					break;
				case 2:
					TX_buf[carrsNos+10]=CH_422_MASM;
					break;
				case 1:
					TX_buf[carrsNos+10]=CH_MDM_MASK;
					break;
				case 4:
					TX_buf[carrsNos+10]=CH_HYS_MASK;
					break;
				case 5:
					TX_buf[carrsNos+10]=CH_485_MASK;
					break;
				case 6:
					TX_buf[carrsNos+10]=CH_NET_MASK;
					break;
				case 7:
					TX_buf[carrsNos+10]=CH_USB_MASK;
					break;
				case 8:
					TX_buf[carrsNos+10]=CH_422_MASM;
					break;
			}
			if(cbf.viaF==1)
				TX_buf[carrsNos+10]+=CH_VIA_MASK;
			bonesLink=TX_buf[carrsNos+10];
			if(cbf.sysId==1)
				TX_buf[carrsNos+11]=10;
			else if(cbf.sysId==2)
				TX_buf[carrsNos+11]=51;
			else
				TX_buf[carrsNos+11]=0;
			if(cbf.sysNo==0)
				TX_buf[carrsNos+11]=255;
			TX_buf[carrsNos+12]=frmNo;
			TX_buf[carrsNos+13]=0;
			// Bit 0x80 of byte 13 asks for frame-number checking; only headers built after a new
			// status reply set it.
			if(useFrmNoF)
				TX_buf[carrsNos+13]|=0x80;
			for(i=20;i<=25;i++)
				TX_buf[carrsNos+i]=0;
			currCmd=cmd;
			currFrmNo=frmNo;
			// Bytes 14 to 19 of the header are not written here, so they keep whatever an earlier
			// frame left in TX_buf.
			j=(short)(carrsNos+FRM_B_HDR_LEN);
			TX_bytes=(short)(carrsNos+FRM_B_HDR_LEN+dataLen+2);
		}
		/// <summary>
		/// Same layout as frame_B_header but with a 14-byte header and no frame-number flag. For
		/// dataLen 10, the length field is 26 and data starts at carrsNos+14.
		/// </summary>
		public void frame_A_header(ref short j,short dataLen,ushort cmd,byte frmNo)
		{
			byte i;
			byte carr=0;
			short frmLen;
			set_carrier_params(ref carr);
			for(i=0;i<carrsNos-1;i++)
				TX_buf[i]=carr;
			TX_buf[carrsNos-1]=syncc;
			TX_buf[carrsNos]=typeAHeader;
			TX_buf[carrsNos+1]=FRM_A_HDR_LEN;
			frmLen=(short)(FRM_A_HDR_LEN+dataLen+2);
			TX_buf[carrsNos+2]=(byte)(frmLen%256);
			TX_buf[carrsNos+3]=(byte)(frmLen/256);
			TX_buf[carrsNos+4]=(byte)(cbf.sysNo%256);
			TX_buf[carrsNos+5]=(byte)(cbf.sysNo/256);
			TX_buf[carrsNos+6]=(byte)(cmd%256);
			TX_buf[carrsNos+7]=(byte)(cmd/256);
			TX_buf[carrsNos+8]=0xff;
			TX_buf[carrsNos+9]=0xff;
			switch(cbf.chType)
			{
				case 3:
					TX_buf[carrsNos+10]=CH_232_MASK;
					break;
				case 2:
					TX_buf[carrsNos+10]=CH_422_MASM;
					break;
				case 1:
					TX_buf[carrsNos+10]=CH_MDM_MASK;
					break;
				case 4:
					TX_buf[carrsNos+10]=CH_HYS_MASK;
					break;
				case 5:
					TX_buf[carrsNos+10]=CH_485_MASK;
					break;
				case 6:
					TX_buf[carrsNos+10]=CH_NET_MASK;
					break;
				case 7:
					TX_buf[carrsNos+10]=CH_USB_MASK;
					break;
				case 8:
					TX_buf[carrsNos+10]=CH_422_MASM;
					break;
			}
			if(cbf.viaF==1)
				TX_buf[carrsNos+10]+=CH_VIA_MASK;
			bonesLink=TX_buf[carrsNos+10];
			if(cbf.sysId==1)
				TX_buf[carrsNos+11]=10;
			else if(cbf.sysId==2)
				TX_buf[carrsNos+11]=51;
			else
				TX_buf[carrsNos+11]=0;
			if(cbf.sysNo==0)
				TX_buf[carrsNos+11]=255;
			TX_buf[carrsNos+12]=frmNo;
			TX_buf[carrsNos+13]=0;
			currCmd=cmd;
			currFrmNo=frmNo;
			j=(short)(carrsNos+FRM_A_HDR_LEN);
			TX_bytes=(short)(carrsNos+FRM_A_HDR_LEN+dataLen+2);
		}
		/// <summary>
		/// Checksum for type A/B frames: the sum of header and data, wrapping at 16 bits. The
		/// header length is read from the type byte at carrsNos, so a header builder must have run
		/// first.
		/// </summary>
		public ushort new_get_sum(short dataLen)
		{
			short i,len;
			ushort sum=0;
			byte hdrLen;
			if(TX_buf[carrsNos]==FRM_B_TYPE)
				hdrLen=FRM_B_HDR_LEN;
			else
				hdrLen=FRM_A_HDR_LEN;
			len=(short)(hdrLen+dataLen);
			for(i=0;i<len;i++)
				sum+=TX_buf[carrsNos+i];
			return(sum);
		}
		/// <summary>
		/// Writes the checksum little-endian at ix and ix+1; new-format callers pass the index just
		/// after the data.
		/// </summary>
		public void put_checkSum(short ix,ushort chk)
		{
			TX_buf[ix]=(byte)(chk%256);
			TX_buf[ix+1]=(byte)(chk/256);
		}
		/// <summary>
		/// Old-format read. After the sync byte, it stores bytes from RX_buf[0] until a 100 ms gap
		/// or a full buffer, so the frame's end is found by silence.
		/// </summary>
		public void getPw1400Frame(ushort tmOut,ushort cmd,byte carr)
		{
			// UDP replies are read with cbf.timeout rather than tmOut.
			if(cbf.chType==6)
			{
				getMacAndFillRxBuf(cbf.timeout,carr,1);
				return;
			}
			link_status=LINK_OK;
			if(!wait_sync(tmOut,carr))
				return;
			comPort.ReadTimeout=100;
			RX_bytes=0;
			RX_index=0;
			// The loop normally ends on a read timeout, which leaves link_to set; the status is
			// restored below once at least one byte has arrived.
			while(RX_bytes<RX_buf.Length)
			{
				RX_buf[RX_bytes]=get_COMM();
				if(link_status!=LINK_OK)
					break;
				RX_bytes++;
			}
			// If nothing followed the sync byte, link_to remains as the result.
			if(RX_bytes==0)
				return;
			link_status=LINK_OK;
		}
		/// <summary>
		/// Decodes a 14-byte header starting at RX_buf[i], reading each pair little-endian.
		/// </summary>
		private void set_RX_HEADER(short i)
		{
			RX_hdr.frmType=RX_buf[i];
			RX_hdr.hdrLen=RX_buf[i+1];
			RX_hdr.frmLen=(ushort)(RX_buf[i+3]*256+RX_buf[i+2]);
			RX_hdr.dest=(ushort)(RX_buf[i+5]*256+RX_buf[i+4]);
			RX_hdr.cmd=(ushort)(RX_buf[i+7]*256+RX_buf[i+6]);
			RX_hdr.source=(ushort)(RX_buf[i+9]*256+RX_buf[i+8]);
			RX_hdr.linkBits=RX_buf[i+10];
			RX_hdr.sysId=RX_buf[i+11];
			RX_hdr.frmNo=RX_buf[i+12];
			RX_hdr.errNo=RX_buf[i+13];
			RX_hdr.dataLen=(ushort)(RX_hdr.frmLen-FRM_A_HDR_LEN-2);
		}
		/// <summary>
		/// Same decoding, but the header starts at index 0 of the given array; the parameter hides
		/// the RX_buf field.
		/// </summary>
		private void gprs_set_RX_HEADER(byte[] RX_buf)
		{
			RX_hdr.frmType=RX_buf[0];
			RX_hdr.hdrLen=RX_buf[1];
			RX_hdr.frmLen=(ushort)(RX_buf[3]*256+RX_buf[2]);
			RX_hdr.dest=(ushort)(RX_buf[5]*256+RX_buf[4]);
			RX_hdr.cmd=(ushort)(RX_buf[7]*256+RX_buf[6]);
			RX_hdr.source=(ushort)(RX_buf[9]*256+RX_buf[8]);
			RX_hdr.linkBits=RX_buf[10];
			RX_hdr.sysId=RX_buf[11];
			RX_hdr.frmNo=RX_buf[12];
			RX_hdr.errNo=RX_buf[13];
			RX_hdr.dataLen=(ushort)(RX_hdr.frmLen-FRM_A_HDR_LEN-2);
		}
		/// <summary>
		/// Polls the UDP client until a datagram arrives or tmOut milliseconds pass. It then finds
		/// the carrier-plus-sync pair and arranges the data according to frmType.
		/// </summary>
		public void getMacAndFillRxBuf(int tmOut,byte carr,byte frmType)
		{
			int stTime;
			short i;
			short bytes=0;
			byte minLen=0;
			// Minimum datagram size: 14 bytes for frame type 2, and 20 for types 1 and 3. Smaller
			// or missing datagrams return with link_to.
			switch(frmType)
			{
				case 2:
					minLen=14;
					break;
				case 1:
					minLen=20;
					break;
				case 3:
					minLen=20;
					break;
			}
			link_status=link_to;
			stTime=Environment.TickCount;
			while((Environment.TickCount-stTime)<tmOut)
			{
				bytes=(short)udpClient.Available;
				if(bytes>0)
				{
					// Receive returns a new array sized to the datagram, which replaces RX_buf;
					// RemoteIpEndPoint is updated with the sender.
					RX_buf=udpClient.Receive(ref RemoteIpEndPoint);
					bytes=(short)RX_buf.Length;
					break;
				}
			}
			if(bytes<minLen)
				return;
			RX_index=0;
			// RX_index stops at the first syncc that follows a carr byte, and the bytes before it
			// are dropped from the count. With no such pair, RX_index stays 0.
			for(i=1;i<bytes;i++)
			{
				if(RX_buf[i]==syncc&&RX_buf[i-1]==carr)
				{
					RX_index=i;
					if(bytes>=RX_index)
						bytes-=i;
					else
						bytes=0;
					break;
				}
			}
			// Old format: the bytes after the sync are moved to the start of RX_buf. For example,
			// a datagram of carr,carr,carr,syncc,x,y gives RX_index 3, then RX_bytes 2 with x and
			// y at RX_buf[0] and RX_buf[1].
			if(frmType!=2)
			{
				link_status=LINK_OK;
				RX_index++;
				RX_bytes=bytes;
				if(RX_bytes>0)
				{
					RX_bytes--;
					for(i=0;i<RX_bytes;i++)
						RX_buf[i]=RX_buf[i+RX_index];
				}
				RX_index=0;
			}
			else if(bytes>=14)
			{
				// New format: the header is decoded in place, and RX_index is left on the sync
				// byte so that the frame type sits at RX_index+1.
				set_RX_HEADER((short)(RX_index+1));
				link_status=LINK_OK;
			}
		}
		/// <summary>
		/// Reads a type-A serial frame into RX_buf starting at index 1 and verifies its checksum.
		/// On success RX_hdr is filled and RX_index is 0.
		/// </summary>
		public void pw1410getComBuf(ushort tmOut)
		{
			ushort i,sum;
			ushort frmLen;
			if(!wait_sync(tmOut,pcCarrier))
				return;
			comPort.ReadTimeout=100;
			link_status=link_to;
			// The 14 header bytes land at RX_buf[1..14], so the little-endian length sits at
			// indices 3 and 4.
			for(i=1;i<=14;i++)
			{
				RX_buf[i]=get_COMM();
				if(link_status==link_to)
					return;
			}
			frmLen=(ushort)(RX_buf[4]*256+RX_buf[3]);
			// Lengths below 16, the size of a header plus a checksum, or beyond the buffer are
			// rejected with link_err.
			if(frmLen<FRM_A_HDR_LEN+2||frmLen>=RX_buf.Length)
			{
				link_status=link_err;
				return;
			}
			// The remaining frmLen-14 bytes land at RX_buf[15..frmLen]. For a 16-byte frame, only
			// the two checksum bytes are read here.
			for(i=1;i<=frmLen-14;i++)
			{
				RX_buf[i+14]=get_COMM();
				if(link_status==link_to)
					return;
			}
			if(link_status==LINK_OK)
			{
				sum=0;
				// Sums header and data at RX_buf[1..frmLen-2], then compares the result with the
				// little-endian checksum at frmLen-1 and frmLen.
				for(i=1;i<=frmLen-2;i++)
					sum+=RX_buf[i];
				i=(ushort)(RX_buf[frmLen]*256+RX_buf[frmLen-1]);
				if(i!=sum)
					link_status=link_err;
				else
				{
					link_status=LINK_OK;
					set_RX_HEADER(1);
					RX_index=0;
				}
			}
		}
		/// <summary>
		/// Dispatches the new-format read by channel. Channel 10 reads from TCP, 6 from UDP, and 4
		/// reads nothing, leaving link_status OK. The remaining channels read from serial.
		/// </summary>
		public void get_pw1410_frame()
		{
			// After a TCP failure (2007), no read is attempted and the error is kept.
			if(cbf.chType==10&&link_status==2007)
				return;
			link_status=LINK_OK;
			if(cbf.chType==10)
				wait_GPRS_FRAME(cbf.timeout);
			else if(cbf.chType==6)
				getMacAndFillRxBuf(cbf.timeout,pcCarrier,2);
			else if(cbf.chType!=4)
				pw1410getComBuf(cbf.timeout);
		}
		/// <summary>
		/// Big-endian checksum taken from the first two bytes at RX_index, which is the position
		/// where the old-format readers leave the reply.
		/// </summary>
		private ushort getPw1400FrameChecksum()
		{
			ushort chk=(ushort)(RX_buf[RX_index]*256+RX_buf[RX_index+1]);
			return(chk);
		}
		/// <summary>
		/// Reads one reply for cmd. New-format hardware checks the header fields and always returns
		/// 0xffff. Old-format hardware returns the checksum found in the reply.
		/// </summary>
		public ushort get_PW_ack0(ushort cmd, byte subCmd, byte frmNo)
		{
			ushort tmOut;
			ushort chksum = 0xffff;
			if (pw1410_or_pw1500())
			{
				get_pw1410_frame();
				if (link_status == LINK_OK)
				{
					// A reply counts only when it is addressed to 0xffff, carries the same command
					// and comes from cbf.sysNo; anything else sets link_err.
					if (RX_hdr.dest == 0xffff && RX_hdr.cmd == cmd && RX_hdr.source == cbf.sysNo)
					{
						// TCP replies skip the frame-number check here because wait_GPRS_FRAME has
						// already matched currFrmNo.
						if (cbf.chType != 10)
						{
							if (useFrmNoF)
							{
								if (RX_hdr.frmNo != frmNo)
									link_status = link_err;
							}
							else
							{
								// Without frame-number support, firmware from year 88 onwards
								// echoes subCmd in the frame-number byte, so a nonzero subCmd must
								// match it.
								if (subCmd != 0)
								{
									if (sw_ver_YY >= 88)
									{
										if (subCmd != RX_hdr.frmNo)
											link_status = link_err;
									}
								}
							}
						}
					}
					else
					{
						link_status = link_err;
					}
				}
				return(chksum);
			}
			tmOut=cbf.timeout;
			link_status=0;
			// On UDP the returned checksum is not compared with check_sum here; RETRY_get_PW_ack
			// does that when chkF is set.
			if (cbf.chType==6)
			{
				getMacAndFillRxBuf(cbf.timeout,pcCarrier,1);
				if(link_status==link_to)
					return(chksum);
				chksum=getPw1400FrameChecksum();
				return(chksum);
			}
			else if(cbf.chType!=4)
			{
				getPw1400Frame(tmOut,cmd,pcCarrier);
				if(link_status==0)
				{
					chksum=getPw1400FrameChecksum();
					// A serial checksum mismatch gets one more read after a 1.5 s pause, with a
					// 100 ms wait for the preamble.
					if(chksum!=check_sum)
					{
						System.Threading.Thread.Sleep(1500);
						getPw1400Frame(100,cmd,pcCarrier);
						if(link_status==0)
							chksum=getPw1400FrameChecksum();
					}
				}
			}
			return(chksum);
		}
		/// <summary>
		/// Makes up to maxRetry reply attempts and resends TX_buf between failed ones. It returns
		/// 0xffff on failure, or the checksum from get_PW_ack0 on success.
		/// </summary>
		public ushort RETRY_get_PW_ack(bool chkF,byte maxRetry,ushort cmd,byte subCmd,byte frmNo)
		{
			int i;
			ushort chksum=0xffff;
			// With maxRetry 0 no attempt is made, and the outcome rests on the link_status left by
			// earlier calls.
			for(i=1;i<=maxRetry;i++)
			{
				chksum=get_PW_ack0(cmd,subCmd,frmNo);
				if(maxRetry==1) // break out first
					break;
				// Success needs both a good link and errNo 0. RX_hdr is only refreshed by the
				// new-format readers, so old-format replies are judged against the errNo of an
				// earlier reply.
				if(link_status==0 && RX_hdr.errNo==0)
					break;

				// No resend follows the last attempt.
				if(i<maxRetry)
					send_this_frame();
			}
			if(link_status!=0)
				return(0xffff);
			// New-format replies were already validated in get_PW_ack0, so the checksum comparison
			// below applies only to old-format hardware.
			if(pw1410_or_pw1500())
				return(chksum);
			if(chkF)
			{
				if(chksum!=check_sum)
				{
					link_status=link_err;
				}
			}
			return(chksum);
		}
		/// <summary>
		/// Runs one complete exchange for a frame that the caller has already built in TX_buf:
		/// open, set the speed, send, wait for the reply, close. The media is closed on every path
		/// after it is opened.
		/// </summary>
		public short runBaseCommand(ushort cmd,byte subCmd)
		{
			open_MEDIA();
			if(!setBaud(cbf.sysNo,false))
				{ close_MEDIA(); return(1003); }
			if(!initConnect(cbf.sysNo,true))
				{ close_MEDIA(); return(1003); }
			// TX_buf and TX_bytes must already hold a complete frame with its checksum, because
			// nothing is built here.
			send_this_frame();
			RETRY_get_PW_ack(true,cbf.maxRetry,cmd,0,1);
			close_MEDIA();
			// Once the media is closed, each of the three error codes is returned as it stands;
			// any other link_status counts as success.
			if(link_status==link_to)
				return(link_to);
			if(link_status==link_err)
				return(link_err);
			if(link_status==2007)
				return(2007);
			return(LINK_OK);
		}
		// solar / christian date conversion
		private byte chk_shams_leap(byte yr)
		{
			// Maps a two-digit solar year to the table index: 76 gives 0, 99 gives 23, 0 gives 24
			// and 75 gives 99.
			byte ix=yr;
			if(ix<76)
				ix+=24;
			else
				ix-=76;
			return(shams_leap_tbl[ix]);
		}
		/// <summary>
		/// Two-digit Christian year divisible by 4. Year 00 counts as leap.
		/// </summary>
		private byte chk_mYY_leap(byte dh)
		{
			if(dh%4==0)
				return(1);
			return(0);
		}
		/// <summary>
		/// Turns a two-digit solar year into a two-digit Christian year in place and returns the
		/// solar leap flag. Dates before month 10 day 11 (day 12 in a leap year) add 21, and later
		/// dates add 22. For example, year 2 in month 5 becomes 23.
		/// </summary>
		private byte sYY_to_mYY(ref byte dh,ref byte dl,ref byte ch)
		{
			byte leap=chk_shams_leap(dh);
			byte firstDay=(byte)(leap==1?12:11);
			byte yy;
			if(dl<10||(dl==10&&ch<firstDay))
				yy=(byte)(dh+21);
			else
				yy=(byte)(dh+22);
			if(yy>=100)
				yy-=100;
			dh=yy;
			return(leap);
		}
		/// <summary>
		/// Converts solar month dl and day ch to a Christian month and day in place, after
		/// sYY_to_mYY has changed the year. For example, month 1 day 1 in a non-leap year reads
		/// offset 20 and length 31, giving day 21 in month 3.
		/// </summary>
		private void new_shToMil(ref byte dh,ref byte dl,ref byte ch)
		{
			byte shLeap=sYY_to_mYY(ref dh,ref dl,ref ch);
			byte mLeap=chk_mYY_leap(dh);
			byte ix=(byte)((dl-1)*2);
			byte dayOfs=sh_table[ix];
			byte monLen=sh_table[ix+1];
			byte monOfs;
			byte day;
			byte mon;
			// A solar leap year shifts every day back by one. Otherwise, in a Christian leap year,
			// month 12 gains a day before the wrap test.
			if(shLeap==1)
				dayOfs--;
			else if(mLeap==1&&dl==12)
				monLen++;
			// When the shifted day passes monLen it wraps into the following month, which is why
			// the month offset grows from 2 to 3.
			day=(byte)(ch+dayOfs);
			if(day>monLen)
			{
				day-=monLen;
				monOfs=3;
			}
			else
				monOfs=2;
			ch=day;
			mon=(byte)(dl+monOfs);
			if(mon<13)
				dl=mon;
			else
				dl=(byte)(mon-12);
		}
		/// <summary>
		/// Marks a solar date as invalid by setting y to 0 when the year falls outside 1376 to
		/// 1475, the span the leap table covers.
		/// </summary>
		private NetTypes.DATE_TYPE check_valid_solar(NetTypes.DATE_TYPE sDate)
		{
			NetTypes.DATE_TYPE res=sDate;
			if(sDate.y<1376||sDate.y>1475)
				res.y=0;
			return(res);
		}
		/// <summary>
		/// Converts a four-digit solar date to a Christian one. For example, 1402/1/1 becomes
		/// 2023/3/21, and invalid input returns with y 0.
		/// </summary>
		public NetTypes.DATE_TYPE solar_to_christ(NetTypes.DATE_TYPE sDate)
		{
			byte yy;
			NetTypes.DATE_TYPE res=check_valid_solar(sDate);
			if(res.y==0)
				return(res);
			if(res.y>=1400)
				yy=(byte)(res.y-1400);
			else
				yy=(byte)(res.y-1300);
			new_shToMil(ref yy,ref res.m,ref res.d);
			// Two-digit results of 76 and above from 13xx years belong to the 1900s; every other
			// result is placed in the 2000s. For example, 1399/1/1 gives 20, so the year is 2020.
			if(res.y<1400&&yy>=76)
				res.y=(short)(1900+yy);
			else
				res.y=(short)(2000+yy);
			return(res);
		}
		/// <summary>
		/// Converts a Christian date between 2000 and 2090 to a solar one; any other year returns y
		/// 0. Two-digit solar years from 76 upward are taken as 13xx, and the rest as 14xx.
		/// </summary>
		public NetTypes.DATE_TYPE christ_to_solar(NetTypes.DATE_TYPE mDate)
		{
			byte yy;
			NetTypes.DATE_TYPE res=mDate;
			if(mDate.y<2000||mDate.y>2090)
			{
				res.y=0;
				return(res);
			}
			yy=(byte)(res.y-2000);
			new_milToSh(ref yy,ref res.m,ref res.d);
			if(yy>=76)
				res.y=(short)(1300+yy);
			else
				res.y=(short)(1400+yy);
			return(res);
		}
		/// <summary>
		/// Turns a two-digit Christian year into a solar one and returns the Christian leap flag.
		/// Dates up to March 20 (March 19 in a leap year) subtract 22 and later dates subtract 21,
		/// wrapping below zero by 100. For example, 23 on March 21 gives 2.
		/// </summary>
		private byte mYY_to_sYY(ref byte dh,ref byte dl,ref byte ch)
		{
			byte leap=chk_mYY_leap(dh);
			byte lastDay=(byte)(leap==1?19:20);
			byte ofs;
			if(dl<3||(dl==3&&ch<=lastDay))
				ofs=22;
			else
				ofs=21;
			if(dh>=ofs)
				dh=(byte)(dh-ofs);
			else
				dh=(byte)(dh+100-ofs);
			return(leap);
		}
		private byte chk_sYY_leap(byte dh)
		{
			return(chk_shams_leap(dh));
		}
		/// <summary>
		/// Converts Christian month dl and day ch to a solar month and day in place. For example,
		/// 2023/3/21 reads offset 9 and length 29, so the day becomes 30, wraps to 1, and month
		/// 15-2 = 13 becomes 1, giving 1402/1/1.
		/// </summary>
		private void new_milToSh(ref byte dh,ref byte dl,ref byte ch)
		{
			byte mLeap=mYY_to_sYY(ref dh,ref dl,ref ch);
			byte shLeap=chk_sYY_leap(dh);
			byte ix=(byte)((dl-1)*2);
			byte dayOfs=m_table[ix];
			byte monLen=m_table[ix+1];
			byte monOfs;
			byte day;
			byte mon;
			// A Christian leap year adds a day from March onwards. Otherwise a solar leap year
			// adds a day through March and lengthens March by one.
			if(mLeap==1)
			{
				if(dl>=3)
					dayOfs++;
			}
			else if(shLeap==1&&dl<=3)
			{
				if(dl==3)
					monLen++;
				dayOfs++;
			}
			day=(byte)(ch+dayOfs);
			if(day>monLen)
			{
				day-=monLen;
				monOfs=2;
			}
			else
				monOfs=3;
			ch=day;
			mon=dl;
			// Months 1 to 3 are lifted by 12 before the offset is subtracted, and a result of 13
			// wraps to month 1.
			if(mon<4)
				mon+=12;
			mon-=monOfs;
			if(mon<13)
				dl=mon;
			else
				dl=1;
		}
		/// <summary>
		/// Unpacks a 16-bit date: day in bits 0-4, month in bits 5-8, two-digit year in bits 9-15.
		/// Years above 97 are placed in the 1900s. For example, 11893 gives 2023/3/21.
		/// </summary>
		public void unPackDate(ushort x,ref NetTypes.DATE_TYPE dat)
		{
			dat.d=(byte)(x&0x1f);
			dat.m=(byte)((x>>5)&0xf);
			byte hi=(byte)((x>>9)&0x7f);
			if(hi>97)
				dat.y=(short)(1900+(ushort)hi);
			else
				dat.y=(short)(2000+(ushort)hi);
		}
		/// <summary>
		/// Inverse of unPackDate: (y%100)&lt;&lt;9 + m&lt;&lt;5 + d. For example, 2023/3/21 gives
		/// 11776+96+21 = 11893. Month and day are not masked, so they must fit their fields.
		/// </summary>
		public ushort packDate(NetTypes.DATE_TYPE dt)
		{
			ushort hb,lb;
			hb=(ushort)(dt.y%100);
			hb<<=9;
			lb=(ushort)dt.m;
			lb<<=5;
			hb=(ushort)(hb+lb+(ushort)dt.d);
			return(hb);
		}

		/// <summary>
		/// Sends a type-B frame with command 7 and a 10-byte body carrying subCmd and DFptr, then
		/// waits for the reply using the cmd and subCmd arguments.
		/// </summary>
		public void send_pw1410_END_command(uint DFptr,ushort cmd,byte subCmd)
		{
			short j=0;
			short dataLen=10;
			// The header is always sent with command 7 and frame number 1; the cmd parameter is
			// used only to match the reply.
			frame_B_header(ref j,dataLen,7,1);
			// The first data byte is the body length, 10, with bit 0x80 added when subCmd is 5 and
			// cbf.clearPW is set.
			TX_buf[j]=(byte)dataLen;
			if(subCmd==5 && cbf.clearPW)
				TX_buf[j]|=0x80;
			TX_buf[j+1]=3;
			TX_buf[j+2]=subCmd;
			TX_buf[j+3]=0;
			TX_buf[j+4]=(byte)(DFptr&0xff);
			TX_buf[j+5]=(byte)((DFptr>>8)&0xff);
			TX_buf[j+6]=(byte)((DFptr>>16)&0xff);
			TX_buf[j+7]=(byte)((DFptr>>24)&0xff);
			TX_buf[j+8]=0;
			TX_buf[j+9]=0;

			ushort csm=new_get_sum(dataLen);
			put_checkSum((short)(j+10),csm);
			send_this_frame();
			RETRY_get_PW_ack(false,cbf.maxRetry,cmd,subCmd,1);
		}
		/// <summary>
		/// Returns the TCP frame parser to waiting for carrier bytes.
		/// </summary>
		private void reset_state(ref byte stat,ref byte hdrIdx,ref byte carrs)
		{
			stat=0;
			hdrIdx=0;
			carrs=0;
		}
		/// <summary>
		/// Receive chunk buffer shared by every instance because it is static; each Receive call is
		/// limited to the byte count reported as available.
		/// </summary>
		private static byte[] tcpBuffer =new byte[2000];
		/// <summary>
		/// Reads one type-A reply from the TCP socket within tmOut milliseconds. It uses a
		/// byte-by-byte state machine: count carriers, wait for sync, check the header, then
		/// collect the body. On success the frame starts at RX_buf[1] and RX_index is 0, as on the
		/// serial path.
		/// </summary>
		public void wait_GPRS_FRAME(ushort tmOut)
		{
			int i,p;
			int stTime;
			byte state=0;
			byte hdrIdx=0;
			byte[] tmpBuf=new byte[5];
			byte carrs=0;
			ushort hdrLen=0;
			ushort tcpAvailable;
			ushort n;
			ushort chk;
			ushort tmpChk;
			ushort bytesLeft;
			ushort bytesAvailable=0;
			ushort bytesRead=0;
			ushort tmpIdx=0;
			byte[] dumBuf=new byte[1500];
			stTime=Environment.TickCount;
			reset_state(ref state,ref hdrIdx,ref carrs);
			link_status=link_to;
			for(i=0;i<14;i++)
				RX_buf[i]=0;
			bytesLeft=0xffff;
			while((Environment.TickCount-stTime)<tmOut)
			{
				// The loop polls without blocking, so DoEvents keeps the window message loop
				// running while it waits.
				Application.DoEvents();
				try
				{
					tcpAvailable=(ushort)cbf.xTCP.Available;
				}
				catch
				{
					link_status=2007;
					return;
				}
				// Idle polls are skipped, except in state 3, so a frame that arrived complete in
				// the first chunk is still checked on the next pass.
				if(tcpAvailable==0&&state!=3)
					continue;
				if(state==3)
				{
					// Appends each new chunk after the bytes already collected; any bytes past the
					// frame end are also copied but not counted.
					if(bytesLeft>0&&tcpAvailable>0)
					{
						try
						{
							bytesAvailable=(ushort)cbf.xTCP.Receive(tcpBuffer,tcpAvailable,SocketFlags.None);
						}
						catch
						{
							link_status=2007;
							return;
						}
						for(p=0;p<bytesAvailable;p++)
							RX_buf[tmpIdx++]=tcpBuffer[p];
						if(bytesLeft<bytesAvailable)
							bytesLeft=0;
						else
							bytesLeft-=bytesAvailable;
					}
					// The checksum covers RX_buf[0..frmLen-3] and is compared with the
					// little-endian pair in the last two frame bytes.
					if(bytesLeft==0)
					{
						chk=0;
						n=0;
						while(n<RX_hdr.frmLen-2)
						{
							chk+=RX_buf[n];
							n++;
						}
						frmChkLo = RX_buf[RX_hdr.frmLen-2];
						frmChkHi = RX_buf[RX_hdr.frmLen-1];
						tmpChk=(ushort)(frmChkHi*256+frmChkLo);
						if(chk==tmpChk)
						{
							RX_index=0;
							link_status=LINK_OK;
							// Shifts the frame right by one so it starts at RX_buf[1], the same
							// layout pw1410getComBuf produces for get_pw1410_NEW_status.
							dumBuf[0]=0;
							n=0;
							while(n<RX_hdr.frmLen)
								{
								dumBuf[n+1]=RX_buf[n];
								n++;
								}
							n=0;
							while(n<RX_hdr.frmLen+1)
								{
								RX_buf[n]=dumBuf[n];
								n++;
								}
							return;
						}
						// After a checksum mismatch the parser starts over and keeps reading until
						// the timeout.
						reset_state(ref state,ref hdrIdx,ref carrs);
					}
				}
				else
				{
					try
					{
						bytesAvailable=(ushort)cbf.xTCP.Receive(tcpBuffer,tcpAvailable,SocketFlags.None);
					}
					catch
					{
						link_status=2007;return;
					}
					bytesRead=0;
					for(i=0;i<bytesAvailable;i++)
					{
						tmpBuf[0]=tcpBuffer[bytesRead++];
						switch(state)
						{
							// State 0 needs six pcCarrier bytes in a row; any other byte restarts
							// the count.
							case 0:
								if(tmpBuf[0]==pcCarrier)
									carrs++;
								else
									carrs=0;
								if(carrs==6)
									state=1;
								break;
							// State 1 allows extra carrier bytes before the sync, but any other
							// byte restarts the search.
							case 1:
								if(tmpBuf[0]==syncc)
									state=2;
								else if(tmpBuf[0]!=pcCarrier)
									reset_state(ref state,ref hdrIdx,ref carrs);
								break;
							// State 2 stores header bytes at RX_buf[hdrIdx] and checks each one as
							// it arrives. Any mismatch drops the partial header and starts over.
							case 2:
								switch(hdrIdx)
								{
									case 0:
										if(tmpBuf[0]!=typeAHeader)
											reset_state(ref state,ref hdrIdx,ref carrs);
										else
											RX_buf[hdrIdx++]=tmpBuf[0];
										break;
									case 1:
										if(tmpBuf[0]!=typeAHdrLen)
											reset_state(ref state,ref hdrIdx,ref carrs);
										else
											RX_buf[hdrIdx++]=tmpBuf[0];
										break;
									case 2://frmLen_lo
										RX_buf[hdrIdx++]=tmpBuf[0];
										break;
									case 3://frmLen_hi
										RX_buf[hdrIdx++]=tmpBuf[0];
										hdrLen=(ushort)(RX_buf[3]*256+RX_buf[2]);
										// Frame length must lie between 16 and 1400. The stored
										// bytes stay in place, but hdrIdx resets on failure.
										if(hdrLen<typeAHdrLen+2||hdrLen>1400)
											reset_state(ref state,ref hdrIdx,ref carrs);
										break;
									case 4:
										if(tmpBuf[0]!=0xff)
											reset_state(ref state,ref hdrIdx,ref carrs);
										else
											RX_buf[hdrIdx++]=tmpBuf[0];
										break;
									case 5:
										if(tmpBuf[0]!=0xff)
											reset_state(ref state,ref hdrIdx,ref carrs);
										else
											RX_buf[hdrIdx++]=tmpBuf[0];
										break;
									case 6:
										RX_buf[hdrIdx++]=tmpBuf[0];
										break;
									case 7://funcCode_hi
										// Reassembles the command from its low byte at index 6 and
										// the incoming high byte; it must equal currCmd from the
										// last header built.
										hdrLen=(ushort)(tmpBuf[0]*256+RX_buf[6]);
										if(hdrLen!=currCmd)
											reset_state(ref state,ref hdrIdx,ref carrs);
										else
											RX_buf[hdrIdx++]=tmpBuf[0];
										break;
									case 8:
										RX_buf[hdrIdx++]=tmpBuf[0];
										break;
									case 9://source_hi
										RX_buf[hdrIdx++]=tmpBuf[0];
										hdrLen=(ushort)(RX_buf[9]*256+RX_buf[8]);
										// The source must equal cbf.sysNo, which is checked after
										// both of its bytes have been stored.
										if(hdrLen!=cbf.sysNo)
											reset_state(ref state,ref hdrIdx,ref carrs);
										break;
									case 10:
										RX_buf[hdrIdx++]=tmpBuf[0];
										break;
									case 11:
										// Only system id code 10 is accepted here.
										if(tmpBuf[0]!=10)
											reset_state(ref state,ref hdrIdx,ref carrs);
										else
											RX_buf[hdrIdx++]=tmpBuf[0];
										break;
									case 12://frameNo
										// The frame number must equal currFrmNo from the last
										// header built.
										if(tmpBuf[0]!=currFrmNo)
											reset_state(ref state,ref hdrIdx,ref carrs);
										else
											RX_buf[hdrIdx++]=tmpBuf[0];
										break;
									case 13:
										RX_buf[hdrIdx++]=tmpBuf[0];
										// Once the header is complete, the rest of this chunk is
										// copied in as body. bytesLeft becomes dataLen+2 minus
										// what was copied, or 0 if the chunk already held the
										// whole frame.
										state=3;
										for(p=bytesRead;p<bytesAvailable;p++)
											RX_buf[typeAHdrLen+(p-bytesRead)]=tcpBuffer[p];
										RX_index=0;
										tcpAvailable=(ushort)(bytesAvailable-bytesRead);
										tmpIdx=(ushort)(typeAHdrLen+tcpAvailable);
										gprs_set_RX_HEADER(RX_buf);
										bytesLeft=(ushort)(RX_hdr.dataLen+2);
										if(bytesLeft>tcpAvailable)
											bytesLeft-=tcpAvailable;
										else
											bytesLeft=0;
										break;
								}
								break;
						}
						// The remaining bytes in the chunk were already copied as body, so the
						// byte loop stops here.
						if(state==3)
							break;
					}
				}
			}
		}
	}
}
