/*
 * Controls units' online monitoring, scans for units and relays raw command strings. offOnLine and
 * onOnLine address one unit: they connect, send a four-byte monitor frame with command 10 and wait
 * for the acknowledgement. setGlobalOnLine broadcasts the same frame to system 0 once per enabled
 * unit family and reads no reply. scanDevice and sendOnLineCommands set carrsNos themselves, build
 * their frames by hand behind that run of carrier bytes, and read replies into RX_buf.
 */
using System;

namespace ixreRel

{
//new watch dog uses pw14x0 9cc0,9cc1,9cc2,9cc3 monitors I/O on pw10 9cc1, 9cc2 
// scan for devices:pw14x0 9cc0,9cc1,9cc2,9cc3, pw10 9cc1, 9cc2 
// watch dog use on-line function ON/Off
// check on-line function every 5 sec
// if it is not there, draw the unit
// add new sys when scanning runs

	class Monitors:LinkBase
	{

		//-----------------------------------------
		bool settingOnLineF=false;

		//------------------------------------------
		void monitor_frame(bool onF, byte offSecs)
		{
			short bytes,body;			
			ushort sum;

			body=4;

			bytes=0;
			frame_header(10, body, ref bytes);

			// The first body byte is 0x45 to switch monitoring on and 0 to switch it off, and
			// offSecs goes in the fourth.
			if(onF)
				TX_buf[bytes]=0x45;
			else
				TX_buf[bytes]=0;

			TX_buf[bytes+1]=2;		// send ack msg
			TX_buf[bytes+2]=0;		// send ack msg
			TX_buf[bytes+3]=offSecs;		// tmout

			sum=get_sum(body);
			TX_buf[bytes+4]=(byte)(sum/256);
			TX_buf[bytes+5]=(byte)(sum%256);
			TX_buf[bytes+6]=0xff;
			TX_buf[bytes+7]=0xff;
		}

		short get_monitor_cmd_response(ushort cmd)
		{
			// Both helpers wait through getPw1400Frame for a reply to the given command and differ
			// only in the third argument: 238 here and 112 for scans. The result is the
			// link_status that call leaves behind.
			getPw1400Frame(cbf.timeout, cmd , 238);

			return link_status;
		}
		short get_scan_response(ushort cmd)
		{
			getPw1400Frame(cbf.timeout, cmd , 112);

			return link_status;
		}
		short monitorThisIO(bool onF, byte offSecs)
		{
			short ret=0;

			link_status=0;

			monitor_frame(onF, offSecs );	

			send_this_frame();
			ret=get_monitor_cmd_response(10);

			return ret;
		}

		/// <summary>
		/// Works the same as monitorThisIO: it builds the frame, sends it once and returns the
		/// status of the wait for a reply to command 10.
		/// </summary>
		short set_onLine(bool onF, byte offSecs)
		{
			short ret=0;

			link_status=0;

			// pw1400 will always acknowledge
			monitor_frame(onF, offSecs );	

			send_this_frame();
			ret=get_monitor_cmd_response(10);

			return ret;
		}

		// offline: make sure no polling goes out, then send one frame w single byte to turn it off
		//	 push unit to test link, take over polling, send a
		//			 q CMD_GET_STATUS frame every second to monitor the on-line status. 

		public short offOnLine(NetTypes.LINK_PARAMS_TYPE cbf0)
		{
			short ret=0;
			cbf=cbf0;

			open_MEDIA();

			if( !setBaud(cbf.sysNo,false) ) { close_MEDIA(); return 1003; }
			if( !initConnect(cbf.sysNo,true) ) { close_MEDIA(); return 1003; }


			// Switching off passes 0 for offSecs.
			ret=set_onLine(false,0 );

			close_MEDIA();
			return ret;			
		}

		//
		//	 onn-line: push it down via test link, then set the 2 sec watch dog as BROAD-CAST
		public short onOnLine(NetTypes.LINK_PARAMS_TYPE cbf0, byte offSecs)
		{
			short ret=0;
			cbf=cbf0;

			open_MEDIA();

			if( !setBaud(cbf.sysNo,false) ) { close_MEDIA(); return 1003; }
			if( !initConnect(cbf.sysNo,true) ) { close_MEDIA(); return 1003; }


			ret=set_onLine(true,offSecs );

			close_MEDIA();
			return ret;
		
		}

