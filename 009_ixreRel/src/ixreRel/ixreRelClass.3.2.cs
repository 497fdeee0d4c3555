/*
 * Reads and writes biometric template data on a device for the ixreRel class, one method per
 * request. Most methods follow the same steps: call LoadLinkStatus with the caller's link
 * parameters, create a RecordConverter or TemplateCommand on deviceAddress, attach it to
 * sessionHandle, then pass it linkParams. The per-id template methods first call
 * CheckSensorSupport to choose between a standard and an extended transfer. CheckSensorSupport
 * keeps a device_stat cache keyed by hardware type and system number, so repeat calls for the same
 * device skip the status query. Results are short codes, where zero means success.
 */
using System.Windows.Forms;
using NetTypes;
using App.FileTransfer;
using AckSupport;
using Pw1410Commands;

namespace ixreRel
{
    public partial class ixreRelClass
    {
        /// <summary>
        /// Exports a template list to fPath for group grp, using selector 1 when allF is true and 3
        /// otherwise (for example, allF = false gives cSensor 3). mCode is always empty here, and
        /// records returns the count written by ExportFrames.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public short get_pw16xx_templates_list(LINK_PARAMS_TYPE cbf, string fPath, bool allF, byte grp, ref ushort records)
        {
            short shReturn;
            byte cSensor;
            string mCode;
            RecordConverter pw16xx;

            cSensor = 1;
            if (!allF) cSensor = 3;
            mCode = "";
            LoadLinkStatus(cbf);
            pw16xx = new RecordConverter(deviceAddress);
            AttachSession(pw16xx, sessionHandle);
            shReturn = pw16xx.ExportFrames(linkParams, fPath, cSensor, grp,
                               mCode, ref records);

            return shReturn;
        }
        /// <summary>
        /// Uses the same 1 or 3 selector as the method above but skips LoadLinkStatus and
        /// AttachSession, so ProcessTransferBlock gets the caller's cbf directly instead of
        /// linkParams.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public short get_faces_list(LINK_PARAMS_TYPE cbf, string fPath, bool allF, byte grp, ref ushort records)
        {
            short shReturn;
            byte cSensor;
            string mCode;
            RecordConverter pw16xx;

            cSensor = 1;
            if (!allF) cSensor = 3;
            mCode = "";
            pw16xx = new RecordConverter(deviceAddress);
            shReturn = pw16xx.ProcessTransferBlock(cbf, fPath, cSensor, grp,
                               mCode, ref records);

            return shReturn;
        }

        /// <summary>
        /// Fills records and recs by reference through TemplateCommand.get_templates_list, after
        /// loading cbf and binding the command to the current session.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public short get_pw1410_templates_list(LINK_PARAMS_TYPE cbf, ref ushort records, ref uint[] recs)
        {
            short shReturn;
            TemplateCommand pw1410;
            LoadLinkStatus(cbf);
            pw1410 = new TemplateCommand(deviceAddress);
            AttachSession(pw1410, sessionHandle);
            shReturn = pw1410.get_templates_list(linkParams, ref records, ref recs);
            return shReturn;
        }
        /// <summary>
        /// Gets, by reference in templatesNo, the template count the device reports for one user
        /// id, via get_one_user.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public short get_this_id_templatesNo(LINK_PARAMS_TYPE cbf, uint id, ref byte templatesNo)
        {
            short shReturn;
            TemplateCommand pw1410;
            LoadLinkStatus(cbf);
            pw1410 = new TemplateCommand(deviceAddress);
            AttachSession(pw1410, sessionHandle);
            shReturn = pw1410.get_one_user(linkParams, id, ref templatesNo);
            return shReturn;
        }

        /// <summary>
        /// Reads the templates of one user id into templates, choosing get_one_template or
        /// get_one_template_x from the CheckSensorSupport result; any nonzero code from that check
        /// is returned and no read takes place.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public short get_this_id_templates(LINK_PARAMS_TYPE cbf0, uint id, byte templatesNo, ref byte[] templates, bool lastIdF)
        {
            short shReturn;
            bool sensor_support;
            TemplateCommand pw1410;

            // When feature flag 948 is enabled, reports success right away without contacting the
            // device, and templates is left unchanged.
            if (FeatureFlags.FeatureFlags.IsFeatureEnabled(948))
            {
                return 0;
            }
            shReturn = 0;
            sensor_support = false;
            LoadLinkStatus(cbf0);
            pw1410 = new TemplateCommand(deviceAddress);
            AttachSession(pw1410, sessionHandle);
            shReturn = CheckSensorSupport(cbf0, ref sensor_support);
            if (shReturn == 0)
            {
                if (!sensor_support)
                    shReturn = pw1410.get_one_template(linkParams, id, templatesNo, ref templates, lastIdF);
                else
                    shReturn = pw1410.get_one_template_x(linkParams, id, templatesNo, ref templates, lastIdF);
            }
            return shReturn;
        }

