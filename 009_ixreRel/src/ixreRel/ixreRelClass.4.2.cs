/*
 * Exposes device transfer operations as public methods that each return a short status code from
 * the helper or command object they delegate to. Most methods call LoadLinkStatus with the
 * caller's link parameters, build a command object bound to the shared deviceAddress, open it on
 * the shared sessionHandle, and then delegate. The helpers receive the instance field linkParams,
 * not the cbf argument. That call order matters: a command object is opened on the session before
 * any transfer call uses it. The block-file senders differ only in the file type byte they pass to
 * SendBlockFile.
 */
using System;
using App.FileTransfer;
using Pw1410Commands;
using ixreRel.NetTypes;

namespace ixreRel
{
    public partial class ixreRelClass
    {
        /// <summary>
        /// Sends a fingerprint template file through a RecordConverter; the result is whatever
        /// SendTemplateFile returns, passed through unchanged.
        /// </summary>
        public short send_template(LINK_PARAMS_TYPE cbf, String pcPath, byte grp, String fpFile)
        {
            short result = 0;
            LoadLinkStatus(cbf);
            RecordConverter converter = new RecordConverter(deviceAddress);
            OpenLink(converter, sessionHandle);
            result = SendTemplateFile(converter, linkParams, pcPath, grp, fpFile);
            return result;
        }

        /// <summary>
        /// Unlike its neighbours, this method does not call LoadLinkStatus and passes cbf itself to
        /// SendFaceTemplateFile instead of the linkParams field.
        /// </summary>
        public short send_face_template(LINK_PARAMS_TYPE cbf, String pcPath, byte grp, String fcFile)
        {
            short result = 0;
            RecordConverter converter = new RecordConverter(deviceAddress);
            OpenLink(converter, sessionHandle);
            result = SendFaceTemplateFile(converter, cbf, pcPath, grp, fcFile);
            return result;
        }

        /// <summary>
        /// Reads a template for one person and finger using TemplateCommand rather than
        /// RecordConverter. fName is passed by ref straight into GetTemplate, so any name it
        /// assigns reaches the caller.
        /// </summary>
        public short get_pw1410_template(LINK_PARAMS_TYPE cbf, String pcPath, UInt32 id, byte fingerNo, Boolean lastTmplF, ref String fName)
        {
            short result = 0;
            LoadLinkStatus(cbf);
            TemplateCommand command = new TemplateCommand(deviceAddress);
            OpenLink(command, sessionHandle);
            result = command.GetTemplate(linkParams, pcPath, id, fingerNo, lastTmplF, ref fName);
            return result;
        }

        /// <summary>
        /// Uploads a template for one person and finger through TemplateCommand; the lastTmplF and
        /// delFingerF flags are forwarded unchanged to SendPw1410TemplateFile.
        /// </summary>
        public short send_pw1410_template(LINK_PARAMS_TYPE cbf, String pcPath, UInt32 id, byte fingerNo, Boolean lastTmplF, Boolean delFingerF)
        {
            short result = 0;
            LoadLinkStatus(cbf);
            TemplateCommand command = new TemplateCommand(deviceAddress);
            OpenLink(command, sessionHandle);
            result = SendPw1410TemplateFile(command, linkParams, pcPath, id, fingerNo, lastTmplF, delFingerF);
            return result;
        }

        /// <summary>
        /// Sends a photo file for the given group and mCode through a RecordConverter opened on the
        /// shared session.
        /// </summary>
        public short send_photo(LINK_PARAMS_TYPE cbf, String pcPath, byte grp, String mCode)
        {
            short result = 0;
            LoadLinkStatus(cbf);
            RecordConverter converter = new RecordConverter(deviceAddress);
            OpenLink(converter, sessionHandle);
            result = SendPhotoFile(converter, linkParams, pcPath, grp, mCode);
            return result;
        }

        /// <summary>
        /// Sends the file at pcPath through SendFpDatFile, with no group or id arguments.
        /// </summary>
        public short send_fpDat_file(LINK_PARAMS_TYPE cbf, String pcPath)
        {
            short result = 0;
            LoadLinkStatus(cbf);
            RecordConverter converter = new RecordConverter(deviceAddress);
            OpenLink(converter, sessionHandle);
            result = SendFpDatFile(converter, linkParams, pcPath);
            return result;
        }

        /// <summary>
        /// Removes one person by id via the DeletePerson helper; the status it returns is handed
        /// back as is.
        /// </summary>
        public short delete_this_pers(LINK_PARAMS_TYPE cbf, UInt32 id)
        {
            Int16 result = 0;
            LoadLinkStatus(cbf);
            RecordConverter converter = new RecordConverter(deviceAddress);
            OpenLink(converter, sessionHandle);
            result = DeletePerson(converter, linkParams, id);
            return result;
        }