		void setGlobalOnline_frame(bool onF, byte offSecs)
		{
			short i,bytes,body;			
			ushort sum;

			body=4;

			bytes=0;
			frame_header(10,body, ref bytes);



			// These three header bytes are zeroed after frame_header runs, so its values at those
			// positions are replaced.
			TX_buf[carrsNos+0]=0;		// pw1400
			TX_buf[carrsNos+22]=0;		// pw1410
			TX_buf[carrsNos+23]=0;		// pw1500


			if(onF)
				TX_buf[bytes]=0x45;
			else
				TX_buf[bytes]=0;

			TX_buf[bytes+1]=2;		// no ack msg
			TX_buf[bytes+2]=0;		// 
			TX_buf[bytes+3]=offSecs;		// 

			sum=get_sum(body);
			TX_buf[bytes+4]=(byte)(sum/256);
			TX_buf[bytes+5]=(byte)(sum%256);
			TX_buf[bytes+6]=0xff;
			TX_buf[bytes+7]=0xff;

			// fixed for v1.138 v1.14 and v1.15 pw1400
			if(cbf.chType==6 || cbf.chType==5)
			{
				// For channel types 5 and 6, every leading carrier byte except the last is
				// replaced with 162.
				for(i=0;i<carrsNos-1;i++) TX_buf[i]=162;
			}


		}

		public void setGlobalOnLine(NetTypes.LINK_PARAMS_TYPE cbf0, bool onF,  byte offSecs, byte sysNo)

		{
			// sent via broadcast; so the sysNo is irrelavent
			cbf=cbf0;
			// sysNo is forced to 0 and the sysNo argument is never used, so setBaud is later
			// called with 0.
			cbf.sysNo=0;

			open_MEDIA();


			setGlobalOnline_frame( onF,  offSecs);

			// The frame is built once and sent once per enabled family. hwType is set to 3 or 4
			// before each setBaud call so that each send uses that family's settings.
			if(cbf.pw1400inOnLineF)
			{
				// 
				// send on-line frame via broadcast; so the sysNo is irrelavent
				cbf.hwType =3;	// forse to high tmout
				setBaud(cbf.sysNo,false);
	
				send_this_frame();
				
			}
			if(cbf.pw1410inOnLineF)
			{
				// 
				// send on-line frame via broadcast; so the sysNo is irrelavent
				cbf.hwType =4;	// forse to high tmout
				setBaud(cbf.sysNo,false);
			
				// send on-line frame via broadcast; so the sysNo is irrelavent
				send_this_frame();
			}


			close_MEDIA();

		}
		// all units are front of PC the TOTAL is 8
		// this is not real scan, bu use IO CMD to sense the units instead

		public short scanDevice(NetTypes.LINK_PARAMS_TYPE cbf0, byte offSecs, ref byte[] rec)

		{
			short ret=0;
			cbf=cbf0;

			open_MEDIA();

			if(cbf.chType!=6)	init232( cbf.baudrate );
			// Forty filler bytes, then 0xdd at index 40, come before the ten-byte frame, so
			// TX_bytes is 41 + 10 = 51.
			carrsNos=41;

			byte i;
			byte end=0;

			// Channel types 5 and 6 pad with the low byte of sysNo, and all others pad with 0xee.
			if(cbf.chType==6 || cbf.chType==5)
			{
				end=(byte)(cbf.sysNo%256); // pad it w sys no
			}
			else
			{
				end=0xee;
			}

			for(i=0;i<carrsNos-1;i++) TX_buf[i]=end;	// raw data 

			TX_buf[carrsNos-1]=0xdd;	// raw data 

			TX_buf[carrsNos+0]=(byte)(cbf.sysNo%256);
			TX_buf[carrsNos+1]=0x31;
			TX_buf[carrsNos+2]=0;		// unit 1.36+ no receipt msg
			TX_buf[carrsNos+3]=0x0a;		// data length
			// The channel type goes in the high nibble, so type 6 becomes 0x60.
			TX_buf[carrsNos+4]=(byte)((cbf.chType<<4)&0xff);
			TX_buf[carrsNos+5]=offSecs;

			ushort sum=0;	
			// The checksum adds the six frame bytes from the sys number through offSecs and is
			// written high byte first.
			for(i=0;i<6;i++) sum+=TX_buf[carrsNos+i];
			TX_buf[carrsNos+6]=(byte)(sum/256);				// 
			TX_buf[carrsNos+7]=(byte)(sum%256);				// 
			TX_buf[carrsNos+8]=0xff;
			TX_buf[carrsNos+9]=0xff;

			TX_bytes=(short)(carrsNos+10);
			send_this_frame();
			ret=get_scan_response(49);

			if(ret==0) 
			{
		 		// On success the 30 bytes from RX_index are copied, so rec must hold at least 30.
		 		for(i=0;i<30;i++) rec[i]=RX_buf[RX_index+i];
			}

			close_MEDIA();

			return ret;
		
		}

//=========================================================
		void getIOResponse0( ushort tmOut, ushort frmNo, uint id, bool chkFrmNoF)
		{
			// Checks a relayed reply and sets link_status to 1002 on any mismatch. For channel
			// type 6 it first fills RX_buf and returns on a timeout. The length is the low five
			// bits of byte 0, so at most 31, and the last byte must equal the 8-bit sum of the
			// bytes before it, wrapping at 256.
			uint eId;
			byte sum=0;
			
			if(cbf.chType==6)
			{
				getMacAndFillRxBuf(tmOut,112,1);
				if(link_status== 1001) return ;
			}

			byte i;
			byte len=(byte)(RX_buf[0]&0x1f);
			if( len == 0 ) {
				link_status=1002; // comm error
				return;
			}
			for(i=0;i<len-1;i++)	sum+=RX_buf[i];

			if( sum != RX_buf[len-1] ) {
				link_status=1002; // comm error
				return;
			}

			// Byte 2 must echo the low byte of sysNo.
			if( RX_buf[2] != (byte)(cbf.sysNo%256) ) {
				link_status=1002; // comm error
				return;
			}

			if(chkFrmNoF) 
			{
				eId=RX_buf[7]+RX_buf[8]*256u+RX_buf[9]*256u*256u+RX_buf[10]*256u*256u*256u;

				// The frame number is matched with its low byte at 5 and its high byte at 6, the
				// order in which sendOnLineCommands writes cmdID.
				if( RX_buf[5] != (byte)(frmNo%256) ) link_status=1002; // comm error
				else if(RX_buf[6] != (byte)(frmNo/256) ) link_status=1002; // comm error
				else if(id!=eId) link_status=1002; // comm error
			}

			return;
		}
//=========================================================
//1.40 units
// 0: len
//1;  sig 5a
//2: id
//3~4: body len 11+ cmds.len+2+2
//5~6: index 1~256 '
//7:   ack 1/0
//8~11: hold unit response
//12..: commands

