namespace DevExpress.AspNetCore.Reporting.Native {
	using System.IO;
	using DevExpress.XtraReports.Web.Native.ClientControls;
	using Microsoft.AspNetCore.Http;

	/// <summary>
	/// Adapts the ASP.NET Core response to the reporting response interface.
	/// </summary>
	public class WebApiHttpResponse : IHttpResponse {
		readonly HttpResponse response;
		public WebApiHttpResponse(HttpResponse response) {
			this.response = response;
		}
		public int StatusCode { get => response.StatusCode; set => response.StatusCode = value; }
		public string ContentType { get => response.ContentType; set => response.ContentType = value; }
		public void AddHeader(string key, string value) {
			// Headers.Add throws if the key is already present.
			response.Headers.Add(key, value);
		}
		public void BinaryWrite(byte[] bytes) {
			using(var stream = new MemoryStream(bytes)) {
				// Writes synchronously to the response body, which servers that disallow
				// synchronous IO reject.
				stream.WriteTo(response.Body);
			}
		}
		/// <summary>
		/// Waits for the write to finish, so callers return after it and its exceptions reach them.
		/// </summary>
		public void Write(string content) {
			response.WriteAsync(content).GetAwaiter().GetResult();
		}
	}
}
