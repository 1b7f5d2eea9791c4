/*
 * Builds a dependency-injection container from in-memory settings and checks that it resolves the
 * CRM service. With no settings, listing accounts should return a failed response instead of
 * throwing. Each test builds its own provider through ResolveCrmService.
 */
using CYVITIX.Service.Base.Models.Request;
using CYVITIX.Services.CRM.Models;
using CYVITIX.Services.CRM.Models.Extensions;
using CYVITIX.Services.CRM.Services;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using ServiceRegister;

namespace CYVITIX.Services.CRM.Tests
{
    public class StartTests
    {
        public static ICRMService ResolveCrmService(IDictionary<string, string?> settings)
        {
            IConfiguration configuration = new ConfigurationBuilder().AddInMemoryCollection(settings).Build();
            return BuildHost(configuration).GetRequiredService<ICRMService>();
        }

        public static ServiceProvider BuildHost(IConfiguration configuration)
        {
            ServiceCollection services = new ServiceCollection();
            services.AddSingleton(configuration);
            services.RegisterModule<CRMModule>();
            services.ConfigureCrmResolver();
            // ValidateOnBuild makes construction throw if any registered service cannot be built,
            // so wiring errors fail here.
            return services.BuildServiceProvider(new ServiceProviderOptions { ValidateOnBuild = true });
        }

        [Fact]
        public void HostResolvesCrmServiceWithItsDiscoverableServices()
        {
            ICRMService service = ResolveCrmService(new Dictionary<string, string?>());

            Assert.IsType<CRMService>(service);
        }

        [Fact]
        public async Task CallWithoutConnectorAddressIsNotAvailable()
        {
            // Empty settings leave no connector address configured.
            ICRMService service = ResolveCrmService(new Dictionary<string, string?>());

            PagedCrmResponse<Models.Accounts.CRMAccountData> response = await service.ListAccountAsync("tenant", "user", new GrpcPagedRequest());

            Assert.False(response.Success);
            // The exception message is compared exactly, spelling included.
            Assert.Equal("A suitable service provider for SalesforceConnector is not avaliable", response.Exception!.Message);
        }
    }
}
