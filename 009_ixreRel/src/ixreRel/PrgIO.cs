/*
 * Builds and sends configuration frames to one unit: a local-access password, an I/O mode byte,
 * five group codes, daylight-saving dates and key cards. Each public send method stores the link
 * parameters in cbf. A dispatcher then uses pw1410_or_pw1500 to pick the newer layout or the older
 * one, and runBaseCommand receives the command code. The newer layout uses frame_B_header,
 * new_get_sum and put_checkSum. The older one uses frame_header and get_sum, and writes the
 * big-endian checksum and the 0xff 0xff tail itself.
 */
namespace ixreRel

{
	class PrgIO:LinkBase
	{
//===============================================
// PW1410 can have password for local access
//===============================================
		const byte CMD_PASSWORD=8;

		void pw1410PasswordFrame(string pass)
		{
			short bytes,body;			
			ushort sum;
			
			body=18;
			bytes=0;
			
			frame_B_header(ref bytes, body, CMD_PASSWORD, 1);

			// data padding
			TX_buf[bytes+0]=0;
			TX_buf[bytes+1]=0;
			TX_buf[bytes+2]=0;
			TX_buf[bytes+3]=0;
			TX_buf[bytes+4]=0;
			TX_buf[bytes+5]=0x80;
			TX_buf[bytes+6]=0;
			TX_buf[bytes+7]=0;
			TX_buf[bytes+8]=0;
			TX_buf[bytes+9]=0xaa;
			// password
			byte i;

			// Each of the eight password characters is sent as its digit value by subtracting
			// 0x30, so '7' becomes 7. pass must hold at least eight characters.
			for(i=0;i<8;i++) TX_buf[bytes+10+i]=(byte)(pass[i]-0x30);
					
			
			// bytes is moved past the body before put_checkSum is given that offset.
			bytes+=(short)(body);

			sum=new_get_sum(body);
			put_checkSum(bytes,sum );		// check sum			

		}

		void pw1400PasswordFrame(string pass)
		{

			short bytes,body;			
			ushort sum;


			body=18;
			bytes=0;
			
			frame_header(CMD_PASSWORD, body, ref bytes);

			// data padding
			TX_buf[bytes+0]=0;
			TX_buf[bytes+1]=0;
			TX_buf[bytes+2]=0;
			TX_buf[bytes+3]=0;
			// The older layout has the same ten padding bytes shifted by one, with 0x80 at offset
			// 4 instead of 5.
			TX_buf[bytes+4]=0x80;
			TX_buf[bytes+5]=0;
			TX_buf[bytes+6]=0;
			TX_buf[bytes+7]=0;
			TX_buf[bytes+8]=0;
			TX_buf[bytes+9]=0xaa;
			// password
			byte i;

			for(i=0;i<8;i++) TX_buf[bytes+10+i]=(byte)(pass[i]-0x30);
					
			
			// The checksum follows the 18-byte body high byte first, followed by the 0xff 0xff
			// tail.
			sum=get_sum(body);
			TX_buf[bytes+18]=(byte)(sum/256);
			TX_buf[bytes+19]=(byte)(sum%256);
			TX_buf[bytes+20]=0xff;
			TX_buf[bytes+21]=0xff;
			TX_buf[bytes+22]=0;
			TX_buf[bytes+23]=0;
			TX_buf[bytes+24]=0;		
			TX_buf[bytes+25]=0;		

			TX_bytes+=4;

		}

		void passwordFrame(string pass)
		{
			if(pw1410_or_pw1500())
				pw1410PasswordFrame(pass);
			else
				pw1400PasswordFrame(pass);
		}

