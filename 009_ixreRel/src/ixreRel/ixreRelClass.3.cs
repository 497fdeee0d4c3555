/*
 * Public entry points of the class that reload link state from the caller's parameters and hand
 * the request to a new helper object bound to deviceAddress. Each method calls
 * LoadLinkStatus(cbf), builds a LinkSession, CardDataWriter, FrameWriter or LinkDriver, copies
 * CurrentState into it with SetSnapshot, and returns the helper's short status code unchanged.
 * Record reads choose a transfer path from the hardware type byte using IsLegacyHardware and
 * IsNewHardware. In two cases a method returns its own code (2009 or 2053) instead of calling the
 * helper.
 */
using static ixreRel.NetTypes;
using LinkProtocol2;
using System;
using KeyCardEncoder;
using System.Runtime.CompilerServices;
using LinkFrameCodec;
using LinkRecords;

namespace ixreRel
{
    public partial class ixreRelClass
    {

        /// <summary>
        /// Reads records into fPath. The branch tests the linkParams field, not cbf, and runs only
        /// after LoadLinkStatus(cbf) has been called, so that call must stay first.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public short getImage(LINK_PARAMS_TYPE cbf, String fPath, ref ushort records, ref String bonesFN, uint gateNo)
        {
            short retVal;
            IN_OUT_RECORD_TYPE[] r;

            LoadLinkStatus(cbf);
            var session = new LinkSession(deviceAddress);
            session.SetSnapshot(CurrentState);

            // Only the legacy path uses this one-element array, passed by ref. Its contents are
            // dropped, because the method returns only the status code.
            r = new IN_OUT_RECORD_TYPE[1];

            if (IsLegacyHardware(linkParams))
            {
                retVal = session.ReadLinkRecord(linkParams, fPath, ref records, ref bonesFN, ref r, gateNo);
            }
            else
            {
                retVal = session.ReadNetworkImage(linkParams, fPath, ref records, ref bonesFN, gateNo);
            }

            return retVal;

        }

        /// <summary>
        /// Returns true for hwType 4, 5, 7 to 11 and 13 to 16. It returns false for every other
        /// value, including 0 to 3, 6, 12 and anything above 16. For example, hwType 6 gives false
        /// and hwType 10 gives true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsLegacyHardware(LINK_PARAMS_TYPE d)
        {
            bool retVal;
            byte lineType = 0;

            lineType = d.hwType;
            switch (lineType)
            {
                case 4:
                case 5:
                case 7:
                case 8:
                case 9:
                case 10:
                case 11:
                case 13:
                case 14:
                case 15:
                case 16:
                    retVal = true;
                    break;
                default:
                    retVal = false;
                    break;
            }
            return retVal;

        }

