/*
 * Base for CRM responses: Success is true exactly when no Exception is stored.
 */
namespace CYVITIX.Services.CRM.Models
{
    public class BaseCrmResponse
    {
        public Exception? Exception { get; set; }
        public bool Success => Exception == null;
    }
}
