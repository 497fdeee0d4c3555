// Stand-in for the exceptions of the clock vendor's device library BrirariaClocks (not in the repository, served by no registry).
using System;

namespace BrirariaClocks
{
    /// <summary>Thrown by GetRecord when the clock holds no record that was not read yet.</summary>
    public class HardwareIsEmptyException : Exception
    {
        public HardwareIsEmptyException() : base("Hardware is empty")
        {
        }
    }

    public class InvalidRecordException : Exception
    {
        public InvalidRecordException(string message) : base(message)
        {
        }
    }
}
