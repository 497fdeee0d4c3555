/*
 * Carries the type of a dongle error, and optionally a message, as the payload of an event.
 */
using System;

namespace Briraria.LockAdaptor
{
    public class DongleErrorEventArgs : EventArgs
    {
        #region "Properties"

        public DongleErrorType DongleErrorType { private set; get; }
        public string ErrorMessage { private set; get; }

        #endregion

        #region "Constructor"

        public DongleErrorEventArgs(DongleErrorType dongleErrorType, string errorMessage)
        {
            DongleErrorType = dongleErrorType;
            ErrorMessage = errorMessage;
        }

        /// <summary>
        /// Used when there is no message text; ErrorMessage is then the empty string, not null.
        /// </summary>
        public DongleErrorEventArgs(DongleErrorType dongleErrorType)
            : this(dongleErrorType, string.Empty)
        {
        }

        #endregion
    }
}
