/*
 * Exposes the query builder endpoint at the DXXQB route and passes each request to the shared
 * ProcessRequest path with the query builder request manager.
 */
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
	/// The designer script generator and the designer settings take their query builder prefix
	/// from DefaultUri.
	/// </summary>
	[Route(DefaultUri)]
	public class QueryBuilderController : DevExpress.AspNetCore.Reporting.Native.ControllerBase {
		public const string DefaultUri = "DXXQB";
		public QueryBuilderController(IQueryBuilderRequestManager queryBuilderRequestManager) 
			: base(queryBuilderRequestManager) { }
		/// <summary>
		/// With an empty route and no verb attribute, this action answers at the controller route
		/// itself for GET and POST alike.
		/// </summary>
		[Route("")]
		public Task<IActionResult> Invoke() {
			return ProcessRequest();
		}
	}
}
