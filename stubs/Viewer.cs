// Stand-in for the engine's document viewer: its model, model and script generators, report resolver and request manager.
namespace DevExpress.XtraReports.Web.WebDocumentViewer {
	using System;
	using System.Collections.Generic;
	using DevExpress.XtraReports.Web.Native.ClientControls;
	using DevExpress.XtraReports.Web.WebDocumentViewer.DataContracts;

	public class WebDocumentViewerModel {
		public WebDocumentViewerModel() { }
		public WebDocumentViewerModel(WebDocumentViewerModel model) {
			foreach(var property in typeof(WebDocumentViewerModel).GetProperties())
				property.SetValue(this, property.GetValue(model));
		}
		public string ReportUrl { get; set; }
		public string ReportName { get; set; }
		public List<ClientControlsMenuItemModel> MenuItems { get; set; }
		public bool RightToLeft { get; set; }
		public bool MobileMode { get; set; }
		public MobileViewerSettings MobileModeSettings { get; set; }
		public bool AllowURLsWithJSContent { get; set; }
		public string HandlerUri { get; set; }
	}
	public static class DefaultWebDocumentViewerContainer {
		public static IServiceProvider Current { get; set; }
	}
	public enum StorageSynchronizationMode { InterProcess, InterThread }
	public interface IWebDocumentViewerDrillThroughProcessor { }
	public class DXHelpExcludeAttribute : Attribute {
		public DXHelpExcludeAttribute(bool exclude) { }
	}
}
namespace DevExpress.XtraReports.Web.WebDocumentViewer.DataContracts {
	public class MobileViewerSettings { }
}
namespace DevExpress.XtraReports.Web.WebDocumentViewer.Native {
	using DevExpress.DataAccess.Native.Web;
	using DevExpress.DataAccess.Web;
	using DevExpress.XtraReports.UI;
	using DevExpress.XtraReports.Web.Native.ClientControls.Services;
	using DevExpress.XtraReports.Web.WebDocumentViewer.Native.Services;

	public static class WebDocumentViewerServiceConfigurator {
		public static void RegisterStandardServices(IServiceContainerRegistrator registrator) {
			registrator.RegisterTransient<IWebDocumentViewerModelGenerator, WebDocumentViewerModelGenerator>();
			registrator.RegisterScoped<IWebDocumentViewerRequestManager, WebDocumentViewerRequestManager>();
			registrator.RegisterSingleton<IDocumentPersistentStorage, MemoryStorage>();
			registrator.RegisterSingleton<IReportStorage, MemoryStorage>();
			registrator.RegisterSingleton<IExportedDocumentStorage, MemoryStorage>();
			registrator.RegisterSingleton<IConnectionProviderFactory, ConnectionProviderFactory>();
		}
	}
	public class ReportModelInfo {
		public ReportModelInfo(string reportUrl, XtraReport report) {
			ReportUrl = reportUrl;
			Report = report;
		}
		public string ReportUrl { get; }
		public XtraReport Report { get; }
	}
	public static class ExportingStrategy {
		// Unset until RequestManagerBase.InitializeSecureDefaults, which makes it false; passwords reach the client only when true.
		public static bool? AllowSendPasswordsToClient { get; set; }
	}
}
namespace DevExpress.XtraReports.Web.WebDocumentViewer.Native.Services {
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Text;
	using DevExpress.Utils;
	using DevExpress.XtraReports.UI;
	using DevExpress.XtraReports.Web.ClientControls;
	using DevExpress.XtraReports.Web.Native.ClientControls;
	using DevExpress.XtraReports.Web.Native.ClientControls.Services;
	using DevExpress.XtraReports.Web.WebDocumentViewer.Native;

