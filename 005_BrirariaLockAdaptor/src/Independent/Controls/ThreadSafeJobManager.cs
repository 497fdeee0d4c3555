/*
 * Keeps a list of pending jobs that is guarded by _jobsLock on every access. Producers call
 * AddJob, and a consumer calls GetJob, which removes and returns the job with the highest
 * priority. When the list is empty, GetJob returns default(T), which is null when T is a class.
 * Dispose empties the list, and AddJob still works afterwards.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Briraria.LockAdaptor.Independent.Controls
{
    internal class ThreadSafeJobManager<T> : IDisposable where T : IThreadSafeJob
    {
        #region Private Properties and Veriables

        readonly List<T> _jobs = new List<T>();
        readonly object _jobsLock = new object();
        #endregion

        #region Public Methods

        public void Dispose()
        {
            lock (_jobsLock)
            {
                _jobs.Clear();
            }
        }

        public void AddJob(T newJob)
        {
            lock (_jobsLock)
            {
                _jobs.Add(newJob);
            }
        }

        /// <summary>
        /// A Highest job ends the scan at once. Otherwise the strict &gt; keeps the earliest job
        /// among equal priorities, so equal jobs leave in the order they were added. For example,
        /// [Normal, AboveNormal, AboveNormal] returns index 1. The i == 0 test picks the first job
        /// even when every priority is Lowest.
        /// </summary>
        public T GetJob()
        {
            lock (_jobsLock)
            {
                int actionIndex = -1;

                var highestPriority = ThreadPriority.Lowest;
                for (int i = 0; i < _jobs.Count; i++)
                {
                    if (_jobs[i].Priority == ThreadPriority.Highest)
                    {
                        actionIndex = i;

                        break;
                    }

                    if (i == 0 || _jobs[i].Priority > highestPriority)
                    {
                        actionIndex = i;

                        highestPriority = _jobs[i].Priority;
                    }
                }

                if (actionIndex != -1)
                {
                    var action = _jobs[actionIndex];

                    _jobs.RemoveAt(actionIndex);

                    return action;
                }
            }

            return default(T);
        }

        #endregion
    }
}
