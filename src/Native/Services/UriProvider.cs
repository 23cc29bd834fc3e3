/*
 * Serves the viewer, designer and query builder URI interfaces from one type.
 */
namespace DevExpress.AspNetCore.Reporting.Native.Services {
	using DevExpress.XtraReports.Web.Native.ClientControls.Services;
	using DevExpress.XtraReports.Web.WebDocumentViewer.Native.Services;
	using DevExpress.XtraReports.Web.ReportDesigner.Native.Services;
	using DevExpress.XtraReports.Web.QueryBuilder.Native.Services;

	public class UriProvider : UriProviderServiceBase, IWebDocumentViewerUriProvider, IReportDesignerUriProvider, IQueryBuilderUriProvider {
		/// <summary>
		/// Both methods request the absolute form, so "DXXQB" becomes "/DXXQB" either way.
		/// </summary>
		public string GetAbsoluteUri(string relativePath) {
			return GetUri(relativePath, true);
		}
		public string GetUri(string relativePath) {
			return GetUri(relativePath, true);
		}
	}
}
