/*
 * Produces the designer's client-side JavaScript content. The base class does the generation, and
 * this class overrides only how the model object is emitted.
 */
namespace DevExpress.AspNetCore.Reporting.ReportDesigner.Native.Services {
	using System.Text;
	using DevExpress.AspNetCore.Reporting.QueryBuilder;
	using DevExpress.AspNetCore.Reporting.WebDocumentViewer;
	using DevExpress.XtraReports.Web.Native.ClientControls;
	using DevExpress.XtraReports.Web.Native.ClientControls.Services;
	using DevExpress.XtraReports.Web.ReportDesigner.Native.Services;
	using DevExpress.XtraReports.Web.QueryBuilder.Native.Services;
	using DevExpress.XtraReports.Web.WebDocumentViewer.Native.Services;

	/// <summary>
	/// Passes the routes of the designer, viewer and query builder controllers to the base as
	/// the request prefixes.
	/// </summary>
	public class ReportDesignerJSContentGenerator : ReportDesignerJSContentGeneratorBase {
		public ReportDesignerJSContentGenerator(ILocalizationInfoProvider localizationInfoProvider, IEncodingService encodingService, IReportDesignerUriProvider reportDesignerUriProvider, IWebDocumentViewerUriProvider webDocumentViewerUriProvider, IQueryBuilderUriProvider queryBuilderUriProvider) 
			: base(ReportDesignerController.DefaultUri, WebDocumentViewerController.DefaultUri, QueryBuilderController.DefaultUri, localizationInfoProvider, encodingService, reportDesignerUriProvider, webDocumentViewerUriProvider, queryBuilderUriProvider) {
		}
		/// <summary>
		/// localVarName is not used. Every model is written into stb by a JSON object generator.
		/// </summary>
		protected override IJsAssignmentGenerator GetAssignmentGenerator(StringBuilder stb, IEncodingService encodingService, string localVarName) {
			return GetJsonObjectGenerator(stb, encodingService);
		}
		/// <summary>
		/// Writes an object holding the client-side events under "callbacks" and the model under
		/// "initializationData", then closes it. jsonModelString is appended raw, so it must
		/// already be valid JSON, because it is not encoded again.
		/// </summary>
		public static void GenerateInitializedModel(StringBuilder stb, IEncodingService encodingService, string jsonModelString, ReportDesignerClientSideEvents events) {
			GetJsonObjectGenerator(stb, encodingService)
				.AppendContractRaw("callbacks", events)
				.AppendRaw("initializationData", jsonModelString)
				.Close();
		}
		/// <summary>
		/// Shared by the override and the static method, so both emit the same object format.
		/// </summary>
		static IJsAssignmentGenerator GetJsonObjectGenerator(StringBuilder stb, IEncodingService encodingService) {
			return new JsJsonObjectGenerator(stb, encodingService);
		}
	}
}
