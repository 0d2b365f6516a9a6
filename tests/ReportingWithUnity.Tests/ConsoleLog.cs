namespace ReportingWithUnity.Tests
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Threading;

    /// <summary>
    /// Reads the console lines that SingletonLogger writes on its own timer.
    /// </summary>
    static class ConsoleLog
    {
        private static readonly StringWriter Output = new StringWriter();
        private static readonly TextWriter SyncOutput = TextWriter.Synchronized(Output);

        static ConsoleLog()
        {
            Console.SetOut(SyncOutput);
        }

        /// <summary>
        /// Runs the action and returns the lines written from then on, once there are at least
        /// count of them (or ten seconds have passed) and a little later, so that extra lines show.
        /// </summary>
        public static string[] Capture(int count, Action action)
        {
            var start = Text().Length;
            action();

            var waited = Stopwatch.StartNew();
            while (Lines(start).Length < count && waited.ElapsedMilliseconds < 10000)
                Thread.Sleep(50);
            Thread.Sleep(300);

            return Lines(start);
        }

        private static string[] Lines(int start)
        {
            return Text().Substring(start).Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
        }

        private static string Text()
        {
            // The synchronized writer locks on itself for each write.
            lock (SyncOutput)
                return Output.ToString();
        }
    }
}
