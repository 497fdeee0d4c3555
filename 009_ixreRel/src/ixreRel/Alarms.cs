/*
 * Builds an alarm-schedule frame and sends it to a device over the link that LinkBase provides.
 * sendAlarms opens the medium, sets the baud rate and connects. alarmsFrame then chooses one of
 * two encodings by device family and writes the frame into TX_buf, after which the frame is sent
 * and the acknowledgement is awaited with retries. The pw1410 layout carries raw little-endian
 * records, while the pw1400 layout sorts alarms into a fixed 7-day by 10-slot table and packs it
 * into two word tables. Once the medium is opened, it is closed on every return path.
 */
using System.Windows.Forms;
namespace ixreRel {
internal class Alarms:LinkBase {
 private const ushort CMD_ALARMS = 32;
// =========================

 private const byte ALARM_REC_LEN=5; 
 /// <summary>
 /// Offset from carrsNos of the frame-number byte, which the pw1410 frame sets to 1.
 /// </summary>
 private const byte FRM_B_FRMNO_POS=12;

 /// <summary>
 /// The payload is a 4-byte header plus one 5-byte record per alarm, so 3 alarms give frl = 4 + 15
 /// = 19. frame_B_header moves framLen to the payload start, and the checksum over frl bytes is
 /// written after the payload. alarms must hold at least one element, because alarms[0] is read.
 /// </summary>
 private void pw1410AlarmsFrame(NetTypes.ALARM_RECORD_TYPE[] alarms) {
    short framLen,frl;
    ushort resultSum,i;
    ushort num_alarms = (ushort) alarms.Length;

    frl=(short) (4 + num_alarms * ALARM_REC_LEN);
    framLen=0;
    frame_B_header(ref framLen,frl, CMD_ALARMS,1); 

    TX_buf[carrsNos+FRM_B_FRMNO_POS]=1;
    TX_buf[framLen]=96;
    TX_buf[framLen+1]=97;
    TX_buf[framLen+2]=(byte)(num_alarms % (short) 256);
    TX_buf[framLen+3]=(byte)(num_alarms / (short) 256);

    // When the first alarm is OFF, the marker and count bytes are all sent as zero, but the
    // records below are still written.
    if(alarms[0].dOWk == ((int)NetTypes.DOW.OFF)) {
      TX_buf[framLen]=(byte) 0;
      TX_buf[framLen+1]=(byte) 0;
      TX_buf[framLen+2]=(byte) 0;
      TX_buf[framLen+3]=(byte) 0;
    }

    // Each 16-bit value is stored low byte first.
    for(i=0;i < num_alarms;i++) {
      TX_buf[framLen+4+i*ALARM_REC_LEN] =alarms[i].dOWk;
      TX_buf[framLen+4+i*ALARM_REC_LEN+1]=(byte)(alarms[i].start % (short) 256);
      TX_buf[framLen+4+i*ALARM_REC_LEN+2]=(byte)(alarms[i].start / (short) 256);
      TX_buf[framLen+4+i*ALARM_REC_LEN+3]=(byte)(alarms[i].len % (short) 256);
      TX_buf[framLen+4+i*ALARM_REC_LEN+4]=(byte)(alarms[i].len / (short) 256);
    }
    framLen+=frl;
    resultSum=new_get_sum(frl);
    put_checkSum(framLen,resultSum);
 }
 /// <summary>
 /// Stages the alarms in s as two flag bytes followed by 7 days × 10 slots × 5 bytes (start hours,
 /// start minutes, length hours, length minutes, length seconds). It then encodes that table into
 /// two 140-byte tables after the frame header. alarms must not be empty.
 /// </summary>
 private void pw1400AlarmsFrame(NetTypes.ALARM_RECORD_TYPE[] alarms) {
    // PW-1400
    short framLen,frl;
    short ix=0;
    short i;
    ushort resultSum, counter, wrk, butVal, num_alarms ;
    byte cnt000, stchu, maxAscii, ch1, ch2, ch3, dow ;
    const ushort ALARM_LEN = 400 ;
    byte[] s=new byte[ALARM_LEN];


    num_alarms=(ushort) alarms.Length;
    frl=(short) (4 + num_alarms * ALARM_REC_LEN);
    if(alarms[0].dOWk == (int) NetTypes.DOW.OFF) {
      s[0]=0;
      s[1]=0;
    }
    else {
      s[0]=(byte)0x12;
      s[1]=(byte)0x34;
    }
    // Clears all 70 slots, so an unused slot reads as a start of 0:00.
    for( counter=0;counter < 70;counter++)  { 
      s[2+counter*5+0]=0;
      s[2+counter*5+1]=0;
      s[2+counter*5+2]=0;
      s[2+counter*5+3]=0;
      s[2+counter*5+4]=0;
    }
    stchu=0;
    cnt000=0;
    for( counter=0;counter < num_alarms;counter++)  { 
      if(alarms[counter].dOWk!=(int) NetTypes.DOW.OFF) {

        // ITERA alarms are placed in day 0's block.
        if(alarms[counter].dOWk==(int) NetTypes.DOW.ITERA)
          dow=0;
        else
          dow=alarms[counter].dOWk;
        // The slot index restarts only when the day differs from the previous alarm's day, so
        // alarms of one day must be consecutive; a day that appears again later restarts at slot 0
        // and overwrites earlier slots. Alarms past the tenth of a day are skipped.
        if(dow!=cnt000) {
          cnt000=dow;
          stchu=0;
        }
        if(stchu>=10) continue;
        // Example: day 2, third slot gives 2 + 100 + 10 = 112. A length of 3725 s is stored as 1
        // h, 2 min, 5 s.
        ix=(short)(2+ dow*50 + stchu*5);
        s[ix+0]=(byte) (alarms[counter].start / 60);
        s[ix+1]=(byte) (alarms[counter].start % 60);

        ch1=(byte)(alarms[counter].len/3600);
        wrk=(ushort)(alarms[counter].len%3600);

        ch2=(byte)(wrk/60);
        ch3=(byte)(wrk%60);
            
        s[ix+2]=ch1;
        s[ix+3]=ch2;
        s[ix+4]=ch3;
        stchu++;
      }
    }
    maxAscii=0;

    // Two flag bytes plus two tables of 7 days × 10 slots × 2 bytes give 282.
    frl=(short) (2 + 7 * 20 * 2 );
    frame_header(CMD_ALARMS, frl,ref ix);
    framLen=0;
    TX_buf[ix]=s[framLen];
    TX_buf[ix+1]=s[framLen+1];
    framLen+=2;
    for( counter = 1; counter<= 7;counter++)  {
      for( i=1;i<=(4+4+2);i++) {
        // The first table word holds the start minute-of-day in its low 11 bits and the low 5 bits
        // of the length seconds in its top 5 bits. A start of 0, which includes every empty slot,
        // adds 1500 instead; a start of 1440 adds nothing. Example: 7:30 with 13 s gives 0x6800 +
        // 450 = 0x69C2, sent high byte first.
        wrk=(ushort)(s[framLen]*60+s[framLen+1]);
        butVal=(ushort) ((s[framLen+4] << 11) & 0xF800);
        if( wrk ==0)
          butVal+=(500+1000);
        else if ( wrk== 1440)
          butVal=butVal;
        else
          butVal+=wrk;
        TX_buf[ix+2+(counter-1)*20+(i-1)*2]=(byte)(butVal / 256);
        TX_buf[ix+2+(counter-1)*20+(i-1)*2+1]=(byte)(butVal % 256);
        framLen=(short)(framLen+5);
      }
    }
    framLen=2;
    for( counter = 1;counter<=7;counter++) {
      for( i=1;i<=(4+4+2);i++ ) {                 // i.e. for all alarms
        // The second table's high byte is the length hours plus 128 when the seconds are 32 or
        // more, and its low byte is the length minutes. Example: 1 h 2 min 45 s gives 129 and 2,
        // while the first table keeps 45 & 31 = 13.
        maxAscii=0;
        if(s[framLen+4]>= 32)
          maxAscii=128;
        maxAscii=(byte)(maxAscii+s[framLen+2]);
        TX_buf[ix+2+140+(counter-1)*20+(i-1)*2]=maxAscii;
        TX_buf[ix+2+140+(counter-1)*20+(i-1)*2+1]=s[framLen+3];
        framLen=(short)(framLen+5);
      }
    }
    // The checksum over frl bytes goes right after the payload, high byte first, followed by two
    // 255 bytes.
    resultSum=get_sum(frl);
    ix=(short)(ix+frl);
    TX_buf[ix]=(byte) (resultSum / 256);
    TX_buf[ix+1]=(byte) (resultSum % 256);
    TX_buf[ix+2]=(byte) 255;
    TX_buf[ix+3]=(byte) 255;
 }
// ===================
 private void alarmsFrame(NetTypes.ALARM_RECORD_TYPE[] alarms) {
   // Both layouts write into the shared TX_buf, which send_this_frame then transmits.
   if (pw1410_or_pw1500())
      pw1410AlarmsFrame(alarms);
   else
      pw1400AlarmsFrame(alarms);
 }
// ===================
 public short sendAlarms(NetTypes.LINK_PARAMS_TYPE cbf0,NetTypes.ALARM_RECORD_TYPE[] alarms) {
   // cbf must be set first, because the link calls below read sysNo and maxRetry from it.
   cbf=cbf0;
   open_MEDIA();
   // If the baud setting or the connection fails, the medium is closed and STS_CONN_PROBLEM is
   // returned without building a frame.
   if (!setBaud(cbf.sysNo,false))
     { close_MEDIA(); return NetTypes.STS_CONN_PROBLEM; }
   else if (!initConnect(cbf.sysNo, true))
      { close_MEDIA(); return NetTypes.STS_CONN_PROBLEM; }
   else {
      alarmsFrame(alarms);
      send_this_frame();	
      RETRY_get_PW_ack(true,cbf.maxRetry,CMD_ALARMS, 0,1);
      if (link_status != NetTypes.STS_USER_CANCEL) {
      }
      close_MEDIA(); 
      // After the acknowledgement wait, a link_status of STS_USER_CANCEL or 1002 is passed back
      // unchanged; any other status yields 0.
      if (link_status == NetTypes.STS_USER_CANCEL) {
         return NetTypes.STS_USER_CANCEL;
      }
      else if (link_status == 1002) {
         return 1002;
      }
      else return 0;
   }
 }



}
}
