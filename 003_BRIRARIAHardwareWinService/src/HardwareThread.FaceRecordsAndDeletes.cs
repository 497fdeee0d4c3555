/*
 * Loads this hardware's clock records from the database as FaceIdRecord values, and runs scheduled
 * deletion of records stored on several kinds of attendance devices. The three loaders share one
 * retry pattern: each pass opens a new entity context, and on any exception logs it, sleeps
 * MaxSleepTime and loops with no retry limit. Each SendDelete method acts only for its hardware
 * type, a settings flag, and a 20-minute daily window after _timeToDeletedRecords on an optional
 * day of month. Inside the window it deletes only while the device reports it is empty, and stamps
 * the time through SaveLastDeleteDateTime. The flags _deleteOnceFace120_160 and _deleteOnceEClock
 * hold one success per window and are reset outside it, and CheckFacesIsEmpty chooses between a
 * date-range and a whole-device emptiness check.
 */
#region refrences

using System;
using ClockRecord = BRIRARIA.DataAccessLayer.Hardware.Entity_Framework.ClockRecord;
using TCPIPConnection = BrirariaClocks.TCPIPConnection;
using System.Collections.Generic;
using System.Configuration.Install;
using System.Linq;
using System.ServiceProcess;
using System.Threading;
using System.Xml;
using System.Net.NetworkInformation;
using BRIRARIA.DataAccessLayer;
using System.Data.Linq;
using BRIRARIA.DataAccessLayer.Hardware;
using BRIRARIA.DataAccessLayer.Hardware.Entity_Framework;
using BRIRARIA.Utils;
using System.Globalization;
using BrirariaClocks;


#endregion
namespace BRIRARIA.Hardware.WinService
{
    public partial class HardwareThread : IHardwareThread , IHardwareThreadConfig
    {
        #region Initialize

        /// <summary>
        /// Returns every stored record for this hardware from midnight of firstRecordDateTime's day
        /// to 23:59 today, newest ClockRecordId first. For example, a first record on the 5th at
        /// 14:30 and a current time on the 9th give the range 5th 00:00 to 9th 23:59, before
        /// culture conversion.
        /// </summary>
        private List<FaceIdRecord> FillDBFaceIdRecords(DateTime firstRecordDateTime)
        {
            int hardwareId = _hardwareId;
            bool completed = false;

            // A failed query never ends the loop, so the caller blocks until one query succeeds.
            while (!completed)
            {
                try
                {
                    using (EOSDBEntities brirariaService = EntityContextModel.CreateBrirariaServiceModel(_connectionString))
                    {
                        DateTime currentDateTime = DateTime.Now;
                        // The time part is dropped so that records earlier on the first day are
                        // included too.
                        DateTime beginDateTime = new DateTime(firstRecordDateTime.Year, firstRecordDateTime.Month, firstRecordDateTime.Day, 0, 0, 0);
                        DateTime endDateTime = new DateTime(currentDateTime.Year, currentDateTime.Month, currentDateTime.Day, 23, 59, 00);

                        // The query compares against these converted bounds, not the raw ones; the
                        // log lines below print the converted values.
                        beginDateTime = FormatDateTimeByCulture(beginDateTime, true);
                        endDateTime = FormatDateTimeByCulture(endDateTime, true);

                        LogHardwareThread("FillDBFaceIdRecords -> beginDateTime: " + beginDateTime.ToString("yyyy/MM/dd HH:mm"));
                        LogHardwareThread("FillDBFaceIdRecords -> endDateTime: " + endDateTime.ToString("yyyy/MM/dd HH:mm"));

                        // The filter runs in the database. The result is ordered by ClockRecordId,
                        // not by RecordDateTime, so the list order follows insertion ids.
                        List<ClockRecord> recordList = brirariaService.ClockRecord.Where(rec => rec.HardwareId == hardwareId && (rec.RecordDateTime >= beginDateTime && rec.RecordDateTime <= endDateTime)).OrderByDescending(rec => rec.ClockRecordId).ToList();

                        if (recordList != null)
                        {
                            LogHardwareThread(string.Format("FillDBFaceIdRecords -> ClockRecord Count = {0} - HardwareId = {1}", recordList.Count, hardwareId));

                            List<FaceIdRecord> faceIdList = new List<FaceIdRecord>(recordList.Count);

                            foreach (ClockRecord clockRecord in recordList)
                            {
                                // Every record is tagged In; no direction is read from the row,
                                // and RecordId becomes the numeric ID through Convert.ToInt64.
                                FaceIdRecord faceIdRecord = new FaceIdRecord
                                {
                                    IOType = IOType.In,
                                    ID = Convert.ToInt64(clockRecord.RecordId),
                                    DateTime = clockRecord.RecordDateTime
                                };
                                faceIdList.Add(faceIdRecord);
                            }

                            LogHardwareThread(string.Format("FillDBFaceIdRecords -> faceIdList Count = {0}", faceIdList.Count));

                            return faceIdList;
                        }
                        completed = true;
                    }
                }
                catch (Exception ex)
                {
                    // Both the message and any inner message are logged. The sleep spaces out the
                    // retries of the whole query.
                    LogHardwareThread("FillDBFaceIdRecords error ...  " + Environment.NewLine + " " + ex.Message + " inner : " + ex.InnerException?.Message);
                    Thread.Sleep(MaxSleepTime);
                }
            }
            return null;
        }

