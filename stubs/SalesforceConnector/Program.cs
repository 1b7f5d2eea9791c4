// Stand-in for the product's Salesforce connector: hosts its six code-first gRPC services over HTTP/2
// (plain http) on the address given by --urls, doing their work in memory. Usage:
//   dotnet run --project stubs/SalesforceConnector -- --urls http://127.0.0.1:5080 --seed seed.json
using CYVITIX.Salesforce.Connector;

ConnectorHost.Build(args).Run();
