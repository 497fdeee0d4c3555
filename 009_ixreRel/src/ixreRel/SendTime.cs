/*
 * Sends short command frames over the inherited link: the PC's current time (command 3), a pair of
 * GPRS online hours (0x01) and a GPRS disconnect request (0x02). Each public send method stores
 * the parameters in cbf, opens the medium, sets the baud rate and connects. It then builds the
 * frame into TX_buf, sends it and waits with retries for the acknowledgement of the same command
 * code. Finally it closes the medium and maps link_status to the result. The time frame has two
 * layouts chosen by pw1410_or_pw1500, while the GPRS frames use only the frame_B_header layout.
 */
using System;
using System.Windows.Forms;
using NetTypes;

namespace ixreRel
{
    class SendTime : LinkBase
    {
        public void pw1410TimeFrame()
	    {
            Int16 j,dataLen;
            UInt16 checkSum,day;
            byte hour,minute,second;
            Int16 year,month,mdate;

            day = 0;
            hour = 0;
            minute = 0;
            second = 0;
            year = 0;
            month = 0;
            mdate = 0;

            // Eight payload bytes: a 0x60 lead byte, then hour, minute, second, two-digit year,
            // month, day of month and weekday.
            dataLen = 8 ;
            j=0 ;

            frame_B_header(ref j,dataLen,(UInt16)3,(UInt16)1);

            // DateTime.Now gives the PC's local time, read after the header has been built.
            DateTime dt = System.DateTime.Now;

            // DayOfWeek runs from Sunday 0 to Saturday 6, so day becomes 1 for Sunday and 7 for
            // Saturday.
            day = (UInt16)(dt.DayOfWeek + 1) ;
            hour = (byte)dt.Hour ;
            minute = (byte)dt.Minute ;
            second = (byte)dt.Second ;
            year =(Int16) dt.Year ;
            month =(Int16) dt.Month ;
            mdate = (Int16)dt.Day ;

            TX_buf[j] = 0x60 ;
            TX_buf[j+1]=hour ;
            TX_buf[j+2]=minute ;
            TX_buf[j+3]=second ;
            // Only the last two year digits are sent, so 2024 becomes 24. The % 256 on month, date
            // and weekday keeps the same value, since each already fits in a byte.
            TX_buf[j+4]=(byte)(year % 100) ;
            TX_buf[j+5]=(byte)(month % 256);
            TX_buf[j+6]=(byte)(mdate % 256);
            TX_buf[j+7]=(byte)(day % 256 );

            // Moves j past the payload so that put_checkSum writes right after it.
            j += dataLen ;
            checkSum = new_get_sum(dataLen) ;
            put_checkSum(j, checkSum) ;
        }
        
        public void pw1400TimeFrame()
        {
            Int16 j, dataLen;
            UInt16 checkSum, day;
            byte hour, minute, second;
            Int16 year, month, mdate;

            hour = 0;
            minute = 0;
            second = 0;

            day = 0;
            dataLen = 8;
            j = 0;

            // The older layout uses frame_header with command 3 and carries the same eight payload
            // bytes as the PW1410 version.
            frame_header(3, dataLen, ref j);

            DateTime dt = System.DateTime.Now;

            day = (UInt16)(dt.DayOfWeek + 1);
            hour = (byte)dt.Hour;
            minute = (byte)dt.Minute;
            second = (byte)dt.Second;

            year = (Int16)dt.Year;
            month = (Int16)dt.Month;
            mdate = (Int16)dt.Day;

            TX_buf[j] = 0x60; 
            TX_buf[j + 1] = hour;
            TX_buf[j + 2] = minute;
            TX_buf[j + 3] = second;
            TX_buf[j + 4] = (byte)(year % 100); 
            TX_buf[j + 5] = (byte)(month % 256);
            TX_buf[j + 6] = (byte)(mdate % 256);
            TX_buf[j + 7] = (byte)(day % 256);

            // Unlike the PW1410 path, j is not advanced: the checksum goes at j+8 and j+9, high
            // byte first, followed by two 0xff bytes.
            checkSum = get_sum(dataLen);
            TX_buf[j + 8] = (byte)(checkSum / 256);
            TX_buf[j + 9] = (byte)(checkSum % 256);
            TX_buf[j + 10] = 0xff;
            TX_buf[j + 11] = 0xff;
        }

