/*
 * Declares an IModule implementation that holds no state and does no setup.
 */
using Microsoft.Extensions.DependencyInjection;
using ServiceRegister;

namespace CYVITIX.Services.CRM;

public class CRMModule : IModule
{
    public CRMModule () { }

}
