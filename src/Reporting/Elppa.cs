/*
 * Sample report with clocks at seconds 15, 20 and 25; at second 15 it runs in the same tick as
 * Elgoog.
 */
namespace ReportingWithUnity.Reporting
{
    using ReportingWithUnity.Log;
    using ReportingWithUnity.TimerManager;

    [ReportClock("12:15:15","12:15:20","12:15:25")]
    public class Elppa : IReporting
    {
        public bool GenerateReport()
        {
            // 生成报表的逻辑。
            SingletonLogger.Instance.AddLog("Hay Nerd! I'm Apple");
            return true;
        }
    }
}
