/*
 * Declares the shared enums and the dongle-error delegate used across the lock adaptor: product
 * identities, hardware and device bit sets, license states, dongle error codes, lock kinds, clock
 * models and module bit sets. The [Flags] enums use distinct powers of two, so several members can
 * be OR-ed into one value and tested bit by bit. The other enums are plain codes, and their
 * integer values matter. For example, LockRecord writes an ApplicationType as a three-digit number
 * and parses it back, so renumbering a member would misread stored records. HardwareType,
 * ApplicationType and DongleErrorType each end with an alias that reuses an existing member's
 * value.
 */
using System;

namespace Briraria.LockAdaptor
{
    /// <summary>
    /// Each bit is one hardware module, so the alias below equals 1|2|4 = 7, all three bits set.
    /// </summary>
    [Flags]
    public enum HardwareType
    {
        TimeAttendance = 1,
        Restaurant = 2,
        Parking = 4,

        // part 003's name of the trial lock, which has every hardware
        SuperKhodemahdoodفعalLock = TimeAttendance | Restaurant | Parking
    }

    /// <summary>
    /// Unknown = 0 is the empty set, so HasFlag(DeviceType.Unknown) is true for every value. The
    /// other members are single bits; for example, Access|StShine = 3.
    /// </summary>
    [Flags]
    public enum DeviceType
    {
        Unknown = 0,
        Access = 1,
        StShine = 2,
        StFace160 = 4,
        StFace120 = 8,
        StFaceEco = 16,
        STP = 32

    }

    /// <summary>
    /// No explicit values, so FileActivation is 0 and WebActivation is 1.
    /// </summary>
    public enum ActivationType
    {
        FileActivation,
        WebActivation,
    }

    /// <summary>
    /// Explicit values 0 to 4. UnKnown is 0, so an unset field reads as UnKnown.
    /// </summary>
    public enum VersionType
    {
        UnKnown = 0,
        ValidTrial = 1,
        Expirydate = 2,
        Active = 3,
        Deactive = 4
    }

    /// <summary>
    /// Explicit values 0 to 31. The Description attributes hold display text that can be read
    /// through System.ComponentModel reflection. The alias at the end equals WinService (3), so
    /// Enum.ToString for 3 may return either name.
    /// </summary>
    public enum ApplicationType
    {
        [System.ComponentModel.Description("نامشخص")]
        UnKnown = 0,
        [System.ComponentModel.Description("سیستم مدیریت هوشمند مدارس")]
        School = 1,
        [System.ComponentModel.Description("سیستم مدیریت باشگاه")]
        Club = 2,
        [System.ComponentModel.Description("سرویس تخلیه خودکار ساعت")]
        WinService = 3,
        [System.ComponentModel.Description("سیستم گزارشگیری تحت وب")]
        WebKart = 4,
        [System.ComponentModel.Description("سیستم کنترل کارکرد- جدید")]
        WinKartNew = 5,
        [System.ComponentModel.Description("سیستم دوربین")]
        Camera = 6,
        [System.ComponentModel.Description("سیستم سنسور بایوکا")]
        Bioka = 7,
        [System.ComponentModel.Description("سیستم رستوران")]
        Restaurant = 8,
        [System.ComponentModel.Description("سیستم پارگینگ")]
        Parking = 9,
        /// <summary>
        /// Kiosk carries no Description attribute, so a lookup by that attribute finds nothing for
        /// it.
        /// </summary>
        Kiosk = 10,
        [System.ComponentModel.Description("سیستم مایفر")]
        Mifare = 11,
        [System.ComponentModel.Description("سیستم های خاص")]
        PublicSystems = 12,
        [System.ComponentModel.Description("مدیریت تشخیص چهره")]
        FaceManagement = 13,
        [System.ComponentModel.Description("Wintas سیستم")]
        Wintas = 14,
        [System.ComponentModel.Description("Offline سیستم پرداخت")]
        OfflinePose = 15,
        [System.ComponentModel.Description("سرویس پیام کوتاه")]
        SmsService = 16,
        [System.ComponentModel.Description("کنترل دسترسی")]
        AccessControl = 17,
        [System.ComponentModel.Description("پارکومتر")]
        Parkometer = 18,
        [System.ComponentModel.Description("سرویس محاسبه کنترل کارکرد")]
        WinKartNewCalcService = 19,
        [System.ComponentModel.Description("سرویس پارکومتر")]
        ParkometerService = 20,
        [System.ComponentModel.Description("سیستم گارد")]
        GuardSystem = 21,

