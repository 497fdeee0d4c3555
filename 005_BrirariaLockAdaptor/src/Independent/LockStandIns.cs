// Stand-ins for the dongle and licence checks that LockControlIndependent dispatches to by LockType: the SuperPro,
// Rocky and Safe dongles and the hardware check need their vendors' drivers and devices, which are not here, so each
// finds no dongle; the software licence check (LicenseCheckIndependent) always refuses.
using Briraria.Logging;

namespace Briraria.LockAdaptor.Independent
{
    public class SuperProLock : ILockIndependent
    {
        private readonly ILogProvider _logProvider;

        public SuperProLock(LockAdaptor adaptor, ILogProvider logProvider)
        {
            _logProvider = logProvider;
        }

        public LockStatusIndependent VerifyLock(string releaseDate = null)
        {
            _logProvider.Log("SuperPro dongle not found", LogLevel.Error);
            return LockStatusIndependent.NotFound;
        }
    }

    public class RockyLock : ILockIndependent
    {
        private readonly ILogProvider _logProvider;

        public RockyLock(LockAdaptor adaptor, ILogProvider logProvider)
        {
            _logProvider = logProvider;
        }

        public LockStatusIndependent VerifyLock(string releaseDate = null)
        {
            _logProvider.Log("Rocky dongle not found", LogLevel.Error);
            return LockStatusIndependent.NotFound;
        }
    }

    public class HardwareCheckLock : ILockIndependent
    {
        private readonly ILogProvider _logProvider;

        public HardwareCheckLock(LockAdaptor adaptor, ILogProvider logProvider)
        {
            _logProvider = logProvider;
        }

        public LockStatusIndependent VerifyLock(string releaseDate = null)
        {
            _logProvider.Log("Hardware check failed", LogLevel.Error);
            return LockStatusIndependent.CheckHardwareSpecificationFailed;
        }
    }

    public class SafeLock : ILockIndependent
    {
        private readonly ILogProvider _logProvider;

        public SafeLock(LockAdaptor adaptor, ILogProvider logProvider)
        {
            _logProvider = logProvider;
        }

        public LockStatusIndependent VerifyLock(string releaseDate = null)
        {
            _logProvider.Log("Safe lock library not found", LogLevel.Error);
            return LockStatusIndependent.SafeLockDLLNotFound;
        }
    }

    public class LicenseCheckIndependent : ILockIndependent
    {
        private readonly ILogProvider _logProvider;

        public LicenseCheckIndependent(ApplicationType applicationType, LockAdaptor adaptor, ILogProvider logProvider)
        {
            _logProvider = logProvider;
        }

        public LockStatusIndependent VerifyLock(string releaseDate = null)
        {
            _logProvider.Log("Licence check refused", LogLevel.Error);
            return LockStatusIndependent.LicenseCheckError;
        }
    }
}
