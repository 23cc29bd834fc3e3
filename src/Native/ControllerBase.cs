/*
 * Connects the shared reporting request managers to ASP.NET Core MVC and produces the host markup
 * for client controls. ControllerBase.ProcessRequest gathers the query string on GET, or the form
 * fields otherwise, into a NameValueCollection. It passes that to the injected request manager. A
 * binary result goes back as a file download. Any other result goes through ActionResultWrapper,
 * which writes it through a WebApiHttpResponse over the live response. ClientControlHtmlGenerator
 * builds the div and the knockout binding script that HtmlContentBuilderBase emits.
 */
namespace DevExpress.AspNetCore.Reporting.Native {
	using System.Collections.Generic;
	using System.Threading.Tasks;
	using DevExpress.XtraReports.Web.Native.ClientControls;
	using DevExpress.XtraReports.Web.Native.ClientControls.Services;
	using Microsoft.AspNetCore.Http;
	using Microsoft.AspNetCore.Http.Features;
	using Microsoft.AspNetCore.Mvc;
	using Microsoft.Net.Http.Headers;
	using System.Collections.Specialized;
	using Microsoft.Extensions.Primitives;

	/// <summary>
	/// Defers writing until MVC executes the result, so the manager's result writes straight into
	/// the current HttpResponse.
	/// </summary>
	public class ActionResultWrapper : ActionResult {
		protected readonly HttpActionResultBase response;
		public ActionResultWrapper(HttpActionResultBase response) {
			this.response = response;
		}
		public override void ExecuteResult(ActionContext actionContext) {
			response.Write(new WebApiHttpResponse(actionContext.HttpContext.Response));
		}
	}
	public class ClientControlHtmlGenerator {
		/// <summary>
		/// With Name "viewer" and the default sizes, this gives &lt;div id="viewer"
		/// style="width:100%;height:100%" data-bind="binding:$data"&gt;&lt;/div&gt;. Empty settings
		/// drop their attribute.
		/// </summary>
		public static string GenerateHtmlElement(ClientControlSettingsBase settings, string dataPropertyName, string dataBindingName) {
			var cssClass = string.IsNullOrEmpty(settings.CssClassName) ? null : $" class=\"{settings.CssClassName}\"";
			var id = string.IsNullOrEmpty(settings.Name) ? null: $" id=\"{settings.Name}\"";
			var widthStyle = string.IsNullOrEmpty(settings.Width) ? null : $"width:{settings.Width}";
			var heightStyle = string.IsNullOrEmpty(settings.Height) ? null : $"height:{settings.Height}";
			var joinedStyles = string.Join(";", new [] { widthStyle, heightStyle });
			var styleAttribute = string.IsNullOrEmpty(joinedStyles) ? null : $@" style=""{joinedStyles}""";
			return $@"<div{id}{cssClass}{styleAttribute} data-bind=""{dataBindingName}:{dataPropertyName}""></div>";
		}
		/// <summary>
		/// Braces are doubled to escape them in the interpolated string. The script applies
		/// jsObject's bindings to the element whose id is elementId, so that id must match the
		/// div's Name.
		/// </summary>
		public static string GetBindingScriptElement(string jsObject, string elementId) {
			return
$"<script type=\"text/javascript\">\r\n(function(){{ko.applyBindings({jsObject}, $(\"#{elementId}\")[0]);}})()\r\n</script>";
		}
	}
	public class ControllerBase : Controller {
		IRequestManager requestManager;
		public ControllerBase(IRequestManager requestManager) {
			this.requestManager = requestManager;
			// Runs each time a controller is constructed, which is before any request reaches the
			// manager.
			RequestManagerBase.InitializeSecureDefaults();
		}
		protected async Task<IActionResult> ProcessRequest() {
			IEnumerable<KeyValuePair<string, StringValues>> requestData = null;
			if(HttpContext.Request.Method == "GET") {
				requestData = HttpContext.Request.Query;
			} else {
				requestData = await HttpContext.Request.ReadFormAsync();
			}
			var queryString = new NameValueCollection();
			// Each StringValues is converted to one string, so a key sent with several values
			// reaches the manager as a single comma-joined value.
			foreach(var request in requestData) {
				queryString[request.Key] = request.Value;
			}
			var result = requestManager.ProcessRequest(queryString);
			// A binary result skips the manager's own writer. The Content-Disposition header is
			// set only when both a file name and a disposition type are present; otherwise the
			// file is sent without one.
			if(result is BinaryHttpActionResult binaryResult) {
				if(!string.IsNullOrEmpty(binaryResult.FileName) && !string.IsNullOrEmpty(binaryResult.ContentDisposition)) {
					var contentDisposition = new ContentDispositionHeaderValue(binaryResult.ContentDisposition);
					// The MIME form is set first, so the HTTP form after it keeps both the plain
					// filename and the encoded filename* parameter, and non-ASCII names survive.
					contentDisposition.SetMimeFileName(binaryResult.FileName);
					contentDisposition.SetHttpFileName(binaryResult.FileName);
					Response.Headers["Content-Disposition"] = contentDisposition.ToString();
				}
				return new FileContentResult(binaryResult.Bytes, binaryResult.ContentType);
			}
			return new ActionResultWrapper(result);
		}
	}
}