        /// <summary>
        /// Same conversion as FillDBFaceIdRecords, but with no lower bound: it returns all records
        /// of this hardware up to firstRecordDateTime, with the seconds forced to 59 so the whole
        /// minute counts. For example, 10:15:20 becomes 10:15:59.
        /// </summary>
        private List<FaceIdRecord> FillDBFaceIdRecordsWholeData(DateTime firstRecordDateTime)
        {
            int hardwareId = _hardwareId;
            bool completed = false;

            while (!completed)
            {
                try
                {
                    using (EOSDBEntities brirariaService = EntityContextModel.CreateBrirariaServiceModel(_connectionString))
                    {
                        DateTime currentDateTime = DateTime.Now;
                        // Year to minute are kept from firstRecordDateTime; only the seconds are
                        // replaced, unlike FillDBFaceIdRecords, which truncates to midnight.
                        DateTime beginDateTime = new DateTime(firstRecordDateTime.Year, firstRecordDateTime.Month, firstRecordDateTime.Day, firstRecordDateTime.Hour, firstRecordDateTime.Minute, 59);

                        LogHardwareThread($"FillDBFaceIdRecordsWholeData()-> beginDateTime -> {beginDateTime}");
                        beginDateTime = FormatDateTimeByCulture(beginDateTime, true);
                        LogHardwareThread("FillDBFaceIdRecordsWholeData() -> formated beginDateTime: " + beginDateTime.ToString("yyyy/MM/dd HH:mm"));
                        // There is only an upper bound, so on a large table this pulls the full
                        // history of the hardware into memory.
                        List<ClockRecord> recordList = brirariaService.ClockRecord.Where(rec => rec.HardwareId == hardwareId && rec.RecordDateTime <= beginDateTime ).OrderByDescending(rec => rec.ClockRecordId).ToList();

                        if (recordList != null)
                        {
                            LogHardwareThread(string.Format("FillDBFaceIdRecordsWholeData() -> ClockRecord Count = {0} - HardwareId = {1}", recordList.Count, hardwareId));

                            List<FaceIdRecord> faceIdList = new List<FaceIdRecord>(recordList.Count);

                            foreach (ClockRecord clockRecord in recordList)
                            {
                                FaceIdRecord faceIdRecord = new FaceIdRecord
                                {
                                    IOType = IOType.In,
                                    ID = Convert.ToInt64(clockRecord.RecordId),
                                    DateTime = clockRecord.RecordDateTime
                                };
                                faceIdList.Add(faceIdRecord);
                            }

                            LogHardwareThread(string.Format("FillDBFaceIdRecordsWholeData() -> faceIdList Count = {0}", faceIdList.Count));

                            return faceIdList;
                        }
                        completed = true;

                    }
                }
                catch (Exception ex)
                {
                    LogHardwareThread("FillDBFaceIdRecordsWholeData() error ...  " + Environment.NewLine + " " + ex.Message + " inner : " + ex.InnerException?.Message);
                    Thread.Sleep(MaxSleepTime);
                }
            }
            return null;
        }

