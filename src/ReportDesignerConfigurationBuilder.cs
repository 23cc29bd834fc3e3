/*
 * Holds report designer service registrations against the shared IServiceCollection, all made
 * through ReportingConfigurator. ReportingConfigurationBuilder.ConfigureReportDesigner creates one
 * and passes it to the caller's callback. The connection strings overload that takes a flag also
 * reaches into viewer configuration: it builds a WebDocumentViewerConfigurationBuilder over the
 * same collection, so one call configures both the wizard and the document viewer connections.
 */
using DevExpress.AspNetCore.Reporting.Native;
using DevExpress.AspNetCore.Reporting.ReportDesigner.Native.Services;
using DevExpress.DataAccess.Native.Web;
using DevExpress.DataAccess.Web;
using DevExpress.XtraReports.Web.ReportDesigner.Native.Services;
using Microsoft.Extensions.DependencyInjection;

namespace DevExpress.AspNetCore.Reporting {
    public class ReportDesignerConfigurationBuilder {
        private readonly IServiceCollection serviceCollection;

        public ReportDesignerConfigurationBuilder(IServiceCollection serviceCollection) {
            this.serviceCollection = serviceCollection;
        }

        /// <summary>
        /// Shortcut that registers ConfigFileDataSourceWizardConnectionStringsProvider as the
        /// wizard's connection strings provider.
        /// </summary>
        public void RegisterDataSourceWizardConfigFileConnectionStringsProvider() {
            RegisterDataSourceWizardConnectionStringsProvider<ConfigFileDataSourceWizardConnectionStringsProvider>();
        }
        public void RegisterDataSourceWizardConnectionStringsProvider<T>() where T : class, IDataSourceWizardConnectionStringsProvider {
            ReportingConfigurator.RegisterTransient<IDataSourceWizardConnectionStringsProvider, T>(serviceCollection);
        }
        /// <summary>
        /// With the flag set, the wizard gets a DataSourceWizardEmptyConnectionStringsProvider
        /// wrapping T, and the viewer gets a connection provider factory built on T. With the flag
        /// cleared, T is registered as is and the viewer is left untouched.
        /// </summary>
        public void RegisterDataSourceWizardConnectionStringsProvider<T>(bool overrideWebConfigConnections) where T : class, IDataSourceWizardConnectionStringsProvider, new() {
            if (overrideWebConfigConnections) {
                RegisterDataSourceWizardConnectionStringsProvider<DataSourceWizardEmptyConnectionStringsProvider<T>>();
                // This registration is scoped rather than transient because it goes through the
                // viewer builder, which registers connection provider factories as scoped.
                new WebDocumentViewerConfigurationBuilder(serviceCollection).RegisterConnectionProviderFactory<WizardConnectionsBasedConnectionProviderFactory<T>>();
            } else {
                RegisterDataSourceWizardConnectionStringsProvider<T>();
            }
        }

        /// <summary>
        /// Replaces the connection-parameter patcher and the design-time report processor with the
        /// Blank implementations, both transient.
        /// </summary>
        public void AllowPassingDataSourceConnectionParametersToClient() {
            ReportingConfigurator.RegisterTransient<ISqlDataSourceConnectionParametersPatcher, BlankSqlDataSourceConnectionParametersPatcher>(serviceCollection);
            ReportingConfigurator.RegisterTransient<IDesignTimeReportProcessor, BlankDesignTimeReportProcessor>(serviceCollection);
        }

        /// <summary>
        /// Shortcut that registers DataSourceWizardEnableCustomQueryService through the generic
        /// method below.
        /// </summary>
        public void EnableCustomSql() {
            RegisterSqlDataSourceWizardCustomizationService<DataSourceWizardEnableCustomQueryService>();
        }

        public void RegisterSqlDataSourceWizardCustomizationService<T>() where T : ISqlDataSourceWizardCustomizationService {
            ReportingConfigurator.RegisterTransient<ISqlDataSourceWizardCustomizationService, T>(serviceCollection);
        }
    }
}
