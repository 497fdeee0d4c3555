/*
 * Holds per-application state: an endpoint fixed at construction, plus type, instance-limit flag,
 * start time, lock control and release date text.
 */
using Briraria.LockAdaptor.Independent;
using System;

namespace Briraria.LockAdaptor.Independent
{
    class ApplicationDataIndependent
    {
        public string ApplicationEndPoint
        {
            get;
            private set;
        }
        public ApplicationType? ApplicationType { get; set; }

        public bool IsMaxInstanceLimit { get; set; }

        public DateTime StartActivateTime { get; set; }

        public LockControlIndependent LockControl { get; set; }
        public string ReleaseDate { get; set; }

        /// <summary>
        /// ApplicationEndPoint can be set only here. ApplicationType starts null, and the remaining
        /// properties keep their defaults until assigned.
        /// </summary>
        public ApplicationDataIndependent(string applicationEndPoint, DateTime startActivateTime)
        {
            this.ApplicationEndPoint = applicationEndPoint;
            this.StartActivateTime = startActivateTime;
        }
    }
}
