/*
 * Registers the discoverable wrappers for the CRM services with dependency injection.
 */
using Microsoft.Extensions.DependencyInjection;
using CYVITIX.Service.Base.Services.Discovery;
using HS = CYVITIX.Hubspot.Contract.Services;
using SF = CYVITIX.Salesforce.Contract.Services;

namespace CYVITIX.Services.CRM.Models.Extensions
{
    public static class ServiceCollectionExtension
    {
        /// <summary>
        /// Adds six Salesforce registrations (account, activity, campaign, contact, custom field,
        /// object) and four Hubspot ones (account, activity, contact, object), each as a singleton
        /// shared for the container's lifetime. Call it before the service provider is built.
        /// Calling it twice adds duplicate registrations, and resolving a single service then
        /// returns the last one.
        /// </summary>
        public static void ConfigureCrmResolver(this IServiceCollection services)
        {
            services.AddSingleton<IDiscoverableService<SF.IAccountService>, SF.DiscoverableAccountService>();
            services.AddSingleton<IDiscoverableService<SF.IActivityService>, SF.DiscoverableActivityService>();
            services.AddSingleton<IDiscoverableService<SF.ICampaignService>, SF.DiscoverableCampaignService>();
            services.AddSingleton<IDiscoverableService<SF.IContactService>, SF.DiscoverableContactService>();
            services.AddSingleton<IDiscoverableService<SF.ICustomFieldService>, SF.DiscoverableCustomFieldService>();
            services.AddSingleton<IDiscoverableService<SF.IObjectService>, SF.DiscoverableObjectService>();

            services.AddSingleton<IDiscoverableService<HS.IAccountService>, HS.DiscoverableAccountService>();
            services.AddSingleton<IDiscoverableService<HS.IActivityService>, HS.DiscoverableActivityService>();
            services.AddSingleton<IDiscoverableService<HS.IContactService>, HS.DiscoverableContactService>();
            services.AddSingleton<IDiscoverableService<HS.IObjectService>, HS.DiscoverableObjectService>();
        }
    }
}
