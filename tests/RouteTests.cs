/*
 * Sends the unknown action print to each of the three handler routes, once in the query string and
 * once as a form post. Both requests must get 400 with the same JSON error text.
 */
namespace Reporting.Tests {
	using System.Net;
	using System.Threading.Tasks;
	using Xunit;

	public class RouteTests : IClassFixture<ExampleApp> {
		readonly ExampleApp app;
		public RouteTests(ExampleApp app) {
			this.app = app;
		}
		[Theory]
		[InlineData("/DXXRDV")]
		[InlineData("/DXXRD")]
		[InlineData("/DXXQB")]
		public async Task EachRouteAnswersAnUnknownActionWithAnError(string route) {
			var client = app.CreateClient();
			var byQuery = await client.GetAsync(route + "?actionKey=print&arg=x");
			var byForm = await ExampleApp.Post(client, route, "print", "x");
			foreach(var response in new[] { byQuery, byForm }) {
				Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
				Assert.Equal("Unknown action: print", (await ExampleApp.Json(response)).GetProperty("error").GetString());
			}
		}
	}
}
