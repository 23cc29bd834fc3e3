/*
 * Fetches the designer page from the example app and checks the script that initializes the
 * designer. GetModel requires three pieces in order: the template script, then the designer div,
 * then the binding script. It returns the text from the start of the binding call up to its
 * element argument, and both tests assert on that slice.
 */
namespace Reporting.Tests {
	using System.Threading.Tasks;
	using Xunit;

	public class DesignerPageTests : IClassFixture<ExampleApp> {
		readonly ExampleApp app;
		public DesignerPageTests(ExampleApp app) {
			this.app = app;
		}
		async Task<string> GetModel(string url) {
			string page = await app.CreateClient().GetStringAsync(url);
			int template = page.IndexOf("<script type=\"text/html\" id=\"report-designer-template\">");
			int div = page.IndexOf("<div id=\"designer\" style=\"width:100%;height:800px\" data-bind=\"dxReportDesigner:$data\"></div>");
			int script = page.IndexOf("(function(){ko.applyBindings(");
			// Passing the page as the message prints the whole page when the order check fails.
			Assert.True(template >= 0 && div > template && script > div, page);
			// The length is the end marker's index minus the start, so the slice stops just before
			// the element argument and ends with the model's closing braces, which the EndsWith
			// check below relies on. If the end marker is missing, IndexOf gives -1, the length
			// goes negative and Substring throws.
			return page.Substring(script, page.IndexOf(", $(\"#designer\")[0]);})()", script) - script);
		}
		[Fact]
		public async Task DesignerPageHoldsTemplateDivAndInitializationData() {
			string model = await GetModel("/Home/Designer");
			Assert.StartsWith("(function(){ko.applyBindings({\"callbacks\":{\"BeforeRender\":onBeforeRender,\"PreviewDocumentReady\":onPreviewDocumentReady},\"initializationData\":{", model);
			foreach(string pair in new[] {
				"\"reportUrl\":\"Reports/Invoice.xml\"",
				"\"report\":{\"Name\":\"Invoice\",\"Items\":[{\"Name\":\"title\",\"Text\":\"Invoice 1001\"}",
				"\"dataSources\":{\"Products\":[{\"Name\":\"Chair\",\"Price\":40},{\"Name\":\"Table\",\"Price\":120}],\"Customers\":[{\"Name\":\"Ann Lee\",\"City\":\"Oslo\"}]}",
				"\"subreports\":{\"Catalog\":\"Reports/Catalog.xml\"}",
				"\"menuItems\":[]",
				"\"wizardSettings\":{\"UseMasterDetailWizard\":true}",
				"\"rightToLeft\":false",
				"\"reportDesignerHandlerUri\":\"/DXXRD\",\"reportPreviewHandlerUri\":\"/DXXRDV\",\"queryBuilderHandlerUri\":\"/DXXQB\"}}" })
				Assert.Contains(pair, model);
			// This is the value the viewer tests expect as the Invoice export password, so it must
			// not leak into the designer's initialization data.
			Assert.DoesNotContain("invoice-secret", model);
		}
		[Fact]
		public async Task OtherHandlerUrisReachTheModel() {
			// With the mirror query, all three handler URIs are expected to carry the /mirror
			// prefix.
			string model = await GetModel("/Home/Designer?mirror");
			Assert.EndsWith("\"reportDesignerHandlerUri\":\"/mirror/DXXRD\",\"reportPreviewHandlerUri\":\"/mirror/DXXRDV\",\"queryBuilderHandlerUri\":\"/mirror/DXXQB\"}}", model);
		}
	}
}
