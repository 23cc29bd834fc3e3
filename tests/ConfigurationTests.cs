/*
 * Checks that the reporting configuration builders leave the expected types and settings in a
 * ServiceCollection. Registered<T> reads the last descriptor for a service type, so when a later
 * registration overrides an earlier default, the later one is what each assertion sees. The first
 * test configures viewer storages, designer options and query builder factories in one call. It
 * then inspects both the registered types and the settings instances. The other two tests cover a
 * connection-strings provider registered with false and an out-of-range synchronization mode.
 */
namespace Reporting.Tests {
	using System;
	using System.IO;
	using System.Linq;
	using DevExpress.AspNetCore.Reporting;
	using DevExpress.AspNetCore.Reporting.ReportDesigner.Native.Services;
	using DevExpress.DataAccess.Native.Web;
	using DevExpress.DataAccess.Web;
	using DevExpress.XtraReports.Web.ReportDesigner.Native.Services;
	using DevExpress.XtraReports.Web.WebDocumentViewer;
	using DevExpress.XtraReports.Web.WebDocumentViewer.Native.Services;
	using Microsoft.Extensions.DependencyInjection;
	using Xunit;

	public class ConfigurationTests {
		/// <summary>
		/// It implements both factory interfaces, so the same type can be expected as the
		/// registration for each of them in the final two assertions.
		/// </summary>
		class SchemaProviderFactory : IDataSourceWizardDBSchemaProviderFactory, IDataSourceWizardDBSchemaProviderExFactory { }

		/// <summary>
		/// Last throws when no descriptor has that service type, so a missing registration fails
		/// the test with an exception rather than a null. ImplementationType is null for
		/// descriptors added by instance or factory.
		/// </summary>
		static Type Registered<T>(IServiceCollection services) {
			return services.Last(x => x.ServiceType == typeof(T)).ImplementationType;
		}
		[Fact]
		public void ConfigureReportingServicesRegistersStoragesAndServices() {
			// The folder sits under a fresh GUID-named temp folder, so it cannot exist beforehand;
			// the Directory.Exists assertion therefore shows that configuring the storage created
			// it.
			string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "Documents");
			var services = new ServiceCollection().ConfigureReportingServices(configurator => configurator
				.ConfigureWebDocumentViewer(viewer => {
					viewer.UseFileDocumentStorage(folder, StorageSynchronizationMode.InterProcess);
					// No synchronization mode is passed here, unlike the document storage above,
					// so the InterThreadCommunicationService expected for reports is the mode used
					// when none is given.
					viewer.UseFileReportStorage(folder);
				})
				.ConfigureReportDesigner(designer => {
					designer.RegisterDataSourceWizardConnectionStringsProvider<ConfigFileDataSourceWizardConnectionStringsProvider>(true);
					designer.AllowPassingDataSourceConnectionParametersToClient();
					designer.EnableCustomSql();
				})
				.ConfigureQueryBuilder(queryBuilder => {
					queryBuilder.RegisterDataSourceWizardDBSchemaProviderFactory<SchemaProviderFactory>();
					queryBuilder.RegisterDataSourceWizardDBSchemaProviderExFactory<SchemaProviderFactory>();
				}));

			Assert.True(Directory.Exists(folder));
			// Single requires exactly one FileDocumentStorageSettings registered as an instance;
			// the report settings below must likewise be unique, though both point to the same
			// folder.
			Assert.Equal(folder, services.Select(x => x.ImplementationInstance).OfType<FileDocumentStorageSettings>().Single().WorkingDirectory);
			Assert.Equal(folder, services.Select(x => x.ImplementationInstance).OfType<FileReportStorageSettings>().Single().WorkingDirectory);
			Assert.Equal(typeof(FileDocumentStorage), Registered<IDocumentPersistentStorage>(services));
			Assert.Equal(typeof(InterProcessCommunicationService), Registered<IDocumentsInterXCommunicationService>(services));
			Assert.Equal(typeof(FileReportStorage), Registered<IReportStorage>(services));
			Assert.Equal(typeof(InterThreadCommunicationService), Registered<IReportsInterXCommunicationService>(services));
			// Registering the provider with true is expected to register the
			// DataSourceWizardEmptyConnectionStringsProvider wrapper and a
			// WizardConnectionsBasedConnectionProviderFactory. Registering it with false, in the
			// next test, registers the provider type itself and no factory at all.
			Assert.Equal(typeof(DataSourceWizardEmptyConnectionStringsProvider<ConfigFileDataSourceWizardConnectionStringsProvider>), Registered<IDataSourceWizardConnectionStringsProvider>(services));
			Assert.Equal(typeof(WizardConnectionsBasedConnectionProviderFactory<ConfigFileDataSourceWizardConnectionStringsProvider>), Registered<IConnectionProviderFactory>(services));
			// These three are the types that the designer options configured above are expected to
			// leave registered.
			Assert.Equal(typeof(BlankSqlDataSourceConnectionParametersPatcher), Registered<ISqlDataSourceConnectionParametersPatcher>(services));
			Assert.Equal(typeof(BlankDesignTimeReportProcessor), Registered<IDesignTimeReportProcessor>(services));
			Assert.Equal(typeof(DataSourceWizardEnableCustomQueryService), Registered<ISqlDataSourceWizardCustomizationService>(services));
			Assert.Equal(typeof(SchemaProviderFactory), Registered<IDataSourceWizardDBSchemaProviderFactory>(services));
			Assert.Equal(typeof(SchemaProviderFactory), Registered<IDataSourceWizardDBSchemaProviderExFactory>(services));
		}
		[Fact]
		public void ConnectionStringsProviderWithoutOverrideIsRegisteredItself() {
			var services = new ServiceCollection();
			new ReportDesignerConfigurationBuilder(services).RegisterDataSourceWizardConnectionStringsProvider<ConfigFileDataSourceWizardConnectionStringsProvider>(false);
			Assert.Equal(typeof(ConfigFileDataSourceWizardConnectionStringsProvider), Registered<IDataSourceWizardConnectionStringsProvider>(services));
			// This guards against the false case still adding a connection provider factory.
			Assert.DoesNotContain(services, x => x.ServiceType == typeof(IConnectionProviderFactory));
		}
		[Fact]
		public void UnsupportedSynchronizationModeThrows() {
			var builder = new WebDocumentViewerConfigurationBuilder(new ServiceCollection());
			string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			// The cast value 7 lies outside the two declared members, InterProcess (0) and
			// InterThread (1), so the builder has to reject it. The ParamName check pins the error
			// on the mode argument rather than the folder.
			var error = Assert.Throws<ArgumentException>(() => builder.UseFileExportedDocumentStorage(folder, (StorageSynchronizationMode)7));
			Assert.Equal("storageSynchronizationMode", error.ParamName);
		}
	}
}
