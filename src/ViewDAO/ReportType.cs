/*
 * Picks report grouping; ReportService treats any unlisted value as Customer.
 */
namespace SimpleCRM.ViewDAO
{
    public enum ReportType
    {
        Customer = 0,
        Saler = 1,
        PerMonth = 2 

    }
}
