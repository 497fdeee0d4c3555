/*
 * Checks a hardware lock through the TINYLib COM component and turns the result into a
 * LockStatusIndependent value. VerifyLock creates the COM object, takes a named semaphore, starts
 * the lock with the adaptor's user key, and passes the reported error code, special ID and serial
 * number to CheckForError. For error code zero, CheckForError then checks the CRC of Tiny.ocx in
 * the system directory, the special ID and the serial number. A non-empty message means ReadError,
 * and an exception during setup gives UnRegistyeredLockError.
 */
using System;
using System.Configuration;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Threading;
using Briraria.Logging;
using TINYLib;

namespace Briraria.LockAdaptor.Independent
{
    public class TinyLock : ILockIndependent
    {
        private ILogProvider _LogProvider
        {
            get;
            set;
        }
        private LockAdaptor _adaptor
        {
            get;
            set;
        }

        private const string _crc_381 = "3487323207";
        private const string _crc_471 = "2203631261";

        public TinyLock(LockAdaptor adaptor, ILogProvider logProvider)
        {
            this._adaptor = adaptor;
            this._LogProvider = logProvider;
        }

        public LockStatusIndependent VerifyLock(String releaseDate)
        {
            String errText = string.Empty;
            Tiny _Tiny = null;
            // A named semaphore with initial and maximum count one lets only one holder at a time,
            // across processes, talk to the lock between WaitOne and the Release in finally.
            System.Threading.Semaphore _semaphore = new Semaphore(1, 1, "DongleSemaphore");

            try
            {
                string serverName = new System.Configuration.AppSettingsReader().GetValue("TinyServerNameOrIP", typeof(string)).ToString();

                Type _ObjType = Type.GetTypeFromCLSID(new Guid("0CA5A93D-F6BD-4398-809A-9F767276EF77"));
                TINYLib.Tiny _Obj = (TINYLib.Tiny)(TINYLib.Tiny)Activator.CreateInstance(_ObjType);
                _Obj.ShowTinyInfo = false;
                // _Tiny is set only after activation succeeds, so if COM creation throws, finally
                // skips both the disconnect and the semaphore release.
                _Tiny = _Obj;
                _semaphore.WaitOne();
                _Tiny.Initialize = true;
                _Tiny.UserPassWord = _adaptor.Userkey;
                _Tiny.ShowTinyInfo = true;
                // The error code, special ID and serial number are read after Initialize and
                // UserPassWord are set, and CheckForError returns an empty string only when every
                // check passes.
                errText = CheckForError(_Tiny.TinyErrCode, _Tiny.SpecialID, _Tiny.SerialNumber);

                if (!String.IsNullOrEmpty(errText))
                {
                    _LogProvider.Log(string.Format("VerifyLock Reading TinyLock Error \r\n {0}", errText), LogLevel.Error);
                    return LockStatusIndependent.ReadError;
                }
            }
            catch (Exception ex)
            {
                errText = string.Empty;

                // The HRESULT values are matched in the message text, and IndexOf > 0 needs the
                // code to appear after the first character.
                if (ex.Message.IndexOf("80040154") > 0 || ex.Message.IndexOf("8007007") > 0)
                {
                    errText = "نرم افزار قفل درست نصب نشده است";
                }
                else if (ex.Message.Contains("Class not registered (Exception from HRESULT: 0x80040154 (REGDB_E_CLASSNOTREG))"))
                {
                    errText = "نرم افزار قفل ثبت نشده است";
                }
                else
                {
                    errText = ex.Message;
                }

                // Every exception reports this status, whichever message was chosen.
                return LockStatusIndependent.UnRegistyeredLockError;
            }
            finally
            {
                if (_Tiny != null)
                {
                    _Tiny.ShowTinyInfo = false;
                    _Tiny.DisconnectFromTinyHID();
                    _semaphore.Release(1);
                }
            }



            return LockStatusIndependent.Ok;

        }


        /// <summary>
        /// Returns an empty string when the lock is acceptable, otherwise a message. Code 0 can
        /// still fail on the CRC check, codes 1 to 8 have fixed messages, and any other code gives
        /// "Error Code = n".
        /// </summary>
        private String CheckForError(Int16 errCode, String SpecID, String SerialNo)
        {
            String _mess = String.Empty;

            switch (errCode)
            {
                case 0:
                    if (!CheckCRC())
                    {
                        _mess = "Lock CRC Failed";
                    }
                    break;
                case 1:
                    _mess = "قفل سخت افزاری یافت نشد";
                    break;
                case 2:
                    _mess = "کلمه عبور قفل نامعتبر است";
                    break;
                case 3:
                    _mess = "Lock Change";
                    break;
                case 4:
                    _mess = "Error in writhin";
                    break;
                case 5:
                    _mess = "Error in Network init";
                    break;
                case 6:
                    _mess = "سرویس قفل متوقف است یا نام سرور قفل نامشخص میباشد";
                    break;
                case 7:
                    _mess = "Error Login permission In Lock";
                    break;
                case 8:
                    _mess = "Error in Packet Sniff";
                    break;
                default:
                    _mess = "Error Code = " + errCode;
                    break;
            }
            // The special ID is checked only when the code and CRC passed, and the serial number
            // only when the special ID matched, so the first failure found is the one reported.
            if (String.IsNullOrEmpty(_mess))
            {
                if (!SpecID.ToUpper().Equals("SPECIAL_ID_PLACEHOLDER"))
                {
                    _mess = "شناسه ویژه قفل نادرست است";
                }
                if (String.IsNullOrEmpty(_mess))
                {
                    if (!SerialNo.Equals(_adaptor.SerialNumber))
                    {
                        _mess = "شماره سریال قفل نادرست است";
                    }
                }
            }
            if (!_mess.Trim().Equals(String.Empty))
            {
                // For example, code 2 gives "( Code = 2 ) " and then its message, while a CRC,
                // special-ID or serial failure under code 0 is prefixed "( Code = 0 ) ".
                _mess = "( Code = " + errCode.ToString() + " ) " + _mess;
            }

            return _mess;
        }

        /// <summary>
        /// Returns false when Tiny.ocx is missing from the system directory, otherwise whether the
        /// text of its GetCRC32 result equals _crc_381.
        /// </summary>
        private bool CheckCRC()
        {
            bool isOk = false;

            String _SystemPath;
            _SystemPath = System.Environment.SystemDirectory + @"\Tiny.ocx";
            if (File.Exists(_SystemPath))
            {
                using (CrcStream crcTest = new CrcStream(new FileStream(_SystemPath, FileMode.Open, FileAccess.Read)))
                {
                    Byte[] testByteArray = new Byte[crcTest.Length];
                    isOk = crcTest.GetCRC32(testByteArray, 0, testByteArray.Length).ToString().Trim().Equals(_crc_381);
                }
            }




            return isOk;

        }
    }
}
