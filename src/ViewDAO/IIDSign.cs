/*
 * Contract for records that expose a settable integer ID.
 */
namespace SimpleCRM.ViewDAO
{
    public interface IIDSign
    {
        int ID { get; set; }
    }
}
