/*
 * Caches, per system number, a byte that says whether link encryption is disabled, and uses it to
 * prepare link parameters before sending GPRS and record commands. Both testLink and
 * LoadLinkStatus fill recordTable from a status session. LoadLinkStatus also copies the caller's
 * link into linkParams and sets its encryptF flag from the cached or newly queried byte. Six of
 * the nine send methods call LoadLinkStatus first, then build a command with deviceAddress, attach
 * sessionHandle through AttachChannel and pass linkParams on. The AT-command and GSM profile
 * senders skip that step and pass the caller's link as given.
 */
using System.Runtime.CompilerServices;
using AckSupport;
using AlarmRecordEncoding;
using GprsSupport;
using RecordLinkMessaging;

namespace ixreRel
{
	public partial class ixreRelClass
	{
		private const ushort FrameKindA = 68;
		private const ushort FrameKindB = 69;
		private const ushort FrameKindC = 70;
		/// <summary>
		/// Cap on recordTable.nos; once it is reached, new systems are still written at index nos
		/// but the count no longer grows.
		/// </summary>
		private const short MaxRecordCount = 200;

		private uint checksumValue;
		private string deviceLabel;
		private ushort payloadLength;
		private ushort checksum;
		private byte[] CrcTable;
		private ushort dataLength;
		private uint CipherDelta;
		private uint[] CipherKey;

		public byte[] online_data;
		public FRAME_A_HEADER_TYPE online_hdr;
		public NetTypes.ONLINE_FRAME_PARAMS online_pars;
		/// <summary>
		/// Pairs of sysNo and encDisable; only the first nos entries are searched.
		/// </summary>
		private PW1600_TEST_ARRAY recordTable;
		/// <summary>
		/// Working copy set by LoadLinkStatus and read by the send methods right after it; when
		/// feature 920 is enabled it keeps whatever the previous call left.
		/// </summary>
		private NetTypes.LINK_PARAMS_TYPE linkParams;
		public DEVICE_TEST_RESULT device_stat;
		private BlockTransfer.DateCodec.ChannelSettings sessionHandle;
		private byte hostAddress;
		private byte deviceAddress;

		/// <summary>
		/// Stores encDisable for sysNo, updating a matching entry in place, so each sysNo appears
		/// at most once among the counted entries.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void RegisterRecord(ushort sysNo, byte encDisable)
		{
			if (FeatureFlags.FeatureFlags.IsFeatureEnabled(916))
				return;

			short count = recordTable.nos;
			for (short i = 0; i < count; i++)
			{
				if (recordTable.recs[i].sysNo == sysNo)
				{
					recordTable.recs[i].encDisable = encDisable;
					return;
				}
			}

			// A new system goes in the first slot past the counted range; when nos is already 200,
			// the next new system overwrites this slot and it is never searched.
			recordTable.recs[count].sysNo = sysNo;
			recordTable.recs[count].encDisable = encDisable;
			if (recordTable.nos >= MaxRecordCount)
				return;
			recordTable.nos = (short)(recordTable.nos + 1);
		}

		/// <summary>
		/// Decides encryptF for linkParams: it is true only when hwType is 8, 9 or 13 to 16, chType
		/// is not 10, and the cached or queried byte differs from 96. For example, hwType 13 with a
		/// cached byte of 96 gives false.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void LoadLinkStatus(NetTypes.LINK_PARAMS_TYPE link)
		{
			if (FeatureFlags.FeatureFlags.IsFeatureEnabled(920))
				return;

			linkParams = link;
			// Cleared first, so every early return below leaves encryption off.
			linkParams.encryptF = false;

			bool encryptingHardware = linkParams.hwType == 8 || linkParams.hwType == 9 || linkParams.hwType == 13 || linkParams.hwType == 14 || linkParams.hwType == 15 || linkParams.hwType == 16;
			if (!encryptingHardware)
				return;
			if (link.chType == 10)
				return;

			short result = 0;
			NetTypes.PW_STATUS_TYPE status = default(NetTypes.PW_STATUS_TYPE);
			status.dateTime = new byte[7];
			status.ver = new byte[3];
			status.biosVer = new byte[3];
			status.grpCodes = new ushort[5];

			short count = recordTable.nos;
			for (short i = 0; i < count; i++)
			{
				if (recordTable.recs[i].sysNo == link.sysNo)
				{
					// A cache hit avoids opening a status session.
					linkParams.encryptF = recordTable.recs[i].encDisable != 96;
					return;
				}
			}

			StatusProtocol protocol = new StatusProtocol();
			// Runs with no beep; a nonzero result returns with encryptF still false and nothing
			// cached.
			result = protocol.RunLinkSession(link, false, ref status);
			if (result != 0)
				return;

			recordTable.recs[count].sysNo = link.sysNo;
			recordTable.recs[count].encDisable = status.link_enc_disable;
			if (recordTable.nos < MaxRecordCount)
				recordTable.nos = (short)(recordTable.nos + 1);

			linkParams.encryptF = status.link_enc_disable != 96;
		}

