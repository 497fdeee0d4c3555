/*
 * Reads a table of dated entries from a connected device and fetches the address range of each
 * entry that falls inside the date window. ReadRecord loads the table into hAufaR3RwW, checks its
 * header, creates an output file and then calls ReadBlock for each matching entry. ReadBlock
 * requests the range block by block and passes each signature-matching slot to WriteLinkRecord and
 * eABfIEbRH3. The blockIndex field is shared between the two methods: ReadRecord resets it,
 * ReadBlock counts records with it, and ReadRecord returns it as the record count.
 */
using BlockTransfer;
using System;
using System.Windows.Forms;
using ixreRel;
using ixreRel.NetTypes;

namespace LinkProtocol
{
internal partial class LinkSession : DateCodec
  {
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    short ReadBlock(uint startAddress,uint endAddress,ref uint bytesRead,ref IN_OUT_RECORD_TYPE[] records,bool pagedMode,ushort firstPage,ushort lastPage)
    {
      uint totalLength=0u,
      address=0u,
      pageAddress=0u;
      ushort lastBlockLength=0,
      blockCount=0,
      length=0,
      block=0,
      entryStart=0,
      entryCount=0,
      entryAddress=0,
      page=0,
      pageOffset=0;
      short status;
      byte command;

      // When feature 564 is enabled, no block is requested and the method returns 1008.
      if(FeatureFlags.FeatureFlags.IsFeatureEnabled(564))
      {
        status=1008;
      }
      else
      {
        status=-1;
        ((LINK_PARAMS_TYPE)LinkParams).blkLen=(ushort)(((LINK_PARAMS_TYPE)LinkParams).blkLen/ModeCode*ModeCode);
        if(!pagedMode)
        {
          totalLength=endAddress-startAddress;
          blockCount=(ushort)(totalLength/((LINK_PARAMS_TYPE)LinkParams).blkLen);
          // Sizes the final block from the remainder. A range of 1000 bytes with blkLen 256 gives
          // 3 full blocks plus 232 bytes, so the loop runs 4 times.
          lastBlockLength=(ushort)(totalLength%((LINK_PARAMS_TYPE)LinkParams).blkLen);
          if(lastBlockLength>0)
          {
            blockCount++;
          }
        }
        else
        {
          // In paged mode the count is only a cap of 100 full-length blocks. The page test at the
          // end of the loop normally stops it sooner.
          blockCount=100;
          lastBlockLength=((LINK_PARAMS_TYPE)LinkParams).blkLen;
        }
        if(!pagedMode)
        {
          ((LINK_PARAMS_TYPE)LinkParams).imageSrc=0;
          command=97;
        }
        else
        {
          ((LINK_PARAMS_TYPE)LinkParams).imageSrc=2;
          command=98;
        }
        address=startAddress;
        if(pagedMode)
        {
          page=firstPage;
          pageAddress=startAddress;
          address=ComputeAddress(page,pageAddress);
          // Gives the position within the current 2112-byte stride.
          pageOffset=(ushort)(pageAddress%2112u);
        }
        for(block=1;block<=blockCount;block++)
        {
          if(block!=blockCount||lastBlockLength==0)
          {
            length=((LINK_PARAMS_TYPE)LinkParams).blkLen;
          }
          else
          {
            length=lastBlockLength;
          }
          if(pagedMode)
          {
            address=ComputeAddress(page,pageAddress);
            // Keeps a block from crossing the 2048-byte boundary. With pageOffset 2000 and length
            // 240, only 48 bytes are requested.
            if(pageOffset+length>2048)
            {
              length=(ushort)(2048-pageOffset);
            }
          }
          status=FillLinkParameters(4,block,address,ref length);
          if(status==0&&Frame.CurrentStatus!=0)
          {
            status=Frame.CurrentStatus;
          }
          // The reply length must equal the requested length plus 10. Any other length is treated
          // as status 1008.
          if(status==0&&Frame.tdKNjOV21k!=length+10)
          {
            status=1008;
          }
          if(status!=0)
          {
            break;
          }
          entryStart=(ushort)(BaseIndex+1+14);
          // The slot data begins after skipping the number of bytes given by the byte at
          // BaseIndex+15.
          entryStart+=((byte[])Buffer)[entryStart];
          entryCount=(ushort)(length/ModeCode);
          for(ushort entry=0;entry<entryCount;entry++)
          {
            entryAddress=(ushort)(entryStart+entry*ModeCode);
            if(!MatchSignature(entryAddress))
            {
              continue;
            }
            // The first record of the whole read uses mode 1 and every later record uses mode 2,
            // because blockIndex carries across calls until ReadRecord resets it.
            if(blockIndex!=0)
            {
              status=WriteLinkRecord(2,entryAddress,ModeCode,command);
            }
            else
            {
              status=WriteLinkRecord(1,entryAddress,ModeCode,command);
            }
            if(status==0)
            {
              status=eABfIEbRH3(entryAddress,1,ref records,blockIndex,true);
            }
            if(status!=0)
            {
              break;
            }
            blockIndex++;
          }
          if(status!=0)
          {
            break;
          }
          bytesRead+=length;
          if(!pagedMode)
          {
            address+=length;
          }
          else
          {
            pageOffset+=length;
            pageAddress+=length;
            if(pageOffset>=2048)
            {
              pageOffset=0;
              // Skips 64 bytes after each 2048 data bytes, so pageAddress advances 2112 per
              // stride. After 64 strides (135168) it moves to the next page.
              pageAddress+=64u;
              if(pageAddress>=135168u)
              {
                page++;
                pageAddress=0u;
              }
            }
            // Ends the paged read once the last page reaches endAddress.
            if(page==lastPage&&pageAddress>=endAddress)
            {
              break;
            }
          }
        }
      }
      if(ValidateLinkType())
      {
        EuWL8cTnCQ17g06j4s3(30);
      }
      return status;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public short ReadRecord(string fileName,ref ushort recordCount,ref string message,ref IN_OUT_RECORD_TYPE[] records,byte mode,bool pagedMode)
    {
      uint bytesRead=0u,
      startAddress=0u,
      endAddress=0u;
      ushort entryCount=0,
      offset=0,
      entry=0,
      dateCode=0,
      firstPage=0,
      lastPage=0;
      byte headerLength=0,
      entryLength=0;
      short status=0;

      // When feature 568 is enabled, the table is not loaded. entryCount stays 0, so the method
      // returns 1009.
      if(!FeatureFlags.FeatureFlags.IsFeatureEnabled(568))
      {
        status=-1;
        firstPage=0;
        lastPage=0;
        blockIndex=0;
        bytesRead=0u;
        // Each call allocates a fresh 16016-byte table buffer.
        hAufaR3RwW=new byte[16016];
        EuWL8cTnCQ17g06j4s3(200);
        AdjustBlockLength();
        if(!ProcessBlock(mode,pagedMode))
        {
          return 2011;
        }
        EuWL8cTnCQ17g06j4s3(200);
        if(!pagedMode)
        {
          headerLength=6;
          entryLength=10;
        }
        else
        {
          headerLength=16;
          entryLength=16;
        }
        if(((byte[])hAufaR3RwW)[0]!=96)
        {
          return 3;
        }
        // The entry count is little-endian in bytes 1 and 2. For example, 0x05 and 0x01 give 261.
        entryCount=(ushort)(((byte[])hAufaR3RwW)[2]*256+((byte[])hAufaR3RwW)[1]);
        if(entryCount==0)
        {
          return 3;
        }
        // Rejects a table that would run past the buffer. That allows at most 1601 entries in
        // non-paged mode and 1000 in paged mode.
        if(headerLength+entryCount*entryLength>((byte[])hAufaR3RwW).Length)
        {
          return 3;
        }
        status=CreateTimestampedFile(fileName,".p14");
        if(status!=0)
        {
          return status;
        }
        status=AtbfZOtIVt(fileName,true);
      }
      if(status!=0)
      {
        return status;
      }
      // Status 1009 stays as the result if no entry's date code falls inside the range.
      status=1009;
      offset=headerLength;
      for(entry=0;entry<entryCount;entry++)
      {
        // Each entry starts with a little-endian date code. The range test includes both
        // fromDateCode and endDateCode.
        dateCode=(ushort)(((byte[])hAufaR3RwW)[offset+1]*256+((byte[])hAufaR3RwW)[offset]);
        if(dateCode>=fromDateCode&&dateCode<=endDateCode)
        {
          startAddress=ReadUInt32BigEndian((byte[])hAufaR3RwW,(ushort)(offset+2));
          endAddress=ReadUInt32BigEndian((byte[])hAufaR3RwW,(ushort)(offset+6));
          if(!pagedMode&&endAddress<startAddress)
          {
            status=3;
            break;
          }
          if(pagedMode)
          {
            // Page numbers are only stored in 16-byte paged entries, at offsets 10 to 13.
            firstPage=(ushort)(((byte[])hAufaR3RwW)[offset+11]*256+((byte[])hAufaR3RwW)[offset+10]);
            lastPage=(ushort)(((byte[])hAufaR3RwW)[offset+13]*256+((byte[])hAufaR3RwW)[offset+12]);
          }
          // bytesRead, records and blockIndex build up across all matching entries, and the first
          // failure stops the scan.
          status=ReadBlock(startAddress,endAddress,ref bytesRead,ref records,pagedMode,firstPage,lastPage);
          if(status!=0)
          {
            break;
          }
        }
        offset+=entryLength;
      }
      if(status==0)
      {
        // Runs only when every matching entry was read without error.
        gbgnKXy4ql(0u,7,4,false,0);
      }
      message=(string)errorText;
      recordCount=blockIndex;
      return status;
    }
  }
}
