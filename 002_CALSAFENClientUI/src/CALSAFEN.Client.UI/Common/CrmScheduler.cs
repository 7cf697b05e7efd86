/*
 * Keeps one Quartz scheduler for the whole app. ScheduleJob builds it from the default factory and
 * registers a job with its trigger; Start then runs it and Stop shuts it down. Both Start and Stop
 * need a successful ScheduleJob first, because they use the scheduler directly.
 */
using Quartz;
using Quartz.Impl;
using CALSAFEN.Client.Libs.Util;

namespace CALSAFEN.Client.UI.Common
{
    static class CrmScheduler
    {
        private static IScheduler sched { get; set; }

        static CrmScheduler()
        {
        }

        public static void ScheduleJob(IJobDetail job, ITrigger trigger)
        {
            try
            {
                // A second call is ignored, so the first job and trigger stay.
                if (IsExisted) return;

                ISchedulerFactory schedFact = new StdSchedulerFactory();
                sched = schedFact.GetScheduler().GetAwaiter().GetResult();

                sched.ScheduleJob(job, trigger).GetAwaiter().GetResult();
            }
            catch (System.Exception ex)
            {
                // Clearing the field makes IsExisted false, so a later call can try again.
                sched = null;
                Logger.WriteErrorLog(typeof(CrmScheduler), ex.Message);
            }
        }

        public static bool IsExisted { get { if (sched != null) return true; else return false; } }

        public static void Start()
        {
            if (!sched.IsStarted)
                sched.Start().GetAwaiter().GetResult(); // task scheduler start
        }

        public static void Stop()
        {
            sched.Shutdown().GetAwaiter().GetResult(); // task scheduler shutdown
        }
    }
}
