/*
 * Collects query builder service registrations into the application's IServiceCollection, each
 * registered as transient through ReportingConfigurator.
 * ReportingConfigurationBuilder.ConfigureQueryBuilder creates one over the shared collection and
 * hands it to the caller's callback.
 */
using System.ComponentModel;
using DevExpress.AspNetCore.Reporting.Native;
using DevExpress.DataAccess.Web;
using Microsoft.Extensions.DependencyInjection;

namespace DevExpress.AspNetCore.Reporting {
    public class QueryBuilderConfigurationBuilder {
        private readonly IServiceCollection serviceCollection;

        public QueryBuilderConfigurationBuilder(IServiceCollection serviceCollection) {
            this.serviceCollection = serviceCollection;
        }

        /// <summary>
        /// Hidden from IntelliSense by the attribute. It registers a different service interface
        /// than the Ex variant below, so the two registrations do not collide.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void RegisterDataSourceWizardDBSchemaProviderFactory<T>() where T : IDataSourceWizardDBSchemaProviderFactory {
            ReportingConfigurator.RegisterTransient<IDataSourceWizardDBSchemaProviderFactory, T>(serviceCollection);
        }
        public void RegisterDataSourceWizardDBSchemaProviderExFactory<T>() where T : IDataSourceWizardDBSchemaProviderExFactory {
            ReportingConfigurator.RegisterTransient<IDataSourceWizardDBSchemaProviderExFactory, T>(serviceCollection);
        }
    }
}
