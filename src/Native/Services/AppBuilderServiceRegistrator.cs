/*
 * Adapts an IServiceCollection to the reporting library's registration interface, mapping each
 * Register call onto the matching Microsoft DI lifetime.
 */
namespace DevExpress.AspNetCore.Reporting.Native.Services {
	using System;
	using System.Linq;
	using DevExpress.DataAccess.Web;
	using DevExpress.XtraReports.Web.Native.ClientControls.Services;
	using Microsoft.Extensions.DependencyInjection;

	public class AppBuilderServiceRegistrator : IServiceContainerRegistrator, IServiceProvider {
		readonly IServiceCollection services;
		public AppBuilderServiceRegistrator(IServiceCollection services) {
			this.services = services;
		}
		/// <summary>
		/// Returns the first ServiceDescriptor registered for the type, meaning the registration
		/// record rather than a built instance, or null if there is none.
		/// </summary>
		public object GetService(Type serviceType) {
			return services.FirstOrDefault(x => x.ServiceType == serviceType);
		}
		/// <summary>
		/// A descriptor built from an instance is a singleton that always returns that same object.
		/// </summary>
		public void RegisterInstance<T>(T instance) {
			var descriptor = new ServiceDescriptor(typeof(T), instance);
			services.Add(descriptor);
		}
		public void RegisterScoped<T, TImpl>() where TImpl : T {
			services.AddScoped(typeof(T), typeof(TImpl));
		}
		public void RegisterSingleton<T, TImpl>() where TImpl : T {
			services.AddSingleton(typeof(T), typeof(TImpl));
		}
		public void RegisterTransient<T, TImpl>() where TImpl : T {
			services.AddTransient(typeof(T), typeof(TImpl));
		}
	}
}
