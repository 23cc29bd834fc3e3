/*
 * Exercises the viewer route /DXXRDV: opening a report, exporting it, the error codes for unknown
 * input, and the export password switch. StoragePath points to the content root's Storage folder,
 * with one subfolder per storage and one file per document id. The tests read those files to see
 * what the app stored.
 */
namespace Reporting.Tests {
	using System.IO;
	using System.Net;
	using System.Text;
	using System.Threading.Tasks;
	using DevExpress.AspNetCore.Reporting;
	using DevExpress.XtraReports.Web.WebDocumentViewer.Native;
	using Microsoft.AspNetCore.Hosting;
	using Microsoft.Extensions.DependencyInjection;
	using Xunit;

	public class ViewerRequestTests : IClassFixture<ExampleApp> {
		readonly ExampleApp app;
		public ViewerRequestTests(ExampleApp app) {
			this.app = app;
		}
		string StoragePath(string folder, string id) {
			return Path.Combine(app.Services.GetRequiredService<IWebHostEnvironment>().ContentRootPath, "Storage", folder, id);
		}
		[Fact]
		public async Task OpenedReportExportsAsAnAttachment() {
			var client = app.CreateClient();
			var opened = await ExampleApp.Json(await client.GetAsync("/DXXRDV?actionKey=openReport&arg=Reports/Catalog.xml"));
			string id = opened.GetProperty("documentId").GetString();
			Assert.Equal("Catalogue été", opened.GetProperty("documentName").GetString());
			// The document and the report layout are stored under the same id, and the layout file
			// holds the report's name.
			Assert.True(File.Exists(StoragePath("Documents", id)));
			Assert.Contains("Catalogue été", File.ReadAllText(StoragePath("Reports", id)));

			var exported = await ExampleApp.Post(client, "/DXXRDV", "exportTo", id);
			Assert.Equal(HttpStatusCode.OK, exported.StatusCode);
			Assert.Equal("text/plain", exported.Content.Headers.ContentType.MediaType);
			Assert.Equal("attachment", exported.Content.Headers.ContentDisposition.DispositionType);
			// Because the name contains é, it is read from the filename* parameter, which
			// HttpClient decodes into FileNameStar.
			Assert.Equal("Catalogue été.txt", exported.Content.Headers.ContentDisposition.FileNameStar);
			string text = "Spring catalog\nChair\nTable";
			Assert.Equal(text, Encoding.UTF8.GetString(await exported.Content.ReadAsByteArrayAsync()));
			// The exported storage must hold the same text that the response carried.
			Assert.Equal(text, File.ReadAllText(StoragePath("Exported", id)));
		}
		[Fact]
		public async Task UnknownDocumentOrReportGetsNotFound() {
			var client = app.CreateClient();
			var unknownDocument = await ExampleApp.Post(client, "/DXXRDV", "exportTo", "0123456789abcdef");
			var unknownReport = await ExampleApp.Post(client, "/DXXRDV", "openReport", "Reports/Missing.xml");
			// Post leaves arg out of the form when it is null, so this checks a missing argument,
			// which must get 400 rather than 404.
			var noArg = await ExampleApp.Post(client, "/DXXRDV", "exportTo", null);
			Assert.Equal(HttpStatusCode.NotFound, unknownDocument.StatusCode);
			Assert.Equal("Unknown document: 0123456789abcdef", (await ExampleApp.Json(unknownDocument)).GetProperty("error").GetString());
			Assert.Equal(HttpStatusCode.NotFound, unknownReport.StatusCode);
			Assert.Equal(HttpStatusCode.BadRequest, noArg.StatusCode);
		}
		[Fact]
		public async Task ExportPasswordReachesTheClientOnlyWhenEnabled() {
			async Task<string> OpenInvoice(Microsoft.AspNetCore.Mvc.Testing.WebApplicationFactory<Program> factory) {
				var opened = await ExampleApp.Json(await ExampleApp.Post(factory.CreateClient(), "/DXXRDV", "openReport", "Reports/Invoice.xml"));
				return opened.GetProperty("exportPassword").GetString();
			}
			// A JSON null comes back from GetString as null, so this asserts the password is sent
			// as null by default.
			Assert.Null(await OpenInvoice(app));
			try {
				var enabled = app.WithWebHostBuilder(builder => builder.ConfigureServices(services => services.ConfigureReportingServices(configurator =>
					configurator.ConfigureWebDocumentViewer(viewer => viewer.EnablePassingExportOptionsPasswordsToClient()))));
				Assert.Equal("invoice-secret", await OpenInvoice(enabled));
			} finally {
				// Enabling the option sets a static flag that would otherwise stay true for every
				// later test in the process, so it is reset even when an assertion fails.
				ExportingStrategy.AllowSendPasswordsToClient = false;
			}
		}
	}
}
