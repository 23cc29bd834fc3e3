/*
 * Startup hooks. One registers this assembly as an MVC application part so that its controllers,
 * such as WebDocumentViewerController, are discovered. The other runs a reporting configuration
 * callback against the services and returns them for chaining.
 */
using Microsoft.Extensions.DependencyInjection;
using System.ComponentModel;

namespace DevExpress.AspNetCore.Reporting {
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static class StartupExtensions {
        public static IMvcBuilder AddDefaultReportingControllers(this IMvcBuilder builder) {
            return builder.AddApplicationPart(typeof(StartupExtensions).Assembly);
        }

        public static IServiceCollection ConfigureReportingServices(this IServiceCollection services, System.Action<ReportingConfigurationBuilder> configure) {
            var builder = new ReportingConfigurationBuilder(services);
            configure.Invoke(builder);
            return services;
        }
    }
}
