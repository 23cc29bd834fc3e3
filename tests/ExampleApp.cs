// The library keeps its containers and the password flag in static fields, so the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Reporting.Tests {
	using System.Collections.Generic;
	using System.Net.Http;
	using System.Text.Json;
	using System.Threading.Tasks;
	using Microsoft.AspNetCore.Hosting;
	using Microsoft.AspNetCore.Mvc.Testing;
	using Xunit;

	// The example app as its start command runs it. The library registers IHttpContextAccessor as scoped, which the
	// host's scope validation in Development refuses at start, so the app runs in Production as `dotnet run` does.
	public class ExampleApp : WebApplicationFactory<Program> {
		protected override void ConfigureWebHost(IWebHostBuilder builder) {
			builder.UseEnvironment("Production");
		}
		public static Task<HttpResponseMessage> Post(HttpClient client, string route, string actionKey, string arg) {
			var form = new Dictionary<string, string> { ["actionKey"] = actionKey };
			if(arg != null)
				form["arg"] = arg;
			return client.PostAsync(route, new FormUrlEncodedContent(form));
		}
		public static async Task<JsonElement> Json(HttpResponseMessage response) {
			Assert.Equal("application/json", response.Content.Headers.ContentType.MediaType);
			return JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;
		}
	}
}
