/*
 * Drives the designer route /DXXRD and the query builder route /DXXQB with form posts and checks
 * their JSON answers. The areas covered are script validation, code completion tied to a cookie,
 * connection names, protected data-source round trips and connection passwords. Designer posts one
 * action and parses the answer, and ExampleApp.Json fails the test unless the response is JSON.
 * Completions depend on the layout sent earlier under the same client's cookie, so their order of
 * calls matters.
 */
namespace Reporting.Tests {
	using System.Linq;
	using System.Net;
	using System.Net.Http;
	using System.Text.Json;
	using System.Threading.Tasks;
	using DevExpress.AspNetCore.Reporting;
	using DevExpress.XtraReports.Web.ClientControls;
	using Microsoft.AspNetCore.Mvc.Testing;
	using Microsoft.Extensions.DependencyInjection;
	using Xunit;

	public class DesignerRequestTests : IClassFixture<ExampleApp> {
		/// <summary>
		/// Of its three item names, only title and total start with t, which is exactly what the
		/// completion assertions expect.
		/// </summary>
		const string Layout = "{\"Name\":\"Invoice\",\"Items\":[{\"Name\":\"title\"},{\"Name\":\"total\"},{\"Name\":\"footer\"}]}";
		readonly ExampleApp app;
		public DesignerRequestTests(ExampleApp app) {
			this.app = app;
		}
		async Task<JsonElement> Designer(HttpClient client, string actionKey, string arg) {
			return await ExampleApp.Json(await ExampleApp.Post(client, "/DXXRD", actionKey, arg));
		}
		[Fact]
		public async Task ScriptErrorsComeBackWithTheirPlace() {
			var client = app.CreateClient();
			var errors = await Designer(client, "validateScripts", JsonSerializer.Serialize(new { Scripts = "void Print() {\n\tint count = \"one\";\n}" }));
			var error = Assert.Single(errors.EnumerateArray());
			Assert.Equal(2, error.GetProperty("Line").GetInt32());
			Assert.Equal(14, error.GetProperty("Column").GetInt32());
			Assert.Equal("CS0029", error.GetProperty("ErrorNumber").GetString());
			Assert.Contains("string", error.GetProperty("ErrorText").GetString());
			Assert.False(error.GetProperty("IsWarning").GetBoolean());
			// A valid script yields an empty array rather than an error response.
			Assert.Empty((await Designer(client, "validateScripts", JsonSerializer.Serialize(new { Scripts = "void Print() { }" }))).EnumerateArray());
		}
		[Fact]
		public async Task CodeCompletionFollowsItsCookie() {
			var client = app.CreateClient();
			var set = await ExampleApp.Post(client, "/DXXRD", "setCodeDom", Layout);
			// Single also requires exactly one Set-Cookie header on the setCodeDom answer.
			Assert.Contains("httponly", set.Headers.GetValues("Set-Cookie").Single());
			string[] Completions(JsonElement answer) => answer.GetProperty("Completions").EnumerateArray().Select(x => x.GetString()).ToArray();

			Assert.Equal(new[] { "title", "total" }, Completions(await Designer(client, "getCompletions", "t")));
			// A second client that drops cookies gets no completions, so the layout is kept per
			// cookie and not shared across clients.
			var withoutCookie = app.CreateClient(new WebApplicationFactoryClientOptions { HandleCookies = false });
			Assert.Empty(Completions(await Designer(withoutCookie, "getCompletions", "t")));
			// After cleanCodeCompletion the same cookie finds nothing, so the stored layout is
			// dropped, not merely hidden.
			await Designer(client, "cleanCodeCompletion", "");
			Assert.Empty(Completions(await Designer(client, "getCompletions", "t")));
		}
		[Fact]
		public async Task ConnectionsComeFromTheSettingsFile() {
			var connections = await Designer(app.CreateClient(), "getConnections", "");
			// EnumerateObject keeps the JSON property order, so the connections must arrive as
			// Northwind and then Sales.
			Assert.Equal(new[] { "Northwind", "Sales" }, connections.EnumerateObject().Select(x => x.Name));
		}
		[Fact]
		public async Task SavedDataSourceIsProtectedAndReadsBack() {
			var client = app.CreateClient();
			string dataSource = "{\"name\":\"Orders\",\"connection\":{\"connectionName\":\"Sales\"}}";
			// The answer is a JSON string holding the protected form. Unprotecting it through the
			// app's converter must give back the exact text that was sent, and loading it must
			// return that same raw JSON, whitespace included.
			string saved = (await Designer(client, "saveDataSource", dataSource)).GetString();
			Assert.Equal(dataSource, app.Services.GetRequiredService<ISecureDataConverter>().Unprotect(saved));
			Assert.Equal(dataSource, (await Designer(client, "loadDataSource", saved)).GetRawText());

			// Replacing the last four characters of the protected value corrupts it, and the app
			// must answer 400 rather than load anything.
			var tampered = await ExampleApp.Post(client, "/DXXRD", "loadDataSource", saved.Substring(0, saved.Length - 4) + "AAAA");
			Assert.Equal(HttpStatusCode.BadRequest, tampered.StatusCode);
			// Archive is not among the connections listed above, so saving a data source that
			// names it gets 404.
			var unknownConnection = await ExampleApp.Post(client, "/DXXRD", "saveDataSource", dataSource.Replace("Sales", "Archive"));
			Assert.Equal(HttpStatusCode.NotFound, unknownConnection.StatusCode);
		}
		[Fact]
		public async Task QueryBuilderOpensANamedConnection() {
			async Task<HttpResponseMessage> Open(WebApplicationFactory<Program> factory, string name) {
				return await ExampleApp.Post(factory.CreateClient(), "/DXXQB", "openConnection", name);
			}
			var hidden = await ExampleApp.Json(await Open(app, "Northwind"));
			Assert.Equal("Northwind", hidden.GetProperty("database").GetString());
			// By default the opened connection carries no password property at all, not even a
			// null one.
			Assert.False(hidden.TryGetProperty("password", out _));
			Assert.Equal(HttpStatusCode.NotFound, (await Open(app, "Archive")).StatusCode);

			// WithWebHostBuilder derives a separate host that adds the passing option on top of
			// the app's own configuration. Only that host returns the password.
			var passing = app.WithWebHostBuilder(builder => builder.ConfigureServices(services => services.ConfigureReportingServices(configurator =>
				configurator.ConfigureReportDesigner(designer => designer.AllowPassingDataSourceConnectionParametersToClient()))));
			Assert.Equal("secret", (await ExampleApp.Json(await Open(passing, "Northwind"))).GetProperty("password").GetString());
		}
	}
}
