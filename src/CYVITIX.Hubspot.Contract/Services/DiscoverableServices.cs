/*
 * Binds each HubSpot gRPC contract to the discovery base class under one shared name. Every class
 * closes DiscoverableService over a single contract interface and passes the injected
 * configuration with HubspotConnector.ServiceName. All four therefore receive the same key and
 * differ only in the interface they expose.
 */
using CYVITIX.Service.Base.Services.Discovery;
using Microsoft.Extensions.Configuration;

namespace CYVITIX.Hubspot.Contract.Services
{
    public static class HubspotConnector
    {
        /// <summary>The configuration key that holds the HubSpot connector's address.</summary>
        public const string ServiceName = "HubspotConnector";
    }

    public class DiscoverableAccountService : DiscoverableService<IAccountService>
    {
        public DiscoverableAccountService(IConfiguration configuration) : base(configuration, HubspotConnector.ServiceName) { }
    }

    public class DiscoverableActivityService : DiscoverableService<IActivityService>
    {
        public DiscoverableActivityService(IConfiguration configuration) : base(configuration, HubspotConnector.ServiceName) { }
    }

    public class DiscoverableContactService : DiscoverableService<IContactService>
    {
        public DiscoverableContactService(IConfiguration configuration) : base(configuration, HubspotConnector.ServiceName) { }
    }

    public class DiscoverableObjectService : DiscoverableService<IObjectService>
    {
        public DiscoverableObjectService(IConfiguration configuration) : base(configuration, HubspotConnector.ServiceName) { }
    }
}
