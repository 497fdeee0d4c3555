/*
 * Both public methods run one request over the link in the same order: store the parameters and
 * card number, create a timestamped ".b14" file, pass it to AtbfZOtIVt, run the base-class checks,
 * reset the session flags, then call NegotiateBlockSize with 30 or 41, shut down and copy the
 * error text and last offset out. QueryRecords first turns its date range into codes. Any nonzero
 * step result is returned at once.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using BlockTransfer;
using ixreRel.NetTypes;

namespace LinkProtocol
{
	internal partial class LinkSession : DateCodec
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public short ProcessRequest(LINK_PARAMS_TYPE d, string m, ref ushort o, ref string y, ref IN_OUT_RECORD_TYPE[] @as, uint ba)
		{
			if (FeatureFlags.FeatureFlags.IsFeatureEnabled(548))
			{
				return 1003;
			}
			this.LinkParams = d;
			this.SetCardNumber(ba);
			short num = this.CreateTimestampedFile(m, ".b14");
			if (num != 0)
			{
				return num;
			}
			num = this.AtbfZOtIVt(m, true);
			if (num != 0)
			{
				return num;
			}
			// A failure here returns 2017 without calling Shutdown, unlike the two checks below.
			if (!base.DNH1IQGoR())
			{
				return 2017;
			}
			if (!base.CheckLinkParams(((LINK_PARAMS_TYPE)this.LinkParams).sysNo, false))
			{
				base.Shutdown();
				return 1003;
			}
			if (!base.CheckChannelType(((LINK_PARAMS_TYPE)this.LinkParams).sysNo, true))
			{
				base.Shutdown();
				return 1003;
			}
			this.hasPending = false;
			this.SWIddsFEo3 = 0;
			this.isReady = false;
			this.statusCode = 0;
			num = this.NegotiateBlockSize(30, m, ref o, ref y, ref @as);
			// Shutdown runs whatever NegotiateBlockSize returned, and the ref outputs are then
			// overwritten from session state.
			base.Shutdown();
			y = (string)this.errorText;
			o = this.lastOffset;
			return num;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public short QueryRecords(LINK_PARAMS_TYPE d, string m, DATE_TYPE o, DATE_TYPE y, ref ushort @as, ref string ba, ref IN_OUT_RECORD_TYPE[] bb, uint bc)
		{
			short num = 0;
			if (FeatureFlags.FeatureFlags.IsFeatureEnabled(552))
			{
				return num;
			}
			this.LinkParams = d;
			this.SetCardNumber(bc);
			this.startDate = o;
			this.endDate = y;
			// With dateType 1, both dates go through DecodeDate before being turned into codes.
			if (d.dateType == 1)
			{
				this.startDate = base.DecodeDate(this.startDate);
				this.endDate = base.DecodeDate(this.endDate);
			}
			this.fromDateCode = this.wIsnksyFpN(this.startDate);
			this.endDateCode = this.wIsnksyFpN(this.endDate);
			this.hasPending = false;
			num = this.CreateTimestampedFile(m, ".b14");
			if (num != 0)
			{
				return num;
			}
			num = this.AtbfZOtIVt(m, true);
			if (num != 0)
			{
				return num;
			}
			if (!base.DNH1IQGoR())
			{
				return 2017;
			}
			if (!base.CheckLinkParams(((LINK_PARAMS_TYPE)this.LinkParams).sysNo, false))
			{
				base.Shutdown();
				return 1003;
			}
			if (!base.CheckChannelType(((LINK_PARAMS_TYPE)this.LinkParams).sysNo, true))
			{
				base.Shutdown();
				return 1003;
			}
			this.SWIddsFEo3 = 0;
			this.isReady = false;
			this.statusCode = 0;
			num = this.NegotiateBlockSize(41, m, ref @as, ref ba, ref bb);
			base.Shutdown();
			ba = (string)this.errorText;
			@as = this.lastOffset;
			return num;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private short ScanIndexEntry(ushort d)
		{
			if (FeatureFlags.FeatureFlags.IsFeatureEnabled(556))
			{
				return 2012;
			}
			ushort num = (ushort)((byte[])base.Buffer)[base.BaseIndex + 2];
			// The low byte is at offset 3 and the high byte at offset 4. BaseIndex + 16 and the
			// byte at offset 2 are subtracted, and the rest must equal d. For example, BaseIndex 0
			// with bytes 4, 0x20, 0x00 gives 32 − 20 = 12, so d = 12 returns 0.
			ushort num2 = (ushort)(((byte[])base.Buffer)[base.BaseIndex + 4] * 256 + ((byte[])base.Buffer)[base.BaseIndex + 3]);
			num2 -= (ushort)(base.BaseIndex + 14 + 2 + num);
			if (num2 == d)
			{
				return 0;
			}
			return 2012;
		}
	}
}