        public void time_frame()
        {
            if (pw1410_or_pw1500())
                pw1410TimeFrame();
            else
                pw1400TimeFrame();
        }
        public Int16 sendTime(LINK_PARAMS_TYPE cbf0)
        {
            this.cbf = cbf0;
            open_MEDIA();

            // ---Build Connection---
            if (!setBaud(cbf.sysNo, false)) { close_MEDIA(); return 1003; }
            if (!initConnect(cbf.sysNo, true)) { close_MEDIA(); return 1003; }
            
            time_frame();
            send_this_frame();
            // Waits for an acknowledgement of command 3, the same code placed in the frame header.
            RETRY_get_PW_ack(true, cbf.maxRetry, 3, 0, 1);

            close_MEDIA();

            // In this method 1003 comes only from the connection steps; 1001 and 1002 pass through
            // from link_status, and anything else gives 0.
            if (link_status == 1001) return 1001;
            else if (link_status == 1002) return 1002;
            else return 0;
        }
        //gprs online hour frame
        private void gprs_hours_frame(byte startHH, byte endHH)
        {
            Int16 j, dataLen;
            UInt16 checkSum, day;

            day = 0;
            // The payload is just the start and end hour bytes as given; no range check is made on
            // them.
            dataLen = 2;
            j = 0;

            // Command 0x01 here must agree with the code passed to RETRY_get_PW_ack in
            // sendGprsHours.
            frame_B_header(ref j, dataLen, 0x01, (UInt16)1);

            TX_buf[j] = startHH;
            TX_buf[j + 1] = endHH;

            j += dataLen;
            checkSum = new_get_sum(dataLen);
            put_checkSum(j, checkSum);
        }
        // all parts together
        public Int16 sendGprsHours(LINK_PARAMS_TYPE cbf0, byte startHH, byte endHH)
        {
            this.cbf = cbf0;
            open_MEDIA();

            // ---Build Connection---
            if (!setBaud(cbf.sysNo, false)) { close_MEDIA(); return 1003; }
            if (!initConnect(cbf.sysNo, true)) { close_MEDIA(); return 1003; }

            gprs_hours_frame(startHH, endHH);
            send_this_frame();
            RETRY_get_PW_ack(true, cbf.maxRetry, 0x01, (UInt16)0, 1);

            close_MEDIA();

            if (link_status == 1001) return 1001;
            else if (link_status == 1002) return 1002;
            else return 0;
        }
        //disconnect gprs frame
        private void disconnect_gprs_frame()
        {
            Int16 j, dataLen;
            UInt16 checkSum, day;

            day = 0;
            // Zero-length payload: the frame is only the header plus the checksum that new_get_sum
            // computes for length 0.
            dataLen = 0;
            j = 0;

            frame_B_header(ref j, dataLen, 0x02, 1);

            j += dataLen;
            checkSum = new_get_sum(dataLen);
            put_checkSum(j, checkSum);
        }
        public Int16 disconnectGprs(LINK_PARAMS_TYPE cbf0)
        {
            this.cbf = cbf0;

            open_MEDIA();

            // ---Build Connection---
            if (!setBaud(cbf.sysNo, false)) { close_MEDIA(); return 1003; }
            if (!initConnect(cbf.sysNo, true)) { close_MEDIA(); return 1003; }

            disconnect_gprs_frame();
            send_this_frame();
            // As with the other sends, an acknowledgement is awaited for command 0x02 before the
            // medium is closed.
            RETRY_get_PW_ack(true, cbf.maxRetry, 0x02, (UInt16)0, 1);

            close_MEDIA();

            if (link_status == 1001) return 1001;
            else if (link_status == 1002) return 1002;
            else return 0;
        }
    }
}
