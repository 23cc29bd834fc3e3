// Stand-in for the engine's report designer: its model, model and script generators, report storage, data source and script services, and request manager.
namespace DevExpress.XtraReports.Web.ReportDesigner {
	using System;
	using System.Collections.Generic;
	using DevExpress.XtraReports.UI;
	using DevExpress.XtraReports.Web.Native.ClientControls;
	using DevExpress.XtraReports.Web.ReportDesigner.DataContracts;

	public class ReportDesignerModel {
		public XtraReport Report { get; set; }
		public string ReportUrl { get; set; }
		public Dictionary<string, object> DataSources { get; set; }
		public Dictionary<string, string> Subreports { get; set; }
		public List<ClientControlsMenuItemModel> MenuItems { get; set; }
		public ReportDesignerModelSettings Settings { get; set; }
		public WizardSettings WizardSettings { get; } = new WizardSettings();
		public bool RightToLeft { get; set; }
		public string ReportDesignerHandlerUri { get; set; }
		public string ReportPreviewHandlerUri { get; set; }
		public string QueryBuilderHandlerUri { get; set; }
	}
	public class ReportDesignerModelSettings {
		public ReportDesignerModelSettings(bool showDesigner, bool showPreview) {
			ShowDesigner = showDesigner;
			ShowPreview = showPreview;
		}
		public bool ShowDesigner { get; }
		public bool ShowPreview { get; }
	}
	public static class DefaultReportDesignerContainer {
		public static IServiceProvider Current { get; set; }
	}
}
namespace DevExpress.XtraReports.Web.ReportDesigner.DataContracts {
	public class WizardSettings {
		public bool UseMasterDetailWizard { get; set; }
	}
}
namespace DevExpress.XtraReports.Web.ReportDesigner.Native {
	using DevExpress.DataAccess.Native.Web;
	using DevExpress.DataAccess.Web;
	using DevExpress.XtraReports.Web.Native.ClientControls.Services;
	using DevExpress.XtraReports.Web.ReportDesigner.Native.Services;

	public static class ReportDesignerServiceConfigurator {
		/// <summary>
		/// This stub registers only these five services. The library's configurator registers many
		/// more of the designer's services.
		/// </summary>
		public static void RegisterStandardServices(IServiceContainerRegistrator registrator) {
			registrator.RegisterTransient<IReportDesignerModelGenerator, ReportDesignerModelGenerator>();
			registrator.RegisterScoped<IReportDesignerRequestManager, ReportDesignerRequestManager>();
			registrator.RegisterTransient<IDataSourceWizardConnectionStringsProvider, DataSourceWizardConnectionStringsProvider>();
			registrator.RegisterTransient<ISqlDataSourceConnectionParametersPatcher, PasswordHidingConnectionParametersPatcher>();
			registrator.RegisterSingleton<SqlDataSourceWizardServiceContext, SqlDataSourceWizardServiceContext>();
		}
	}
}
namespace DevExpress.XtraReports.Web.ReportDesigner.Native.Services {
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Text;
	using System.Text.Json.Nodes;
	using System.Text.RegularExpressions;
	using DevExpress.DataAccess.ConnectionParameters;
	using DevExpress.DataAccess.Native.Web;
	using DevExpress.DataAccess.Web;
	using DevExpress.Utils;
	using DevExpress.XtraReports.Native.CodeCompletion;
	using DevExpress.XtraReports.UI;
	using DevExpress.XtraReports.Web.ClientControls;
	using DevExpress.XtraReports.Web.Native.ClientControls;
	using DevExpress.XtraReports.Web.Native.ClientControls.Services;
	using DevExpress.XtraReports.Web.QueryBuilder.Native.Services;
	using DevExpress.XtraReports.Web.WebDocumentViewer.Native.Services;
	using Microsoft.Extensions.DependencyInjection;

