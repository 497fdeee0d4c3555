/*
 * Sets the contract for a lock check: VerifyLock takes an optional release-date string, which
 * defaults to null, and reports one LockStatusIndependent. Ok is the first member, so
 * default(LockStatusIndependent) reads as Ok.
 */
namespace Briraria.LockAdaptor.Independent
{
    public interface ILockIndependent
    {
        LockStatusIndependent VerifyLock(string releaseDate = null);
    }

    public enum LockStatusIndependent
    {
        Ok,
        NotFound,
        ConnectionError,
        ReadError,
        WriteError,
        UnknownError,
        FindLockError,
        UnRegistyeredLockError,
        CheckHardwareSpecificationFailed,
        ValidTrial,
        LicenseExpirydate,
        RegActivationDataOk,
        RegActivationDataFailed,
        LicenseCheckError,
        OutOfSupportDate,
        LicenseDeactive,
        DeactiveCodeFound,
        ValidAmani,
        WinKartNotCalcService,
        ParkometerServerIpNotMatch,
        SafeLockDLLNotFound,
        PackageUsageDateExpired,
        TAMobileVersionExpired,
        ApplicationIsOld,
        LicenseIsOld,
        ConfigIsNotBelongsToCustomer,
        IncompatibleCurrentApplicationVersionWithLockPermission
    }
}
