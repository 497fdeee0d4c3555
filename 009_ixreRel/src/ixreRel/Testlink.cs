/*
 * Tests the link to one unit: it builds a status request, sends it up to maxRetry times, and
 * decodes the reply into a PW_STATUS_TYPE. testLink runs status_frame, send_this_frame,
 * getStatusFrame and convert_stats_to_struct in that order. These steps share the inherited
 * TX_buf, RX_buf, RX_index, RX_bytes and link_status. Channel types 6 and 10 have their own
 * framing and receive paths, and every other type reads serially.
 */
namespace ixreRel

{
	class TestLink:LinkBase
	{
		//---------------------------------


		//---------------------------------------------------------
		const ushort CMD_GET_STATUS=6;

		/// <summary>
		/// Fills TX_buf with a status request. The body is one byte when the beep is suppressed and
		/// empty otherwise.
		/// </summary>
		public void status_frame(bool playBeep)
		{
			short bytes=0;
			short data=0;

			data=0;
			if(!playBeep) data++;

			ushort tmp;

			if(cbf.chType==10)
	        {
				frame_A_header(ref bytes, data, CMD_GET_STATUS, 1);
				TX_buf[bytes]=1;
				bytes++;

				tmp=new_get_sum(data);
				put_checkSum(bytes,tmp );

			}
			else
			{
				frame_header(CMD_GET_STATUS, data, ref bytes);
				
				if(!playBeep) TX_buf[carrsNos+25]=1;

				// The frame length counts the header, the body and four trailing bytes. With the
				// beep off, data is 1, so TX_bytes is carrsNos+30, the big-endian checksum lands
				// at carrsNos+26 and +27, and 0xff 0xff follows it.
				TX_bytes=(short)(carrsNos+25+data+4);


				tmp=get_sum(data);

	
				TX_buf[TX_bytes-4]=(byte)(tmp/256);
				TX_buf[TX_bytes-3]=(byte)(tmp%256);
				TX_buf[TX_bytes-2]=0xff;
				TX_buf[TX_bytes-1]=0xff;
			}
		}

		//---------------------------------------------------------
		public void getStatusFrame(ref bool badId)
		{
			// Sets link_status to 0 on a good reply, 1001 on a timeout and 1002 on a length or
			// checksum failure. An error frame (length 2, starting 0xaa 0x55) sets badId with
			// status 0.
			badId=false;
			ushort i,sum;
			if(cbf.chType==6)
			{
				getMacAndFillRxBuf(cbf.timeout,238,1);
				if(link_status== 1001) return;
			
				link_status=1001;

				RX_bytes=RX_buf[RX_index+3];

				// error frame
				if( RX_bytes == 0x02 && RX_buf[RX_index+0]==0xaa && RX_buf[RX_index+1]==0x55 )
				{
					badId=true;
					link_status=0;
				}
				else if( RX_bytes < 2 || RX_index+4+RX_bytes > RX_buf.Length )
				{
					link_status=1002;
				}
				else
				{
					sum=(ushort)RX_bytes;
					for( i=0;i<RX_bytes-2;i++) sum+=RX_buf[RX_index+4+i];

					// The checksum is the length byte plus every body byte except the last two,
					// compared with those two bytes read big-endian. For length 4 with body 0x10
					// 0x20 the sum is 52, so the frame must end 0x00 0x34.
					i=(ushort)(RX_buf[RX_index+4+RX_bytes-2]*256+RX_buf[RX_index+4+(RX_bytes-1)]);
					if(i!=sum) link_status=1002;
					else link_status=0;

					// Leaves RX_index at the body start, which is where convert_stats_to_struct
					// reads.
					RX_index+=4;
				}
			}	// end of "braodcast receive"
			else if(cbf.chType==10)
			{
				wait_GPRS_FRAME(cbf.timeout);
			}
			else // rs232
			{
				byte out_ct;
				if( !wait_sync(cbf.timeout,238) ) return;

				comPort.ReadTimeout=100;

				link_status=1001;
				RX_bytes=0;
				// get header first
				for(out_ct=0;out_ct<4;out_ct++)
				{
					RX_buf[out_ct]=get_COMM();
					if(link_status == 1001) return; // time out
				}

				RX_bytes=RX_buf[3];

				if( RX_bytes == 0x02 && RX_buf[0]==0xaa && RX_buf[1]==0x55 )
				{
					badId=true;
					link_status=0;
				}
				else if( RX_bytes > RX_buf.Length )
				{
					link_status=1002;
				}
				else
				{
					out_ct=0;
					// get rest of the data
					for(out_ct=0;out_ct<RX_bytes;out_ct++) // body length + sum
					{
						// The body overwrites the header from index 0. RX_bytes still holds the
						// length, and RX_index is left unchanged.
						RX_buf[out_ct]=get_COMM();
						if(link_status == 1001) return; // time out
					}
			
					if( link_status == 0 && RX_bytes < 2 )
					{
						link_status=1002;
					}
					else if( link_status == 0 )
					{
						sum=(ushort)RX_bytes;
						for( i=0;i<RX_bytes-2;i++ ) sum+=RX_buf[i];

						i=(ushort)(RX_buf[RX_bytes-2]*256+RX_buf[RX_bytes-1]);
						if(i!=sum) link_status=1002;
						else link_status=0;
					}
				}
	
			}
			return;
		}

