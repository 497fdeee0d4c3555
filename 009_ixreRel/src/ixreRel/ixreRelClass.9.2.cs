/*
 * Validates a file made of a 32-byte encrypted header and a CRC-checked body, then streams the
 * body's records to send_this_id_templates. get_fp_file_params must succeed first: it stores the
 * path in deviceLabel and sets checksumValue to 32, where the body starts. Each call to
 * send_file_id_templates reopens the file, seeks to checksumValue, forwards up to step records and
 * advances checksumValue, so repeated calls walk the body until lastIdF is set. Both return 0 on
 * success or a numeric error code.
 */
using System;
using System.IO;
using System.Net.Sockets;
using NetTypes;
using System.Runtime.CompilerServices;


namespace ixreRel
{
    /// <summary>
    /// All DLL methods and definitions
    /// </summary>
    public partial class ixreRelClass
    {
        /// <summary>
        /// Returns 2003 if the file cannot be opened, 2033 if it is under 423 bytes, 2023 for a bad
        /// header or a length past the file end, and 2032 on a CRC mismatch. Exceptions raised
        /// while reading the header or body propagate after both streams are closed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public  short get_fp_file_params(LINK_PARAMS_TYPE cbf,
                                        string fpFile, 
                                        ref UInt16 ids, 
                                        ref UInt16 templates)
        {
            var i = 0;
            short link_errors = 0;
            short result = 0;
            BinaryReader br = null;
            FileStream fs = null;
            
            byte[] HeaderArray = new byte[32];
            byte[] Temp = new byte[8];
            byte[] chunk = new byte[4000];
            UInt16 crc = 0;
            UInt16 fileCrc = 0;
            UInt32 fpFileSize = 0;
            UInt32 dataLength = 0;

            // The outputs are zeroed first, so every failure path leaves ids and templates at 0.
            ids = 0;
            templates = 0;
            try
            {
                fs = new FileStream(fpFile, FileMode.Open);
                br = new BinaryReader(fs);
                fpFileSize = (UInt32)GetStreamLength(fs);

                // The 423-byte minimum also keeps fpFileSize - 32 below from wrapping around.
                if (!(fpFileSize >= 423))
                {
                    CloseStream(fs);
                    CloseReader(br);
                    result = 2033;
                    return result;
                }
            }
            catch
            {
                result = 2003;
                return result;
            }

            try
            {
            HeaderArray = (byte[])ReadBytesFrom(br, 32);

            var offset = 0;
            // The 32-byte header is decrypted in place as four 8-byte blocks.
            for (var block = 0; block < 4; block++)
            {
                for (i = 0; i < 8; i++)
                    Temp[i] = HeaderArray[offset + i];
                DecryptBlock(ref Temp);
                for (i = 0; i < 8; i++)
                    HeaderArray[offset + i] = Temp[i];
                offset += 8;
            }

            // Any failed check sets 2023. TryReadFrameLength also fills fileCrc, the value the
            // body's CRC must match.
            if (!CheckHeaderComplements(HeaderArray)
                || !CheckFrameComplements(HeaderArray)
                || !IsSyncMarker(HeaderArray)
                || !TryReadFrameLength(HeaderArray, ref fileCrc))
            {
                link_errors = 2023;
            }

            if (link_errors == 0)
            {
                BuildCrcTable();
                // Body length is little-endian in header bytes 0 to 3.
                dataLength = HeaderArray[0] + ((UInt32)HeaderArray[1] << 8) + ((UInt32)HeaderArray[2] << 16) + ((UInt32)HeaderArray[3] << 24);

                if (dataLength <= fpFileSize - 32)
                {
                    crc = 0;
                    link_errors = 0;
                    UInt16 chunkSize = 4000;
                    // Reads 4000-byte chunks plus one shorter chunk, e.g. dataLength 9000 gives
                    // chunkCount 3, read as 4000, 4000, 1000.
                    UInt16 chunkCount = (UInt16)(dataLength / chunkSize);
                    UInt16 remainder = (UInt16)(dataLength % chunkSize);
                    if (remainder != 0)
                        chunkCount++;

                    for (var chunkIndex = 0; chunkIndex < chunkCount; chunkIndex++)
                    {
                        if (chunkIndex == chunkCount - 1 && remainder != 0)
                            chunkSize = remainder;
                        chunk = (byte[])ReadBytesFrom(br, chunkSize);
                        UpdateCrc(chunk, chunkSize, ref crc);
                    }

                    if (crc == fileCrc)
                    {
                        // Record count comes from header bytes 27 and 28, template count from
                        // bytes 4 and 5, both little-endian.
                        ids = (UInt16)(HeaderArray[27] + (HeaderArray[28] << 8));
                        templates = (UInt16)(HeaderArray[4] + (HeaderArray[5] << 8));
                        // 32 is the body start right after the header, so send_file_id_templates
                        // begins reading there.
                        this.checksumValue = 32;
                        this.deviceLabel = fpFile;
                    }
                    else
                    {
                        link_errors = 2032;
                    }
                }
                else
                {
                    link_errors = 2023;
                }
            }

            }
            finally
            {
                CloseStream(fs);
                CloseReader(br);
            }
            result = link_errors;
            return result;
        }
                
