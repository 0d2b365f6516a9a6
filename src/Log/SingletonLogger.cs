/*
 * Process-wide logger that puts messages on a thread-safe queue and prints them to the console
 * from a timer that starts at once and fires every 100 ms.
 */
namespace ReportingWithUnity.Log
{
    using System;
    using System.Collections.Concurrent;
    using System.Threading;

    public class SingletonLogger
    {

        private SingletonLogger()
        {
            _timer = new Timer(OutputTimerCallBack, null, 0, 100);
        }

        private ConcurrentQueue<string> _logMessages = new ConcurrentQueue<string>();
        private Timer _timer = null;

        private void OutputTimerCallBack(object obj)
        {
            string message = null;

            // Each tick prints at most one message, so a burst of lines drains at about ten per
            // second in queue order.
            if (_logMessages.TryDequeue(out message))
                Console.WriteLine(message);
        }

        public void AddLog(string logMessage)
        {
            _logMessages.Enqueue(logMessage);
        }
        
        public static SingletonLogger Instance
        {
            get { return _Instance.Value; }
        }

        private static readonly Lazy<SingletonLogger> _Instance = new Lazy<SingletonLogger>(() => new SingletonLogger(), System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);
    }
}
