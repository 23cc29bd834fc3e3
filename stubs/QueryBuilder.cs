// Stand-in for the engine's query builder: its container, services and request manager.
namespace DevExpress.XtraReports.Web.QueryBuilder {
	using System;

	public static class DefaultQueryBuilderContainer {
		public static IServiceProvider Current { get; set; }
	}
}
namespace DevExpress.XtraReports.Web.QueryBuilder.Native {
	using DevExpress.XtraReports.Web.Native.ClientControls.Services;
	using DevExpress.XtraReports.Web.QueryBuilder.Native.Services;

	public static class QueryBuilderServiceConfigurator {
		public static void RegisterStandardServices(IServiceContainerRegistrator registrator) {
			// This stub registers only the request manager. The library's configurator also
			// registers the query builder's other services.
			registrator.RegisterScoped<IQueryBuilderRequestManager, QueryBuilderRequestManager>();
		}
	}
}
namespace DevExpress.XtraReports.Web.QueryBuilder.Native.Services {
	using System;
	using System.Collections.Generic;
	using DevExpress.DataAccess.Web;
	using DevExpress.XtraReports.Web.Native.ClientControls.Services;

	public interface IQueryBuilderRequestManager : IRequestManager { }
	public interface IQueryBuilderUriProvider {
		string GetUri(string relativePath);
	}
	// Opens a named connection: its parameters, passed through the registered patcher.
	public class QueryBuilderRequestManager : RequestManagerBase, IQueryBuilderRequestManager {
		readonly IDataSourceWizardConnectionStringsProvider connectionStringsProvider;
		readonly ISqlDataSourceWizardService wizardService;
		readonly ISqlDataSourceConnectionParametersPatcher patcher;
		public QueryBuilderRequestManager(IDataSourceWizardConnectionStringsProvider connectionStringsProvider, ISqlDataSourceWizardService wizardService, ISqlDataSourceConnectionParametersPatcher patcher) {
			this.connectionStringsProvider = connectionStringsProvider;
			this.wizardService = wizardService;
			this.patcher = patcher;
		}
		protected override Dictionary<string, Func<string, object>> Actions => new Dictionary<string, Func<string, object>> {
			["openConnection"] = name => patcher.Patch(connectionStringsProvider.GetDataConnectionParameters(name)
				?? wizardService.GetConnectionParameters(name)
				?? throw new KeyNotFoundException("Unknown connection: " + name)).Parameters
		};
	}
}