        /// <summary>
        /// Deletes a batch of records by calling the converter's own DeleteRecords. recsNo is a
        /// byte, so at most 255 can be requested, and it is not checked against records.Length
        /// here. done is passed by ref, so the count that DeleteRecords writes is visible to the
        /// caller.
        /// </summary>
        public short delete_pers_records(LINK_PARAMS_TYPE cbf, Byte recsNo, UInt32[] records, ref UInt16 done)
        {
            short result = 0;
            LoadLinkStatus(cbf);
            RecordConverter converter = new RecordConverter(deviceAddress);
            OpenLink(converter, sessionHandle);
            result = converter.DeleteRecords(linkParams, recsNo, records, ref done);
            return result;
        }

        public short send_iox_firmware(LINK_PARAMS_TYPE cbf, String pcPath)
        {
            short result = 0;
            byte fileType = 0;
            LoadLinkStatus(cbf);
            RecordConverter converter = new RecordConverter(deviceAddress);
            OpenLink(converter, sessionHandle);
            // The file type byte is the only value that sets this upload apart from the other
            // SendBlockFile callers.
            fileType = 20;
            result = SendBlockFile(converter, linkParams, pcPath, fileType);
            return result;
        }

        public short send_reader_firmware(LINK_PARAMS_TYPE cbf, String pcPath, byte rdrNo)
        {
            short result = 0;
            byte fileType = 0;
            LoadLinkStatus(cbf);
            RecordConverter converter = new RecordConverter(deviceAddress);
            OpenLink(converter, sessionHandle);
            // Chooses the file type by reader number: rdrNo 1 gives 54, and any other value, such
            // as 0, 2 or 255, gives 55.
            if (rdrNo != 1)
            {
                fileType = 55;
            }
            else
            {
                fileType = 54;
            }
            result = SendBlockFile(converter, linkParams, pcPath, fileType);
            return result;
        }

        public short send_pwx_firmware(LINK_PARAMS_TYPE cbf, String pcPath)
        {
            short result = 0;
            byte fileType = 0;
            LoadLinkStatus(cbf);
            RecordConverter converter = new RecordConverter(deviceAddress);
            OpenLink(converter, sessionHandle);
            // Same block upload path as the other firmware senders, with file type 10.
            fileType = 10;
            result = SendBlockFile(converter, linkParams, pcPath, fileType);
            return result;
        }

        public short send_pwx_fonts(LINK_PARAMS_TYPE cbf, String pcPath)
        {
            short result = 0;
            byte fileType = 0;
            LoadLinkStatus(cbf);
            RecordConverter converter = new RecordConverter(deviceAddress);
            OpenLink(converter, sessionHandle);
            // The fonts upload uses file type 56 and otherwise follows the shared block-file path.
            fileType = 56;
            result = SendBlockFile(converter, linkParams, pcPath, fileType);
            return result;
        }

        public short send_pwx_images(LINK_PARAMS_TYPE cbf, String pcPath)
        {
            short result = 0;
            byte fileType = 0;
            LoadLinkStatus(cbf);
            RecordConverter converter = new RecordConverter(deviceAddress);
            OpenLink(converter, sessionHandle);
            // The images upload passes file type 14 to SendBlockFile.
            fileType = 14;
            result = SendBlockFile(converter, linkParams, pcPath, fileType);
            return result;
        }

        public short send_pwx_lib(LINK_PARAMS_TYPE cbf, String pcPath)
        {
            short result = 0;
            byte fileType = 0;
            LoadLinkStatus(cbf);
            RecordConverter converter = new RecordConverter(deviceAddress);
            OpenLink(converter, sessionHandle);
            // The library upload passes file type 12 to SendBlockFile.
            fileType = 12;
            result = SendBlockFile(converter, linkParams, pcPath, fileType);
            return result;
        }

        public short send_pwx_audio(LINK_PARAMS_TYPE cbf, String pcPath)
        {
            short result = 0;
            byte fileType = 0;
            LoadLinkStatus(cbf);
            RecordConverter converter = new RecordConverter(deviceAddress);
            OpenLink(converter, sessionHandle);
            // The audio upload passes file type 15 to SendBlockFile.
            fileType = 15;
            result = SendBlockFile(converter, linkParams, pcPath, fileType);
            return result;
        }

        public short send_pwx_logo(LINK_PARAMS_TYPE cbf, String pcPath)
        {
            short result = 0;
            byte fileType = 0;
            LoadLinkStatus(cbf);
            RecordConverter converter = new RecordConverter(deviceAddress);
            OpenLink(converter, sessionHandle);
            // The logo upload passes file type 53 to SendBlockFile.
            fileType = 53;
            result = SendBlockFile(converter, linkParams, pcPath, fileType);
            return result;
        }

        public short send_pwx_style(LINK_PARAMS_TYPE cbf, String pcPath)
        {
            short result = 0;
            byte fileType = 0;
            LoadLinkStatus(cbf);
            RecordConverter converter = new RecordConverter(deviceAddress);
            OpenLink(converter, sessionHandle);
            // The style upload passes file type 13; the status from SendBlockFile is returned
            // unchanged.
            fileType = 13;
            result = SendBlockFile(converter, linkParams, pcPath, fileType);
            return result;
        }
    }
}
