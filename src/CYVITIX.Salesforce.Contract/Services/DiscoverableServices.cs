/*
 * Binds each Salesforce gRPC contract to the discovery base class under one shared name. Every
 * class closes DiscoverableService over one contract interface and passes the injected
 * configuration together with SalesforceConnector.ServiceName. All six therefore receive the same
 * key and differ only in the interface they expose. The example host supplies that key on the
 * command line as --SalesforceConnector, so one value serves all six.
 */
using CYVITIX.Service.Base.Services.Discovery;
using Microsoft.Extensions.Configuration;

namespace CYVITIX.Salesforce.Contract.Services
{
    public static class SalesforceConnector
    {
        /// <summary>The configuration key that holds the Salesforce connector's address.</summary>
        public const string ServiceName = "SalesforceConnector";
    }

    public class DiscoverableAccountService : DiscoverableService<IAccountService>
    {
        public DiscoverableAccountService(IConfiguration configuration) : base(configuration, SalesforceConnector.ServiceName) { }
    }

    public class DiscoverableActivityService : DiscoverableService<IActivityService>
    {
        public DiscoverableActivityService(IConfiguration configuration) : base(configuration, SalesforceConnector.ServiceName) { }
    }

    public class DiscoverableCampaignService : DiscoverableService<ICampaignService>
    {
        public DiscoverableCampaignService(IConfiguration configuration) : base(configuration, SalesforceConnector.ServiceName) { }
    }

    public class DiscoverableContactService : DiscoverableService<IContactService>
    {
        public DiscoverableContactService(IConfiguration configuration) : base(configuration, SalesforceConnector.ServiceName) { }
    }

    public class DiscoverableCustomFieldService : DiscoverableService<ICustomFieldService>
    {
        public DiscoverableCustomFieldService(IConfiguration configuration) : base(configuration, SalesforceConnector.ServiceName) { }
    }

    public class DiscoverableObjectService : DiscoverableService<IObjectService>
    {
        public DiscoverableObjectService(IConfiguration configuration) : base(configuration, SalesforceConnector.ServiceName) { }
    }
}