        /// <summary>
        /// Sets sensorSupport from the device firmware year byte, using cached status when it still
        /// matches the link and querying the device otherwise. It returns zero on success or the
        /// status-query error code.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        //sensor_support = false - pw1410, true - pw1600+
        private short CheckSensorSupport(LINK_PARAMS_TYPE link, ref bool sensorSupport)
        {
            short shReturn;
            PW_STATUS_TYPE direct_status = default(PW_STATUS_TYPE);
            StatusProtocol protocol;
            bool refresh;

            // With flag 952 disabled, the cache and hardware-type checks below run; with it
            // enabled they are skipped and the status is always read from the device.
            if (!FeatureFlags.FeatureFlags.IsFeatureEnabled(952))
            {
                sensorSupport = false;
                // Hardware types above 5 get false with no query and no cache update.
                if (link.hwType > 5)
                    return 0;

                // A refresh is needed unless the cache has been filled (valid == 96) for the same
                // hwType and sysNo; for example, a matching hwType but a different sysNo still
                // forces a query.
                if (device_stat.valid != 96)
                    refresh = true;
                else
                    if (device_stat.hwType != link.hwType)
                        refresh = true;
                    else
                        refresh = (device_stat.sysNo != link.sysNo);

                if (!refresh)
                {
                    // A cache hit decides from the stored year byte alone, so no link traffic
                    // takes place.
                    if (device_stat.verYY < 96)
                        sensorSupport = true;
                    return 0;
                }

                // Allocates the array fields before the status read so the session has sized
                // buffers for time, version, BIOS version and group codes.
                direct_status = default(PW_STATUS_TYPE);
                direct_status.dateTime = new byte[7];
                direct_status.ver = new byte[3];
                direct_status.biosVer = new byte[3];
                direct_status.grpCodes = new ushort[5];
            }

            protocol = new StatusProtocol();
            // On failure the error is returned before the cache is touched, so the next call tries
            // the query again.
            shReturn = protocol.RunLinkSession(link, false, ref direct_status);
            if (shReturn != 0)
                return shReturn;

            // Records which device the cached version belongs to, and marks the cache as filled,
            // for later hit checks.
            device_stat.valid = 96;
            device_stat.hwType = link.hwType;
            device_stat.sysNo = link.sysNo;
            device_stat.verYY = direct_status.ver[0];
            device_stat.verWk = direct_status.ver[1];
            device_stat.verDD = direct_status.ver[2];

            // For example, a version byte of 95 gives true and 96 gives false; sensorSupport stays
            // false if the test fails.
            if (device_stat.verYY < 96)
                sensorSupport = true;
            return 0;
        }

        /// <summary>
        /// Writes one user's templates to the device, sending through SendTemplate or
        /// SendTemplateExtended according to CheckSensorSupport; a nonzero check result is returned
        /// and nothing is sent.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public short send_this_id_templates(LINK_PARAMS_TYPE cbf0, uint id, byte templatesNo, byte[] templates, bool lastIdF)
        {
            short shReturn;
            bool sensor_support;
            TemplateCommand pw1410;

            // When feature flag 956 is enabled, the call returns success without sending anything.
            if (FeatureFlags.FeatureFlags.IsFeatureEnabled(956))
            {
                return 0;
            }
            sensor_support = false;
            shReturn = 0;
            LoadLinkStatus(cbf0);
            pw1410 = new TemplateCommand(deviceAddress);
            AttachSession(pw1410, sessionHandle);
            shReturn = CheckSensorSupport(cbf0, ref sensor_support);
            if (shReturn == 0)
            {
                if (!sensor_support)
                    shReturn = SendTemplate(pw1410, linkParams, id, templatesNo, templates, lastIdF);
                else
                    shReturn = SendTemplateExtended(pw1410, linkParams, id, templatesNo, templates, lastIdF);
            }
            return shReturn;
        }


