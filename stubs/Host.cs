// Stand-in for the host's part: the builder factory a view starts from, and the calls that run the library's registrator and configurator.
namespace DevExpress.AspNetCore {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Reflection;
	using DevExpress.AspNetCore.Internal;
	using Microsoft.AspNetCore.Builder;
	using Microsoft.AspNetCore.Mvc.Rendering;
	using Microsoft.Extensions.DependencyInjection;

	public class BuilderFactory {
		public BuilderFactory(IHtmlHelper htmlHelper) {
			HtmlHelper = htmlHelper;
		}
		public IHtmlHelper HtmlHelper { get; }
	}
	public static class ReportingHostExtensions {
		public static BuilderFactory Reporting(this IHtmlHelper htmlHelper) {
			return new BuilderFactory(htmlHelper);
		}
		public static IServiceCollection AddReporting(this IServiceCollection services) {
			foreach(var registrator in CreateImplementations<IServiceRegistrator>())
				registrator.Register(services);
			return services;
		}
		public static IApplicationBuilder UseReporting(this IApplicationBuilder app) {
			foreach(var configurator in CreateImplementations<IApplicationConfigurator>())
				configurator.Configure(app);
			return app;
		}
		// Looks in the loaded assemblies that use these stand-ins, and in the ones they reference, so the
		// library is found before anything has loaded it.
		static IEnumerable<T> CreateImplementations<T>() {
			string name = typeof(T).Assembly.GetName().Name;
			bool usesStandIns(Assembly assembly) => assembly.GetReferencedAssemblies().Any(x => x.Name == name);
			var users = AppDomain.CurrentDomain.GetAssemblies().Where(usesStandIns).ToList();
			return users.SelectMany(x => x.GetReferencedAssemblies()).Select(Assembly.Load).Where(usesStandIns).Concat(users).Distinct()
				.SelectMany(x => x.GetTypes())
				.Where(x => typeof(T).IsAssignableFrom(x) && x.IsClass && !x.IsAbstract)
				.Select(x => (T)Activator.CreateInstance(x)).ToList();
		}
	}
}
namespace DevExpress.AspNetCore.Internal {
	using Microsoft.AspNetCore.Builder;
	using Microsoft.Extensions.DependencyInjection;

	public interface IServiceRegistrator {
		void Register(IServiceCollection services);
	}
	public interface IApplicationConfigurator {
		void Configure(IApplicationBuilder applicationBuilder);
	}
}
