namespace ReportingWithUnity.Reporting
{
    using System;
    using ReportingWithUnity.Interceptors;

    /// <summary>
    /// Generators that throw, with no ReportClock; the program's own scan registers them.
    /// </summary>
    public class FailingReporting : IReporting
    {
        public bool GenerateReport()
        {
            throw new InvalidOperationException("report failed");
        }
    }

    public class SilentFailingReporting : IReporting
    {
        [IgnoreLog]
        public bool GenerateReport()
        {
            throw new InvalidOperationException("silent report failed");
        }
    }
}
