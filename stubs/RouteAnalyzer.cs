// Stand-in for AspNetCore.RouteAnalyzer: the start calls AddRouteAnalyzer, and nothing in the
// program reads what the real package registers, so this registers nothing.
using Microsoft.Extensions.DependencyInjection;

namespace AspNetCore.RouteAnalyzer
{
    public static class RouteAnalyzerServiceCollectionExtensions
    {
        public static IServiceCollection AddRouteAnalyzer(this IServiceCollection services)
        {
            return services;
        }
    }
}
