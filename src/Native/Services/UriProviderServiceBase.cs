/*
 * Builds a URI from a relative path, prefixing "/" only when the absolute form is requested.
 */
namespace DevExpress.AspNetCore.Reporting.Native.Services {
	public abstract class UriProviderServiceBase {
		protected string GetUri(string relativePath, bool absoluteUriRequested) {
			if(absoluteUriRequested) {
				return "/" + relativePath;
			} else {
				return relativePath;
			}
		}
	}
}
