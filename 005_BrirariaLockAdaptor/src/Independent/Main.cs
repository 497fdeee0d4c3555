using Briraria.Logging;

namespace Briraria.LockAdaptor.Independent
{
    /// <summary>
    /// Host of the independent mode: runs the lock server logic (LockManagerIndependent) inside the application,
    /// so Dongle hands its requests to it instead of to the lock service.
    /// </summary>
    internal class Main
    {
        public LockManagerIndependent LockManagerIndependent { get; private set; }

        public void StartIndependent(int port)
        {
            LockManagerIndependent = new LockManagerIndependent(new TraceLogProvider())
            {
                Independent = true,
                ServicePort = port
            };
            LockManagerIndependent.Start();
        }

        public void StopIndependent()
        {
            if (LockManagerIndependent == null)
            {
                return;
            }
            LockManagerIndependent.Stop();
            LockManagerIndependent = null;
        }
    }
}