		public short sendOnLineCommands(NetTypes.LINK_PARAMS_TYPE cbf0, string cmds, uint id, byte verYY, byte verWk, 
			bool ackF, ref byte[] resp)
		{
			short i;
			short ct;
			byte end=0;
			short frmlen=(short)cmds.Length;

			ushort sum;
			byte cmd;
			short rawIndex;
			ushort carrLen;

			Random rd= new Random();
			ushort cmdID=0;

			// The random command ID is echoed in the reply and checked by getIOResponse0.
			cmdID=(ushort) rd.Next(65535);


			cbf=cbf0;

			open_MEDIA();
			if(cbf.chType!=6) init232(cbf.baudrate);
			carrsNos=25;
			


			if(cbf.chType==6 || cbf.chType==5)
			{
				end =(byte) (cbf.sysNo%256);		// pad with sys no
			}
			else
			{
				end =0x71;
			}

			for(i=0;i<carrsNos-1;i++) TX_buf[i]=end;	// raw data 
			TX_buf[carrsNos-1]=0xdd;	// raw data 

			rawIndex=carrsNos;
			TX_buf[rawIndex++]=(byte)(cbf.sysNo%256);
			TX_buf[rawIndex++]=0x69;
			// carrLen counts the 11 header bytes, the command text and four trailing bytes. Five
			// command characters give 11 + 5 + 4 = 20, stored high byte first.
			carrLen=(ushort) (11+frmlen +2+2);		// sig and port frame  (3)+ ID(4)+ verYY+verWk (2)+ body + check+ guard)
			TX_buf[rawIndex++]=(byte)(carrLen/256);
			TX_buf[rawIndex++]=(byte)(carrLen%256);
			// cmdID is written low byte first, and id follows little-endian.
			TX_buf[rawIndex++]=(byte)(cmdID%256);
			TX_buf[rawIndex++]=(byte)(cmdID/256);
			if(ackF) TX_buf[rawIndex++]=1;
			else TX_buf[rawIndex++]=0;
			TX_buf[rawIndex++]=(byte)(id&0xff);
			TX_buf[rawIndex++]=(byte)(id>>8 &0xff);
			TX_buf[rawIndex++]=(byte)(id>>16 &0xff);
			TX_buf[rawIndex++]=(byte)(id>>24 &0xff);


			sum=0;
			// The sum covers the 11 bytes from the sys number to the top id byte, plus each
			// command character cast to a byte.
			for(i=carrsNos;i<=carrsNos+10;i++) sum+=TX_buf[i];
			for(i=0;i<frmlen;i++)
			{
				TX_buf[rawIndex++]=(byte)cmds[i];
				sum+=(byte)cmds[i];
			}

			TX_buf[rawIndex++]=(byte)(sum/256);
			TX_buf[rawIndex++]=(byte)(sum%256);
			TX_buf[rawIndex++]=0xff;
			TX_buf[rawIndex++]=0xff;

			TX_bytes=(short)(carrsNos+1 +carrLen+2);


			for(cmd=0;cmd<cbf.maxRetry;cmd++)
			{
				send_this_frame();
				// Without ackF the frame is sent once and no reply is read.
				if(!ackF) break;
				getIOResponse0(cbf.timeout, cmdID,id,true);
				if(link_status==0) {
					// The copy stops at whichever is shortest: RX_bytes, resp or RX_buf.
					for(ct=0;ct<RX_bytes && ct<resp.Length && ct<RX_buf.Length;ct++) resp[ct]=RX_buf[ct];
					break;
				}
			}

			close_MEDIA();
			
			return link_status;

		}
//=========================================================

	}
}
