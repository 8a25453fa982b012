using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Linq;

namespace Resolver
{
    /// <summary>
    /// Composes the MEF exports of this assembly (TripService exports ITrip) so that a caller can
    /// ask for a service by its interface. Each call creates a new service, as each request of
    /// the web API needs its own (every service holds its own context).
    /// </summary>
    public static class ServiceResolver
    {
        private static readonly CompositionContainer container =
            new CompositionContainer(new AssemblyCatalog(typeof(ServiceResolver).Assembly));

        public static T Resolve<T>()
        {
            string contract = AttributedModelServices.GetContractName(typeof(T));
            var import = new ContractBasedImportDefinition(contract, AttributedModelServices.GetTypeIdentity(typeof(T)),
                null, ImportCardinality.ExactlyOne, false, false, CreationPolicy.NonShared);
            return (T)container.GetExports(import).Single().Value;
        }
    }
}
