/*
 * Modes a form opens in: new record, editing, or read-only.
 */
namespace SimpleCRM.ViewDAO
{
    public enum FormViewModel
    {
        Insert = 0,
        Edit = 1,
        ReadOnly = 2 
    }
}
