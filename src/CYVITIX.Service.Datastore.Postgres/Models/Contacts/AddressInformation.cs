/*
 * Postal address whose four parts (street, city, country and postal code) default to empty strings
 * rather than null.
 */
namespace CYVITIX.Service.Datastore.Postgres.Models.Contacts
{
    public class AddressInformation
    {
        public string Street { get; set; } = string.Empty;
        public string City { get; set; } = string.Empty;
        public string Country { get; set; } = string.Empty;
        public string PostalCode { get; set; } = string.Empty;
    }
}
