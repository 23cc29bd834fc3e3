/*
 * Resolves report-related paths against the application's content root instead of a web server.
 */
namespace DevExpress.AspNetCore.Reporting.Native.Services {
	using System.IO;
	using DevExpress.Utils;
	using Microsoft.AspNetCore.Hosting;

	public class WebDocumentViewerUrlResolver : UrlResolver {
		IHostingEnvironment hostingEnvironment;
		object stubServer;
		public WebDocumentViewerUrlResolver(IHostingEnvironment hostingEnvironment) {
			this.hostingEnvironment = hostingEnvironment;
			this.stubServer = new object();
		}
		/// <summary>
		/// With a hosting environment, the base class sees a non-null placeholder server object.
		/// MapPath then joins the URL to ContentRootPath, for example "Reports/a.repx" under the
		/// content root.
		/// </summary>
		protected override object Server => hostingEnvironment != null ? stubServer : base.Server;
		public override string MapPath(string url) {
			if(hostingEnvironment == null)
				return base.MapPath(url);
			return Path.Combine(hostingEnvironment.ContentRootPath, url);
		}
	}
}
