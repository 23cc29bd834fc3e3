// The library keeps its containers and the password flag in static fields, so the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Reporting.Tests {
	using System.Collections.Generic;
	using System.Net.Http;
	using System.Text.Json;
	using System.Threading.Tasks;
	using Microsoft.AspNetCore.Mvc.Testing;
	using Xunit;

	// The example app, in the Development environment with the host's scope validation on.
	public class ExampleApp : WebApplicationFactory<Program> {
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