		//--------------------------------------------------------
		void convert_stats_to_struct(ref NetTypes.PW_STATUS_TYPE stat)
		{
			int i;

			// fixed to show verion and date correctly
			if(cbf.chType==10)
			{
				// Type 10 replies carry 19 extra leading bytes ahead of the status fields.
				RX_index+=14;
				RX_index+=5;
			}
			// for pw141l
			stat.ser=(uint)(RX_buf[RX_index+0] +
						(RX_buf[RX_index+1]<<8)+ 
						(RX_buf[RX_index+2] <<16)+ 
						(RX_buf[RX_index+3]<<24));

			for( i=0;i<3;i++)
				stat.ver[i]=RX_buf[RX_index+4+i];


			stat.sysCode=(ushort)((RX_buf[RX_index+7]<<8)
				+RX_buf[RX_index+8]);

			stat.sysId=RX_buf[RX_index+17];

			stat.dateType=RX_buf[RX_index+25];
			for(i=0;i<7;i++) stat.dateTime[i]=RX_buf[RX_index+26+i];

			stat.memPercent=RX_buf[RX_index+33];

			// Each group code arrives as three decimal digits, so 1, 2, 3 gives 123.
			stat.grpCodes[0]=(ushort)(100*RX_buf[RX_index+34]+
				10*RX_buf[RX_index+35]+RX_buf[RX_index+36]);
			stat.grpCodes[1]=(ushort)(100*RX_buf[RX_index+37]+
				10*RX_buf[RX_index+38]+RX_buf[RX_index+39]);

			stat.reader1=RX_buf[RX_index+40];
			stat.readerActive=RX_buf[RX_index+41];

			stat.fCards=(ushort)((RX_buf[RX_index+42]<<8)+RX_buf[RX_index+43]);
			stat.records=(ushort)((RX_buf[RX_index+44]<<8)+RX_buf[RX_index+45]);

			stat.reader2=RX_buf[RX_index+46+8+12];
			stat.grpCodes[2]=(ushort)(100*RX_buf[RX_index+46+4]+
				10*RX_buf[RX_index+46+4+1]
				+RX_buf[RX_index+46+4+2]);
			stat.grpCodes[3]=(ushort)(100*RX_buf[RX_index+46+4+3]+
				10*RX_buf[RX_index+46+4+3+1]
				+RX_buf[RX_index+46+4+3+2]);
			stat.grpCodes[4]=(ushort)(100*RX_buf[RX_index+46+4+6]+
				10*RX_buf[RX_index+46+4+6+1]
				+RX_buf[RX_index+46+4+6+2]);

			// for bios version
			for( i=0;i<3;i++)
				stat.biosVer[i]=RX_buf[RX_index+59+i];

		}


		//---------------------------------------------------------
		public short testLink(NetTypes.LINK_PARAMS_TYPE cbf0, bool playBeep, ref NetTypes.PW_STATUS_TYPE stat)
		{
			// Returns 0 with stat filled, 1004 for an error frame, 1003 when setting the baud rate
			// or connecting fails, and 1001 when no valid reply comes within maxRetry attempts,
			// checksum failures included.
			int out_ct;
			bool badId=false;
			short i=0;

			cbf=cbf0;

			open_MEDIA();

			if( !setBaud(cbf.sysNo,false) ) { close_MEDIA(); return 1003; }
			if( !initConnect(cbf.sysNo,true) ) { close_MEDIA(); return 1003; }	

			status_frame(playBeep);

			// defaalt to time out
			i=1001;

			// == try max retry times
			for(out_ct=1;out_ct<=cbf.maxRetry;out_ct++)
			{
				// send frame to unit
				send_this_frame();
				// get responses from unit
				getStatusFrame(ref badId);
				// return 0 if no error found
				if( link_status==0 )
				{
					break; // goot no timeout
				}
			}

			// if not timeout, we see if we get echo
			if(link_status==0)
			{
				// process comm error first
				if( !badId )
				{
					i=0;	// all is well
					convert_stats_to_struct(ref stat);
				}
				else
				{
					i=1004;	// error or ID can't be 0xee
				}
			}		

			close_MEDIA();

			return i;
		}
	}

}
