/*
 * Builds and sends a list of active-period records (day of week, start, end) over the link
 * inherited from LinkBase. sendActives stores the link parameters, opens the medium, sets the baud
 * rate and connects. activesFrame then fills the shared TX_buf in one of two layouts, chosen by
 * pw1410_or_pw1500. send_this_frame transmits the buffer and RETRY_get_PW_ack waits for the reply
 * to CMD_ACTIVES. The builders only write TX_buf, so they must run after connecting and before
 * send_this_frame.
 */
using System;
using System.Windows.Forms;
using NetTypes;

namespace ixreRel
{
    class Actives : LinkBase
    {
        /// <summary>
        /// Command code passed both to the frame header builders and to RETRY_get_PW_ack in
        /// sendActives.
        /// </summary>
        private const UInt16 CMD_ACTIVES = 35;

        /// <summary>
        /// Bytes per record in the PW1410 layout: one day byte, a two-byte start and a two-byte
        /// end.
        /// </summary>
        private const byte ACTIVE_REC_LEN = 5;
        private const byte FRM_B_FRMNO_POS = 12;

        //PW1410 actives frame
        private void pw1410ActivesFrame(ACTIVE_RECORD_TYPE[] actives)
	    {
            Int16 j, dataLen;
            UInt16 checkSum, idx;

            UInt16 arrLen = (UInt16)actives.Length ;
            // Payload is a 4-byte prefix plus 5 bytes per record, so 3 records give 4 + 15 = 19.
            dataLen = (Int16)(4+arrLen * ACTIVE_REC_LEN) ;
            j = 0 ;

            // j is passed by ref and afterwards serves as the offset of the first payload byte.
            frame_B_header(ref j,dataLen,CMD_ACTIVES,1);

			this.TX_buf[this.carrsNos + FRM_B_FRMNO_POS] =1 ;

            // Prefix: two fixed bytes, then the record count low byte first; 300 records give
            // 0x2C, 0x01.
            TX_buf[j]=0x60 ;
            TX_buf[j+1]=0x61 ;
            TX_buf[j+2]=(byte)(arrLen % 256) ;
            TX_buf[j+3]=(byte)(arrLen / 256) ;

            // A first record with day 0 zeroes the whole prefix, but the records are still copied
            // below. An empty array throws here, because actives[0] is read.
            if (actives[0].dOWk == 0)
            {
                TX_buf[j]=0x00 ;
                TX_buf[j+1]=0x00 ;
                TX_buf[j+2]=0x00 ;
                TX_buf[j+3]=0x00 ;
            }

            for(idx=0 ;idx < arrLen ;idx++)
            {
                // Record idx starts at j+4+idx*5 and holds day, start low/high and end low/high;
                // start 600 becomes 0x58, 0x02.
                TX_buf[j+4+idx*ACTIVE_REC_LEN]= (byte)actives[idx].dOWk ;
                TX_buf[j+4+idx*ACTIVE_REC_LEN+1]=(byte) (actives[idx].start % 256) ;
                TX_buf[j+4+idx*ACTIVE_REC_LEN+2]=(byte) (actives[idx].start / 256) ;
                TX_buf[j+4+idx*ACTIVE_REC_LEN+3]=(byte)(actives[idx].end % 256) ;
                TX_buf[j+4+idx*ACTIVE_REC_LEN+4]=(byte)(actives[idx].end / 256) ;
            }
            j += dataLen ;

            checkSum = new_get_sum(dataLen);
            put_checkSum(j,checkSum);
        }
        //PW1400 actives frame
        private void pw1400ActivesFrame(ACTIVE_RECORD_TYPE[] actives)
        {
            Int16 j,dataLen,temp;
            UInt16 checkSum,idx;

            UInt16 arrLen = (UInt16) actives.Length;
            // Fixed 142-byte payload, whatever the record count: a 2-byte flag, then 7 day blocks
            // of 20 bytes, each holding five 4-byte start/end slots.
            dataLen = (Int16)(7 * 20 +2);
            j = 0;

            frame_header(CMD_ACTIVES, dataLen, ref j);
            //check 1400/1410 protocol flag
            if (actives[0].dOWk == 0)
            {
                TX_buf[j] = 0x00;
                TX_buf[j + 1] = 0x00;
            }
            else
            {
                TX_buf[j] = 0x12;
                TX_buf[j + 1] = 0x34;
            }
            // Zeroes all 35 slots (140 bytes), so unused slots go out as zeros rather than as
            // leftovers in the shared TX_buf.
            for (idx = 0; idx < 35; idx++)
            {
                TX_buf[j + 2 + idx * 4] = 0x00;
                TX_buf[j + 2 + idx * 4 + 1] = 0x00;
                TX_buf[j + 2 + idx * 4 + 2] = 0x00;
                TX_buf[j + 2 + idx * 4 + 3] = 0x00;
            }

            byte rtcState = 0;
            byte day1 ;
            byte preDay = 0;
            // Records with day 0 are skipped. Day 7 goes to block 0 and days 1 to 6 to blocks 1 to
            // 6. rtcState restarts at 0 whenever the day differs from the previous record, so days
            // 1, 1, 2 land at offsets 20, 24 and 40 after the flag.
            for (idx = 0; idx < arrLen; idx++)
            {
                if (actives[idx].dOWk != 0)
                {
                    if (actives[idx].dOWk == 7) day1 = 0;
                    else day1 = (byte)actives[idx].dOWk;

                    if (day1 != preDay)
                    {
                        preDay = day1;
                        rtcState = 0;
                    }
                    temp = (Int16)(day1*20+rtcState*4);
                    // High byte first here, unlike the PW1410 layout: start 600 gives 0x02, 0x58.
                    TX_buf[j + 2 + temp] = (byte)(actives[idx].start / 256);
                    TX_buf[j + 2 + temp + 1] = (byte)(actives[idx].start % 256);
                    TX_buf[j + 2 + temp + 2] = (byte)(actives[idx].end / 256);
                    TX_buf[j + 2 + temp + 3] = (byte)(actives[idx].end % 256);
                    rtcState = (byte)(rtcState + 1);
                }
            }

            // The checksum is taken before j moves past the payload. It is written high byte
            // first, followed by two 0xff bytes.
            checkSum = get_sum(dataLen);
            j += dataLen;
            TX_buf[j] = (byte)(checkSum / 256);
            TX_buf[j + 1] = (byte)(checkSum % 256);
            TX_buf[j + 2] = 0xff;
            TX_buf[j + 3] = 0xff;
        } 

        private void activesFrame(ACTIVE_RECORD_TYPE[] actives)
        {
            if (pw1410_or_pw1500())
                pw1410ActivesFrame(actives);
            else
                pw1400ActivesFrame(actives);
        }

        // main part
        public Int16 sendActives(LINK_PARAMS_TYPE cbf0, ACTIVE_RECORD_TYPE[] actives)
        {
            // Stores the parameters in the inherited cbf field, from which sysNo and maxRetry are
            // read below.
            this.cbf = cbf0;
            open_MEDIA();

            // ---Build Connection---
            if (!setBaud(cbf.sysNo, false)) { close_MEDIA(); return 1003; }
            // If either connection step fails, the medium is closed and 1003 is returned without
            // building a frame.
            if (!initConnect(cbf.sysNo, true)) { close_MEDIA(); return 1003; }

            activesFrame(actives);
            send_this_frame();
            RETRY_get_PW_ack(true, cbf.maxRetry, Actives.CMD_ACTIVES, 0, 1);

            close_MEDIA();

            // Only 1001 and 1002 from link_status are passed on; any other value gives 0.
            if (link_status == 1001) return 1001;
            else if (link_status == 1002) return 1002;
            else return 0;
        }
    }
}
