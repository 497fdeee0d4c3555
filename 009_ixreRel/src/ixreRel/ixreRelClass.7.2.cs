/*
 * Decodes frames from an online device into query and record structures, and builds the
 * acknowledgement frame sent back for pushed records. Each extract method first passes the frame
 * to chech_online_frame. It reads the class's online_data buffer only when that check returns 0
 * and the command matches: 'D' for a query answer, 'E' for a record. extract_online_record keeps
 * its check results in the shared online_pars, and make_push_records_ack reads online_pars.hwType
 * and online_hdr. The ack therefore takes its values from whichever frame was last checked through
 * that shared state.
 */
using System.Linq;
using System.Windows.Forms;
using AckSupport;

namespace ixreRel
{
    /// <summary>
    /// IXREREL A FUNCTIONS CLASS
    /// </summary>
    public partial class ixreRelClass
    {
        /// <summary>
        /// Multi-byte values are read little-endian from fixed offsets in online_data. For example,
        /// bytes 01 02 03 04 at offsets 0 to 3 give an idNo of 0x04030201.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public short extract_device_query(byte[] frm, ref NetTypes.ONLINE_QUERY_TYPE query)
        {
            //set query fields from the data page of the frame
            //Returns 0 on success, the frame check result if the frame is bad,
            //2053 if the frame is not a query answer

            //variable defaults
            short retV;
            short CRCok;
            NetTypes.ONLINE_FRAME_PARAMS Pars;
            bool FAok;

            CRCok = 0;
            //set up the fields in Pars
            Pars = new NetTypes.ONLINE_FRAME_PARAMS();
            // Pars is local here, so unlike extract_online_record this check leaves online_pars
            // untouched.
            Pars.cmd = 0;
            Pars.hwType = 0;
            Pars.sysNo = 0;
            Pars.dvType = 0;
            CRCok = chech_online_frame(frm, ref Pars);
            if (CRCok == 0)
            {


                 // Any other command on a frame that passes the check falls through to 2053 and
                 // leaves query unchanged.
                 FAok = (Pars.cmd == 'D');

                if ((FAok))
                {

                    query.idNo = online_data[0] + ((uint)online_data[1] << 8) + ((uint)online_data[2] << 16) + ((uint)online_data[3] << 24);
                    // The low byte comes first. Bytes 0x34 and 0x12 give 0x1234.
                    query.food = (ushort) (online_data[4] + (online_data[5] << 8));
                    query.restNo = online_data[13];
                    query.foodNo = online_data[14];
                    query.hour = online_data[10];
                    query.minute = online_data[11];
                    query.second = online_data[12];
                    query.vNo = online_data[6];
                    query.mYear = online_data[7];
                    query.mMonth = online_data[8];
                    query.mDay = online_data[9];
                    query.desert1 = online_data[15];
                    query.desert2 = online_data[16];
                    query.desert3 = online_data[17];

                    query.desert4 = online_data[18];
                    query.desert5 = online_data[19];
                    query.desert6 = online_data[20];
                    query.desert7 = online_data[21];
                    // food1 to food7 occupy consecutive byte pairs from offset 22 to 35, so the
                    // data page must hold at least 36 bytes.
                    query.food1 = (ushort) (online_data[22] + (online_data[23] << 8));
                    query.food2 = (ushort) (online_data[24] + (online_data[25] << 8));
                    query.food3 = (ushort) (online_data[26] + (online_data[27] << 8));
                    query.food4 = (ushort) (online_data[28] + (online_data[29] << 8));
                    query.food5 = (ushort) (online_data[30] + (online_data[31] << 8));
                    query.food6 = (ushort) (online_data[32] + (online_data[33] << 8));
                    query.food7 = (ushort) (online_data[34] + (online_data[35] << 8));
                    // CRCok is 0 on this path, so success returns 0.
                    retV = CRCok;
                }
                else
                {
                    retV = 2053;
                }

            }
            else
            {
                retV = CRCok;
            }
            return retV;

        }// extract_device_query
        /// <summary>
        /// Reads one record starting at offset ix of online_data. pw1650F chooses between the long
        /// layout, which has a vade number and bytes ix+12 to ix+22, and the short layout, which
        /// has an ioType instead.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public void extract_this_record(short ix, ref NetTypes.ONLINE_RECORD_TYPE record, bool pw1650F)
        {
            //******************************************************************************
            //*******     extract a record            ***************************************
            //******************************************************************************
            //extract a record from the data area of the frame at point ix

            ushort n;

            // Fields are cleared first so that those absent from the chosen layout read as 0
            // rather than keeping values from an earlier record.
            record.vadeNo = 0;
            record.desert1 = 0;
            record.desert2 = 0;
            record.desert3 = 0;
            record.desert4 = 0;
            record.desert5 = 0;
            record.foodCode = 0;
            record.foodNos = 0;
            record.ioType = 0;
            n = (ushort)(online_data[ix] + ((online_data[ix + 1]) << 8));
            // The date word packs the year in bits 9 to 15, the month in bits 5 to 8 and the day
            // in bits 0 to 4. For example, n = 0x2A6F gives year 21, month 3, day 15.
            record.mYear = ((byte)((n >> 9) & 0x7f));
            record.mMonth = ((byte)((n >> 5) & 0x0f));
            record.mDay = ((byte)(n & 0x1f));
            if (pw1650F)
            {
                record.vadeNo = online_data[ix + 2];
            }
            else
            {
                record.ioType = online_data[ix + 2];
            }
            // Bytes ix+7 and ix+8 are skipped and not decoded.
            record.idNo = online_data[ix + 3] + ((uint)online_data[ix + 4] << 8) + ((uint)online_data[ix + 5] << 16) + ((uint)online_data[ix + 6] << 24);
            // The masks keep only the low bits, so hour lies in 0 to 31 and minute and second in 0
            // to 63.
            record.hour = ((byte)(online_data[ix + 9] & 0x1f));
            record.minute = ((byte)(online_data[ix + 10] & 0x3f));
            record.second = (byte)(online_data[ix + 11] & 0x3f);
            if (pw1650F)
            {
                record.serialNo = (ushort) (online_data[ix + 12] + ((online_data[ix + 13]) << 8));
                record.restNo = online_data[ix + 14];
                record.foodCode = ((ushort)(online_data[ix + 15] + ((online_data[ix + 16]) << 8)));
                record.foodNos = online_data[ix + 17];
                record.desert1 = online_data[ix + 18];
                record.desert2 = online_data[ix + 19];
                record.desert3 = online_data[ix + 20];
                record.desert4 = online_data[ix + 21];
                record.desert5 = online_data[ix + 22];
            }

        }//extract_this_record
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public short extract_online_record(byte[] frm, ref NetTypes.ONLINE_RECORD_TYPE record)
        {
            //*******************************************
            //****   extract a single record      *******
            //*******************************************

            //Returns 0 on success, the frame check result if the frame is bad,
            //2053 if the frame is not a record frame
            short CRCok; short retV;
            bool FA1650OK;

            CRCok = 0;
            FA1650OK = false;
            online_pars.cmd = 0;
            online_pars.hwType = 0;
            online_pars.sysNo = 0;
            online_pars.dvType = 0;
            // The results are stored in the shared online_pars so that make_push_records_ack can
            // later read hwType from them.
            CRCok = chech_online_frame(frm, ref online_pars);
            if (CRCok == 0)
            {
                if ((online_pars.cmd == 'E'))
                {
                    // A sysId of 10 selects the short record layout. Every other value selects the
                    // long layout.
                    if ((online_hdr.sysId == 10))
                        FA1650OK = false;
                    else
                        FA1650OK = true;

                    // A record frame carries a single record at offset 0 of online_data.
                    extract_this_record(0, ref record, FA1650OK);
                    retV = 0;
                }
                else
                {
                    retV = 2053;
                }
            }
            else

            {
                retV = CRCok;
            }

            return retV;
        }//extract_online_record
        /// <summary>
        /// Assembles the reply in a StatusProtocol buffer in this order: the header from
        /// BuildHeader, then ten ack bytes, then a 16-bit value from ReadRegister written right
        /// after them. It then copies FrameLength + 1 bytes into frm and reports that count in len.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public void make_push_records_ack(ref byte[] frm, ref byte len, byte[] ack)
        {

            byte ix;
            StatusProtocol ptr;
            short dist, ofs;
            ushort chks;
            ptr = new StatusProtocol();
            ptr.LinkParams = new NetTypes.LINK_PARAMS_TYPE();
            ((NetTypes.LINK_PARAMS_TYPE)ptr.LinkParams).encryptF = false;
            ((NetTypes.LINK_PARAMS_TYPE)ptr.LinkParams).sysNo = online_hdr.src;
            ((NetTypes.LINK_PARAMS_TYPE)ptr.LinkParams).chType = 6;
            ((NetTypes.LINK_PARAMS_TYPE)ptr.LinkParams).viaF = 0;
            ((NetTypes.LINK_PARAMS_TYPE)ptr.LinkParams).sysId = ComputeSystemId();
            ((NetTypes.LINK_PARAMS_TYPE)ptr.LinkParams).chType = 6;

            // A hardware type of 1600 in the last checked frame maps to link hwType 8. Any other
            // value maps to 9.
            if ((online_pars.hwType != 1600))
            {
                ((NetTypes.LINK_PARAMS_TYPE)ptr.LinkParams).hwType = 9;
            }
            else
            {
                ((NetTypes.LINK_PARAMS_TYPE)ptr.LinkParams).hwType = 8;
            }

            // dist is the payload length. It matches the ten ack bytes copied below and is also
            // passed to ReadRegister.
            dist = 10;
            ofs = 0;
            // ofs is passed by ref and the ack bytes are written from ofs onward after this call.
            // Frame type 70 and the frame number of the received frame go into the header.
            ptr.BuildHeader(ref ofs, dist, 70, online_hdr.frmNo);

            // ack must hold at least 10 bytes.
            for (ix = 0; ix < 10; ix++)
            {
                ((byte[])ptr.Buffer2)[ofs + ix] = ack[ix];
            }

            // This moves ofs past the payload to where the 16-bit value is written.
            ofs += dist;
            chks = (ushort)ReadRegister(ptr, dist);

            WriteRegister(ptr, ofs, chks);

            // len is a byte, so the copied length must fit in 0 to 255, and frm must be at least
            // that long.
            len = (byte)(ptr.FrameLength + 1);
            for (ix = 0; ix < len; ix++)
                frm[ix] = ((byte[])ptr.Buffer2)[ix];


        }//make_ack
    }//end extracter class

}//end namespace
