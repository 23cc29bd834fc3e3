namespace DevExpress.AspNetCore.Reporting.QueryBuilder {
	using System.Threading.Tasks;
	using DevExpress.AspNetCore.Reporting.Native;
	using Microsoft.AspNetCore.Http;
	using Microsoft.AspNetCore.Mvc;
	using Microsoft.Net.Http.Headers;
	using DevExpress.XtraReports.Web.Native.ClientControls;
	using DevExpress.XtraReports.Web.Native.ClientControls.Services;
	using DevExpress.XtraReports.Web.QueryBuilder.Native.Services;

	/// <summary>
	/// The route is the same "DXXQB" prefix that the designer script generator is given, so both
	/// must change together.
	/// </summary>
	[Route(DefaultUri)]
	public class QueryBuilderController : DevExpress.AspNetCore.Reporting.Native.ControllerBase {
		public const string DefaultUri = "DXXQB";
		public QueryBuilderController(IQueryBuilderRequestManager reportDesignerRequestManager) 
			: base(reportDesignerRequestManager) { }
		/// <summary>
		/// The empty route makes the controller root itself the single endpoint for both GET and
		/// POST requests.
		/// </summary>
		[Route("")]
		public Task<IActionResult> Invoke() {
			return ProcessRequest();
		}
	}
}
