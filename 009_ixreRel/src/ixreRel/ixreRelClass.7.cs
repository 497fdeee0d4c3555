/*
 * Each public method here runs one device operation using the same sequence. It seeds status with
 * 0 and passes the caller's cbf to LoadLinkStatus. It then builds a fresh BlockTransfer for
 * deviceAddress, brings it to CurrentState with applyState, and returns the short status of a
 * single transfer helper. A call that reaches a transfer always gets its own BlockTransfer; the
 * values shared across calls are the instance fields deviceAddress, CurrentState and linkParams.
 * There are a few departures from this pattern: change_key can stop early, delete_pers_photos
 * remaps one status, send_titrs skips LoadLinkStatus, and some methods hand data back through ref
 * parameters.
 */
using LinkTransfer;
using static ixreRel.NetTypes;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using System.Media;
using Microsoft.Win32;
using System.Windows.Forms;

namespace ixreRel
{
    public partial class ixreRelClass
    {
        #region drvDelPersPhotos
        /// <summary>
        /// NoInlining stops the JIT from inlining this method, so it keeps its own stack frame;
        /// every method in this file carries the same attribute.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public short delete_pers_photos(LINK_PARAMS_TYPE cbf, byte subCmd, ref ushort recs)
        {
            short status;
            BlockTransfer usbBoard;
            short RetVal;

            // The 0 seed is always replaced by the transfer result before anything is returned.
            status = 0;
            // cbf is handed to LoadLinkStatus before the board exists. The transfer below is given
            // linkParams rather than cbf, and each method that passes linkParams makes this call
            // first.
            LoadLinkStatus(cbf);
            usbBoard = new BlockTransfer(deviceAddress);
            // applyState sets the new board to CurrentState before any transfer is attempted; the
            // same pairing comes before every transfer in this file.
            applyState(usbBoard, CurrentState);
            // recs is passed by ref, so WriteRecordBytes can change the caller's count; subCmd is
            // forwarded untouched.
            status = usbBoard.WriteRecordBytes(linkParams, subCmd, ref recs);
            // Only 162 is remapped. A write that returns 162 reaches the caller as 1009, while 0
            // or any other code passes through unchanged.
            if (status == 162)
                status = 1009;
            RetVal = status;
            return RetVal;
        }
        #endregion

        #region drvSendTimes
        [MethodImpl(MethodImplOptions.NoInlining)]
        public short send_times(LINK_PARAMS_TYPE cbf, string pcPath)
        {
            short status;
            BlockTransfer usbBoard;
            short RetVal;

            status = 0;
            LoadLinkStatus(cbf);
            usbBoard = new BlockTransfer(deviceAddress);
            applyState(usbBoard, CurrentState);
            // SendTimesBlock gets pcPath along with the board and linkParams, and its status is
            // returned with no remapping.
            status = SendTimesBlock(usbBoard, linkParams, pcPath);
            RetVal = status;
            return RetVal;
        }
        #endregion

        #region drvChgKey
        [MethodImpl(MethodImplOptions.NoInlining)]
        public short change_key(
            LINK_PARAMS_TYPE cbf, byte[] key, byte keyVer)
        {

            short status;
            BlockTransfer usbBoard;
            short RetVal;
            bool encrypted;

            status = 0;
            LoadLinkStatus(cbf);
            // encryptF is read from linkParams only after LoadLinkStatus(cbf) has run.
            encrypted = linkParams.encryptF;
            // The check runs before any board is built. When encryptF is false the method returns
            // 2050 at once and no transfer takes place.
            if (!encrypted)
                return 2050;
            usbBoard = new BlockTransfer(deviceAddress);
            applyState(usbBoard, CurrentState);
            // key and keyVer go to ChangeKeyBlock as given; nothing here checks the length of key
            // or the value of keyVer.
            status = ChangeKeyBlock(usbBoard, linkParams, key, keyVer);
            RetVal = status;
            return RetVal;
        }
        #endregion

        #region drvChgIp
        // 設定使用者參數-IP、NetMask、GetWay
        [MethodImpl(MethodImplOptions.NoInlining)]
        public short change_ip(LINK_PARAMS_TYPE cbf,
            string ip, string netMask, string gateWay)
        {

            short status;
            BlockTransfer usbBoard;
            short RetVal;

            status = 0;
            LoadLinkStatus(cbf);
            usbBoard = new BlockTransfer(deviceAddress);
            applyState(usbBoard, CurrentState);
            // ip, netMask and gateWay are passed as plain strings, and no parsing or validation of
            // them happens in this method.
            status = ChangeIpBlock(usbBoard, linkParams, ip, netMask, gateWay);
            RetVal = status;
            return RetVal;
        }
        #endregion