        /// <summary>
        /// Finds one record to act as the last dumped point. It takes the 10 latest rows of this
        /// hardware up to now, picks a ClockRecordId from them, reloads that row, and returns it
        /// with its time converted by FormatDateTimeByCulture(false).
        /// </summary>
        private FaceIdRecord FillDBLastFaceIdRecord(bool returnMaxRecord)
        {
            int hardwareId = _hardwareId;
            bool completed = false;
            // This is computed once before the loop, so every retry uses the same cutoff time.
            DateTime currentDateTime = FormatDateTimeByCulture(DateTime.Now, false);

            while (!completed)
            {
                try
                {
                    // ";Timeout=0;" is appended to the connection string for this context only;
                    // the other loaders use it unchanged.
                    using (EOSDBEntities brirariaService = EntityContextModel.CreateBrirariaServiceModel(_connectionString + ";Timeout=0;"))
                    {

                        // Only the 10 newest rows by RecordDateTime are candidates for the choice
                        // below.
                        List<ClockRecord> lastClockRecord = brirariaService.ClockRecord.
                        Where(rec => rec.HardwareId == hardwareId && rec.RecordDateTime <= currentDateTime)
                        .OrderByDescending(o => o.RecordDateTime).Take(10).ToList();

                        if (lastClockRecord != null && lastClockRecord.Count > 0)
                        {

                            LogHardwareThread(string.Format("FillDBLastFaceIdRecord() -> Found LastClockRecordList: {0}\n ", lastClockRecord.Count));

                            long lastClockRecordId = 0;
                            bool isProcessed = false;

                            try
                            {
                                // With returnMaxRecord, the highest ClockRecordId among candidates
                                // dated today wins. Otherwise the newest by RecordDateTime is
                                // used.
                                if (returnMaxRecord)
                                {
                                    try
                                    {
                                        // Max throws on an empty sequence. When no candidate is
                                        // from today, the catch below falls back to
                                        // GetLastDumedRecord. For example, 10 candidates all from
                                        // yesterday give the id of the latest of them by time.
                                        lastClockRecordId = lastClockRecord.Where(rec => rec.RecordDateTime.Year == currentDateTime.Year && rec.RecordDateTime.Month == currentDateTime.Month && rec.RecordDateTime.Day == currentDateTime.Day).Max(rec => rec.ClockRecordId);
                                    }
                                    catch
                                    {
                                        lastClockRecordId = GetLastDumedRecord(lastClockRecord);
                                    }
                                }
                                else
                                    lastClockRecordId = GetLastDumedRecord(lastClockRecord);

                                isProcessed = lastClockRecordId>0 ? true : false;
                            }
                            catch (Exception ex)
                            {
                                var errorExp =  ex.Message;
                            }

                            LogHardwareThread(string.Format("FillDBLastFaceIdRecord() -> LastClockRecordId : {0}\n", lastClockRecordId));

                            // The row is fetched again by the chosen id. SingleOrDefault yields
                            // null when no row matches.
                            ClockRecord clockRecord = brirariaService.ClockRecord.Where(rec => rec.ClockRecordId == lastClockRecordId).SingleOrDefault();
                            if (RegisterExtraLogs) LogHardwareThread(string.Format("FillDBLastFaceIdRecord() -> clockRecord.RecordDateTime (Befor Convert) {0}", clockRecord.RecordDateTime));
                            if (clockRecord != null) clockRecord.RecordDateTime = FormatDateTimeByCulture(clockRecord.RecordDateTime, false);

                            if (RegisterExtraLogs) LogHardwareThread(string.Format("FillDBLastFaceIdRecord() -> clockRecord.RecordDateTime (After Convert)  {0}", clockRecord.RecordDateTime));
                            FaceIdRecord faceIdRecord = new FaceIdRecord
                            {
                                IOType = IOType.In,
                                ID = Convert.ToInt64(clockRecord.RecordId),
                                DateTime = clockRecord.RecordDateTime
                            };
                            return faceIdRecord;
                        }
                        // This is reached only when no candidate rows exist. The loop then ends
                        // and the method returns null.
                        completed = true;
                    }
                }
                catch (Exception ex)
                {
                    LogHardwareThread("FillDBLastFaceIdRecord() , Error ...  " + Environment.NewLine + " " + ex.Message + " -- Inner error : " + ex.InnerException?.Message);
                    Thread.Sleep(MaxSleepTime);
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the ClockRecordId of the entry with the latest RecordDateTime, or 0 for an empty
        /// list through FirstOrDefault.
        /// </summary>
        private long GetLastDumedRecord(List<ClockRecord> lastClockRecord)
        {
           return lastClockRecord.OrderByDescending(rec => rec.RecordDateTime).Select(rec => rec.ClockRecordId).FirstOrDefault();
        }        
        #endregion
        #region Other Methods

        /// <summary>
        /// Scheduled deletion for StFaceZ devices. The device ability is switched off on the first
        /// pass in the window and switched back on along every exit path after the try begins.
        /// Image loading is paused around the work when _Face120_160_ImageDumpEnabled is set.
        /// </summary>
        private void SendDeleteForStSaceZ(Device clock)
        {
            
            // It proceeds only for StFaceZ hardware whose ForceDeleteReadRecord is set, with
            // Faces160_120_ActivateScaduleDelete on and a firmware string other than "x".
            if(!(_hardwareType == HardwareTypes.StFaceZ && (_hardwareType == HardwareTypes.StFaceZ && ((StFaceZ)clock).ForceDeleteReadRecord) && 
                Faces160_120_ActivateScaduleDelete && !HardwareFirmwareVersion.Equals("x")))
                return;           

            if (_face160HasException) return;

            // When range dumping is in use and the firmware passes IsNewMethodSupported, no
            // deletion is done here. That call may also rewrite HardwareFirmwareVersion.
            if (!_notUseRangeDumping && IsNewMethodSupported()) return;

            DateTime currentDateTime = DateTime.Now;
            // _timeToDeletedRecords is read as four digits, HHmm. Insert(2, ":") turns "0230" into
            // "02:30", which is parsed with today's date by the current culture. Text of any other
            // shape fails to parse here, outside the try.
            DateTime dateTimeToDeleteScadul = Convert.ToDateTime(string.Format("{0} {1}", currentDateTime.Date.ToString("yyyy/MM/dd"),
                _timeToDeletedRecords.Insert(2, ":")));
            DateTime dateTimeToDeleteScadulPlus20Minute = dateTimeToDeleteScadul.AddMinutes(20);

            // The window is strictly between the scheduled time and 20 minutes later, for example
            // 02:30 to 02:50. When _dayOfMonthToDeletedRecords is above zero, the day must also
            // match GetDayOfMonth. Outside the window the once-flag is cleared, so the next window
            // can delete again.
            if (!(DateTime.Compare(currentDateTime, dateTimeToDeleteScadul) > 0 &&
                DateTime.Compare(currentDateTime, dateTimeToDeleteScadulPlus20Minute) < 0) ||
                (_dayOfMonthToDeletedRecords > 0 && _dayOfMonthToDeletedRecords != GetDayOfMonth(currentDateTime)))
            {

                _deleteOnceFace120_160 = false;
                return;
            }

            try
            {
                // The ability is switched off only while no deletion has succeeded in this window.
                // Once the flag is set, later calls just switch it back on.
                if (!_deleteOnceFace120_160)
                    ((StFaceZ)clock).ChangeDeviceAbility(false);

                if(_Face120_160_ImageDumpEnabled)
                    ((StFaceZ)clock).LoadRecordImage = false;


                // This calls IsEmpty through the Hardware base type. Deletion is tried only when
                // it returns true.
                if (((BrirariaClocks.Hardware)(clock as StFaceZ)).IsEmpty())
                {

                    if (!_deleteOnceFace120_160)
                    {
                        // There is a one-second pause before the live record count is read.
                        System.Threading.Thread.Sleep(1000);

                        int liveRecordCount = ((StFaceZ)clock).GetDeviceRecordCount();
                        int deleteOldFirmwareStFace160RecordsMoreThan = DeleteOldFirmwareStFace160RecordsMoreThan;

                        // For Face160 devices, a count below
                        // DeleteOldFirmwareStFace160RecordsMoreThan skips deletion. The flag stays
                        // false, so later calls in the same window check again.
                        if (_isFace160 && liveRecordCount < deleteOldFirmwareStFace160RecordsMoreThan)
                        {
                            ((StFaceZ)clock).ChangeDeviceAbility(true);
                            LogHardwareThread($"Skip delete StFace160 with Old firmware for records less than {deleteOldFirmwareStFace160RecordsMoreThan} with hardwareId : {_hardwareId}");
                            return;
                        }

                        LogHardwareThread($"Prepare to delete StFace160 with Old firmware for records more than {deleteOldFirmwareStFace160RecordsMoreThan} with hardwareId : {_hardwareId}");


                        // Records are deleted only when the device's last-read count covers the
                        // live count. For example, 500 live and 500 read proceeds, while 500 live
                        // and 480 read deletes nothing and just switches the ability back on.
                        if (liveRecordCount > 0 &&
                            ((StFaceZ)clock).DeviceLastReadRecordCount >= liveRecordCount)
                        {
                            LogHardwareThread(string.Format("DeleteDeviceRecords (HardwareId : {0})-> Clock Buffer Count = {1}", _hardwareId, liveRecordCount));

                            // The loop repeats while the device still reports records, for at most
                            // 5 attempts, because the pre-increment stops it at 5. The sleep
                            // follows every attempt after the first.
                            int deleteRetry = 0;
                            do
                            {
                                _deleteOnceFace120_160 = ((StFaceZ)clock).DeleteDeviceRecords();

                                if (_deleteOnceFace120_160)
                                {
                                    ((StFaceZ)clock).DeleteDeviceImageRecords();
                                    ((StFaceZ)clock).ChangeDeviceAbility(true);
                                    // A successful delete also removes image records, switches the
                                    // ability back on, and stamps the delete time.
                                    SaveLastDeleteDateTime();
                                }

                                if (deleteRetry > 0)
                                    System.Threading.Thread.Sleep(MinSleepTime);

                            } while (((StFaceZ)clock).GetDeviceRecordCount() > 0 && (++deleteRetry) < 5);
                        }
                        else if(liveRecordCount == 0)
                            _deleteOnceFace120_160 = true;

                        ((StFaceZ)clock).ChangeDeviceAbility(true);

                    }
                    else
                        ((StFaceZ)clock).ChangeDeviceAbility(true);
                }
                else
                    ((StFaceZ)clock).ChangeDeviceAbility(true);
            }
            catch (Exception ex)
            {
                ((StFaceZ)clock).ChangeDeviceAbility(true);
                // The ability is switched back on before logging, so a failed step does not leave
                // the device switched off.
                LogHardwareThread($"SendDeleteForStSaceZ : {ex.Message}");
            }
            finally
            {
                // Image loading is restored on every path that reached the try, including the
                // exception path.
                if (_Face120_160_ImageDumpEnabled)
                    ((StFaceZ)clock).LoadRecordImage = true;
            }
        }

        /// <summary>
        /// Scheduled deletion for StFace devices, with the same window and day rules as the StFaceZ
        /// version. There is no ability switching and no record-count check, and the once-flag
        /// _deleteOnceFace120_160 is shared with that version and with Face122.
        /// </summary>
        private void SendDeleteForStSace(Device clock)
        {
            // Note the grouping: the firmware test "x" stands outside the parentheses, so it
            // returns regardless of type when the firmware is "x".
            if (!(_hardwareType == HardwareTypes.StFace && Faces110_710_ActivateScaduleDelete) || HardwareFirmwareVersion.Equals("x"))
                return;

            DateTime currentDateTime = DateTime.Now;
            DateTime dateTimeToDeleteScadul = Convert.ToDateTime(string.Format("{0} {1}", currentDateTime.Date.ToString("yyyy/MM/dd"),
                _timeToDeletedRecords.Insert(2, ":")));
            DateTime dateTimeToDeleteScadulPlus20Minute = dateTimeToDeleteScadul.AddMinutes(20);

            if (!(DateTime.Compare(currentDateTime, dateTimeToDeleteScadul) > 0 &&
                DateTime.Compare(currentDateTime, dateTimeToDeleteScadulPlus20Minute) < 0) ||
                (_dayOfMonthToDeletedRecords > 0 && _dayOfMonthToDeletedRecords != GetDayOfMonth(currentDateTime)))
            {

                _deleteOnceFace120_160 = false;
                return;
            }

            try
            {
                // Deletion is tried only when the device reports empty and no success has been
                // recorded in this window.
                if (((BrirariaClocks.Hardware)(clock as StFace)).IsEmpty())
                {
                    if (!_deleteOnceFace120_160)
                    {

                        System.Threading.Thread.Sleep(1000);

                        // The loop stops on success. Because deleteRetry is post-incremented, a
                        // device that keeps failing gets up to six delete attempts, with a
                        // MinSleepTime pause after the second and each later one.
                        int deleteRetry = 0;
                        do
                        {
                            _deleteOnceFace120_160 = ((StFace)clock).DeleteDeviceRecords();
                            if (_deleteOnceFace120_160)
                                SaveLastDeleteDateTime();

                            if (deleteRetry > 0)
                                System.Threading.Thread.Sleep(MinSleepTime);

                        } while (!_deleteOnceFace120_160 && (deleteRetry++) < 5);
                    }

                }
            }
            catch (Exception ex)
            {
                LogHardwareThread(string.Format("SendDeleteForStSace : {0}", ex.Message));
            }
        }

        /// <summary>
        /// Scheduled deletion for EClock devices. It gates on EClock_ActivateScaduleDelete and
        /// keeps its own once-flag, _deleteOnceEClock, so its window state is independent of the
        /// face devices.
        /// </summary>
        private void SendDeleteForEClock(Device clock)
        {
            if (!(_hardwareType == HardwareTypes.EClock && EClock_ActivateScaduleDelete) || HardwareFirmwareVersion.Equals("x"))
                return;

            DateTime currentDateTime = DateTime.Now;
            DateTime dateTimeToDeleteScadul = Convert.ToDateTime(string.Format("{0} {1}", currentDateTime.Date.ToString("yyyy/MM/dd"),
                _timeToDeletedRecords.Insert(2, ":")));
            DateTime dateTimeToDeleteScadulPlus20Minute = dateTimeToDeleteScadul.AddMinutes(20);

            if (!(DateTime.Compare(currentDateTime, dateTimeToDeleteScadul) > 0 &&
                DateTime.Compare(currentDateTime, dateTimeToDeleteScadulPlus20Minute) < 0) ||
                (_dayOfMonthToDeletedRecords > 0 && _dayOfMonthToDeletedRecords != GetDayOfMonth(currentDateTime)))
            {

                _deleteOnceEClock = false;
                return;
            }

            try
            {
                if (((BrirariaClocks.Hardware)(clock as EClock)).IsEmpty())
                {
                    if (!_deleteOnceEClock)
                    {

                        System.Threading.Thread.Sleep(1000);

                        int deleteRetry = 0;
                        // This loop is the same post-increment retry as SendDeleteForStSace: at
                        // most six attempts, stopping at the first success.
                        do
                        {
                            _deleteOnceEClock = ((EClock)clock).DeleteDeviceRecords();
                            if (_deleteOnceEClock)
                                SaveLastDeleteDateTime();

                            if (deleteRetry > 0)
                                System.Threading.Thread.Sleep(MinSleepTime);

                        } while (!_deleteOnceEClock && (deleteRetry++) < 5);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHardwareThread(string.Format("SendDeleteForEClock : {0}", ex.Message));
            }
        }

        /// <summary>
        /// Scheduled deletion for Face122 hardware. It is gated by EClock_ActivateScaduleDelete,
        /// talks to the device as StESeye, and shares _deleteOnceFace120_160 with the StFace
        /// methods.
        /// </summary>
        private void SendDeleteForFace122(Device clock)
        {
            if (!(_hardwareType == HardwareTypes.Face122 && EClock_ActivateScaduleDelete) || HardwareFirmwareVersion.Equals("x"))
                return;

            DateTime currentDateTime = DateTime.Now;
            DateTime dateTimeToDeleteScadul = Convert.ToDateTime(string.Format("{0} {1}", currentDateTime.Date.ToString("yyyy/MM/dd"),
                _timeToDeletedRecords.Insert(2, ":")));
            DateTime dateTimeToDeleteScadulPlus20Minute = dateTimeToDeleteScadul.AddMinutes(20);

            if (!(DateTime.Compare(currentDateTime, dateTimeToDeleteScadul) > 0 &&
                DateTime.Compare(currentDateTime, dateTimeToDeleteScadulPlus20Minute) < 0) ||
                (_dayOfMonthToDeletedRecords > 0 && _dayOfMonthToDeletedRecords != GetDayOfMonth(currentDateTime)))
            {

                _deleteOnceFace120_160 = false;
                return;
            }

            try
            {
                if (((BrirariaClocks.Hardware)(clock as StESeye)).IsEmpty())
                {

                    if (!_deleteOnceFace120_160)
                    {
                        System.Threading.Thread.Sleep(1000);
                        
                        int deleteRetry = 0;
                        // This uses the same up-to-six-attempt retry as the other non-StFaceZ
                        // delete methods.
                        do
                        {
                            _deleteOnceFace120_160 = ((StESeye)clock).DeleteDeviceRecords();

                            if (_deleteOnceFace120_160)
                                SaveLastDeleteDateTime();

                            if (deleteRetry > 0)
                                System.Threading.Thread.Sleep(MinSleepTime);

                        } while (!_deleteOnceFace120_160 && (deleteRetry++) < 5 );
                        
                    }
                }
                        
            }
            catch (Exception ex)
            {
                LogHardwareThread($"SendDeleteForFace122 : {ex.Message}");
            }
        }

        /// <summary>
        /// Returns the day of month in the configured calendar. With DateType.Solar it uses
        /// PersianCalendar, so the _dayOfMonthToDeletedRecords test compares Persian days;
        /// otherwise it uses the Gregorian Day.
        /// </summary>
        private int GetDayOfMonth(DateTime currentDateTime)
        {
            if (_dateType == DateType.Solar)
            {
                PersianCalendar pc = new PersianCalendar();

                return pc.GetDayOfMonth(currentDateTime);
            }
            else
            {
                return currentDateTime.Day;
            }
        }

        /// <summary>
        /// Writes the current delete time to this hardware's row and returns true. It returns false
        /// when _brirariaDb is null, no row has this HardwareId, or the update throws. The callers
        /// shown ignore the result.
        /// </summary>
        private bool SaveLastDeleteDateTime()
        {
            try
            {
                if (_brirariaDb == null)
                    return false;

                BRIRARIA.DataAccessLayer.Hardware.Hardware hardware = _brirariaDb.Hardwares.FirstOrDefault(h => h.HardwareId == HardwareId);
                if (hardware != null)
                {
                    // The stored value is what FormatDateTime returns for the current time with
                    // "00:00:00", and it is saved at once through SubmitChanges.
                    hardware.LastDeleteRecordDateTime = FormatDateTime(System.DateTime.Now, "00:00:00");
                    _brirariaDb.SubmitChanges();
                    return true;
                }
            }
            catch (Exception ex)
            {
                LogHardwareThread($"SaveLastDeleteDateTime - Error message : {ex.Message}" + Environment.NewLine + $" Inner error message : {ex.InnerException?.Message}");

            }

            return false;
        }

        /// <summary>
        /// Reads the Faces160_120_ActivateScaduleDelete user setting straight from the
        /// application's config file and returns its text, or "False" when the node is absent. With
        /// inActivate true, it also writes "False", saves the file, and clears the in-memory
        /// property.
        /// </summary>
        private string ActivityScaduleDelete(bool inActivate = false)
        {
            string returnValue = "False";

            XmlDocument doc = new XmlDocument();
            // With no resolver, XmlDocument does not fetch external resources referenced by the
            // file while loading it.
            doc.XmlResolver = null;
            try
            {
                doc.Load(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);

                XmlNode node = doc.SelectSingleNode("configuration/userSettings/BRIRARIA.Hardware.WinService.Properties.Settings/setting[@name='Faces160_120_ActivateScaduleDelete']");

                if (node != null && node.ChildNodes[0] != null)
                {
                    returnValue = node.ChildNodes[0].InnerText;
                    if (inActivate)
                    {
                        node.ChildNodes[0].InnerText = "False";
                        doc.Save(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
                        Faces160_120_ActivateScaduleDelete = false;
                    }
                }
            }
            catch { }
            finally
            {
                doc = null;
            }
            return returnValue;
        }

        /// <summary>
        /// [**Note :**] Method for check logic of use new method for dumping
        /// </summary>
        private bool IsNewMethodSupported()
        {
            // A null, empty or "x" firmware version always means unsupported.
            if (string.IsNullOrEmpty(HardwareFirmwareVersion) || HardwareFirmwareVersion.Equals("x"))
            {
                LogHardwareThread("IsNewMethodSupported() -> HardwareFirmwareVersion is empty " + Environment.NewLine);
                return false;
            }

            // A version with more than two dash-separated parts keeps only the first and last. For
            // example, "A-B-C" becomes "A-C". The property itself is overwritten, so later calls
            // see the shortened form.
            string[] fwVersion = HardwareFirmwareVersion.Split('-');

            if(fwVersion.Length > 2)
                HardwareFirmwareVersion = fwVersion[0] + "-" + fwVersion[fwVersion.Length-1];
                
            // The comparison uses the number Common.GetNumericChars builds from the version text.
            long numericFirmwareVersion = Common.GetNumericChars(HardwareFirmwareVersion);

            if(RegisterExtraLogs)
                LogHardwareThread("IsNewMethodSupported -> Edited HardwareFirmwareVersion : " + HardwareFirmwareVersion + " - " + $"numericFirmwareVersion : {numericFirmwareVersion} and base version is : 802420160711 ...  {Environment.NewLine}");

            // The model name passes through Common.TrimAll with space, dash and underscore before
            // the "STFACE190" check.
            bool isStFace190 = Common.TrimAll(HardwareModel,new List<string>(){" ","-","_"}, true).Contains("STFACE190");

            // The underscores are digit separators, so the base is 802420160711. Support comes
            // from reaching that base, from the model check, or from IsException.
            bool isSupported = numericFirmwareVersion >= 80242016_071_1 || isStFace190 || IsException(numericFirmwareVersion) ;

            if (RegisterExtraLogs)
                LogHardwareThread("IsNewMethodSupported -> BaseVersion : 802420160711 - " + $"numericFirmwareVersion : {numericFirmwareVersion} and supported : {isSupported}  {Environment.NewLine}");

            return isSupported;   
        }

        /// <summary>
        /// Lists individual numeric firmware values accepted below the base version; currently only
        /// 801120170918 matches.
        /// </summary>
        private bool IsException (long numericFirmwareVersion)
        {
            switch (numericFirmwareVersion)
            {
                case 80112017_0918:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// check string is a numeric value
        /// </summary>
        private bool IsNumericResult(string result)
        {
            // Returns true only for text that long.TryParse accepts; null, empty or out-of-range
            // text gives false.
            long longResult = 0;
            bool isNumeric = long.TryParse(result, out longResult);
            return isNumeric;
        }

        /// <summary>
        /// check clock record is empty
        /// </summary>
        private bool CheckFacesIsEmpty(Device clock)
        {
            // If the connection is not a TCPIPConnection, or clock is null, the cast throws and
            // the IP stays "--".
            string clockIp = "--";

            try
            {
                clockIp = ((TCPIPConnection)clock.Connection).IP;
            }
            catch { }

            // A non-null device that HasPing reports as unreachable is treated as empty, so
            // callers do not wait on it.
            if (clock != null && !HasPing(clockIp))
                return true;

            if (RegisterExtraLogs)
                LogHardwareThread($"CheckFacesIsEmpty()-> _hardwareType : {_hardwareType} - _isFace160 : {_isFace160} - _face160HasException : {_face160HasException} - " +
                    $"IsNewMethodSupported() : {IsNewMethodSupported()}{Environment.NewLine}");

            // A date-range check is possible only for these four types; all others go straight to
            // the whole-device IsEmpty at the end.
            if (_hardwareType == HardwareTypes.StFaceZ || _hardwareType == HardwareTypes.EClock || _hardwareType == HardwareTypes.StESeye ||
                _hardwareType == HardwareTypes.EClock_E500)
            {
                // StESeye and EClock_E500 bypass the StFaceZ model, Face160 and firmware
                // conditions below.
                bool isBypassedModelCheck = _hardwareType == HardwareTypes.StESeye || _hardwareType == HardwareTypes.EClock_E500;

                if (RegisterExtraLogs)
                    LogHardwareThread($"CheckFacesIsEmpty()-> HasStFaceZModels() : {HasStFaceZModels()}- {Environment.NewLine}");

                if ((HasStFaceZModels() && _isFace160 && !_face160HasException && IsNewMethodSupported()) || isBypassedModelCheck)
                {
                    if (RegisterExtraLogs) LogHardwareThread("_lastDumpedRecord.DateTime : " + (_lastDumpedRecord != null? _lastDumpedRecord.DateTime.ToString("yyyy/MM/dd HH:mm"): "-") + Environment.NewLine);

                    DateTime beginDate = DateTime.MinValue;
                    try
                    {
                        // The range starts at the last dumped record, or at 2020-01-01 when none
                        // is known, both passed through FormatDateTime. On failure it stays
                        // DateTime.MinValue, and the year check below then applies.
                        beginDate = _lastDumpedRecord != null ? FormatDateTime(_lastDumpedRecord.DateTime, "00:00:00") : FormatDateTime(new DateTime(2020, 1, 1), "00:00:00");
                    }
                    catch (Exception ex1)
                    {
                        LogHardwareThread($"CheckFacesIsEmpty() -> beginDate error : {ex1.Message + Environment.NewLine}");
                    }
                    if (RegisterExtraLogs) LogHardwareThread($"CheckFacesIsEmpty() -> BeginDate : {beginDate} - BeginDate.Year : {beginDate.Year}{Environment.NewLine}");
                    // A year below 2000 is treated as a Persian date. Its yyyy-MM-dd text is
                    // turned back into a Gregorian DateTime through PersianToDateTime, and the
                    // same rule is applied to the end date.
                    if (beginDate.Year < 2000)
                    {
                        LogHardwareThread($"beginDate.Year1  {Environment.NewLine} {beginDate}");
                        beginDate =  BRIRARIA.Utils.DateTimeUtils.PersianToDateTime(beginDate.ToString("yyyy-MM-dd"), "00:00:00");
                        LogHardwareThread($"beginDate.Year2  {Environment.NewLine} {beginDate}");
                    }

                    DateTime endDate = FormatDateTime(System.DateTime.Now, "23:59:00");
                    if(endDate.Year < 2000)
                        endDate = BRIRARIA.Utils.DateTimeUtils.PersianToDateTime(endDate.ToString("yyyy-MM-dd"), "23:59:00");


                    try
                    {
                        if (RegisterExtraLogs) LogHardwareThread($"CheckFacesIsEmpty() -> BeginDateTime : {beginDate} - EndDateTime : {endDate} - {Environment.NewLine} ");
                        
                        // With range dumping enabled, only records between beginDate and endDate
                        // are checked; otherwise the whole device is.
                        if (!_notUseRangeDumping)
                            return clock.IsEmpty(beginDate, endDate);
                        else
                        {
                            if (RegisterExtraLogs) LogHardwareThread($"CheckFacesIsEmpty() -> Bypassed range dumping - NotUseRangeDumping : {_notUseRangeDumping}{Environment.NewLine} ");
                            return clock.IsEmpty();
                        }
                            
                    }
                    catch (Exception ex)
                    {
                        // A device that throws on the range call is logged, and control falls
                        // through to the whole-device check below.
                        LogHardwareThread("Device does not support for range dumping ...  " + Environment.NewLine + " " + ex.Message);
                    }
                }
            }
            // This is the result for other hardware types, for failed model or firmware checks,
            // and after a range-check exception.
            return clock.IsEmpty();
        }

        #endregion
    }
}
