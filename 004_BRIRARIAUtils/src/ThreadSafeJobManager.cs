using System;
using System.Collections.Generic;
using System.Linq;

namespace BRIRARIA.Utils
{
    /// <summary>
    /// ریز پردازشگر مشترک به صورت نخ محافظت شده
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class ThreadSafeJobManager<T> : IDisposable where T : class, IThreadSafeJob
    {
        /// <summary>
        /// لیست شغل
        /// </summary>
        private readonly List<T> _jobs;

        /// <summary>
        /// جهت قفل زدن
        /// </summary>
        private readonly object _jobsLock;

        /// <summary>
        /// آغاز و راه اندازی کلاس   
        /// </summary>
        public ThreadSafeJobManager()
        {
            _jobs = new List<T>();
            _jobsLock = new object();
        }

        /// <summary>
        /// پاکسازی شغل
        /// </summary>
        public void Dispose()
        {
            lock (_jobsLock)
            {
                _jobs.Clear();
            }
        }

        /// <summary>
        /// افزودن شغل
        /// </summary>
        /// <param name="newJob"></param>
        public void AddJob(T newJob)
        {
            lock (_jobsLock)
            {
                _jobs.Add(newJob);
            }
        }

        /// <summary>
        /// جهت فراخوانی تسک
        /// </summary>
        /// <returns></returns>
        public T GetJob()
        {
            lock (_jobsLock)
            {
                var job = _jobs.OrderByDescending(candidate => candidate.Priority).FirstOrDefault();
                if (job != null)
                {
                    _jobs.Remove(job);
                }

                return job;
            }
        }
    }
}