        #region drvSendVadeParams
        [MethodImpl(MethodImplOptions.NoInlining)]
        public short send_vade_params(LINK_PARAMS_TYPE cbf, string pcPath, byte id)
        {
            short status;
            BlockTransfer usbBoard;
            short RetVal;

            status = 0;
            LoadLinkStatus(cbf);
            usbBoard = new BlockTransfer(deviceAddress);
            applyState(usbBoard, CurrentState);
            // id travels alongside pcPath, and the status from SendVadeParamsBlock is returned
            // unchanged.
            status = SendVadeParamsBlock(usbBoard, linkParams, pcPath, id);
            RetVal = status;
            return RetVal;
        }
        #endregion

        #region drvSendVadeMeals
        [MethodImpl(MethodImplOptions.NoInlining)]
        public short send_vade_meals(LINK_PARAMS_TYPE cbf, string pcPath, byte id, ref string error_str)
        {
            short status;
            BlockTransfer usbBoard;
            short RetVal;

            status = 0;
            LoadLinkStatus(cbf);
            usbBoard = new BlockTransfer(deviceAddress);
            applyState(usbBoard, CurrentState);
            // This call has the same argument shape as the one above but goes through
            // InvokeLinkStringByte.
            status = InvokeLinkStringByte(usbBoard, linkParams, pcPath, id);
            // CurrentLine is copied out whatever the status, so error_str is overwritten on
            // success as well as on failure.
            error_str = usbBoard.CurrentLine;
            RetVal = status;
            return RetVal;
        }
        #endregion

        #region drvPriVadeMeals
        [MethodImpl(MethodImplOptions.NoInlining)]
        public short pw18xx_send_this_feature(LINK_PARAMS_TYPE cbf, string pcPath, string ftr)
        {
            short status;
            BlockTransfer usbBoard;
            short RetVal;

            status = 0;
            LoadLinkStatus(cbf);
            usbBoard = new BlockTransfer(deviceAddress);
            applyState(usbBoard, CurrentState);
            // ftr is a string here, forwarded together with pcPath to InvokeLinkStringString.
            status = InvokeLinkStringString(usbBoard, linkParams, pcPath, ftr);
            RetVal = status;
            return RetVal;
        }
        #endregion

        #region drvPriVadeMealph
        [MethodImpl(MethodImplOptions.NoInlining)]
        public short pw18xx_send_this_photo(LINK_PARAMS_TYPE cbf, string pcPath, string ftr)
        {
            short status;
            BlockTransfer usbBoard;
            short RetVal;

            status = 0;
            LoadLinkStatus(cbf);
            usbBoard = new BlockTransfer(deviceAddress);
            applyState(usbBoard, CurrentState);
            // The arguments match pw18xx_send_this_feature exactly, but the call goes to
            // QueryLinkStrings instead.
            status = QueryLinkStrings(usbBoard, linkParams, pcPath, ftr);
            RetVal = status;
            return RetVal;
        }
        #endregion

        #region drvSendPreSell
        [MethodImpl(MethodImplOptions.NoInlining)]
        public short send_pre_sell(LINK_PARAMS_TYPE cbf,
            string pcPath, byte id, byte vadeNo, byte day_of_month)
        {

            short status;
            BlockTransfer usbBoard;
            short RetVal;

            status = 0;
            LoadLinkStatus(cbf);
            usbBoard = new BlockTransfer(deviceAddress);
            applyState(usbBoard, CurrentState);
            // The three bytes are passed in the order id, vadeNo, day_of_month, and no range check
            // on day_of_month is made here.
            status = SetLinkThreeBytes(usbBoard, linkParams, pcPath, id, vadeNo, day_of_month);
            RetVal = status;
            return RetVal;
        }
        #endregion

        #region drvSendTicketFormat
        [MethodImpl(MethodImplOptions.NoInlining)]
        public short send_ticket_format(LINK_PARAMS_TYPE cbf,
            string pcPath, byte id)
        {

            short status;
            BlockTransfer usbBoard;
            short RetVal;

            status = 0;
            LoadLinkStatus(cbf);
            usbBoard = new BlockTransfer(deviceAddress);
            applyState(usbBoard, CurrentState);
            // Only pcPath and id are passed beyond the board and linkParams; SetLinkByte's status
            // is the result.
            status = SetLinkByte(usbBoard, linkParams, pcPath, id);
            RetVal = status;
            return RetVal;
        }
        #endregion

