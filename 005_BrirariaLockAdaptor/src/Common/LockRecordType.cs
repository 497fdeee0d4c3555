/*
 * Numbers the kinds of lock messages. LockRecord writes the value as the first three decimal
 * digits of its encrypted payload and reads it back with int.Parse, so these values are wire codes
 * and must stay stable.
 */
namespace Briraria.LockAdaptor.Common
{
    /// <summary>
    /// Values run from 0 to 31; for example, ApplicationLockData (5) is written as "005". Similar
    /// names do not share numbers with DongleErrorType: ConfigIsNotBelongsToCustomer is 29 here and
    /// 30 there. Converting between the two enums needs an explicit mapping, not a cast.
    /// </summary>
    public enum LockRecordType
    {
        ApplicationVerifyAndGetLockData = 0,
        ApplicationVerifyLock = 1,
        ApplicationMaxInstanceLimit = 2,
        ApplicationVerifyLockOk = 3,
        ApplicationVerifyLockFailed = 4,
        ApplicationLockData = 5,
        ApplicationLoadLockDataFailed = 6,
        ApplicationLicenseExpire = 7,
        ApplicationLicenseActiveRequest = 8,
        ApplicationGetComputerId = 9,
        ApplicationGetComputerIdOk = 10,
        ApplicationGetComputerIdFailad = 11,
        ApplicationOutOfSupportDate = 12,
        ApplicationLicenseDeactiveRequest = 13,
        ApplicationLicenseDeactivationOk = 14,
        ApplicationLicenseDeactivationFailed = 15,
        ApplicationLicenseDeactive = 16,
        ApplicationDeactiveCodeFound = 17,
        ApplicationLicenseNotMatch = 18,
        ApplicationLicenseValidTrial = 19,
        ApplicationLicenseChangeStateOk = 20,
        ApplicationLicenseChangeStateFailed = 21,
        ApplicationLicenseChangeStateRequest = 22,
        ApplicationPackageUsageDateExpired = 23,
        ApplicationTAMobileVersionExpired = 24,
        ApplicationIsOld = 25,
        LicenseIsOld = 26,
        LockServiceVersionRequest = 27,
        LockServiceVersionOk = 28,
        ConfigIsNotBelongsToCustomer = 29,
        IncompatibleCurrentApplicationVersionWithLockPermission = 30,
        ApplicationMaximumTabletLicenseExceeded = 31
    }
}
