using System.ComponentModel.Composition.Hosting;

namespace Resolver
{
    /// <summary>
    /// Composes the MEF exports of this assembly (TripService exports ITrip) so that a caller can
    /// ask for a service by its interface.
    /// </summary>
    public static class ServiceResolver
    {
        private static readonly CompositionContainer container =
            new CompositionContainer(new AssemblyCatalog(typeof(ServiceResolver).Assembly));

        public static T Resolve<T>()
        {
            return container.GetExportedValue<T>();
        }
    }
}