	public interface IWebDocumentViewerRequestManager : IRequestManager { }
	public interface IWebDocumentViewerUriProvider {
		string GetUri(string relativePath);
		string GetAbsoluteUri(string relativePath);
	}
	public interface IWebDocumentViewerModelGenerator {
		WebDocumentViewerModel Generate(ReportModelInfo reportModelInfo, List<ClientControlsMenuItemModel> menuItems);
	}
	public class WebDocumentViewerModelGenerator : IWebDocumentViewerModelGenerator {
		public WebDocumentViewerModel Generate(ReportModelInfo reportModelInfo, List<ClientControlsMenuItemModel> menuItems) {
			return new WebDocumentViewerModel { ReportUrl = reportModelInfo?.ReportUrl, ReportName = reportModelInfo?.Report.Name, MenuItems = menuItems };
		}
	}
	public interface IWebDocumentViewerReportResolver {
		XtraReport Resolve(string reportEntry);
	}
	// Reads the report that a URL names as a file, mapped to a path by the registered UrlResolver.
	public class WebDocumentViewerReportStorageExtensionReportResolver : IWebDocumentViewerReportResolver {
		readonly UrlResolver urlResolver;
		public WebDocumentViewerReportStorageExtensionReportResolver(UrlResolver urlResolver) {
			this.urlResolver = urlResolver;
		}
		public XtraReport Resolve(string reportEntry) {
			using(var stream = File.OpenRead(urlResolver.MapPath(reportEntry)))
				return XtraReport.FromStream(stream, true);
		}
	}
	public abstract class WebDocumentViewerJSContentGeneratorBase : IJSContentGenerator<WebDocumentViewerModel> {
		readonly string defaultHandlerUri;
		readonly IWebDocumentViewerUriProvider uriProvider;
		readonly IEncodingService encodingService;
		protected WebDocumentViewerJSContentGeneratorBase(string defaultHandlerUri, ILocalizationInfoProvider localizationInfoProvider, IWebDocumentViewerUriProvider uriProvider, IEncodingService encodingService) {
			this.defaultHandlerUri = defaultHandlerUri;
			this.uriProvider = uriProvider;
			this.encodingService = encodingService;
		}
		public void Generate(StringBuilder stb, string localVarName, WebDocumentViewerModel model, ClientSideModelSettings settings) {
			var generator = GetAssignmentGenerator(stb, encodingService, localVarName)
				.Append("reportUrl", model.ReportUrl)
				.Append("reportName", model.ReportName)
				.Append("menuItems", model.MenuItems)
				.Append("rightToLeft", model.RightToLeft)
				.Append("mobileMode", model.MobileMode)
				.Append("mobileModeSettings", model.MobileModeSettings)
				.Append("allowURLsWithJSContent", model.AllowURLsWithJSContent)
				.Append("handlerUri", uriProvider.GetAbsoluteUri(model.HandlerUri ?? defaultHandlerUri));
			CustomizeGeneratedModel(generator, localVarName, model, settings).Close();
		}
		public void GenerateJson(StringBuilder stb, WebDocumentViewerModel model, ClientSideModelSettings settings) {
			Generate(stb, null, model, settings);
		}
		protected abstract IJsAssignmentGenerator GetAssignmentGenerator(StringBuilder stb, IEncodingService encodingService, string localVarName);
		protected virtual IJsAssignmentGenerator CustomizeGeneratedModel(IJsAssignmentGenerator generator, string localVarName, WebDocumentViewerModel model, ClientSideModelSettings settings) {
			return generator;
		}
	}
	// Opening a report keeps its layout and its document (the report's text) under one new id; exporting keeps the export there too.
	public class WebDocumentViewerRequestManager : RequestManagerBase, IWebDocumentViewerRequestManager {
		readonly IWebDocumentViewerReportResolver reportResolver;
		readonly IReportStorage reportStorage;
		readonly IDocumentPersistentStorage documentStorage;
		readonly IExportedDocumentStorage exportedDocumentStorage;
		public WebDocumentViewerRequestManager(IWebDocumentViewerReportResolver reportResolver, IReportStorage reportStorage, IDocumentPersistentStorage documentStorage, IExportedDocumentStorage exportedDocumentStorage) {
			this.reportResolver = reportResolver;
			this.reportStorage = reportStorage;
			this.documentStorage = documentStorage;
			this.exportedDocumentStorage = exportedDocumentStorage;
		}
		protected override Dictionary<string, Func<string, object>> Actions => new Dictionary<string, Func<string, object>> {
			["openReport"] = OpenReport,
			["exportTo"] = ExportTo
		};
		object OpenReport(string reportUrl) {
			var report = reportResolver.Resolve(reportUrl);
			string id = Guid.NewGuid().ToString("N"), text = report.CreateDocument();
			reportStorage.Save(id, report.SaveLayoutToBytes());
			documentStorage.Save(id, Encoding.UTF8.GetBytes(text));
			return new {
				documentId = id,
				documentName = report.Name,
				text,
				exportPassword = ExportingStrategy.AllowSendPasswordsToClient == true ? report.ExportPassword : null
			};
		}
		object ExportTo(string documentId) {
			var document = documentStorage.Load(documentId) ?? throw new KeyNotFoundException("Unknown document: " + documentId);
			var report = XtraReport.FromStream(new MemoryStream(reportStorage.Load(documentId)), false);
			exportedDocumentStorage.Save(documentId, document);
			return new BinaryHttpActionResult { Bytes = document, FileName = report.Name + ".txt", ContentDisposition = "attachment", ContentType = "text/plain" };
		}
	}
}
