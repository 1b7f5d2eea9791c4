// Stand-in for the product's Salesforce connector: builds the web host that serves its contracts.
using CYVITIX.Service.Base.Services;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using ProtoBuf.Grpc.Server;

namespace CYVITIX.Salesforce.Connector
{
    public static class ConnectorHost
    {
        /// <summary>Builds the connector from its command line: --urls (the address) and --seed (the JSON file of campaigns and custom fields).</summary>
        public static WebApplication Build(string[] args)
        {
            WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
            builder.WebHost.ConfigureKestrel(options => options.ConfigureEndpointDefaults(endpoint => endpoint.Protocols = HttpProtocols.Http2));
            builder.Services.AddSingleton(GrpcBinder.Configuration);
            builder.Services.AddSingleton(new ConnectorStore(ConnectorSeed.Load(builder.Configuration["seed"])));
            builder.Services.AddCodeFirstGrpc();

            WebApplication app = builder.Build();
            app.MapGrpcService<ConnectorService>();
            return app;
        }
    }
}