	public interface IReportDesignerRequestManager : IRequestManager { }
	public interface IReportDesignerUriProvider {
		string GetUri(string relativePath);
	}
	public interface IReportDesignerModelGenerator {
		ReportDesignerModel Generate(XtraReport report, Dictionary<string, object> dataSources, Dictionary<string, string> subreports, List<ClientControlsMenuItemModel> menuItems, ReportDesignerModelSettings settings);
	}
	public class ReportDesignerModelGenerator : IReportDesignerModelGenerator {
		public ReportDesignerModel Generate(XtraReport report, Dictionary<string, object> dataSources, Dictionary<string, string> subreports, List<ClientControlsMenuItemModel> menuItems, ReportDesignerModelSettings settings) {
			return new ReportDesignerModel { Report = report, DataSources = dataSources, Subreports = subreports, MenuItems = menuItems, Settings = settings };
		}
	}
	public abstract class ReportDesignerJSContentGeneratorBase : IJSContentGenerator<ReportDesignerModel> {
		readonly string designerUri, previewUri, queryBuilderUri;
		readonly IEncodingService encodingService;
		readonly IReportDesignerUriProvider designerUriProvider;
		readonly IWebDocumentViewerUriProvider previewUriProvider;
		readonly IQueryBuilderUriProvider queryBuilderUriProvider;
		protected ReportDesignerJSContentGeneratorBase(string designerUri, string previewUri, string queryBuilderUri, ILocalizationInfoProvider localizationInfoProvider, IEncodingService encodingService, IReportDesignerUriProvider designerUriProvider, IWebDocumentViewerUriProvider previewUriProvider, IQueryBuilderUriProvider queryBuilderUriProvider) {
			this.designerUri = designerUri;
			this.previewUri = previewUri;
			this.queryBuilderUri = queryBuilderUri;
			this.encodingService = encodingService;
			this.designerUriProvider = designerUriProvider;
			this.previewUriProvider = previewUriProvider;
			this.queryBuilderUriProvider = queryBuilderUriProvider;
		}
		public void Generate(StringBuilder stb, string localVarName, ReportDesignerModel model, ClientSideModelSettings settings) {
			GetAssignmentGenerator(stb, encodingService, localVarName)
				.Append("reportUrl", model.ReportUrl)
				.Append("report", model.Report)
				.Append("dataSources", model.DataSources)
				.Append("subreports", model.Subreports)
				.Append("menuItems", model.MenuItems)
				.Append("settings", model.Settings)
				.Append("wizardSettings", model.WizardSettings)
				.Append("rightToLeft", model.RightToLeft)
				.Append("reportDesignerHandlerUri", designerUriProvider.GetUri(model.ReportDesignerHandlerUri ?? designerUri))
				.Append("reportPreviewHandlerUri", previewUriProvider.GetAbsoluteUri(model.ReportPreviewHandlerUri ?? previewUri))
				.Append("queryBuilderHandlerUri", queryBuilderUriProvider.GetUri(model.QueryBuilderHandlerUri ?? queryBuilderUri))
				.Close();
		}
		public void GenerateJson(StringBuilder stb, ReportDesignerModel model, ClientSideModelSettings settings) {
			Generate(stb, null, model, settings);
		}
		protected abstract IJsAssignmentGenerator GetAssignmentGenerator(StringBuilder stb, IEncodingService encodingService, string localVarName);
	}
	// Keeps a data source, a JSON object whose "connection" names a known connection, in a string protected for the client.
	public abstract class ReportDataSourceSerializationService : IDataSourceSerializationService {
		readonly ISecureDataConverter secureDataConverter;
		readonly IDataSourceWizardConnectionStringsProvider connectionStringsProvider;
		protected ReportDataSourceSerializationService(ISecureDataConverter secureDataConverter, IDataSourceWizardConnectionStringsProvider connectionStringsProvider, IConnectionProviderFactory connectionProviderFactory) {
			this.secureDataConverter = secureDataConverter;
			this.connectionStringsProvider = connectionStringsProvider;
		}
		protected abstract string CutParametersKeyRegex { get; }
		// {"connectionName":"Sales"} gives "Sales"; what the pattern does not match stays as it is.
		protected internal virtual string TrimParametersKey(string parametersJson) {
			var match = Regex.Match(parametersJson, CutParametersKeyRegex);
			return match.Success ? match.Groups["value"].Value : parametersJson;
		}
		public string Serialize(string dataSourceJson) {
			string connectionName = TrimParametersKey(JsonNode.Parse(dataSourceJson)["connection"]?.ToJsonString() ?? string.Empty);
			if(!connectionStringsProvider.GetConnectionDescriptions().ContainsKey(connectionName))
				throw new KeyNotFoundException("Unknown connection: " + connectionName);
			return secureDataConverter.Protect(dataSourceJson);
		}
		public string Deserialize(string protectedDataSource) {
			return secureDataConverter.Unprotect(protectedDataSource);
		}
	}
	public interface IReportSqlDataSourceWizardService { }
	public class ReportDesignerSqlDataSourceWizardService : IReportSqlDataSourceWizardService, ISqlDataSourceWizardService {
		public ReportDesignerSqlDataSourceWizardService(SqlDataSourceWizardServiceContext context, ISqlDataSourceConnectionParametersPatcher connectionParametersPatcher, IConnectionProviderFactory connectionProviderFactory) { }
		public DataConnectionParametersBase GetConnectionParameters(string name) {
			return LoadParametersFromConfig(name);
		}
		/// <summary>
		/// This stub returns null for every name, so GetConnectionParameters finds nothing and all
		/// three constructor arguments go unused. The library's service loads the named
		/// connection's parameters from the application's configuration.
		/// </summary>
		protected virtual DataConnectionParametersBase LoadParametersFromConfig(string name) {
			return null;
		}
	}
	public interface IDesignTimeReportProcessor { }
	public class BlankDesignTimeReportProcessor : IDesignTimeReportProcessor { }
	public interface IReportManagementService { }
	public interface IReportScriptsService {
		ScriptsErrorModel[] Validate(string reportLayout);
		ResponseCompletionContainer GetCompletions(GetCompletionsRequest request);
		SetCodeDomResponse SetCodeDom(SetCodeDomRequest request);
		CleanResponse Clean(CleanRequest request);
	}
	public class ScriptsErrorModel {
		public int Line { get; set; }
		public int Column { get; set; }
		public string ErrorNumber { get; set; }
		public string ErrorText { get; set; }
		public bool IsWarning { get; set; }
	}
	public static class ReportStorageService {
		// Reads the report file that a URL names, mapped by the UrlResolver registered in the application's services.
		public static byte[] GetData(string url) {
			using(var scope = DefaultReportDesignerContainer.Current.CreateScope())
				return File.ReadAllBytes(scope.ServiceProvider.GetRequiredService<UrlResolver>().MapPath(url));
		}
	}
	public class ReportDesignerRequestManager : RequestManagerBase, IReportDesignerRequestManager {
		readonly IReportScriptsService scriptsService;
		readonly IDataSourceWizardConnectionStringsProvider connectionStringsProvider;
		readonly IDataSourceSerializationService dataSourceSerializationService;
		public ReportDesignerRequestManager(IReportScriptsService scriptsService, IDataSourceWizardConnectionStringsProvider connectionStringsProvider, IDataSourceSerializationService dataSourceSerializationService) {
			this.scriptsService = scriptsService;
			this.connectionStringsProvider = connectionStringsProvider;
			this.dataSourceSerializationService = dataSourceSerializationService;
		}
		protected override Dictionary<string, Func<string, object>> Actions => new Dictionary<string, Func<string, object>> {
			["validateScripts"] = scriptsService.Validate,
			["setCodeDom"] = x => scriptsService.SetCodeDom(new SetCodeDomRequest { ReportLayout = x }),
			["getCompletions"] = x => scriptsService.GetCompletions(new GetCompletionsRequest { Prefix = x }),
			["cleanCodeCompletion"] = x => scriptsService.Clean(new CleanRequest()),
			["getConnections"] = x => connectionStringsProvider.GetConnectionDescriptions(),
			["saveDataSource"] = dataSourceSerializationService.Serialize,
			["loadDataSource"] = x => JsonNode.Parse(dataSourceSerializationService.Deserialize(x))
		};
	}
}
