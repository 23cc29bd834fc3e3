/*
 * Turns a string into a quoted JavaScript string literal escaped by the default JavaScriptEncoder.
 * Null becomes the bare literal null.
 */
namespace DevExpress.AspNetCore.Reporting.Native.Services {
	using System.Text.Encodings.Web;

	using DevExpress.XtraReports.Web.Native.ClientControls.Services;

	public class AspNetCoreEncodingService : IEncodingService {
		public string EncodeJavaScriptString(string javascriptCode) {
			if(javascriptCode == null)
				return "null";
			return "\"" + JavaScriptEncoder.Default.Encode(javascriptCode) + "\"";
		}
	}
}
