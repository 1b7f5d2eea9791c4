/*
 * Two consent flags for a contact, one for calls and one for email.
 */
namespace CYVITIX.Services.CRM.Models.Contacts
{

    public class GDPRSettingsData
    {
        public bool CallConsented { get; set; }
        public bool EmailConsented { get; set; }

    }
}
