/*
 * Tests the reporting program in two ways. One test starts the built program as a separate dotnet
 * process, waits for generator output, and sends Enter to stop it. The rest call
 * IocContainer.Instance directly and read what the intercepted generators write through
 * ConsoleLog. ConsoleLog redirects the one process-wide Console output and finds each test's lines
 * from an offset, so tests running in parallel would mix their lines; parallel runs are turned off
 * here.
 */
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace ReportingWithUnity.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using ReportingWithUnity.Reporting;
    using ReportingWithUnity.TimerManager;
    using Xunit;

    public class JobTests
    {
        /// <summary>
        /// Full type names, used both as keys for ResolveReporting and as the values that
        /// ResolveClocks returns.
        /// </summary>
        private const string Elgoog = "ReportingWithUnity.Reporting.Elgoog";
        private const string Elppa = "ReportingWithUnity.Reporting.Elppa";
        private const string Macrohard = "ReportingWithUnity.Reporting.MacrohardReporting";

        [Fact]
        public void StartRunsDueGeneratorsEachTickAndEnterEndsIt()
        {
            // The path is quoted so that a path with spaces stays one argument. Standard input is
            // redirected so that the test can send Enter, and standard output so that lines can be
            // read as they arrive.
            var start = new ProcessStartInfo("dotnet", "\"" + typeof(IocContainer).Assembly.Location + "\"")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            var lines = new List<string>();
            using (var program = Process.Start(start))
            {
                // The handler runs on another thread, so each add takes the same lock that
                // Reported takes; e.Data is null at end of stream, which Reported skips.
                program.OutputDataReceived += (sender, e) => { lock (lines) lines.Add(e.Data); };
                program.BeginOutputReadLine();

                // A generator is due at least every 20 seconds.
                var waited = Stopwatch.StartNew();
                // Ends as soon as any generator's line appears, or after 25 seconds.
                while (!Reported(lines) && waited.Elapsed < TimeSpan.FromSeconds(25))
                    System.Threading.Thread.Sleep(100);

                // An empty input line ends the program; the assert fails if it has not exited
                // within ten seconds.
                program.StandardInput.WriteLine();
                Assert.True(program.WaitForExit(10000));
            }

            lock (lines)
            {
                // The banner must not be the first line, so that lines[tick - 1] exists, and the
                // line before it must be empty; on failure the message shows all the output.
                var tick = lines.IndexOf("============New Tick Arrived, New reports generating====");
                Assert.True(tick > 0, string.Join("\n", lines));
                Assert.Equal("", lines[tick - 1]);
                // Checked again because the wait loop may have ended on its timeout.
                Assert.True(Reported(lines));
            }
        }

        private static bool Reported(List<string> lines)
        {
            lock (lines)
                return lines.Any(l => l != null && (l.EndsWith("inverse is Google") || l == "Hay Nerd! I'm Apple" || l.EndsWith("inverse is Microsoft")));
        }

        [Fact]
        public void ResolveClocksGivesTheGeneratorsDueAtThatSecond()
        {
            // At 08:00:15 Elgoog and Elppa are due; they are sorted because the order they come
            // back in is not fixed. At 23:59:35 only Macrohard is due, and at 08:00:30 none is.
            Assert.Equal(new[] { Elgoog, Elppa }, IocContainer.Instance.ResolveClocks(new DateTime(2026, 1, 1, 8, 0, 15)).OrderBy(n => n));
            Assert.Equal(new[] { Macrohard }, IocContainer.Instance.ResolveClocks(new DateTime(2026, 1, 1, 23, 59, 35)));
            Assert.Empty(IocContainer.Instance.ResolveClocks(new DateTime(2026, 1, 1, 8, 0, 30)));
        }

        [Fact]
        public void ResolvedGeneratorRunsWithItsCallLogged()
        {
            var result = false;
            // Three lines are expected: the invoking log, the generator's own line, then the
            // returned log with the time taken.
            var lines = ConsoleLog.Capture(3, () => result = IocContainer.Instance.ResolveReporting<IReporting>(Elppa).GenerateReport());

            Assert.True(result);
            Assert.Equal(3, lines.Length);
            Assert.EndsWith(" - Invoking method Boolean GenerateReport() in Class " + Elppa, lines[0]);
            Assert.Equal("Hay Nerd! I'm Apple", lines[1]);
            Assert.Matches(@" - Method Boolean GenerateReport\(\) in Class ReportingWithUnity\.Reporting\.Elppa returned True ; Time used 00:00:00\.\d+$", lines[2]);
        }

        [Fact]
        public void ResolveReportingsIncludesAllThreeGenerators()
        {
            // The failing generators in FailingReportings.cs are resolved too and throw
            // InvalidOperationException, which is caught so that the loop reaches the rest;
            // Contains checks only that each line is present, not their order or count.
            var lines = ConsoleLog.Capture(10, () =>
            {
                foreach (var reporting in IocContainer.Instance.ResolveReportings<IReporting>())
                {
                    try
                    {
                        reporting.GenerateReport();
                    }
                    catch (InvalidOperationException)
                    {
                    }
                }
            });

            Assert.Contains("I'm Elgoog, inverse is Google", lines);
            Assert.Contains("Hay Nerd! I'm Apple", lines);
            Assert.Contains("I'm Macrohard, inverse is Microsoft", lines);
        }

        [Fact]
        public void IgnoreLogLeavesOnlyTheGeneratorsOwnLine()
        {
            // With IgnoreLog on Elgoog, neither the invoking log nor the returned log surrounds
            // its line.
            var lines = ConsoleLog.Capture(1, () => Assert.True(IocContainer.Instance.ResolveReporting<IReporting>(Elgoog).GenerateReport()));

            Assert.Equal(new[] { "I'm Elgoog, inverse is Google" }, lines);
        }

        [Fact]
        public void ExceptionIsLoggedWithOrWithoutIgnoreLogAndReachesTheCaller()
        {
            // The exception reaches the caller with its own type and message, after the invoking
            // line and the threw line are logged.
            var lines = ConsoleLog.Capture(2, () =>
            {
                var failing = IocContainer.Instance.ResolveReporting<IReporting>(typeof(FailingReporting).FullName);
                Assert.Equal("report failed", Assert.Throws<InvalidOperationException>(() => failing.GenerateReport()).Message);
            });
            Assert.Equal(2, lines.Length);
            Assert.EndsWith(" - Invoking method Boolean GenerateReport() in Class " + typeof(FailingReporting).FullName, lines[0]);
            Assert.EndsWith(" - Method Boolean GenerateReport() threw an Exception report failed", lines[1]);

            // With IgnoreLog the invoking line is left out, but the exception is still logged.
            lines = ConsoleLog.Capture(1, () =>
            {
                var silent = IocContainer.Instance.ResolveReporting<IReporting>(typeof(SilentFailingReporting).FullName);
                Assert.Throws<InvalidOperationException>(() => silent.GenerateReport());
            });
            Assert.Single(lines);
            Assert.EndsWith(" - Method Boolean GenerateReport() threw an Exception silent report failed", lines[0]);
        }

        [Fact]
        public void ReportClockTakesOnlyEightCharacterTimes()
        {
            // "1:2:3" is not eight characters long, so the constructor rejects it, while
            // "12:15:05" alone is accepted.
            var error = Assert.Throws<ArgumentException>(() => new ReportClockAttribute("12:15:05", "1:2:3"));
            Assert.Equal("Format is not good. 00:01:12 is a good format", error.Message);
            new ReportClockAttribute("12:15:05");
        }
    }
}
