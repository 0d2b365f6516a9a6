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
        /// Runs the action and returns the lines written from then until the output has been
        /// quiet for half a second.
        /// </summary>
        public static string[] Capture(Action action)
        {
            var start = Text().Length;
            action();

            var text = Text();
            var quiet = Stopwatch.StartNew();
            while (quiet.ElapsedMilliseconds < 500)
            {
                Thread.Sleep(50);
                if (Text() != text)
                {
                    text = Text();
                    quiet.Restart();
                }
            }

            return text.Substring(start).Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
        }

        private static string Text()
        {
            // The synchronized writer locks on itself for each write.
            lock (SyncOutput)
                return Output.ToString();
        }
    }
}
