namespace SimpleCRM.Service
{
    public class ReportService
    {
    }
}
