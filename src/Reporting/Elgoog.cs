/*
 * Sample report with clocks at seconds 5, 10 and 15; its GenerateReport is marked IgnoreLog, so
 * the interception's start and return lines are skipped for it.
 */
namespace ReportingWithUnity.Reporting
{
    using ReportingWithUnity.Interceptors;
    using ReportingWithUnity.Log;
    using ReportingWithUnity.TimerManager;

    [ReportClock("12:15:05", "12:15:10", "12:15:15")]
    public class Elgoog : IReporting
    {
        [IgnoreLog(1)]  // 如果不想被打LOG，就加 [IgnoreLog]
        public bool GenerateReport()
        {
            //生成报表的逻辑。
            SingletonLogger.Instance.AddLog("I'm Elgoog, inverse is Google");
            return true;
        }
    }
}
