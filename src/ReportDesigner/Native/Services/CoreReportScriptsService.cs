/*
 * Backs the designer's script editor: it compiles report scripts to report errors and serves code
 * completion through CodeCompletionRequestManager. Each call creates and disposes its own manager,
 * so state carries between calls only through cookies. SetCodeDom writes the manager's cookies
 * into the response as HttpOnly. GetCompletions and Clean copy the incoming request cookies into a
 * new manager before delegating. All cookie handling needs a current HttpContext from the
 * accessor.
 */
namespace DevExpress.AspNetCore.Reporting.ReportDesigner.Native.Services {
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using DevExpress.XtraReports.Native;
    using DevExpress.XtraReports.Native.CodeCompletion;
    using DevExpress.XtraReports.Web.Native.ClientControls;
    using DevExpress.XtraReports.Web.ReportDesigner.Native.Services;
    using Microsoft.AspNetCore.Http;
	
	public class CoreReportScriptsService : IReportScriptsService {
		readonly IHttpContextAccessor contextAccessor;

		public CoreReportScriptsService(IHttpContextAccessor contextAccessor) {
			this.contextAccessor = contextAccessor;
		}
		/// <summary>
		/// Copies every request cookie, not only those written by SetCodeDom; with no cookies the
		/// manager's collection is left as is.
		/// </summary>
		void SetCookie(CodeCompletionRequestManager manager) {
			HttpContext context = contextAccessor.HttpContext;
			if(context.Request.Cookies.Count > 0) {
				foreach(var item in context.Request.Cookies) {
					manager.CookieCollection.Add(new Cookie(item.Key, item.Value));
				}
			}
		}
		/// <summary>
		/// Deserializes the layout JSON into a report, compiles its scripts and converts each
		/// CompilerError, warnings included; an empty array means nothing was reported.
		/// </summary>
		public ScriptsErrorModel[] Validate(string reportLayout) {
			var report = ReportLayoutJsonSerializer.CreateReportFromJson(reportLayout);
			var cSharpCompilerErrors = new List<ScriptsErrorModel>();

			foreach(CompilerError error in report.ValidateScripts()) {
				cSharpCompilerErrors.Add(new ScriptsErrorModel() {
					Column = error.Column,
					ErrorNumber = error.ErrorNumber,
					ErrorText = error.ErrorText,
					IsWarning = error.IsWarning,
					Line = error.Line
				});
			}

			return cSharpCompilerErrors.ToArray();
		}

		public ResponseCompletionContainer GetCompletions(GetCompletionsRequest request) {
			using(var manager = new CodeCompletionRequestManager()) {
				SetCookie(manager);
				return manager.GetCompletions(request);
			}
		}

		/// <summary>
		/// Unlike the other two calls, this one does not copy request cookies in; it sends out
		/// whatever cookies the manager produced.
		/// </summary>
		public SetCodeDomResponse SetCodeDom(SetCodeDomRequest request) {
			using(var manager = new CodeCompletionRequestManager()) {
				SetCodeDomResponse result = manager.SetReportLayoutJSON(request);
				if(manager.CookieCollection != null && manager.CookieCollection.Count > 0) {
					foreach(Cookie item in manager.CookieCollection) {
						// HttpOnly keeps these cookies out of client script while the browser
						// still returns them on later completion requests.
						contextAccessor.HttpContext.Response.Cookies.Append(item.Name, item.Value, new CookieOptions() { HttpOnly = true });
					}
				}
				return result;
			}
		}

		public CleanResponse Clean(CleanRequest request) {
			using(var manager = new CodeCompletionRequestManager()) {
				SetCookie(manager);
				return manager.Clean(request);
			}
		}
	}
}