        #region drvSendFoods
        [MethodImpl(MethodImplOptions.NoInlining)]
        public short send_foods(
            LINK_PARAMS_TYPE cbf, string pcPath, byte id)
        {

            short status;
            BlockTransfer usbBoard;
            short RetVal;

            status = 0;
            LoadLinkStatus(cbf);
            usbBoard = new BlockTransfer(deviceAddress);
            applyState(usbBoard, CurrentState);
            // This has the same argument shape as send_ticket_format but is routed to
            // ApplyLinkByte.
            status = ApplyLinkByte(usbBoard, linkParams, pcPath, id);
            RetVal = status;
            return RetVal;
        }
        #endregion

        #region drvSendMessage
        [MethodImpl(MethodImplOptions.NoInlining)]
        public short send_messages(LINK_PARAMS_TYPE cbf,
            string pcPath)
        {

            short status;
            BlockTransfer usbBoard;
            short RetVal;

            status = 0;
            LoadLinkStatus(cbf);
            usbBoard = new BlockTransfer(deviceAddress);
            applyState(usbBoard, CurrentState);
            // ReadLinkString receives only pcPath besides the board and linkParams.
            status = ReadLinkString(usbBoard, linkParams, pcPath);
            RetVal = status;
            return RetVal;
        }
        #endregion

        #region drvSendTitrs
        [MethodImpl(MethodImplOptions.NoInlining)]
        public short send_titrs(LINK_PARAMS_TYPE cbf,
            string pcPath)
        {

            short status;
            BlockTransfer usbBoard;
            short RetVal;

            status = 0;
            // There is no LoadLinkStatus call in this method, so cbf goes straight to
            // ReadLinkState instead of through linkParams.
            usbBoard = new BlockTransfer(deviceAddress);
            applyState(usbBoard, CurrentState);
            status = ReadLinkState(usbBoard, cbf, pcPath);
            RetVal = status;
            return RetVal;
        }
        #endregion

        #region drvSendSettings
        // 設定使用者參數
        //It sets the values to the related variable on the instrument
        [MethodImpl(MethodImplOptions.NoInlining)]
        public short send_settings(LINK_PARAMS_TYPE cbf, string pcPath)
        {
            short status;
            BlockTransfer usbBoard;
            short RetVal;

            status = 0;
            LoadLinkStatus(cbf);
            usbBoard = new BlockTransfer(deviceAddress);
            applyState(usbBoard, CurrentState);
            // pcPath is the only input besides linkParams, and ReadLinkStatus's status is returned
            // as is.
            status = ReadLinkStatus(usbBoard, linkParams, pcPath);
            RetVal = status;
            return RetVal;
        }
        #endregion

        #region drvSendPers
        // 寫入個人化資料檔
        //Write personalized data file
        [MethodImpl(MethodImplOptions.NoInlining)]
        public short send_pers(LINK_PARAMS_TYPE cbf, string pcPath, ref uint recs, ref string error_str)
        {
            short status;
            BlockTransfer usbBoard;
            short RetVal;

            status = 0;
            LoadLinkStatus(cbf);
            usbBoard = new BlockTransfer(deviceAddress);
            applyState(usbBoard, CurrentState);
            // ReadSection can update recs through the ref; the count the caller passes in is not
            // checked here.
            status = usbBoard.ReadSection(linkParams, pcPath, ref recs);
            // As in send_vade_meals, CurrentLine is copied into error_str regardless of the
            // returned status.
            error_str = usbBoard.CurrentLine;
            RetVal = status;
            return RetVal;
        }
        #endregion

        #region drvGetPers
        [MethodImpl(MethodImplOptions.NoInlining)]
        public short get_pers(LINK_PARAMS_TYPE cbf, string pcPath, ref ushort records, ref PERS_RECORD_TYPE[] recs)
        {
            short status;
            BlockTransfer usbBoard;
            short RetVal;

            status = 0;
            LoadLinkStatus(cbf);
            usbBoard = new BlockTransfer(deviceAddress);
            applyState(usbBoard, CurrentState);
            // records and recs are both passed by ref, so ProcessRecords can change the count and
            // replace the array. Callers should read both after the call rather than keep the
            // array they passed in.
            status = usbBoard.ProcessRecords(
                linkParams, pcPath, ref records, ref recs);
            RetVal = status;
            return RetVal;
        }
        #endregion
    }
}
