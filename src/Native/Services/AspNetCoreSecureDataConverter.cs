/*
 * Encrypts and decrypts data-source text with ASP.NET Core Data Protection, using a protector
 * dedicated to one fixed purpose string.
 */
namespace DevExpress.AspNetCore.Reporting.Native.Services {
	using Microsoft.AspNetCore.DataProtection;
	using DevExpress.XtraReports.Web.ClientControls;
	using Microsoft.Extensions.DependencyInjection;

	public class AspNetCoreSecureDataConverter : ISecureDataConverter {
		/// <summary>
		/// Only text protected under this same purpose can be unprotected. Unprotect throws on text
		/// made with another purpose or on altered text.
		/// </summary>
		const string DataProtectorPurpose = "DevExpress.Reporting.DataSourceProtector";
		IDataProtector dataProtector;
		public AspNetCoreSecureDataConverter(IDataProtectionProvider protectionProvider) {
			var protection = protectionProvider ?? GetDefaultDataProtectionProvider();
			dataProtector = protection.CreateProtector(DataProtectorPurpose);
		}
		public string Protect(string entity) {
			return dataProtector.Protect(entity);
		}
		public string Unprotect(string protectedEntity) {
			return dataProtector.Unprotect(protectedEntity);
		}
		/// <summary>
		/// Used when no provider is injected. It builds a separate provider from a fresh
		/// collection, independent of the application's own data-protection setup.
		/// </summary>
		IDataProtectionProvider GetDefaultDataProtectionProvider() {
			var services = new ServiceCollection();
			services.AddDataProtection();
			return services.BuildServiceProvider().GetService<IDataProtectionProvider>();
		}
	}
}
