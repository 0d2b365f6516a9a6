/*
 * Sample report with clocks at seconds 35, 40 and 45, whose calls are logged in full by the
 * interception behavior.
 */
namespace ReportingWithUnity.Reporting
{
    using ReportingWithUnity.TimerManager;
    using Log;

    [ReportClock("12:15:35", "12:15:40", "12:15:45")]
    public class MacrohardReporting : IReporting
    {
        public bool GenerateReport()
        {
            //生成报表的逻辑。
            SingletonLogger.Instance.AddLog("I'm Macrohard, inverse is Microsoft");
            return true;
        }
    }
}
