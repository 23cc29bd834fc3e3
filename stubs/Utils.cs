// Stand-in for the engine's utilities: argument guard and URL-to-path resolver.
namespace DevExpress.Utils {
	using System;
	using System.IO;

	public static class Guard {
		public static void ArgumentIsNotNullOrEmpty(string value, string name) {
			if(string.IsNullOrEmpty(value))
				throw new ArgumentException(name + " must not be null or empty.", name);
		}
	}
	public class UrlResolver {
		protected virtual object Server => null;
		public virtual string MapPath(string url) {
			return Path.GetFullPath(url);
		}
	}
}