        /// <summary>
        /// Returns true for hwType 8, 9 and 13 to 16. All of these are also accepted by
        /// IsLegacyHardware, so the two tests overlap. Types 4, 5, 7, 10 and 11 count as legacy
        /// only.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsNewHardware(LINK_PARAMS_TYPE d)
        {
            bool retVal;
            byte lineType = 0;

            lineType = d.hwType;
            switch (lineType)
            {
                case 8:
                case 9:
                case 13:
                case 14:
                case 15:
                case 16:
                    retVal = true;
                    break;
                default:
                    retVal = false;
                    break;
            }
            return retVal;

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short recoverIOs(LINK_PARAMS_TYPE cbf, String fPath, DATE_TYPE fromDate, DATE_TYPE toDate, ref ushort records, ref String bonesFN, ref IN_OUT_RECORD_TYPE[] recs, uint gateNo)
        {
            short retVal;

            LoadLinkStatus(cbf);
            var session = new LinkSession(deviceAddress);
            session.SetSnapshot(CurrentState);

            // Here non-legacy types query by date range and legacy types go through
            // ExecuteCommand. getImage uses the opposite test, sending legacy types to
            // ReadLinkRecord.
            if (!IsLegacyHardware(linkParams))
            {
                retVal = session.QueryByDateRange(linkParams, fPath, fromDate, toDate, ref records, ref bonesFN, ref recs, gateNo);
            }
            else
            {
                retVal = session.ExecuteCommand(linkParams, fPath, fromDate, toDate, ref records, ref bonesFN, ref recs, gateNo);
            }

            return retVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short NEW_recoverIOs(LINK_PARAMS_TYPE cbf, String fPath, DATE_TYPE fromDate, DATE_TYPE toDate, ref ushort records, ref String bonesFN, ref IN_OUT_RECORD_TYPE[] recs, uint gateNo, byte validDays, bool fromBackupF)
        {
            short retVal;

            LoadLinkStatus(cbf);

            var session = new LinkSession(deviceAddress);
            session.SetSnapshot(CurrentState);

            // The new-hardware test has to come first. If the legacy test ran first, types 8, 9
            // and 13 to 16 would never reach ReadRecord. Traces: hwType 14 goes to ReadRecord,
            // hwType 10 goes to SendRecord, and hwType 3 returns 2009 without calling the session.
            // validDays is passed only to SendRecord.
            if (IsNewHardware(linkParams))
            {
                retVal = session.ReadRecord(linkParams, fPath, fromDate, toDate, ref records, ref bonesFN, ref recs, gateNo, fromBackupF);
            }
            else if (!IsLegacyHardware(linkParams))
            {
                retVal = 2009; /* Model not supported */
            }
            else
            {
                retVal = session.SendRecord(linkParams, fPath, fromDate, toDate, ref records, ref bonesFN, ref recs, gateNo, validDays, fromBackupF);
            }

            return retVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short sendDayLight(LINK_PARAMS_TYPE cbf, byte advMM, byte advDD, byte decMM, byte decDD, ushort minutes)
        {
            short retVal;

            LoadLinkStatus(cbf);
            var writer = new CardDataWriter(deviceAddress);
            writer.SetSnapshot(CurrentState);

            // The month and day bytes and the minutes are passed through unchanged, with no range
            // check on them here.
            retVal = writer.SendDaylightSaving(linkParams, advMM, advDD, decMM, decDD, minutes);

            return retVal;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public short send14xxKeyCards(LINK_PARAMS_TYPE cbf, KEY_CARD_TYPE[] kCards)
        {
            short retVal;

            LoadLinkStatus(cbf);
            var writer = new CardDataWriter(deviceAddress);
            writer.SetSnapshot(CurrentState);

            retVal = writer.SendKeyCards(linkParams, kCards);

            return retVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short sendWithoutFingers(LINK_PARAMS_TYPE cbf, String fN)
        {
            short retVal;

            LoadLinkStatus(cbf);
            var writer = new FrameWriter(deviceAddress);
            writer.SetSnapshot(CurrentState);

            // Writes the ids from fN to list selector 1 with the fixed card id 0x60.
            // clearWithoutFingers clears this same selector.
            retVal = writer.SendRecordIds(linkParams, fN, 1, 0x60);

            return retVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short clearWithoutFingers(LINK_PARAMS_TYPE cbf)
        {
            short retVal;

            LoadLinkStatus(cbf);
            var writer = new FrameWriter(deviceAddress);
            writer.SetSnapshot(CurrentState);

            // Clears list selector 1, the one sendWithoutFingers fills.
            retVal = writer.ClearRecordIds(linkParams, 1);

            return retVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short sendAllowedCards(LINK_PARAMS_TYPE cbf, String fN, bool allowedF)
        {
            byte cardId;
            short retVal;

            // allowedF picks card id 0x60, the same id sendWithoutFingers uses, or 0x34 otherwise.
            // Both ids go to list selector 2, which clearAllowedCards clears.
            if (allowedF)
            {
                cardId = 0x60;
            }
            else
            {
                cardId = 0x34;
            }

            LoadLinkStatus(cbf);
            var writer = new FrameWriter(deviceAddress);
            writer.SetSnapshot(CurrentState);

            retVal = writer.SendRecordIds(linkParams, fN, 2, cardId);

            return retVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short clearAllowedCards(LINK_PARAMS_TYPE cbf)
        {
            short retVal;

            LoadLinkStatus(cbf);
            var writer = new FrameWriter(deviceAddress);
            writer.SetSnapshot(CurrentState);

            // Clears list selector 2, the one sendAllowedCards fills.
            retVal = writer.ClearRecordIds(linkParams, 2);

            return retVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short offOnLine(LINK_PARAMS_TYPE cbf)
        {
            // The initial zero is always overwritten by the driver's result.
            short retVal = 0;
            LoadLinkStatus(cbf);
            var driver = new LinkDriver(deviceAddress);
            driver.SetSnapshot(CurrentState);
            retVal = driver.SwitchOffOnline(linkParams);
            return retVal;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public short on_SCAN_onLine(LINK_PARAMS_TYPE cbf, byte offSecs)
        {
            short retVal = 0;
            LoadLinkStatus(cbf);
            var driver = new LinkDriver(deviceAddress);
            driver.SetSnapshot(CurrentState);
            retVal = driver.ScanOnline(linkParams, offSecs);
            return retVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short put_in_onLine(LINK_PARAMS_TYPE cbf, byte retry, ushort tmOut, byte flags, byte[] serverIp, ushort serverPort, ushort devicePort)
        {
            short retVal = 0;
            LoadLinkStatus(cbf);
            var driver = new LinkDriver(deviceAddress);
            driver.SetSnapshot(CurrentState);
            // PutOnline gets a final argument of true that callers of this method cannot change.
            retVal = driver.PutOnline(linkParams, retry, tmOut, flags, serverIp, serverPort, devicePort, true);
            return retVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short set_auto_send_records(LINK_PARAMS_TYPE cbf, byte valid, ushort sendRecsSecs, byte sendRecsTry, byte[] serverIp, ushort serverPort, ushort devicePort, ushort startMin, ushort endMin)
        {
            short retVal;
            int aux;

            // The product is computed in int, so the largest ushort times byte value (65535 × 255)
            // fits without overflow. It must reach 1200 before any link work is done. For example,
            // 60 seconds with 20 tries gives 1200 and the settings are sent. 100 seconds with 5
            // tries gives 500, so 2053 is returned and LoadLinkStatus is never called.
            aux = sendRecsSecs * sendRecsTry;
            if (aux >= 1200)
            {
                LoadLinkStatus(cbf);
                var driver = new LinkDriver(deviceAddress);
                driver.SetSnapshot(CurrentState);
                retVal = driver.SetAutoSendRecords(linkParams, valid, sendRecsSecs, sendRecsTry, serverIp, serverPort, devicePort, startMin, endMin);
            }
            else
            {
                retVal = 2053;
            }
            return retVal;
        }
    }
}