		// this functions occurs after test unit link 
		// not right afteropen sessoins
		public short sendPassword(NetTypes.LINK_PARAMS_TYPE cbf0, string pass)
		{
			// Returns whatever runBaseCommand reports for CMD_PASSWORD with cbf as passed in.
			short ret;
			cbf=cbf0;

			passwordFrame(pass);
			ret=runBaseCommand( CMD_PASSWORD , 0);

			return ret;
		}

//==========================================================================
			const byte CMD_DEC =12;

/*
  IO Mode
		 - bit0: Local  Mode
		 - bit 1: Entry Only
		 -	bit 2: Control Panel Input Only 
		 - bit3: Card Fail Record Mode
		 - bit 4: 0x01 Use Reader A;  0x80=reset; 0x40: bad-card-init
		 - reader B if cofigured; 
		 - bit 4: 0x02 Use Reader B;  both for resetting readers
		 - bit 5: 0x01: use greeting mesage
		 - bit 6: 0x01: use beep
		 - bit 7: 0x00 for master
						  0x01 for slave
						  */

		void pw1410IOModeFrame(byte ioMode)
		{
			short 	bytes,body;			

			ushort sum;

			body=1;

			bytes=0;
			frame_B_header(ref bytes, body, CMD_DEC, 1);

			// The body is just the ioMode byte, so with body 1 the checksum goes straight after
			// it.
			TX_buf[bytes]=ioMode;

			bytes+=(short)(body);

			sum=new_get_sum(body);
			put_checkSum(bytes,sum );
		}
		void pw1400IOModeFrame(byte ioMode)
		{
			short 	data=1;			
			short 	bytes;


			ushort sum;
			
			bytes=0;
			frame_header(CMD_DEC, data, ref bytes);

			TX_buf[bytes]=ioMode;

			sum=get_sum(data);

			// The checksum bytes sit right after the one-byte body, high byte first, followed by
			// 0xff 0xff.
			TX_buf[bytes+1]=(byte)(sum/256);
			TX_buf[bytes+2]=(byte)(sum%256);
			TX_buf[bytes+3]=0xff;	
			TX_buf[bytes+4]=0xff;		
		}
		void ioModeFrame(byte ioMode)
		{
			if(pw1410_or_pw1500())
				pw1410IOModeFrame(ioMode);
			else
				pw1400IOModeFrame(ioMode);
		}

		public short sendIOMode(NetTypes.LINK_PARAMS_TYPE cbf0, byte ioMode)
		{
			short ret;
			cbf=cbf0;

			ioModeFrame(ioMode);
			ret=runBaseCommand( CMD_DEC , 0);

			return ret;
		}

//==========================================================================

		const byte CMD_GRP =11;

		void pw1410GroupCodesFrame(ushort[] groups)
		{
			short 	bytes,body;			
			byte i;
			ushort sum;

			// Five codes of three decimal digits each make a 15-byte body.
			body=3*5;
			bytes=0;
			frame_B_header(ref bytes, body, CMD_GRP, 1);

			for(i=0;i<5;i++)
			{
				// Each code is split into hundreds, tens and units, so 207 is sent as 2, 0, 7, the
				// same split that TestLink's status decoding reverses. Values up to 999 give
				// single digits, and groups must hold at least five entries.
				TX_buf[bytes+i*3]=(byte)(groups[i]/100);
				byte tmp=(byte)(groups[i]%100);
				TX_buf[bytes+i*3+1]=(byte)(tmp/10);
				TX_buf[bytes+i*3+2]=(byte)(tmp%10);
			}

			// group code is 5 group 3 byte / group = 3*5 byte
			bytes+=(short)(body);

			sum=new_get_sum(body);
			put_checkSum(bytes,sum );


		}
		
		void pw1400GroupCodesFrame(ushort[] groups)
		{
			short 	bytes,data;			
			byte i;
			ushort sum;

			data=3*5;
			bytes=0;
			frame_header(CMD_GRP, data, ref bytes);

			for(i=0;i<5;i++)
			{
				TX_buf[bytes+i*3]=(byte)(groups[i]/100);
				byte tmp=(byte)(groups[i]%100);
				TX_buf[bytes+i*3+1]=(byte)(tmp/10);
				TX_buf[bytes+i*3+2]=(byte)(tmp%10);
			}

			// group code is 5 group 3 byte / group = 3*5 byte
			
			sum=get_sum(data);
			TX_buf[bytes+data+0]=(byte)(sum/256);
			TX_buf[bytes+data+1]=(byte)(sum%256);
			TX_buf[bytes+data+2]=0xff;
			TX_buf[bytes+data+3]=0xff;

		}		