        [MethodImpl(MethodImplOptions.NoInlining)]
        public short send_file_id_templates(LINK_PARAMS_TYPE cbf, 
                                            byte step, 
                                            ref UInt16 done, 
                                            ref bool lastIdF)
        {
            short error_link = 0;
            short result = 0;
            BinaryReader br = null;
            FileStream fs = null;
          
            byte[] buffer = new byte[4000];
            byte[] headerArray = new byte[5];
            byte numOfTemplatesInQuery = 0;
            ushort bufferLength = 0;
            UInt32 fsL = 0;
            UInt32 id = 0;

            lastIdF = false;
            try
            {
                // Depends on deviceLabel and checksumValue set by a successful get_fp_file_params.
                fs = new FileStream(this.deviceLabel, FileMode.Open);
                br = new BinaryReader(fs);
                fsL = (UInt32)GetStreamLength(fs);

                // An offset at or past the end means every record was already sent, so 2023 is
                // returned.
                if (this.checksumValue < fsL)
                {
                    SeekStream(fs, this.checksumValue, SeekOrigin.Begin);
                }
                else
                {
                    CloseStream(fs);
                    CloseReader(br);
                    result = 2023;
                    return result;
                }
            }
            catch
            {
                result = 2003;
                return result;
            }

            lastIdF = false;
            try
            {
            for (byte count = 0; count < step; count++)
            {
                // Each record is a 5-byte header (4-byte little-endian id, 1-byte template count)
                // followed by count × 386 bytes, e.g. 3 templates advance checksumValue by 5 +
                // 1158 = 1163.
                headerArray = (byte[])ReadBytesFrom(br, 5);
                this.checksumValue += 5;

                id = headerArray[0] + ((UInt32)headerArray[1] << 8) + ((UInt32)headerArray[2] << 16) + ((UInt32)headerArray[3] << 24);
                numOfTemplatesInQuery = headerArray[4];
                bufferLength = (UInt16)(numOfTemplatesInQuery * 386);
                buffer = (byte[])ReadBytesFrom(br, bufferLength);
                this.checksumValue += bufferLength; //just recording the index for next buffer read. 

                // Reaching the file end marks this record as the last, so the receiver is told and
                // the loop stops after it.
                if (!(this.checksumValue < fsL))
                    lastIdF = true;

                error_link = send_this_id_templates(cbf, id, numOfTemplatesInQuery, buffer, lastIdF);

                // done is only added to, never reset, so the caller keeps the running total across
                // calls.
                if (error_link == 0)
                    done = (UInt16)(done + numOfTemplatesInQuery);

                if (lastIdF)
                    break;
            }

            }
            finally
            {
                CloseStream(fs);
                CloseReader(br);
            }
            // Only the status of the last record sent is returned. A step of 0 sends nothing and
            // returns 0.
            result = error_link;
            return result;
        }
       
    }
}
