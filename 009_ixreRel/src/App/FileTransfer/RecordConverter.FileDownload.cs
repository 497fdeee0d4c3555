/*
 * Downloads a remote file block by block into a local file and returns a short status code, 0 on
 * success. TransferFile prepares the header, caps the block length, picks the local path and
 * truncates the file, then requests blocks and appends each to disk until the total length held in
 * checksum is reached. The file helpers share the fileStream, writer and reader fields, which each
 * one sets when it opens a file. ResolvePatchPath and ResolveCachePath derive remote and local
 * names from a 27-character string before calling TransferFile.
 */
using System;
using System.IO;
using ixreRel.NetTypes;

namespace App.FileTransfer
{
	internal partial class RecordConverter : BlockTransfer.DateCodec
	{
		/// <summary>
		/// Creates or truncates the target file and closes it straight away, so each AppendBlock
		/// call after it starts from an empty file; returns 2000 if the file cannot be created.
		/// </summary>
		private short OpenForWriting()
		{
			try
			{
				this.fileStream = new FileStream((string)this.filePath2, FileMode.Create);
				this.writer = new BinaryWriter((Stream)this.fileStream);
			}
			catch
			{
				return 2000;
			}

			this.CloseWriter(this.writer);
			this.CloseStream(this.fileStream);

			return 0;
		}

		/// <summary>
		/// Opens the existing file for reading and leaves fileStream and reader open for the
		/// caller; returns 2003 if opening fails.
		/// </summary>
		private short OpenForReading(byte byteChannelNo)
		{
			try
			{
				this.fileStream = new FileStream((string)this.filePath2, FileMode.Open);
				this.reader = new BinaryReader((Stream)this.fileStream);
			}
			catch
			{
				return 2003;
			}

			return 0;
		}

		/// <summary>
		/// Reopens the file in append mode for each block and closes it afterwards, so nothing
		/// stays open between loop passes; 2003 means the open failed and 1007 means the write
		/// failed.
		/// </summary>
		private short AppendBlock(ushort blockIndex, ushort blockLength)
		{
			short result;

			this.timeoutSeconds = 60;

			try
			{
				this.fileStream = new FileStream((string)this.filePath2, FileMode.Append);
				this.writer = new BinaryWriter((Stream)this.fileStream);
			}
			catch
			{
				return 2003;
			}

			try
			{
				this.WriteBlock(this.writer, this.Buffer, blockIndex, blockLength);
				result = 0;
			}
			catch
			{
				result = 1007;
			}

			this.CloseWriter(this.writer);
			this.CloseStream(this.fileStream);

			return result;
		}

		public short TransferFile(LINK_PARAMS_TYPE linkParams, string strPath, byte byteChannelNo, string strName,
			string strPsmTime, string strEventTime, string strPicFlag)
		{
			short result = 0;
			uint requestState = 0u;

			if (!FeatureFlags.FeatureFlags.IsFeatureEnabled(684))
			{
				this.LinkParams = linkParams;

				result = this.GetResultCode();
				if (result != 0)
				{
					return result;
				}

				result = this.BuildHeader(byteChannelNo, false, strPsmTime, strEventTime, strPicFlag);
				if (result != 0)
				{
					this.Shutdown();
					return result;
				}

				// checksum serves as the total byte count of the download, so zero means there is
				// nothing to fetch.
				if (this.checksum == 0u)
				{
					this.Shutdown();
					return 1009;
				}

				LINK_PARAMS_TYPE link = (LINK_PARAMS_TYPE)this.LinkParams;

				if (link.chType == 10 && link.blkLen > 960)
				{
					link.blkLen = 960;
				}

				// Caps the block size at 1800 or 1400 bytes depending on the link type check; the
				// earlier cap of 960 for channel type 10 still applies because it is lower.
				if (!this.ValidateLinkType())
				{
					if (link.blkLen > 1800)
					{
						link.blkLen = 1800;
					}
				}
				else if (link.blkLen > 1400)
				{
					link.blkLen = 1400;
				}

				byte statusCode = this.GetStatusCode();

				if (byteChannelNo == 30)
				{
					this.filePath2 = this.JoinTwo(strPath, "ipers.dat");
					// Rounds the block length down to a multiple of statusCode, e.g. 1400 with a
					// status code of 64 gives 21 * 64 = 1344.
					link.blkLen = (ushort)(link.blkLen / statusCode * statusCode);
				}
				else
				{
					this.filePath2 = this.JoinAll(new string[] { strPath, strName, strEventTime, ".", strPicFlag });
				}

				result = this.OpenForWriting();
			}

			if (result != 0)
			{
				this.Shutdown();
				return result;
			}

			uint offset = 0u;
			ushort blockNo = 1;

			while (true)
			{
				ushort blockLength;
				// The final block is shortened to the bytes left: with checksum 3000 and blkLen
				// 1400 the blocks are 1400, 1400 and 200.
				if (this.checksum - offset < ((LINK_PARAMS_TYPE)this.LinkParams).blkLen)
				{
					blockLength = (ushort)(this.checksum - offset);
				}
				else
				{
					blockLength = ((LINK_PARAMS_TYPE)this.LinkParams).blkLen;
				}

				result = this.RequestBlock(25, blockNo, offset, ref blockLength, true, false, ref requestState);
				// A clean return can still carry an error in the frame status, which then ends the
				// loop.
				if (result == 0 && this.Frame.CurrentStatus != 0)
				{
					result = this.Frame.CurrentStatus;
				}

				if (result != 0)
				{
					break;
				}

				result = this.AppendBlock((ushort)(this.BaseIndex + 1 + 14 + 10), blockLength);
				if (result != 0)
				{
					break;
				}

				// offset moves by the actual block length, since RequestBlock may change it
				// through the ref argument.
				offset += blockLength;
				blockNo++;

				// The completion message goes out only after every byte has been written; any
				// error leaves the loop without it.
				if (offset >= this.checksum)
				{
					this.SendCompletion(offset, 7, 25, true, byteChannelNo);
					break;
				}
			}

			this.Shutdown();
			return result;
		}