		void groupCodesFrame(ushort[] groups)
		{
			if(pw1410_or_pw1500())
				pw1410GroupCodesFrame(groups);
			else
				pw1400GroupCodesFrame(groups);
		}

		public short sendGroupCodes(NetTypes.LINK_PARAMS_TYPE cbf0, ushort[] groups)
		{
			short ret;
			cbf=cbf0;


			groupCodesFrame(groups);
			ret=runBaseCommand( CMD_GRP, 0 );

			return ret;
		}



//===========================================================
		const byte CMD_DLT=36;

		void pw1410DayLightFrame(byte advMM, byte advDD,
			byte decMM, byte decDD,
			ushort minutes)
		{
			short 	bytes,body;			
			ushort sum;

			body=7;
			bytes=0;
			frame_B_header(ref bytes, body, CMD_DLT, 1);

			TX_buf[bytes]=advMM;
			TX_buf[bytes+1]=advDD;
			TX_buf[bytes+2]=decMM;
			TX_buf[bytes+3]=decDD;
			// minutes is sent high byte first, so 90 becomes 0x00 0x5A.
			TX_buf[bytes+4]=(byte)(minutes/256);
			TX_buf[bytes+5]=(byte)(minutes%256);
			// The last body byte is 2 when cbf.dateType is 0 and 1 otherwise.
			if(cbf.dateType==0)
				TX_buf[bytes+6]=2;
			else
				TX_buf[bytes+6]=1;

			bytes+=(short)(body);

			sum=new_get_sum(body);
			put_checkSum(bytes,sum );

		}
		void pw1400DayLightFrame(byte advMM, byte advDD,
			byte decMM, byte decDD,
			ushort minutes)
		{
			short 	bytes=0,data=7;ushort sum;

			frame_header(CMD_DLT, data, ref bytes);
			// Same seven-byte body as the newer layout; only the header and checksum handling
			// differ.
			TX_buf[bytes]=advMM;
			TX_buf[bytes+1]=advDD;
			TX_buf[bytes+2]=decMM;
			TX_buf[bytes+3]=decDD;
			TX_buf[bytes+4]=(byte)(minutes/256);
			TX_buf[bytes+5]=(byte)(minutes%256);
			if(cbf.dateType==0)
				TX_buf[bytes+6]=2;
			else
				TX_buf[bytes+6]=1;
			
			sum=get_sum(data);
			TX_buf[bytes+data+0]=(byte)(sum/256);
			TX_buf[bytes+data+1]=(byte)(sum%256);
			TX_buf[bytes+data+2]=0xff;
			TX_buf[bytes+data+3]=0xff;

		}		

		void dayLightFrame(byte advMM, byte advDD,
			byte decMM, byte decDD,
			ushort minutes)
		{
			if(pw1410_or_pw1500())
				pw1410DayLightFrame(advMM,advDD,decMM,decDD,minutes);
			else
				pw1400DayLightFrame(advMM,advDD,decMM,decDD,minutes);
		}

		public short sendDayLight(NetTypes.LINK_PARAMS_TYPE cbf0, byte advMM, byte advDD, byte decMM, byte decDD, ushort minutes)
		{
			short ret;
			cbf=cbf0;

			dayLightFrame(advMM,advDD,decMM,decDD,minutes);
			ret=runBaseCommand( CMD_DLT , 0);

			return ret;
		}

//===========================================================
		const byte CMD_KDT=50;

