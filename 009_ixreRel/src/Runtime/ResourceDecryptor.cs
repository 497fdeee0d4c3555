// Stands in for the runtime of the protector that the code's type initialisers call. Its code is not in the
// repository; here it decodes nothing (no hidden strings or resources are restored) and lets the types start.
namespace ResourceProtection
{
    internal static class ResourceDecryptor
    {
        internal static void EnsureInitialized()
        {
        }

        internal static void Initialize()
        {
        }
    }
}

namespace Diagnostics
{
    internal static class Bootstrapper
    {
        internal static void Flush()
        {
        }
    }
}