		/// <summary>
		/// Runs a status session and caches stat.link_enc_disable for encrypting hardware; result
		/// 2039 is cached like success and is also returned to the caller. With feature 928
		/// enabled, no session runs, the result stays 0, and only hwType 13 to 16 are cached, from
		/// whatever stat already holds.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public short testLink(NetTypes.LINK_PARAMS_TYPE cbf0, bool playBeep, ref NetTypes.PW_STATUS_TYPE stat)
		{
			short result = 0;
			bool register;
			if (FeatureFlags.FeatureFlags.IsFeatureEnabled(928))
			{
				register = cbf0.hwType == 13 || cbf0.hwType == 14 || cbf0.hwType == 15 || cbf0.hwType == 16;
			}
			else
			{
				StatusProtocol protocol = new StatusProtocol();
				result = protocol.RunLinkSession(cbf0, playBeep, ref stat);
				// Any other error returns before registering, so a failed session caches nothing.
				if (!(result == 0 || result == 2039))
					return result;
				register = cbf0.hwType == 8 || cbf0.hwType == 9 || cbf0.hwType == 13 || cbf0.hwType == 14 || cbf0.hwType == 15 || cbf0.hwType == 16;
			}

			if (register)
				RegisterRecord(cbf0.sysNo, stat.link_enc_disable);
			return result;
		}

		/// <summary>
		/// Refreshes linkParams first, so the command carries the encryption flag worked out for
		/// cbf0.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public short sendTime(NetTypes.LINK_PARAMS_TYPE cbf0)
		{
			short result = 0;
			LoadLinkStatus(cbf0);
			GprsCommand command = new GprsCommand(deviceAddress);
			AttachChannel(command, sessionHandle);
			result = SendTimeCommand(command, linkParams);
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public short sendGprsTimes(NetTypes.LINK_PARAMS_TYPE cbf0, ushort _startMins, ushort _endMins)
		{
			short result = 0;
			LoadLinkStatus(cbf0);
			GprsCommand command = new GprsCommand(deviceAddress);
			AttachChannel(command, sessionHandle);
			result = SendGprsTimesCommand(command, linkParams, _startMins, _endMins);
			return result;
		}

		/// <summary>
		/// Does not call LoadLinkStatus; cbf0 goes to the command unchanged, with its own encryptF.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public short send_AT_command(NetTypes.LINK_PARAMS_TYPE cbf0, string atCmd, byte toSecs, byte profileNo, char chargeCode, ref byte[] resp, string etebarPreStr, string etebarPostStr)
		{
			short result = 0;
			GprsCommand command = new GprsCommand(deviceAddress);
			AttachChannel(command, sessionHandle);
			result = command.SendAtCommand(cbf0, atCmd, toSecs, profileNo, chargeCode, ref resp, etebarPreStr, etebarPostStr);
			return result;
		}

		/// <summary>
		/// Like send_AT_command, this passes cbf0 directly, with no cache lookup or status session.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public short send_gsm_credit_profile(NetTypes.LINK_PARAMS_TYPE cbf0, byte _operator)
		{
			short result = 0;
			GprsCommand command = new GprsCommand(deviceAddress);
			AttachChannel(command, sessionHandle);
			result = SendCreditProfileCommand(command, cbf0, _operator);
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public short send_gsm_charge_profile(NetTypes.LINK_PARAMS_TYPE cbf0, byte _operator)
		{
			short result = 0;
			GprsCommand command = new GprsCommand(deviceAddress);
			AttachChannel(command, sessionHandle);
			result = SendChargeProfileCommand(command, cbf0, _operator);
			return result;
		}

		/// <summary>
		/// Uses the same sequence as sendTime: refresh linkParams, build and attach a command, then
		/// send.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public short disconnectGprs(NetTypes.LINK_PARAMS_TYPE cbf0)
		{
			short result = 0;
			LoadLinkStatus(cbf0);
			GprsCommand command = new GprsCommand(deviceAddress);
			AttachChannel(command, sessionHandle);
			result = SendDisconnectCommand(command, linkParams);
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public short set_repeat_seconds(NetTypes.LINK_PARAMS_TYPE cbf0, ushort secs)
		{
			short result = 0;
			LoadLinkStatus(cbf0);
			GprsCommand command = new GprsCommand(deviceAddress);
			AttachChannel(command, sessionHandle);
			result = SendRepeatSecondsCommand(command, linkParams, secs);
			return result;
		}

		/// <summary>
		/// Follows the sendTime sequence, but with an AlarmRecordWriter carrying the alarm array.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public short sendAlarms(NetTypes.LINK_PARAMS_TYPE cbf0, NetTypes.ALARM_RECORD_TYPE[] alarms)
		{
			short result = 0;
			LoadLinkStatus(cbf0);
			AlarmRecordWriter writer = new AlarmRecordWriter(deviceAddress);
			AttachChannel(writer, sessionHandle);
			result = SendAlarmRecords(writer, linkParams, alarms);
			return result;
		}

		/// <summary>
		/// Follows the sendTime sequence, but with a RecordPacketBuilder carrying the active
		/// records.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public short sendActives(NetTypes.LINK_PARAMS_TYPE cbf0, NetTypes.ACTIVE_RECORD_TYPE[] actives)
		{
			short result = 0;
			LoadLinkStatus(cbf0);
			RecordPacketBuilder builder = new RecordPacketBuilder(deviceAddress);
			AttachChannel(builder, sessionHandle);
			result = SendActiveRecords(builder, linkParams, actives);
			return result;
		}
	}
}
