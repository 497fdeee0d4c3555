/*
 * Loads a text list of card numbers, optionally with four-digit expiry values, into the shared
 * cardsBuf and sends it over the LinkBase link to a controller; it can also clear such a list.
 * send_CARDS and clear_ITEM are the public entry points. Each copies the link parameters into cbf,
 * sets the baud and connects (returning 1003 if either fails), does the work, then closes the
 * media. When pw1410_or_pw1500 is true, cards go out as B-type frames written to controller
 * addresses, then a header frame and an END command; otherwise they go out as command 51 or
 * command 14 frames. read_cards_file must fill cardsBuf before the record senders read it.
 */
using System;
using System.IO;
using System.Windows.Forms;  // for TextBox

namespace ixreRel
{
    class NewFcrd : LinkBase
    {
        /// <summary>
        /// read_cards_file and the pw1400 senders use fixed offsets inside an 8-byte record, so
        /// these lengths have to match that layout.
        /// </summary>
        const Byte WO_FINGERS_REC_LEN = 8;
        const Byte F_CARDS_REC_LEN = 8;

        TextReader textReader;
        FileStream fileStream;
        /// <summary>
        /// Index 0 is unused, bytes 1..4 hold the list header (type, record length, record count
        /// low and high), and 8-byte records start at index 5.
        /// </summary>
        Byte[] cardsBuf;
        //----
        short read_cards_file(String fN, byte subCmd, Byte recLen, ref UInt16 bytes, ref UInt16 recs)
        // subCmd : 1 => without fingers module ones; 2=> with fingers module cards
        {
            String line, stNo;
            UInt32 card = 0;
            UInt16 expire = 0;
            // 40000 bytes holds the largest list: 4000 records end at index 4 + 3999 * 8 + 8 =
            // 32004.
            cardsBuf = new Byte[40000];
            UInt16 max;
            Boolean is_wo_finger;

            // The record limit depends on the list kind and the controller family: 400 or 99
            // records without fingers, 4000 with them.
            switch (subCmd)
            {
                case 1:
                    is_wo_finger = true;
                    if (pw1410_or_pw1500())
                        max = 400;
                    else
                        max = 99;
                    break;
                case 2:
                    is_wo_finger = false;
                    max = 4000;
                    break;
                default:
                    return 2001; // invaild commad parameter
            }
            try
            {
                // FileMode.Open throws when the file does not exist, which gives 2003.
                fileStream = new FileStream(fN, FileMode.Open);
				textReader = new StreamReader(fileStream);
            }
            catch
            {
                return 2003;  // can not open cards file
            }
            // The header starts zeroed; pw1410_sendCards first sends it like this and writes the
            // real values only in its closing frame.
            cardsBuf[1] = 0;  // RecType
            cardsBuf[2] = 0;  // RecLen
            cardsBuf[3] = 0;  // Records (Lsb)
            cardsBuf[4] = 0;  // Records (Msb)
            recs = 0;
            while (true)
            {
                try
                {
                    line = textReader.ReadLine();
                    if (line == null)
                        break;
                    else
                    {
                        // Blank lines and lines starting with a space or '/' are skipped as
                        // comments.
                        if ((line.Length > 0) && (line[0] != ' ') &&
                            (line[0] != '/'))
                        {
                            try
                            {
                                // The card number is in columns 0-9, so lines shorter than 10
                                // characters or non-numeric text return 2004; for example,
                                // "0000012345 2512" gives card 12345.
                                stNo = line.Substring(0, 10);
                                card = Convert.ToUInt32(stNo);
                            }
                            catch
                            {
                                textReader.Close();
                                fileStream.Close();
                                return 2004;
                            }

                            if (is_wo_finger)
                            {
                                try
                                {
                                    // Column 10 is a separator that is skipped, and the expiry is
                                    // in columns 11-14, so such lines need at least 15 characters;
                                    // "2512" gives 2512.
                                    stNo = line.Substring(11, 4);
                                    expire = Convert.ToUInt16(stNo);
                                }
                                catch
                                {
                                    textReader.Close();
                                    fileStream.Close();
                                    return 2004;
                                }
                            }
       
                        }
                        else
                            continue;
                    }
                }
                catch
                {
                    // A read failure ends the list, and the records parsed so far are kept.
                    break;
                }
                // The card is stored little-endian; card 12345 (0x3039) as the first record
                // becomes 0x39, 0x30, 0, 0 at indexes 5..8.
                cardsBuf[4 + recs * recLen + 1] = (Byte)(card & 0xff);  // Lsb-0
				cardsBuf[4 + recs * recLen + 2] = (Byte)((card >> 8) & 0xff);  // -1
				cardsBuf[4 + recs * recLen + 3] = (Byte)((card >> 16) & 0xff);  // -2
				cardsBuf[4 + recs * recLen + 4] = (Byte)((card >> 24) & 0xff);  // Msb-3
                if (is_wo_finger)
                {
                    cardsBuf[4 + recs * recLen + 5] = (Byte)(expire % 256);  // Lsb - 0
                    cardsBuf[4 + recs * recLen + 6] = (Byte)(expire / 256);  // Msb - 1
                    cardsBuf[4 + recs * recLen + 7] = 0;  // (rest-2)
                    cardsBuf[4 + recs * recLen + 8] = 0;  // rest-3
                }
                else
                {
                    cardsBuf[4 + recs * recLen + 5] = 0;  // rest-0
                    cardsBuf[4 + recs * recLen + 6] = 0;  // rest-1
                    cardsBuf[4 + recs * recLen + 7] = 0;  // rest-2
                    cardsBuf[4 + recs * recLen + 8] = 0;  // rest-3
                }
                recs++;
                // Reaching the limit, even with exactly max records, stops reading and returns
                // 2005 with bytes left unset.
                if (recs >= max)
                    break;
            }
            textReader.Close();
            fileStream.Close();
            if (recs >= max)
                return 2005; // reach max 99, 400 or 4000 records

            // The count includes the 4 header bytes; 3 records of 8 bytes give 28.
            bytes = (UInt16)(4 + recs * recLen);
            return 0;
        }
        //----
        short send_pw1410_data_frame(byte subCmd, UInt16 frmNo, UInt32 DFptr, UInt16 bytes, Byte[] buf, UInt16 ix)
        // subCmd: 1->wo fingers module; 2->with fingers module
        {
            short i, len, ix1 = 0;
            // Prepare B-type header
            len = (short)(10 + bytes); // bytes containing data only
            frame_B_header(ref ix1, len, 5, (Byte)(frmNo % 256));

            //Prepare for data field
            TX_buf[ix1 + 0] = 0x0a; // DF type : FP/Card File Transfer
            // The data field is the type, subCmd, frame number, target address and byte count (all
            // multi-byte values low byte first), followed by the payload copied from buf starting
            // at ix.
            TX_buf[ix1 + 1] = subCmd;
            TX_buf[ix1 + 2] = (Byte)(frmNo % 256);  // Lsb - 0
            TX_buf[ix1 + 3] = (Byte)(frmNo / 256);  // Msb - 1
            TX_buf[ix1 + 4] = (Byte)(DFptr & 0xff); // Lsb - 0
            TX_buf[ix1 + 5] = (Byte)((DFptr >> 8) & 0xff); // -1
            TX_buf[ix1 + 6] = (Byte)((DFptr >> 16) & 0xff); // -2
            TX_buf[ix1 + 7] = (Byte)((DFptr >> 24) & 0xff); // Msb - 3

            TX_buf[ix1 + 8] = (Byte)(bytes % 256);  // Lsb - 0
            TX_buf[ix1 + 9] = (Byte)(bytes / 256);  // Msb - 1
            for (i = 0; i < bytes; i++)
                TX_buf[ix1 + 10 + i] = buf[ix + i];
            UInt16 check_sum = new_get_sum(len);
            put_checkSum((short)(ix1 + len), check_sum);
            send_this_frame();
            // Waits for the command-5 acknowledgement that carries the same sequence byte frmNo %
            // 256, retrying up to cbf.maxRetry times.
            RETRY_get_PW_ack(false, cbf.maxRetry, 5, 0, (Byte)(frmNo % 256));

            return link_status;
        }
        //----
        short pw1410_sendCards(String fN, byte subCmd, byte xType, TextBox tbBox)
        {
            short result;
            UInt32 src_Ptr, dest_Ptr, upto_max;
            UInt16 records = 0;
            UInt16 noOfFrame, rest, frmNo, bytes, i;
            UInt16 bytes_read = 0;

            // The controller status must read as 0 before anything is sent; any other value is
            // returned unchanged.
            result = get_pw1410_NEW_status();
            if (result != 0)
                return result;

            System.Threading.Thread.Sleep(100);
            // The block size per frame is capped at 1400 bytes on channel type 6 and 4000 bytes
            // otherwise.
            if ( cbf.chType == 6 )
            {
               if ( cbf.blkLen > 1400 )
                   cbf.blkLen = 1400;
            }
            else
            {                
               if ( cbf.blkLen > 4000 )
                   cbf.blkLen = 4000;
            }

            Byte xCode, recLen;

            // Each list kind selects its own start address on the controller, and subCmd 1 always
            // uses header type 96 while subCmd 2 uses xType.
            switch (subCmd)
            {
                case 1:
                    src_Ptr = wo_fingers_top;
                    upto_max = wo_fingers_bot;
                    recLen = WO_FINGERS_REC_LEN;
                    xCode = 96;  // 0x60

                    break;
                case 2:
                    xCode = xType;
                    src_Ptr = f_cards_top;
                    upto_max = f_cards_bot;
                    recLen = F_CARDS_REC_LEN;
                    break;
                default:
                    return 2001; // invaild commad parameter
            }

            result = read_cards_file(fN, subCmd, recLen, ref bytes_read, ref records);
            if (result != 0)
                return result;

            // An empty list reads as just the 4 header bytes, so it is rejected with 1009 instead
            // of being sent.
            if (bytes_read < 4 + recLen)
                return 1009; // Length of input parameter is too short.

            // The frame count is the ceiling of bytes_read / blkLen; 28 bytes with blkLen 1400
            // give one frame of 28 bytes.
            noOfFrame = (UInt16)(bytes_read / cbf.blkLen);
            rest = (UInt16)(bytes_read % cbf.blkLen);
            if (rest > 0)
                noOfFrame++;

            dest_Ptr = src_Ptr;
            // The source index starts at 1 because cardsBuf[0] is unused, so the zeroed header
            // goes out first at src_Ptr, followed by the records.
            bytes = 1;
            UInt32 tmp_done = 0;
            for (frmNo = 1; (frmNo <= noOfFrame); frmNo++)
            {
                if ((frmNo == noOfFrame) && (rest > 0))
                    i = rest;
                else
                    i = cbf.blkLen;

                result = send_pw1410_data_frame(subCmd, frmNo, dest_Ptr, i, cardsBuf, bytes);
                if (result == 0)
                {
                    // If the acknowledgement reports an error, the transfer stops with 2006 and no
                    // header frame or END command is sent.
                    if (RX_hdr.errNo == 0)
                    {
                        dest_Ptr += i;
                        bytes += i;
                    }
                    else
                        return 2006; // Recieve an error data frame
                    tmp_done += i;
                    // The progress count includes the 4 header bytes, but integer division drops
                    // them: 28 / 8 shows 3.
                    tbBox.Text = Convert.ToString(tmp_done/recLen);
                    tbBox.Refresh();
                }
                else
                    break;
            }
            // The real header is written only after every record frame has been acknowledged, and
            // it overwrites the 4 zero bytes at src_Ptr.
            if (result == 0)
            {
                //Send End Command
                bytes = 1;
                cardsBuf[1] = xCode;
                cardsBuf[2] = recLen;
                cardsBuf[3] = (Byte)(records % 256); // Records - Lsb
                cardsBuf[4] = (Byte)(records / 256); // Records - Msb

                dest_Ptr = src_Ptr;
                i = 4;
                // After the loop, frmNo is noOfFrame + 1, so the header frame gets the next
                // sequence number.
                result  = send_pw1410_data_frame(subCmd, frmNo, dest_Ptr, i, cardsBuf, bytes);
            }


            // Last One
            if (result == 0)
            {
                // On channel type 6, the code waits 50 ms before END; the result of END does not
                // change the returned value.
                if (cbf.chType == 6)
                    System.Threading.Thread.Sleep(50); 
               send_pw1410_END_command(0, 5, 1);
            }
            return result;
        }
        //----
        short send_pw1400_without_fingers(UInt16 records)
        {
            short i, len, ix1 = 0;

            // The payload is 2 bytes of type and count, plus 8 bytes per record.
            len = (short)(2 + records * 8);
            frame_header(51, len, ref ix1);
            // Type 0 with a count of 0 sends an empty list, which clearItem uses to clear the
            // list; otherwise type 96.
            if (records == 0)
                TX_buf[ix1] = 0;
            else
                TX_buf[ix1] = 96;

            // The count is a single byte, and the pw1400 limit of 99 keeps it in range.
            TX_buf[ix1 + 1] = (Byte)records;
            for (i = 0; i < records; i++)
            {
                TX_buf[ix1 + 2 + i * 8] = cardsBuf[4 + i * 8 + 1];
                TX_buf[ix1 + 2 + i * 8 + 1] = cardsBuf[4 + i * 8 + 2];
                TX_buf[ix1 + 2 + i * 8 + 2] = cardsBuf[4 + i * 8 + 3];
                TX_buf[ix1 + 2 + i * 8 + 3] = cardsBuf[4 + i * 8 + 4];
                // The stored expiry value is rebuilt from its low and high bytes.
                UInt16 yymm = (UInt16)(cardsBuf[4 + i * 8 + 6] * 256 + cardsBuf[4 + i * 8 + 5]);
                byte y, m, d, c;
                // The four decimal digits are packed two per byte as nibbles; 2512 gives c=2, d=5,
                // m=1, y=2, sent as 0x25 and 0x12.
                c = (byte)(yymm / 1000);
                yymm %= 1000;
                d = (byte)(yymm / 100);
                yymm %= 100;
                m = (byte)(yymm / 10);
                y = (byte)(yymm % 10);
                TX_buf[ix1 + 2 + i * 8 + 4] = (byte)(c * 16 + d);
                TX_buf[ix1 + 2 + i * 8 + 5] = (byte)(m * 16 + y);
                TX_buf[ix1 + 2 + i * 8 + 6] = cardsBuf[4 + i * 8 + 7];
                TX_buf[ix1 + 2 + i * 8 + 7] = cardsBuf[4 + i * 8 + 8];
            }

            // This frame type carries its checksum high byte first and ends with two 255 bytes,
            // unlike the put_checkSum format of the B-type frames.
            UInt16 check_sum = get_sum(len);

            ix1 += len;
            TX_buf[ix1] = (Byte)(check_sum / 256);     // Msb
            TX_buf[ix1 + 1] = (Byte)(check_sum % 256);   // Lsb
            TX_buf[ix1 + 2] = 255;
            TX_buf[ix1 + 3] = 255;

            send_this_frame();
            RETRY_get_PW_ack(true, cbf.maxRetry, 51, 0, 0x01);

            return link_status;

        }
        //----
        short send_pw1400_fCards(ref UInt16 recNo, Byte mojaz, UInt16 frmNo, UInt16 recs, Boolean eoblk)
        {
            short  i, len, ix1 = 0;
            int j;

            // Each record sends only its 4-byte card number, so the payload is 4 header bytes plus
            // 4 per record.
            len = (short)(4 + recs * 4);
            frame_header(14, len, ref ix1);
            TX_buf[ix1] = mojaz;
            // The first frame is marked 3 and later frames 5; 128 in the next byte flags the final
            // frame.
            if (frmNo == 1)
                TX_buf[ix1 + 1] = 3;
            else
                TX_buf[ix1 + 1] = 5;

            if (eoblk)
                TX_buf[ix1 + 2] = 128;
            else
                TX_buf[ix1 + 2] = 0;

            TX_buf[ix1 + 3] = (Byte)recs;
            for (i = 0; i < recs; i++)
            {
                // recNo is passed by reference and moves across frames, so each call continues
                // where the previous one stopped; the stride of 8 matches F_CARDS_REC_LEN.
                j = 4 + recNo * 8;
                TX_buf[ix1 + 4 + i * 4] = cardsBuf[j + 1];
                TX_buf[ix1 + 4 + i * 4 + 1] = cardsBuf[j + 2];
                TX_buf[ix1 + 4 + i * 4 + 2] = cardsBuf[j + 3];
                TX_buf[ix1 + 4 + i * 4 + 3] = cardsBuf[j + 4];
                recNo++;
            }
            UInt16 check_sum = get_sum(len);

            ix1 += len;
            TX_buf[ix1] = (Byte)(check_sum / 256);     // Msb
            TX_buf[ix1 + 1] = (Byte)(check_sum % 256);   // Lsb
            TX_buf[ix1 + 2] = 255;
            TX_buf[ix1 + 3] = 255;

            send_this_frame();
            RETRY_get_PW_ack(true, cbf.maxRetry, 14, 0, 0x01);

            return link_status;
        }
        //----
        short delete_pw1400_ALL_fCards(Byte mojaz)
        {
            short len;
            short ix1 = 0;
            // This is a fixed 4-byte command-14 payload: mojaz, operation 4, and the 128 final
            // flag, with no records.
            len = 4;
            frame_header(14, len, ref ix1);
            TX_buf[ix1] = mojaz;
            TX_buf[ix1 + 1] = 4;
            TX_buf[ix1 + 2] = 128;
            TX_buf[ix1 + 3] = 0;
            UInt16 check_sum = get_sum(len);

            ix1 += len;

            TX_buf[ix1] = (Byte)(check_sum / 256);     // Msb
            TX_buf[ix1 + 1] = (Byte)(check_sum % 256);   // Lsb
            TX_buf[ix1 + 2] = 255;
            TX_buf[ix1 + 3] = 255;

            send_this_frame();
            RETRY_get_PW_ack(true, cbf.maxRetry, 14, 0, 0x01);

            return link_status;

        }
        //----
        short pw1400_sendCards(String fN, byte subCmd, byte xType, TextBox tbBox)
        {
            short result;
            Boolean eoBlk=false;
            UInt16 i, bytesPerFrm;
            UInt16 records = 0;
            UInt16 noOfFrame, rest, frmNo;
            UInt16 bytes_read = 0;

            // Capping blkLen at 1000 (or 930) keeps records per frame at 250 or fewer, so the
            // count fits in the single byte that send_pw1400_fCards writes.
            if (cbf.chType == 6)
            {
                if (cbf.blkLen > 930)
                    cbf.blkLen = 930;
            }
            else
            {
               if ( cbf.blkLen > 1000 )
                   cbf.blkLen = 1000;
            }
            Byte xCode, recLen;

            switch (subCmd)
            {
                case 1:
                    xCode = 96;  // 0x60
                    recLen = WO_FINGERS_REC_LEN;
                    break;
                case 2:
                    xCode = xType;
                    recLen = F_CARDS_REC_LEN;
                    break;
                default:
                    return 2001; // invaild commad parameter
            }

            result  = read_cards_file(fN, subCmd, recLen, ref bytes_read, ref records);
            if (result != 0)
                return result;

            if (bytes_read < 4 + recLen)
                return 1009; // Length of input parameter is too short.

            // The no-fingers list goes out in one command-51 frame, without splitting by blkLen.
            if (subCmd == 1)
            {
                result = send_pw1400_without_fingers(records);
                return result;
            }
            //---
            if (records == 0)
            {
                result = delete_pw1400_ALL_fCards(xType);
                return result;
            }

            // Despite its name, bytesPerFrm is a record count: blkLen 1000 gives 250, so 600
            // records go out as 250, 250 and 100.
            bytesPerFrm = (UInt16)(cbf.blkLen / 4); // stNo => 4 bytes => recs
            noOfFrame = (UInt16)(records / bytesPerFrm);
            rest = (UInt16)(records % bytesPerFrm);
            if (rest > 0)
                noOfFrame++;

            UInt16 recNo = 0;
            for (frmNo = 1; (frmNo <= noOfFrame); frmNo++)
            {
                // Only the last frame carries the end-of-block flag, and it holds the remainder,
                // or a full frame when the count divides evenly.
                if (frmNo == noOfFrame)
                {
                    i = (rest > 0) ? rest : bytesPerFrm;
                    eoBlk = true;
                }
                else
                    i = bytesPerFrm;

                result = send_pw1400_fCards(ref recNo, xType, frmNo, i, eoBlk);
                if (result == 0)
                {
                    tbBox.Text = Convert.ToString(recNo);
                    tbBox.Refresh();
                }
                else
                    return result;
            }
            return result;
        }
        //----
        // exported
        public short send_CARDS(NetTypes.LINK_PARAMS_TYPE cbf0, String fN, Byte subCmd, Byte xType, TextBox tbBox)
        // subCmd : 1 => without fingers module ones; 2 => with fingers module cards
        // xType: 1 => ID/FP; 2 => MF/FP
        {
            // cbf is shared state that the LinkBase routines and the senders read, so it is set
            // before the link is opened.
            cbf = cbf0;
            open_MEDIA();
            {
                if (!setBaud(cbf.sysNo, false))
                {
                    close_MEDIA();
                    return 1003;
                }

                if (!initConnect(cbf.sysNo, true))
                {
                    close_MEDIA();
                    return 1003;
                }
            }

            short result;
            // The controller family decides between address-based B-type transfer and the older
            // command frames.
            if (pw1410_or_pw1500())
                result = pw1410_sendCards(fN, subCmd, xType, tbBox);
            else
                result = pw1400_sendCards(fN, subCmd, xType, tbBox);
            close_MEDIA();
            return result;
        }
        //----
        short clearItem(Byte subCmd)
        {
			short  len, ix1 = 0;
            short result = 0;
			// On the older family, subCmd 1 sends an empty no-fingers list, and any other value
			// deletes all finger cards using mojaz 0.
			if (!pw1410_or_pw1500())
            {
                if (subCmd == 1)
				{
					result = send_pw1400_without_fingers(0);
					return result;
				}
				else
				{
                    result = delete_pw1400_ALL_fCards(0);
					return result;
				}
            }

            // On the newer family, the clear is a one-byte command-4 B-type frame carrying subCmd,
            // with sequence byte 1.
            len = 1;
            frame_B_header(ref ix1, len, 4, 1);
            TX_buf[ix1] = subCmd;
            UInt16 check_sum = new_get_sum(len);
            put_checkSum((short)(ix1 + len), check_sum);
            send_this_frame();
            RETRY_get_PW_ack(false, cbf.maxRetry, 4, 0, 0x01);

            return link_status;
        }
        //-------
        // exported
        public short clear_ITEM(NetTypes.LINK_PARAMS_TYPE cbf0, byte subCmd)
        {
            // The same connect sequence as send_CARDS is used, and the media is closed on every
            // return path.
            cbf = cbf0;
            open_MEDIA();
            {
                if (!setBaud(cbf.sysNo, false))
                {
                    close_MEDIA();
                    return 1003;
                }

                if (!initConnect(cbf.sysNo, true))
                {
                    close_MEDIA();
                    return 1003;
                }
            }

            short result = clearItem(subCmd);
            close_MEDIA();
            return result;
        }


    }
}