        [System.ComponentModel.Description("PRIVALIN ماژول پرسنلی")]
        PRIVALINEmployee = 22,
        [System.ComponentModel.Description("PRIVALIN ماژول حضوروغیاب")]
        PRIVALINTimeAttendance = 23,
        [System.ComponentModel.Description("PRIVALIN سرویس پرسنلی")]
        PRIVALINEmployeeService = 24,
        [System.ComponentModel.Description("PRIVALIN سرویس حضوروغیاب")]
        PRIVALINTimeAttendanceService = 25,
        [System.ComponentModel.Description("PRIVALIN ماژول وب پرسنلی")]
        PRIVALINWebEmployee = 26,
        [System.ComponentModel.Description("PRIVALIN ماژول وب حضوروغیاب")]
        PRIVALINWebTimeAttendance = 27,
        [System.ComponentModel.Description("سیستم حقوق و دستمزد")]
        WinPay = 28,
        [System.ComponentModel.Description("STP سیستم تشخیص چهره")]
        STP = 29,
        [System.ComponentModel.Description("سیستم مدیریت ایاب و ذهاب")]
        TransportManagement = 30,
        [System.ComponentModel.Description("سیستم ClockTools")]
        ClockTools = 31,

        // part 003's name of the hardware service
        BrirariaHardwareWindowsService = WinService
    }

    /// <summary>
    /// ServerConnectionError is 0, so default(DongleErrorType) means a connection error, not
    /// success. The NoError alias equals VerifyLockOk (2), so a comparison with either name matches
    /// both.
    /// </summary>
    public enum DongleErrorType
    {
        ServerConnectionError = 0,
        MaxInstanceLimit = 1,
        VerifyLockOk = 2,
        VerifyLockFailed = 3,
        LoadLockDataFailed = 4,
        InvalidLockData = 5,
        SendActivationData = 6,
        ActivationCancel = 7,
        ActivationFailed = 8,
        ExpiredLicense = 9,
        GetComputerIdFailed = 10,
        OutOfSupportDate = 11,
        DeactiveLicense = 12,
        DeactivationOk = 13,
        DeactivationFailed = 14,
        DeactivationNotRegister = 15,
        DeactiveCodeFound = 16,
        TrialVersionCouldNotDeactive = 17,
        LicenseNotMatch = 18,
        LicenseWasActived = 19,
        WebAppShowForm = 20,
        LicenseNotRegister = 21,
        PackageUsageDateExpired = 22,
        AmaniIsActiveableOnceOnly = 23,
        CustomerRegistrationFail = 24,
        ApplicationIsOld = 25,
        LicenseIsOld = 26,
        UpdateCanceled = 27,
        UpdateFailed = 28,
        SendUpdatingData = 29,
        ConfigIsNotBelongsToCustomer = 30,
        IncompatibleCurrentApplicationVersionWithLockPermission = 31,
        LockFileNotExists = 32,
        SendCustomerItemsOk = 33,
        InternalError = 34,

        // part 003's name of a verified lock
        NoError = VerifyLockOk
    }

    /// <summary>
    /// Explicit values 0 to 7.
    /// </summary>
    public enum LockType
    {
        Tiny = 0,
        SuperPro = 1,
        Rocky = 2,
        HardwareCheck = 3,
        LicenseCheck = 4,
        Safe = 5,
        MultiUserClient = 6,
        HardwareBaseClient = 7
    }

    /// <summary>
    /// Clock model code before '$' in a lock's clock serial list (LockAdaptor.GetValidClockType).
    /// </summary>
    public enum ClockType
    {
        /// <summary>
        /// Numbering starts at 1 and there is no zero member, so default(ClockType) names no model.
        /// </summary>
        STFace_710_110 = 1,
        STFace_120_160 = 2,
        STFace_120_160_1 = 3,
        STVision = 4,
        STShine = 5,
        STP = 6
    }

    /// <summary>
    /// Handlers receive the error details in a single DongleErrorEventArgs argument.
    /// </summary>
    public delegate void OnDongleErrorEventHandler(DongleErrorEventArgs dongleErrorEventArgs);

    /// <summary>
    /// Uknown is 0, so an unset value reads as Uknown.
    /// </summary>
    public enum RepGen
    {
        Uknown = 0,
        Simple = 1,
        Pro = 2,
        ViewCustomReports = 3,
        ViewOrderedReports = 4
    }

    /// <summary>
    /// Two bits, so a value with both systems set is 3.
    /// </summary>
    [Flags]
    public enum PersonelNumLimitationSystem
    {
        WinkartNew = 1,
        CalcService = 2,
    }

    /// <summary>
    /// Five single bits; all modules together are 1+2+4+8+16 = 31.
    /// </summary>
    [Flags]
    public enum ParkometerModuleType
    {
        Produce = 1,
        Deployment = 2,
        Customer = 4,
        KeyAdmin = 8,
        CardPublishUnit = 16
    }
}
