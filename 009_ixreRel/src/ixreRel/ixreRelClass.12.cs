/*
 * Builds a fingerprint template file one ID at a time and forwards a few other requests to the
 * device through a BlockTransfer object. The first call for a file (startedF true) creates it with
 * a blank 32-byte header and resets the shared Checksum, DataLength and TemplateOffset counters.
 * Each later call appends to the file and must pass back the xCode returned by the previous call.
 * The call with lastIdF set rewrites the header with sizes, identifiers, time and checksum,
 * encrypted in 8-byte blocks. The two private copy helpers move payload, length and command
 * between CurrentState and a transfer object's Snapshot.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.IO.Ports;
using System.Runtime.CompilerServices;
using System.IO;
using LinkTransfer;

namespace ixreRel
{
   public partial class ixreRelClass
   {
      // ========================================
      // save IDs templates and fingerprints
      // ========================================
      [MethodImpl(MethodImplOptions.NoInlining)]
      public short get_save_this_id_templates(NetTypes.LINK_PARAMS_TYPE cbf, Boolean startedF, string fpFile, uint id, byte templatesNo, Boolean lastIdF, uint serialNo, ref ushort xCode)
      {
         short result;
         byte[] y;
         byte[] temp;
         uint old_addr;
         byte i;
         ushort numBytesIn;
         DateTime dt;
         byte[] block;
         byte blockStart, blockNo;
         BinaryWriter bw;
         FileStream fs;
         short d;

         y = new byte[4000];
         temp = new byte[32];

         // The cap keeps the template data inside the 4000-byte buffer: 10 templates of 386 bytes
         // take 3860 bytes.
         if(templatesNo > 10)
         {
            return 2052; // too many templates
         }

         // Templates are fetched before the file is touched, so a device error returns early and
         // leaves the file unchanged.
         d = get_this_id_templates(cbf, id, templatesNo, ref y, lastIdF);
         if(d != 0)
         {
            return d;
         }

         if(startedF == false)
         {
            // xCode must equal the running Checksum left by the previous call, which ties this
            // append to the file built so far.
            if(xCode != Checksum)
            {
               return 2051; // checksum does not match the file
            }

            try
            {
               fs = new FileStream(fpFile, FileMode.Open);
               bw = new BinaryWriter(fs);
               // Appending starts at the current end of the file, after the header and every
               // earlier record.
               old_addr = (uint)GetStreamLength(fs);
               SeekStream(fs, old_addr, SeekOrigin.Begin);
            }
            catch
            {
               return 2000; // file not found
            }
         }
         else
         {
            try
            {
               fs = new FileStream(fpFile, FileMode.Create);
               bw = new BinaryWriter(fs);

               // The header space is zero-filled now and only written with real values when the
               // last ID arrives.
               for(i = 0; i < 32; i++)
               {
                  temp[i] = 0;
               }
               WriteBytes(bw, temp, 0, 32);  // room for the header

               old_addr = 32;
               // The counters and the CRC table are reset only when a new file starts, so they
               // carry over across the calls that build one file.
               Checksum = 0;
               DataLength = 0;
               TemplateOffset = 0;
               BuildCrcTable();
            }
            catch
            {
               return 2000; // file could not be created
            }
         }

         // The ID is stored least significant byte first, e.g. 0x01020304 gives 04 03 02 01.
         temp[0] = (byte)(id & 0x000000ff);
         temp[1] = (byte)((id & 0x0000ff00) >> 8);
         temp[2] = (byte)((id & 0x00ff0000) >> 16);
         temp[3] = (byte)((id & 0xff000000) >> 24);

         temp[4] = templatesNo;

         // The CRC covers the 5-byte record head and then the template bytes, in the same order
         // they are written.
         UpdateCrc(temp, 5, ref Checksum);

         WriteBytes(bw, temp, 0, 5); // 0..3 - id, LS first
                                     // 4    - number of fingerprint templates

         DataLength += templatesNo;

         // Only templatesNo * 386 bytes of the buffer are written, e.g. 3 templates give 1158
         // bytes.
         numBytesIn = (ushort)(templatesNo * 386);

         UpdateCrc(y, numBytesIn, ref Checksum);
         WriteBytes(bw, y, 0, numBytesIn);

         TemplateOffset++;

         // The updated checksum goes back to the caller, who must pass it as xCode on the next
         // call.
         xCode = Checksum;

         if(lastIdF)
         {
            // The data size excludes the 32-byte header.
            old_addr = (uint)GetStreamLength(fs);
            old_addr -= 32;

            temp[0] = (byte)(old_addr & 0x000000ff);  // data size
            temp[1] = (byte)((old_addr >> 8) & 0x000000ff);
            temp[2] = (byte)((old_addr >> 16) & 0x000000ff);
            temp[3] = (byte)((old_addr >> 24) & 0x000000ff);

            // Two-byte values are split low byte first, e.g. 300 becomes 44 then 1.
            temp[4] = (byte)(DataLength % 256);
            temp[5] = (byte)(DataLength / 256);

            temp[6] = (byte)(serialNo & 0x000000ff);  // serial number
            temp[7] = (byte)((serialNo >> 8) & 0x000000ff);
            temp[8] = (byte)((serialNo >> 16) & 0x000000ff);
            temp[9] = (byte)((serialNo >> 24) & 0x000000ff);

            temp[10] = (byte)(cbf.sysNo % 256);   // system number
            temp[11] = (byte)(cbf.sysNo / 256);

            dt = GetCurrentTime();

            temp[12] = (byte)(dt.Year - 2000);  // year
            temp[13] = (byte)(dt.Month);    // month
            temp[14] = (byte)(dt.Day);      // day
            temp[15] = (byte)(dt.Hour);      // hour
            temp[16] = (byte)(dt.Minute);    // minute

            // Each complement byte is 255 minus the original, e.g. 0x12 becomes 0xED.
            for(i = 0; i < 4; i++)  // ~serial number
            {
               temp[17 + i] = (byte)(255 - temp[6 + i]);
            }

            for(i = 0; i < 2; i++)  // ~system number
            {
               temp[21 + i] = (byte)(255 - temp[10 + i]);
            }

            temp[23] = (byte)(Checksum % 256);         // checksum
            temp[24] = (byte)(Checksum / 256);

            temp[25] = 0xaa;
            temp[26] = 0x55;

            // TemplateOffset counts the IDs written to this file, one per call.
            temp[27] = (byte)(TemplateOffset % 256);
            temp[28] = (byte)(TemplateOffset / 256);

            temp[29] = 0x00;
            temp[30] = (byte)(255 - temp[23]); // ~checksum LSB
            temp[31] = (byte)(255 - temp[24]); // ~checksum MSB

            block = new byte[8];
            blockStart = 0;

            // The four 8-byte blocks cover all 32 header bytes, each encrypted in place and copied
            // back into temp.
            for(blockNo = 0; blockNo < 4; blockNo++)  // encrypt the header in 8 byte blocks
            {
               for(i = 0; i < 8; i++)
               {
                  block[i] = temp[blockStart + i];
               }

               EncryptBlock(ref block);

               for(i = 0; i < 8; i++)
               {
                  temp[blockStart + i] = block[i];
               }

               blockStart += 8;
            }

            // The header goes back to the start of the file, over the zeros written when the file
            // was created.
            SeekStream(fs, 0L, SeekOrigin.Begin);
            WriteBytes(bw, temp, 0, 32);  // 32 byte header
         }

         CloseStream(fs);
         CloseWriter(bw);

         // Here d is always 0, because any non-zero result from the template fetch returned
         // earlier.
         result = d;

         return result;

      }




      // ************************************
      // get and save the list of persons ID + finger template data
      // ************************************
      [MethodImpl(MethodImplOptions.NoInlining)]
      public short get_pers_list(NetTypes.LINK_PARAMS_TYPE cbf, string fPath, ref ushort records)
      {
         short result;
         BlockTransfer msg0lib;
         short d;

         // The link settings from cbf are loaded before the transfer object is built from
         // deviceAddress.
         LoadLinkStatus(cbf);
         msg0lib = new BlockTransfer(deviceAddress);
         applyState(msg0lib, CurrentState);
         // The result code and the records count both come from TransferData, which is given the
         // path to write to.
         d = msg0lib.TransferData(linkParams, fPath, ref records);
         result = d;

         return result;

      }


      // ************************************
      // Set the device to use SNR, or not
      // ************************************
      [MethodImpl(MethodImplOptions.NoInlining)]
      public short mif_uses_SNR_only(NetTypes.LINK_PARAMS_TYPE cbf, Boolean mifOnlySnrF)
      {
         short result;
         BlockTransfer msg0lib;
         short d;

         LoadLinkStatus(cbf);
         msg0lib = new BlockTransfer(deviceAddress);
         // The caller's flag is passed to ReadLinkFlag, and its status code is returned unchanged.
         d = ReadLinkFlag(msg0lib, linkParams, mifOnlySnrF);
         result = d;

         return result;

      }


      // ************************************
      // Request the device to delete a downloaded application
      // ************************************
      [MethodImpl(MethodImplOptions.NoInlining)]
      public short delete_application(NetTypes.LINK_PARAMS_TYPE cbf, byte app)
      {
         short result;
         BlockTransfer msg0lib;
         short d;

         LoadLinkStatus(cbf);
         msg0lib = new BlockTransfer(deviceAddress);
         // The application number is passed to ApplyLinkMode, whose status code is returned.
         d = ApplyLinkMode(msg0lib, linkParams, app);
         result = d;

         return result;

      }


      // ************************************
      // copy the key values from the transfer object
      // ************************************
      [MethodImpl(MethodImplOptions.NoInlining)]
      private void CopyFromSource(BlockTransfer d)
      {
         byte i;

         // Exactly 16 payload bytes are copied, so both payload arrays must hold at least 16
         // entries.
         for(i = 0; i < 16; i++)
         {
            CurrentState.Payload[i] = d.Snapshot.Payload[i];
         }

         CurrentState.Length = d.Snapshot.Length;

         CurrentState.Command = d.Snapshot.Command;

      }


      // ************************************
      // copy the key values to the transfer object
      // ************************************
      [MethodImpl(MethodImplOptions.NoInlining)]
      private void CopyToTarget(BlockTransfer d)
      {
         byte i;

         // This mirrors CopyFromSource in the other direction, writing CurrentState into the
         // transfer object's Snapshot.
         for(i = 0; i < 16; i++)
         {
            d.Snapshot.Payload[i] = CurrentState.Payload[i];
         }

         d.Snapshot.Length = CurrentState.Length;

         d.Snapshot.Command = CurrentState.Command;

      }



   }
}
