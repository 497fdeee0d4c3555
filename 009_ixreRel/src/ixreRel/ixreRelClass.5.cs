/*
 * Each public method builds a new BlockTransfer or LinkRecordStore for deviceAddress and copies
 * CurrentState into it with applyState. It then hands the work to one transfer call or helper and
 * returns that call's short status unchanged. Most methods call LoadLinkStatus(cbf) first and then
 * pass the linkParams field on. The face-template methods skip that step and pass cbf itself, and
 * register_fp and check_fp_data take no callback. No transfer object outlives its call, so the
 * only state shared across calls is deviceAddress, CurrentState and linkParams.
 */
using System.Windows.Forms;
using LinkTransfer;
using static ixreRel.NetTypes;
using FrameStorage;

namespace ixreRel
{
    public partial class ixreRelClass
    {
        /// <summary>
        /// LoadLinkStatus runs before linkParams is read, and applyState runs before the transfer
        /// is used, so the export sees the current link settings and state. The status from
        /// ExportFpsRecords is returned as is. The count it fills through the ref parameter stays
        /// local to this method.
        /// </summary>
        public short get_pers_templates_list(LINK_PARAMS_TYPE cbf, string fPath, byte grp, string mCode)
        {
            short res = 0;
            ushort count = 0;
            LoadLinkStatus(cbf);
            BlockTransfer transfer = new BlockTransfer(deviceAddress);
            applyState(transfer, CurrentState);
            res = transfer.ExportFpsRecords(linkParams, fPath, 0, grp, mCode, ref count);
            return res;
        }
        /// <summary>
        /// The resolved name comes back through fullFileName by reference. The return value is only
        /// the status code from ResolvePrimaryPath.
        /// </summary>
        public short get_template(LINK_PARAMS_TYPE cbf, string fPath, byte grp, string fpFile, ref string fullFileName)
        {
            short res = 0;
            LoadLinkStatus(cbf);
            BlockTransfer transfer = new BlockTransfer(deviceAddress);
            applyState(transfer, CurrentState);
            res = transfer.ResolvePrimaryPath(linkParams, fPath, grp, fpFile, ref fullFileName);
            return res;
        }
        /// <summary>
        /// Unlike get_template, this method never calls LoadLinkStatus. It gives cbf directly to
        /// ResolveSecondaryPath, so the linkParams field is neither read nor refreshed here.
        /// </summary>
        public short get_face_template(LINK_PARAMS_TYPE cbf, string fPath, byte grp, string fcFile, ref string fullFileName)
        {
            short res = 0;
            BlockTransfer transfer = new BlockTransfer(deviceAddress);
            applyState(transfer, CurrentState);
            res = transfer.ResolveSecondaryPath(cbf, fPath, grp, fcFile, ref fullFileName);
            return res;
        }
        /// <summary>
        /// No callback or link parameters are involved. The transfer carries only the device
        /// address and CurrentState into RegisterFingerprint.
        /// </summary>
        public short register_fp(string path, string fName)
        {
            short res = 0;
            BlockTransfer transfer = new BlockTransfer(deviceAddress);
            applyState(transfer, CurrentState);
            res = RegisterFingerprint(transfer, path, fName);
            return res;
        }
        /// <summary>
        /// fSize is forwarded next to buf without being compared with buf.Length here. Any size
        /// check belongs to CheckFingerprintData.
        /// </summary>
        public short check_fp_data(string fName, byte[] buf, ushort fSize)
        {
            short res = 0;
            BlockTransfer transfer = new BlockTransfer(deviceAddress);
            applyState(transfer, CurrentState);
            res = CheckFingerprintData(transfer, fName, buf, fSize);
            return res;
        }
        public short send_template(LINK_PARAMS_TYPE cbf, string pcPath, byte grp, string fpFile)
        {
            short res = 0;
            LoadLinkStatus(cbf);
            BlockTransfer transfer = new BlockTransfer(deviceAddress);
            applyState(transfer, CurrentState);
            res = SendTemplateFile(transfer, linkParams, pcPath, grp, fpFile);
            return res;
        }
        /// <summary>
        /// Like get_face_template, this method bypasses LoadLinkStatus and hands cbf straight to
        /// the helper rather than linkParams.
        /// </summary>
        public short send_face_template(LINK_PARAMS_TYPE cbf, string pcPath, byte grp, string fcFile)
        {
            short res = 0;
            BlockTransfer transfer = new BlockTransfer(deviceAddress);
            applyState(transfer, CurrentState);
            res = SendFaceTemplateFile(transfer, cbf, pcPath, grp, fcFile);
            return res;
        }
        /// <summary>
        /// This method and send_pw1410_template use LinkRecordStore instead of BlockTransfer, but
        /// prepare it the same way with applyState. SaveLinkFile writes the chosen file name into
        /// fName.
        /// </summary>
        public short get_pw1410_template(LINK_PARAMS_TYPE cbf, string pcPath, uint id, byte fingerNo, bool lastTmplF, ref string fName)
        {
            short res = 0;
            LoadLinkStatus(cbf);
            LinkRecordStore store = new LinkRecordStore(deviceAddress);
            applyState(store, CurrentState);
            res = store.SaveLinkFile(linkParams, pcPath, id, fingerNo, lastTmplF, ref fName);
            return res;
        }
        /// <summary>
        /// The lastTmplF and delFingerF flags pass untouched to SendRecordFile together with id and
        /// fingerNo.
        /// </summary>
        public short send_pw1410_template(LINK_PARAMS_TYPE cbf, string pcPath, uint id, byte fingerNo, bool lastTmplF, bool delFingerF)
        {
            short res = 0;
            LoadLinkStatus(cbf);
            LinkRecordStore store = new LinkRecordStore(deviceAddress);
            applyState(store, CurrentState);
            res = SendRecordFile(store, linkParams, pcPath, id, fingerNo, lastTmplF, delFingerF);
            return res;
        }
        public short send_photo(LINK_PARAMS_TYPE cbf, string pcPath, byte grp, string mCode)
        {
            short res = 0;
            LoadLinkStatus(cbf);
            BlockTransfer transfer = new BlockTransfer(deviceAddress);
            applyState(transfer, CurrentState);
            res = SendPhotoFile(transfer, linkParams, pcPath, grp, mCode);
            return res;
        }
        public short register_photo(LINK_PARAMS_TYPE cbf, string pcPath, string fN)
        {
            short res = 0;
            LoadLinkStatus(cbf);
            BlockTransfer transfer = new BlockTransfer(deviceAddress);
            applyState(transfer, CurrentState);
            res = RegisterPhotoFile(transfer, linkParams, pcPath, fN);
            return res;
        }
        public short send_fpDat_file(LINK_PARAMS_TYPE cbf, string pcPath)
        {
            short res = 0;
            LoadLinkStatus(cbf);
            BlockTransfer transfer = new BlockTransfer(deviceAddress);
            applyState(transfer, CurrentState);
            res = SendFpDatFile(transfer, linkParams, pcPath);
            return res;
        }
        public short delete_this_pers(LINK_PARAMS_TYPE cbf, uint id)
        {
            short res = 0;
            LoadLinkStatus(cbf);
            BlockTransfer transfer = new BlockTransfer(deviceAddress);
            applyState(transfer, CurrentState);
            res = DeletePerson(transfer, linkParams, id);
            return res;
        }
        /// <summary>
        /// recsNo and records are forwarded unchanged, and nothing here checks that recsNo matches
        /// records.Length. EncodeWordBlock fills done through the ref parameter, and its status is
        /// returned.
        /// </summary>
        public short delete_pers_records(LINK_PARAMS_TYPE cbf, byte recsNo, uint[] records, ref ushort done)
        {
            short res = 0;
            LoadLinkStatus(cbf);
            BlockTransfer transfer = new BlockTransfer(deviceAddress);
            applyState(transfer, CurrentState);
            res = transfer.EncodeWordBlock(linkParams, recsNo, records, ref done);
            return res;
        }
        /// <summary>
        /// The IOX firmware path differs from the other firmware senders only in the fixed module
        /// number, 20, that it hands to SendFirmwareFile.
        /// </summary>
        public short send_iox_firmware(LINK_PARAMS_TYPE cbf, string pcPath)
        {
            short res = 0;
            byte mdl;
            LoadLinkStatus(cbf);
            BlockTransfer transfer = new BlockTransfer(deviceAddress);
            applyState(transfer, CurrentState);
            mdl = 20;
            res = SendFirmwareFile(transfer, linkParams, pcPath, mdl);
            return res;
        }
        public short send_reader_firmware(LINK_PARAMS_TYPE cbf, string pcPath, byte rdrNo)
        {
            short res = 0;
            byte mdl;
            LoadLinkStatus(cbf);
            BlockTransfer transfer = new BlockTransfer(deviceAddress);
            applyState(transfer, CurrentState);
            // Only rdrNo equal to 1 selects module 54. Every other value, including 0 or 2, falls
            // through to 55, so a reader number of 3 is sent as 55.
            if (rdrNo == 1)
            {
                mdl = 54;
            }
            else
            {
                mdl = 55;
            }
            res = SendFirmwareFile(transfer, linkParams, pcPath, mdl);
            return res;
        }
        public short send_pwx_firmware(LINK_PARAMS_TYPE cbf, string pcPath)
        {
            short res = 0;
            byte mdl;
            LoadLinkStatus(cbf);
            BlockTransfer transfer = new BlockTransfer(deviceAddress);
            applyState(transfer, CurrentState);
            // This method uses module number 10 and otherwise follows the same steps as
            // send_iox_firmware.
            mdl = 10;
            res = SendFirmwareFile(transfer, linkParams, pcPath, mdl);
            return res;
        }
    }
}