		void pw1410KeyCardsFrame(NetTypes.KEY_CARD_TYPE [] kCards )
		{
			short 	bytes,body;			
			byte kII;
			ushort sum;

			byte maxCards;
			// sysId 1 sends 19 cards and any other sysId sends 21. kCards must hold that many
			// entries.
			if(cbf.sysId==1)
				maxCards=19;
			else
				maxCards=21;

			// The body is two leading bytes plus five bytes per card. With 19 cards, 2 + 19*5 =
			// 97.
			body=(short)(2+maxCards*5);
			bytes=0;
			frame_B_header(ref bytes, body, CMD_KDT, 1);
			TX_buf[bytes+0]=96; // 8 card + manager

			TX_buf[bytes+1]=maxCards;
			for(kII=0;kII<maxCards;kII++)
			{
				// Each card number is written little-endian and followed by its flags byte.
				TX_buf[bytes+2+kII*5+0]=(byte)(kCards[kII].card&0xff);
				TX_buf[bytes+2+kII*5+1]=(byte)((kCards[kII].card>>8)&0xff);
				TX_buf[bytes+2+kII*5+2]=(byte)((kCards[kII].card>>16)&0xff);
				TX_buf[bytes+2+kII*5+3]=(byte)((kCards[kII].card>>24)&0xff);
				TX_buf[bytes+2+kII*5+4]=kCards[kII].flags;			
				// The eighth card, index 7, always has bit 0 of its flags set.
				if(kII==7)
				{
					TX_buf[bytes+2+kII*5+4]|=1;
				}
			}


			bytes+=(short)(body);

			sum=new_get_sum(body);
			put_checkSum(bytes,sum );

		}
		void pw1400KeyCardsFrame(NetTypes.KEY_CARD_TYPE [] kCards )
		{
			// The older layout stores card i in slot map14xxIndex[i], so card 0 goes to slot 10
			// and card 1 to slot 7. Each number is written big-endian.
			byte[] map14xxIndex = { 10, 7, 8, 6, 1, 2, 3, 18, 9, 12, 0, 17, 4, 11, 5, 13, 14, 15, 16 };
			short 	data=97;			
			short 	bytes;
			ushort sum;
			byte i, index;
			byte maxCards;

			bytes=0;
			frame_header(CMD_KDT, data, ref bytes);
			// Here the two leading bytes are fixed at 18 and 52, in place of 96 and the card count
			// used by the newer layout.
			TX_buf[bytes+0]=18;
			TX_buf[bytes+1]=52;
			
			if(cbf.sysId==1)
				maxCards=19;
			else
				maxCards=21;

			for(i=0;i<maxCards && i<map14xxIndex.Length;i++)
			{
				index = map14xxIndex[i];

				TX_buf[bytes+2+index*5+3]=(byte)(kCards[i].card&0xff);
				TX_buf[bytes+2+index*5+2]=(byte)((kCards[i].card>>8)&0xff);
				TX_buf[bytes+2+index*5+1]=(byte)((kCards[i].card>>16)&0xff);
				TX_buf[bytes+2+index*5+0]=(byte)((kCards[i].card>>24)&0xff);
				TX_buf[bytes+2+index*5+4]=kCards[i].flags;			
				if(i==7)
				{
					TX_buf[bytes+2+index*5+4]|=1;
				}
			}
		
			bytes+=data;

			sum=get_sum(data);
			TX_buf[bytes]=(byte)(sum/256);
			TX_buf[bytes+1]=(byte)(sum%256);
			TX_buf[bytes+2]=0xff;	
			TX_buf[bytes+3]=0xff;	
			

		}

		void keyCards14xxFrame(NetTypes.KEY_CARD_TYPE [] kCards )
		{
			if(pw1410_or_pw1500())
				pw1410KeyCardsFrame(kCards);
			else
				pw1400KeyCardsFrame(kCards);
		}

		public short send14xxKeyCards(NetTypes.LINK_PARAMS_TYPE cbf0, NetTypes.KEY_CARD_TYPE [] kCards)
		{
			short ret;
			cbf=cbf0;

			keyCards14xxFrame(kCards);
			ret=runBaseCommand( CMD_KDT , 0);

			return ret;
		}


    }

}
