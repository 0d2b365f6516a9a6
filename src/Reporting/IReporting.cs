/*
 * Contract the container scans for; each report class implements GenerateReport.
 */
namespace ReportingWithUnity.Reporting
{
    public interface IReporting
    {
        bool GenerateReport();
    }
}
