/*
 * Plugs the reporting services into the host. Register runs against the service collection: first
 * the shared library's standard registrations for the viewer, query builder and designer, then the
 * ASP.NET Core-specific implementations. Configure runs once the application is built. It
 * publishes the root service provider to the static containers and initializes the runtime
 * connection string provider from the hosting environment. Configure therefore has to run before
 * any code reads those containers.
 */
namespace DevExpress.AspNetCore.Reporting.Native {
	using System;
	using DevExpress.AspNetCore.Internal;
	using DevExpress.AspNetCore.Reporting.Native.Services;
	using DevExpress.AspNetCore.Reporting.ReportDesigner.Native.Services;
	using DevExpress.AspNetCore.Reporting.WebDocumentViewer.Native.Services;
	using DevExpress.DataAccess.Native.Web;
	using DevExpress.DataAccess.Web;
	using DevExpress.Utils;
	using DevExpress.XtraReports.Web.ClientControls;
	using DevExpress.XtraReports.Web.Native.ClientControls;
	using DevExpress.XtraReports.Web.Native.ClientControls.Services;
	using DevExpress.XtraReports.Web.QueryBuilder;
	using DevExpress.XtraReports.Web.QueryBuilder.Native;
	using DevExpress.XtraReports.Web.QueryBuilder.Native.Services;
	using DevExpress.XtraReports.Web.ReportDesigner;
	using DevExpress.XtraReports.Web.ReportDesigner.Native;
	using DevExpress.XtraReports.Web.ReportDesigner.Native.Services;
	using DevExpress.XtraReports.Web.WebDocumentViewer;
	using DevExpress.XtraReports.Web.WebDocumentViewer.Native;
	using DevExpress.XtraReports.Web.WebDocumentViewer.Native.Services;
	using Microsoft.AspNetCore.Builder;
	using Microsoft.AspNetCore.Http;
	using Microsoft.AspNetCore.Mvc;
	using Microsoft.Extensions.DependencyInjection;
	using DevExpress.AspNetCore.Reporting.ReportDesigner.Native;
	using Microsoft.AspNetCore.Hosting;

	public class ReportingConfigurator : IServiceRegistrator, IApplicationConfigurator {
		/// <summary>
		/// Each helper wraps the collection in a fresh AppBuilderServiceRegistrator. Registrations
		/// land directly in the collection, so no registrator state needs to be kept.
		/// </summary>
		internal static void RegisterSingleton<T, TImpl>(IServiceCollection services) where TImpl : class, T {
			var registrator = new AppBuilderServiceRegistrator(services);
			registrator.RegisterSingleton<T, TImpl>();
		}
		internal static void RegisterSingleton<T>(IServiceCollection services, T instance) {
			var registrator = new AppBuilderServiceRegistrator(services);
			registrator.RegisterInstance(instance);
		}
		internal static void RegisterTransient<T, TImpl>(IServiceCollection services) where TImpl : T {
			var registrator = new AppBuilderServiceRegistrator(services);
			registrator.RegisterTransient<T, TImpl>();
		}
		internal static void RegisterScoped<T, TImpl>(IServiceCollection services) where TImpl : T {
			var registrator = new AppBuilderServiceRegistrator(services);
			registrator.RegisterScoped<T, TImpl>();
		}
		void IServiceRegistrator.Register(IServiceCollection services) {
			var registrator = new AppBuilderServiceRegistrator(services);
			ClientControlCommonBootstrapper.RegisterStandardServices(registrator);
			WebDocumentViewerServiceConfigurator.RegisterStandardServices(registrator);
			QueryBuilderServiceConfigurator.RegisterStandardServices(registrator);
			ReportDesignerServiceConfigurator.RegisterStandardServices(registrator);
			// These come after the standard registrations. If a standard registration used the
			// same service type, this later one wins when a single instance is resolved.
			services.AddScoped<IDataSourceSerializationService, CoreReportDataSourceSerializationService>();
			services.AddTransient<IJSContentGenerator<ReportDesignerModel>, ReportDesignerJSContentGenerator>();
			services.AddTransient<IJSContentGenerator<WebDocumentViewerModel>, WebDocumentViewerJSContentGenerator>();
			// One UriProvider type serves all three URI interfaces. Being transient, each
			// resolution gets a new instance.
			services.AddTransient<IWebDocumentViewerUriProvider, UriProvider>();
			services.AddTransient<IReportDesignerUriProvider, UriProvider>();
			services.AddTransient<IQueryBuilderUriProvider, UriProvider>();
			services.AddTransient<IEncodingService, AspNetCoreEncodingService>();
			services.AddSingleton<ISecureDataConverter, AspNetCoreSecureDataConverter>();
			services.AddScoped<IReportSqlDataSourceWizardService, CoreReportDesignerSqlDataSourceWizardService>();
			services.AddScoped<ISqlDataSourceWizardService, CoreReportDesignerSqlDataSourceWizardService>();
			// Each factory resolves its service only when invoked, not when the factory is
			// created. A scoped factory captures its request-scope provider, so it returns that
			// scope's instance. If the service is not registered, the factory returns null.
			services.AddScoped<Func<IReportManagementService>>((provider) => {
				return () => {
					return provider.GetService<IReportManagementService>();
				};
			});
			// Singleton factories capture the root provider, so their services are resolved from
			// the application scope, not from a request.
			services.AddSingleton<Func<IStoragesCleaner>>((provider) => {
				return () => {
					return provider.GetService<IStoragesCleaner>();
				};
			});
			services.AddSingleton<Func<IConnectionProviderFactory>>((provider) => {
				return () => {
					return provider.GetService<IConnectionProviderFactory>();
				};
			});
			services.AddScoped<Func<IReportSqlDataSourceWizardService>>((provider) => {
				return () => {
					return provider.GetService<IReportSqlDataSourceWizardService>();
				};
			});
			services.AddSingleton<Func<ISqlDataSourceConnectionParametersPatcher>>((provider) => {
				return () => {
					return provider.GetService<ISqlDataSourceConnectionParametersPatcher>();
				};
			});
			services.AddScoped<UrlResolver, WebDocumentViewerUrlResolver>();
			services.AddScoped<IWebDocumentViewerReportResolver, WebDocumentViewerReportStorageExtensionReportResolver>();
			// A singleton, as the host's own HTTP context factory takes it from the root provider; it reads the
			// current request wherever it is resolved.
			services.AddSingleton<IHttpContextAccessor, HttpContextAccessor>();
			services.AddScoped<IReportScriptsService, CoreReportScriptsService>();
		}
		public void Configure(IApplicationBuilder applicationBuilder) {
			var applicationService = applicationBuilder.ApplicationServices;
			// The same root provider goes into all three static containers. HtmlContentBuilderBase
			// falls back to this provider when it has no HtmlHelper.
			DefaultReportDesignerContainer.Current = applicationService;
			DefaultWebDocumentViewerContainer.Current = applicationService;
			DefaultQueryBuilderContainer.Current = applicationService;
			RuntimeConnectionStringsProvider.StaticInitialize(applicationService.GetService<IHostingEnvironment>());
		}
	}
}
