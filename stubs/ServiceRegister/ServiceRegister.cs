// Stand-in for the third-party ServiceRegister library, which NuGet here does not serve:
// only the members that the CRM service and its host use.
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;

namespace ServiceRegister
{
    /// <summary>Marks the class whose assembly holds a module's attributed services.</summary>
    public interface IModule
    {
    }

    /// <summary>Registers the class as a transient service of its interfaces, and of itself where implementationAsSelf is true.</summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class TransientServiceAttribute : Attribute
    {
        public TransientServiceAttribute(bool implementationAsSelf)
        {
            ImplementationAsSelf = implementationAsSelf;
        }

        public bool ImplementationAsSelf { get; }
    }

    public static class ServiceCollectionExtensions
    {
        /// <summary>Adds the attributed classes of the module's assembly.</summary>
        public static IServiceCollection RegisterModule<TModule>(this IServiceCollection services) where TModule : IModule
        {
            foreach (Type type in typeof(TModule).Assembly.GetTypes())
            {
                TransientServiceAttribute? attribute = type.GetCustomAttribute<TransientServiceAttribute>();
                if (attribute is null || !type.IsClass || type.IsAbstract)
                {
                    continue;
                }

                foreach (Type serviceType in type.GetInterfaces())
                {
                    services.AddTransient(serviceType, type);
                }

                if (attribute.ImplementationAsSelf)
                {
                    services.AddTransient(type);
                }
            }

            return services;
        }
    }
}
