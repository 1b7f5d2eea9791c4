/*
 * Postal address with every part optional, attached to HubSpot account and contact create
 * requests.
 */
namespace CYVITIX.Hubspot.Contract.Models
{
    public class AddressInformationData
    {
        public string? Street { get; set; }
        public string? City { get; set; }
        public string? Country { get; set; }
        public string? PostalCode { get; set; }
    }
}
