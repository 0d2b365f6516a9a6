/*
 * Starts a one-second timer and waits for Enter; each tick asks the container which reports have a
 * clock at the current second and runs GenerateReport on each of them.
 */
namespace ReportingWithUnity
{
    using System;
    using System.Threading;
    using Microsoft.Practices.Unity;
    using Reporting;

    class Program
    {
        static void Main(string[] args)
        {

            var tickTimer = new Timer(TickTimerCallback, null, 0, 1000);


            Console.ReadLine();

            // Keeps the timer reachable until Enter is pressed, so it is not collected and stopped
            // early.
            GC.KeepAlive(tickTimer);
        }

        static void TickTimerCallback(object obj)
        {
            var clients = IocContainer.Instance.ResolveClocks(DateTime.Now);

            if (clients != null && clients.Count > 0)
            {
                Log.SingletonLogger.Instance.AddLog("");
                Log.SingletonLogger.Instance.AddLog("============New Tick Arrived, New reports generating====");

                foreach (var clientId in clients)
                {
                    IocContainer.Instance.ResolveReporting<IReporting>(clientId).GenerateReport();
                    Log.SingletonLogger.Instance.AddLog("");
                }
            }
        }
    }
}
