/*
 * Checks the viewer markup two ways: by fetching the app's viewer page, and by building viewers
 * with the reporting HTML helper inside a service scope of the app. Html resolves IHtmlHelper from
 * the scope and contextualizes it with a view context whose request services are that scope,
 * because ASP.NET Core HTML helpers need a view context before use. Render writes any IHtmlContent
 * to a string with the default HTML encoder, so markup and model text can be asserted as plain
 * strings.
 */
namespace Reporting.Tests {
	using System;
	using System.IO;
	using System.Text.Encodings.Web;
	using System.Threading.Tasks;
	using DevExpress.AspNetCore;
	using DevExpress.AspNetCore.Reporting.WebDocumentViewer;
	using Microsoft.AspNetCore.Hosting;
	using Microsoft.AspNetCore.Html;
	using Microsoft.AspNetCore.Http;
	using Microsoft.AspNetCore.Mvc.Rendering;
	using Microsoft.AspNetCore.Mvc.ViewFeatures;
	using Microsoft.Extensions.DependencyInjection;
	using Xunit;

	public class ViewerPageTests : IClassFixture<ExampleApp> {
		readonly ExampleApp app;
		public ViewerPageTests(ExampleApp app) {
			this.app = app;
		}
		// A view's HTML helper inside a request scope of the example app.
		public static BuilderFactory Html(IServiceScope scope) {
			var html = scope.ServiceProvider.GetRequiredService<IHtmlHelper>();
			((IViewContextAware)html).Contextualize(new ViewContext { HttpContext = new DefaultHttpContext { RequestServices = scope.ServiceProvider } });
			return html.Reporting();
		}
		public static string Render(IHtmlContent content) {
			var writer = new StringWriter();
			content.WriteTo(writer, HtmlEncoder.Default);
			return writer.ToString();
		}
		[Fact]
		public async Task ViewerPageHoldsTemplateDivAndBindingScript() {
			string page = await app.CreateClient().GetStringAsync("/Home/Viewer");
			int template = page.IndexOf("<script type=\"text/html\" id=\"report-viewer-template\">");
			int div = page.IndexOf("<div id=\"viewer\" style=\"width:100%;height:600px\" data-bind=\"dxReportViewer:$data\"></div>");
			int script = page.IndexOf("(function(){ko.applyBindings({");
			Assert.True(template >= 0 && div > template && script > div, page);
			// The slice ends before the text that closes the model and passes the viewer element,
			// so it lacks the model's final brace. That is why the assertions look for inner pairs
			// only.
			string model = page.Substring(script, page.IndexOf("}, $(\"#viewer\")[0]);})()", script) - script);
			Assert.Contains("\"handlerUri\":\"/DXXRDV\"", model);
			Assert.Contains("\"reportUrl\":\"Reports/Invoice.xml\"", model);
			Assert.Contains("\"reportName\":\"Invoice\"", model);
			Assert.Contains("\"callbacks\":{\"DocumentReady\":onDocumentReady}", model);
		}
		[Fact]
		public void BoundLayoutAndSettingsShowInTheModel() {
			using var scope = app.Services.CreateScope();
			var viewer = Html(scope).WebDocumentViewer("viewer")
				.RightToLeft(true).MobileMode(true).HandlerUri("reports/viewer").AllowUrlWithJsContent(true);
			// The layout is given as bytes rather than by URL, so reportUrl is expected to be
			// null. The name comes from the layout itself, with its accented letters written as
			// JSON escapes.
			viewer.OpenReportXmlLayout(File.ReadAllBytes(Path.Combine(scope.ServiceProvider.GetRequiredService<IWebHostEnvironment>().ContentRootPath, "Reports", "Catalog.xml")));
			string html = Render(viewer);
			foreach(string pair in new[] { "\"reportUrl\":null", "\"reportName\":\"Catalogue \\u00E9t\\u00E9\"", "\"menuItems\":[]", "\"rightToLeft\":true", "\"mobileMode\":true", "\"allowURLsWithJSContent\":true", "\"handlerUri\":\"/reports/viewer\"", "\"callbacks\":{}" })
				Assert.Contains(pair, html);
		}
		[Fact]
		public void ManualBindingNeedsAName() {
			using var scope = app.Services.CreateScope();
			// With auto-binding off, Build emits the template and a div bound to the viewerModel
			// variable. Rendering the viewer itself gives only the model JSON, which is why no <
			// may appear in it.
			var viewer = Html(scope).WebDocumentViewer("viewer").AutoBind(false);
			viewer.Bind("Reports/Invoice.xml");
			string markup = Render(viewer.Build("viewerModel"));
			Assert.Contains("id=\"report-viewer-template\"", markup);
			// Without a height setting the div is expected to fill 100% both ways, unlike the
			// 600px on the app's page.
			Assert.EndsWith("<div id=\"viewer\" style=\"width:100%;height:100%\" data-bind=\"dxReportViewer:viewerModel\"></div>" + Environment.NewLine, markup);
			string model = Render(viewer);
			Assert.StartsWith("{\"reportUrl\":\"Reports/Invoice.xml\",\"reportName\":\"Invoice\"", model);
			Assert.DoesNotContain("<", model);

			var unnamed = Html(scope).WebDocumentViewer().AutoBind(false);
			// A viewer built without a name cannot produce its div, and the error must name the
			// Name parameter.
			Assert.Equal("Name", Assert.Throws<ArgumentException>(() => unnamed.Build("viewerModel")).ParamName);
		}
	}
}
