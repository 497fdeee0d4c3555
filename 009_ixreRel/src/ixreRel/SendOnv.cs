/*
 * Builds a frame of titles, each a code, a flag byte and a 16-byte name, and sends it to a device.
 * sendTitles stores the link parameters and lets newAnavinFrame write the frame into TX_buf in the
 * layout for the device family. It then passes the command to runBaseCommand and returns that
 * call's status. Polish and Russian names are first converted by the Fonst helper into the bytes
 * that are sent.
 */
using System.Windows.Forms;
namespace ixreRel {
internal class SendOnv:LinkBase {
 private Fonst fonts;

// ======================
 public ushort CMD_NEW_ONV=40;
 public SendOnv() {
    fonts=new Fonst();
 }

// ===================
 private void convertToPwFonts(ref byte[] z,string s0,byte lang) {
   // For English, and for any language other than Polish or Russian, z is left unchanged and keeps
   // whatever it already held.
   if (lang == (byte)NetTypes.LANG.ENGL) return;
   if (lang == (byte)NetTypes.LANG.POL || lang == (byte)NetTypes.LANG.RUS) 
      fonts.MakeTimerecorderStr(ref z,s0);
 }
// ===================
 private void pw1410AnavinFrame(byte lang,NetTypes.TITLE_RECORD_TYPE[] titles) {
   // Each title record is 19 bytes: code, flags, 16 name bytes and a closing 36. With the 2-byte
   // header, 2 titles give 2 + 38 = 40 bytes. Nothing is written for an empty array, and the cast
   // to byte takes the count modulo 256.
   short frameLen, numTitlesBufBytes;
   ushort resultSum;
   byte j,z,num_titles;
   // s is reused for every title, and only its first 16 of 30 bytes are sent.
   byte[] s=new byte[30];
   const byte TITLE_REC_LEN=16;
   
   num_titles=(byte)titles.Length;
   if (num_titles == 0) return;
   
   numTitlesBufBytes=(short)(2+(short)(num_titles*(TITLE_REC_LEN+3)));
   frameLen=0;
   frame_B_header(ref frameLen, numTitlesBufBytes,CMD_NEW_ONV,1); 

   TX_buf[frameLen]=96;
   TX_buf[frameLen+1]=num_titles;
   z=0;
   while(z<num_titles) {
      convertToPwFonts(ref s, titles[z].name,lang);

      TX_buf[frameLen+2 + z*(TITLE_REC_LEN+3)] =titles[z].code;
      TX_buf[frameLen+2 + z*(TITLE_REC_LEN+3)+1] =titles[z].flags;
      j=0;
      while(j<TITLE_REC_LEN) {
         TX_buf[frameLen+2 + z*(TITLE_REC_LEN+3)+2+j] =s[j];
         j++;
      }
      TX_buf[frameLen+2 + z*(TITLE_REC_LEN+3)+2+TITLE_REC_LEN]   =36;
      z++;
   }
   // framLen is moved past the payload so that put_checkSum writes after it.
   frameLen+=numTitlesBufBytes;
   resultSum=new_get_sum(numTitlesBufBytes);
   put_checkSum(frameLen,resultSum);
 }
// ===================
 private void pw1400AnavinFrame(byte lang,NetTypes.TITLE_RECORD_TYPE[] titles) {
   // Uses the same record layout as the pw1410 variant, but frames it with frame_header and ends
   // with a big-endian checksum and two 255 bytes.
   short frameLen, numTitlesBufBytes;
   ushort resultSum;
   byte j,z,num_titles;
   byte[] s=new byte[30];
   const byte TITLE_REC_LEN=16;
   
   num_titles=(byte)titles.Length;
   if (num_titles == 0) return;
   
   numTitlesBufBytes=(short)(2+(short)(num_titles*(TITLE_REC_LEN+(short)3)));
   frameLen=0;
   frame_header(CMD_NEW_ONV, numTitlesBufBytes,ref frameLen); 

   TX_buf[frameLen]=96;
   TX_buf[frameLen+1]=(byte)num_titles;
   z=0;
   while(z<num_titles) {
      convertToPwFonts(ref s, titles[z].name,lang);

      TX_buf[frameLen+2 + z*(TITLE_REC_LEN+3)] =titles[z].code;
      TX_buf[frameLen+2 + z*(TITLE_REC_LEN+3)+1] =titles[z].flags;
      j=0;
      while(j<TITLE_REC_LEN) {
         TX_buf[frameLen+2 + z*(TITLE_REC_LEN+3)+2+j] =s[j];
         j++;
      }
      TX_buf[frameLen+2 + z*(TITLE_REC_LEN+3)+2+TITLE_REC_LEN]   =36;
      z++;
   }
   resultSum=get_sum(numTitlesBufBytes);
   frameLen+=numTitlesBufBytes;
   TX_buf[frameLen]=(byte) (resultSum / (short) 256);
   TX_buf[frameLen+1]=(byte) (resultSum % (short) 256);
   TX_buf[frameLen+2]=255;
   TX_buf[frameLen+3]=255;
 }
// ===================
 private void newAnavinFrame(byte lang,NetTypes.TITLE_RECORD_TYPE[] titles) {
   // Both layouts write into the shared TX_buf that runBaseCommand later sends.
   if (pw1410_or_pw1500())
      pw1410AnavinFrame(lang,titles);
   else
      pw1400AnavinFrame(lang,titles);

 }
// ====================
// ====================
// ====================

 public short sendTitles(NetTypes.LINK_PARAMS_TYPE cbf0,byte lang,NetTypes.TITLE_RECORD_TYPE[] titles) {
   const byte transactionID=0;
   short r;
   cbf=cbf0;
   // The frame must be built in TX_buf before runBaseCommand sends it.
   newAnavinFrame(lang,titles);
   r=runBaseCommand(CMD_NEW_ONV,transactionID);
   return r;
 }


}
}