		public short ResolvePatchPath(LINK_PARAMS_TYPE linkParams, string strPath, byte byteChannelNo, string strETime, ref string strName)
		{
			string strCropChannel = null;

			if (!FeatureFlags.FeatureFlags.IsFeatureEnabled(688))
			{
				if (!this.CheckThreshold(byteChannelNo))
				{
					return 2027;
				}

				// The string must be 27 characters: characters 0 to 22 form the time and 24 to 26
				// the name, with character 23 skipped.
				if (this.LengthOf(strETime) != 27)
				{
					return 2020;
				}

				strCropChannel = (string)this.JoinThree("fp_", this.PadNumber(byteChannelNo, 2), "/");
			}

			string strIPath = (string)this.JoinTwo("/media/disk/fp/", strCropChannel);
			string strCropTime = (string)this.SubstringOf(strETime, 0, 23);
			string strCropName = (string)this.SubstringOf(strETime, 24, 3);

			// strName stays empty unless the transfer succeeds.
			strName = "";
			short result = this.TransferFile(linkParams, strPath, 23, strCropChannel, strIPath, strCropTime, strCropName);
			if (result == 0)
			{
				strName = (string)this.JoinFour(strIPath, strCropTime, ".", strCropName);
			}

			return result;
		}

		public short ResolveCachePath(LINK_PARAMS_TYPE linkParams, string strPath, byte byteChannelNo, string strPicFlag, ref string strName)
		{
			string strCropChannel = null;
			string strLocalChannel = null;
			string strIPath = null;
			string strCropTime = null;

			if (!FeatureFlags.FeatureFlags.IsFeatureEnabled(692))
			{
				if (!this.CheckThreshold(byteChannelNo))
				{
					return 2027;
				}

				if (this.LengthOf(strPicFlag) != 27)
				{
					return 2020;
				}

				strCropChannel = (string)this.JoinThree("fc_", this.PadNumber(byteChannelNo, 2), "/");
				strLocalChannel = (string)this.JoinThree("fc_", this.PadNumber(byteChannelNo, 2), "\\");
				strIPath = (string)this.JoinTwo("/media/disk/fc/", strCropChannel);
				strCropTime = (string)this.SubstringOf(strPicFlag, 0, 23);
			}

			string strCropName = (string)this.SubstringOf(strPicFlag, 24, 3);
			string sourcePath = (string)this.JoinThree(strPath, strLocalChannel, strPicFlag);
			string targetPath = (string)this.JoinFour(strPath, strLocalChannel, strCropTime, ".dat");

			strName = "";
			short result = this.TransferFile(linkParams, strPath, 24, strCropChannel, strIPath, strCropTime, strCropName);
			if (result != 0)
			{
				return result;
			}

			strName = (string)this.JoinFour(strIPath, strCropTime, ".", strCropName);

			// When the name part is "new", the local file is renamed to the time-based .dat name
			// after a successful transfer.
			if (this.TextEquals(strCropName, "new"))
			{
				this.RenameFile(sourcePath, targetPath);
			}

			return result;
		}
	}
}