        /// <summary>
        /// Loads cbf and then delegates with linkParams, and the called method loads its link
        /// status again from that value before exporting.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public short get_templates_list(LINK_PARAMS_TYPE cbf, string fPath, bool allF, byte grp, ref ushort records)
        {
            short shReturn;

            LoadLinkStatus(cbf);
            shReturn = get_pw16xx_templates_list(linkParams, fPath, allF, grp, ref records);

            return shReturn;
        }
        /// <summary>
        /// Exports with selector 2 and an empty mCode, unlike the 1 or 3 choice used by the list
        /// methods above.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public short get_new_templates_list(LINK_PARAMS_TYPE cbf, string fPath, byte grp, ref ushort records)
        {
            short shReturn;
            byte cSensor;
            string mCode;
            RecordConverter pw16xx;
            
            mCode = "";
            LoadLinkStatus(cbf);
            pw16xx = new RecordConverter(deviceAddress);
            AttachSession(pw16xx, sessionHandle);
            cSensor = 2;
            shReturn = pw16xx.ExportFrames(linkParams, fPath, cSensor, grp,
                               mCode, ref records);
            
            return shReturn;
        }
        /// <summary>
        /// Exports with selector 0 and the caller's mCode. The record count goes into a local that
        /// starts at zero and is not returned, so only the status code reaches the caller.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public short get_pers_templates_list(LINK_PARAMS_TYPE cbf, string fPath, byte grp, string mCode)
        {
            short shReturn;
            byte cSensor;
            ushort records;
            RecordConverter pw16xx;

            records = 0;
            LoadLinkStatus(cbf);
            pw16xx = new RecordConverter(deviceAddress);
            AttachSession(pw16xx, sessionHandle);
            cSensor = 0;
            shReturn = pw16xx.ExportFrames(linkParams, fPath, cSensor, grp,
                               mCode, ref records);

            return shReturn;
        }

        /// <summary>
        /// Has ResolvePatchPath build the path for fpFile under fPath and group grp, returned by
        /// reference in fullFileName.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public short get_template(LINK_PARAMS_TYPE cbf, string fPath, byte grp, string fpFile,
                              ref string fullFileName)
        {
            
            short shReturn;
            RecordConverter pw16xx;
           
            LoadLinkStatus(cbf);
            pw16xx = new RecordConverter(deviceAddress);
            AttachSession(pw16xx, sessionHandle);
            shReturn = pw16xx.ResolvePatchPath(linkParams, fPath, grp, fpFile, ref fullFileName);
            return shReturn;
        }

        /// <summary>
        /// Like get_template but for face files through ResolveCachePath. LoadLinkStatus is not
        /// called here, so the raw cbf is passed on.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public short get_face_template(LINK_PARAMS_TYPE cbf, string fPath, byte grp, string fcFile,
                              ref string fullFileName)
        {

            short shReturn;
            RecordConverter pw16xx;

            pw16xx = new RecordConverter(deviceAddress);
            AttachSession(pw16xx, sessionHandle);
            shReturn = pw16xx.ResolveCachePath(cbf, fPath, grp, fcFile, ref fullFileName);
            return shReturn;
        }


        /// <summary>
        /// Registers the fingerprint file fName in path through RegisterFingerprint, using a
        /// converter bound to the session; no link parameters are loaded.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public short register_fp(string path, string fName)
        {
            short shReturn;
            RecordConverter pw16xx;
            pw16xx = new RecordConverter(deviceAddress);
            AttachSession(pw16xx, sessionHandle);
            shReturn = RegisterFingerprint(pw16xx, path, fName);
            return shReturn;
        }
        /// <summary>
        /// Checks the first fSize bytes of buf for file fName through CheckTemplate and returns its
        /// status code unchanged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public short check_fp_data(string fName, byte[] buf, ushort fSize)
        {
            short shReturn;
            RecordConverter pw16xx;
            pw16xx = new RecordConverter(deviceAddress);
            AttachSession(pw16xx, sessionHandle);
            shReturn = CheckTemplate(pw16xx, fName, buf, fSize);
            return shReturn;
        }


    }
}
