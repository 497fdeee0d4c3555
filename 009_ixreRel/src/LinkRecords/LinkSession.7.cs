/*
 * Sizes the block length and runs one link transfer. NegotiateBlockSize adjusts blkLen in
 * LinkParams and then calls OpenConnection, which writes the header, runs SendFrame and may write
 * a trailer. SendFrame loops over ProcessRecords, which sends a packet, checks the reply checksum
 * and transfers records. The stages share fields: a nonzero LinkState is an error code, and
 * waitSeconds carries a status value.
 */
using System;
using static ixreRel.NetTypes;
namespace LinkRecords
{
internal partial class LinkSession : App.Framing.FrameEncoder
{
public void OpenConnection(ushort channel,string name,ref ushort resultLength,ref string resultText,ref IN_OUT_RECORD_TYPE[] records)
{
 if(FeatureFlags.FeatureFlags.HasFeature(536))
 {
  return;
 }

 WriteHeader(channel);
 ApplyLinkParams();
 SendFrame(channel,ref records);

 // The trailer is written only after a clean send and only when not busy. Its flag is true only if
 // clearPW is set and either sysId is not 1 or DeviceType is 5 to 8.
 if(waitSeconds==0 && LinkState==0)
 {
  if(lastSequence==0)
  {
   if(isOpen)
   {
    waitSeconds=3;
   }
  }
  else if(isBusy==false)
  {
   if(!((LINK_PARAMS_TYPE)LinkParams).clearPW)
   {
    WriteTrailer(channel,false);
   }
   else if(((LINK_PARAMS_TYPE)LinkParams).sysId!=1)
   {
    WriteTrailer(channel,true);
   }
   else if(DeviceType==5 || DeviceType==6 || DeviceType==7 || DeviceType==8)
   {
    WriteTrailer(channel,true);
   }
   else
   {
    WriteTrailer(channel,false);
   }
  }
 }

 return;
}

public short NegotiateBlockSize(ushort channel,string name,ref ushort resultLength,ref string resultText,ref IN_OUT_RECORD_TYPE[] records)
{
 ushort remainder=0;

 if(!FeatureFlags.FeatureFlags.HasFeature(540))
 {
  lastSequence=0;
  pendingCount=0;

  // For example, blkLen 10 becomes 100, 101 rounds up to 104, and 10000 is cut to 9996.
  if(((LINK_PARAMS_TYPE)LinkParams).blkLen<20)
  {
   ((LINK_PARAMS_TYPE)LinkParams).blkLen=100;
  }

  if(((LINK_PARAMS_TYPE)LinkParams).blkLen>9996)
  {
   ((LINK_PARAMS_TYPE)LinkParams).blkLen=9996;
  }
  else
  {
   remainder=(ushort)(((LINK_PARAMS_TYPE)LinkParams).blkLen%4);
   if(remainder!=0)
   {
    ((LINK_PARAMS_TYPE)LinkParams).blkLen+=(ushort)(4-remainder);
   }
  }

  // If ValidateLinkType is true, the length is capped at 930 instead.
  if(ValidateLinkType()==false)
  {
   if(((LINK_PARAMS_TYPE)LinkParams).blkLen>9996)
   {
    ((LINK_PARAMS_TYPE)LinkParams).blkLen=9996;
   }
   else
   {
    remainder=(byte)(((LINK_PARAMS_TYPE)LinkParams).blkLen%4);
    if(remainder!=0)
    {
     ((LINK_PARAMS_TYPE)LinkParams).blkLen+=(ushort)(4-remainder);
    }
   }
  }
  else if(((LINK_PARAMS_TYPE)LinkParams).blkLen>930)
  {
   ((LINK_PARAMS_TYPE)LinkParams).blkLen=930;
  }
 }

 // This cap applies even when feature 540 skips the steps above.
 if(((LINK_PARAMS_TYPE)LinkParams).viaF==1 && ((LINK_PARAMS_TYPE)LinkParams).blkLen>1800)
 {
  ((LINK_PARAMS_TYPE)LinkParams).blkLen=1800;
 }

 OpenConnection(channel,name,ref resultLength,ref resultText,ref records);

 // A nonzero LinkState takes precedence over waitSeconds as the return value.
 if(LinkState!=0)
 {
  return LinkState;
 }

 return waitSeconds;
}

private void SendFrame(ushort channel,ref IN_OUT_RECORD_TYPE[] records)
{
 if(FeatureFlags.FeatureFlags.HasFeature(532))
 {
  return;
 }

 byte maxRetries=((LINK_PARAMS_TYPE)LinkParams).maxRetry;
 bytesSent=0;
 isAborted=true;
 waitSeconds=0;
 bool finished=false;
 byte retriesLeft=maxRetries;

 while(finished==false)
 {
  pendingCount=0;
  DispatchRecords(retriesLeft,channel,ref records);

  // A waitSeconds of 62 becomes LinkState 1001 and is retried like other errors. Any other nonzero
  // value ends the loop.
  if(waitSeconds==62)
  {
   LinkState=1001;
  }
  else if(waitSeconds!=0)
  {
   break;
  }

  retriesLeft--;

  // After an error, while retries remain, the block is written with 1 and the state is reset. A
  // clean round refills the retries and continues until dataBits is 1.
  if(LinkState!=0 && retriesLeft>0)
  {
   WriteBlockData(channel,1);
   ProcessStatus();
   ResetState();
   Initialize();
   currentLimit=lastValue;
   continue;
  }

  if(waitSeconds!=0 || LinkState!=0 || dataBits==1)
  {
   finished=true;
  }
  else
  {
   retriesLeft=maxRetries;
   WriteBlockData(channel,0);
   ProcessStatus();
   ResetState();
   Initialize();
   currentLimit=lastValue;
  }
 }

 if(LinkState==0 && bytesSent<=frameCount && waitSeconds==0 && isBusy==false)
 {
  errorCode=0;
  waitSeconds=3;
 }

 CheckFileNotEmpty((string)recordFilePath);

 if(isBusy==true && isOpen==false)
 {
  return;
 }

 CheckFileNotEmpty((string)filePath);
}

private void DispatchRecords(byte systemId,ushort channel,ref IN_OUT_RECORD_TYPE[] records)
{
 ProcessRecords(systemId,channel,ref records);
}

private void ProcessRecords(byte systemId,ushort channel,ref IN_OUT_RECORD_TYPE[] records)
{
 if(FeatureFlags.FeatureFlags.HasFeature(528))
 {
  return;
 }

 ushort limit;
 if(((LINK_PARAMS_TYPE)LinkParams).chType==7 || ValidateLinkType())
 {
  limit=2000;
 }
 else
 {
  limit=((LINK_PARAMS_TYPE)LinkParams).timeout;
 }

 // A sysId of 1 selects DeviceType 1 with frameCount 4. Any other value selects DeviceType 7 with
 // frameCount 8.
 if(((LINK_PARAMS_TYPE)LinkParams).sysId==1)
 {
  DeviceType=1;
  frameCount=4;
 }
 else
 {
  DeviceType=7;
  frameCount=8;
 }

 frameLength=0;
 SendPacket(limit,channel,238);

 // On LinkState 1001, the frame offset and length from SendPacket are not read.
 if(LinkState==1001)
 {
  return;
 }

 destinationOffset=(ushort)FrameOffset;
 frameLength=(ushort)FrameLength;

 if(LinkState!=0)
 {
  return;
 }

 ReadHeaderWord();

 if(LinkState!=0)
 {
  return;
 }

 if(cursor==0)
 {
  waitSeconds=3;
  return;
 }

 TransferRecords(ref records);
}

private void ReadHeaderWord()
{
 if(FeatureFlags.FeatureFlags.HasFeature(524))
 {
  return;
 }

 ParseHeaderFields();

 if(LinkState!=0)
 {
  return;
 }

 ComputeChecksum();
 // The checksum is in the last two frame bytes, high byte first: 0x12, 0x34 gives 18*256+52 =
 // 4660.
 ushort receivedChecksum=(ushort)(((byte[])Buffer)[FrameOffset+(FrameLength-2)]*256+((byte[])Buffer)[FrameOffset+(FrameLength-1)]);

 if(receivedChecksum!=Checksum)
 {
  LinkState=1002;
 }

 // FrameOffset is reset to 10 whether or not the checksum matched.
 FrameOffset=10;
}
}
}
