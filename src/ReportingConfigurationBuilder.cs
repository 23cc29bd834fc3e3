/*
 * Entry object for reporting setup. Each Configure method wraps the same IServiceCollection in a
 * new viewer, designer or query builder configuration builder, runs the caller's callback on it
 * synchronously, and returns itself so calls can chain.
 */
using System;
using DevExpress.AspNetCore.Reporting.ReportDesigner;
using DevExpress.AspNetCore.Reporting.WebDocumentViewer;
using Microsoft.Extensions.DependencyInjection;

namespace DevExpress.AspNetCore.Reporting {
    public class ReportingConfigurationBuilder {
        private readonly IServiceCollection serviceCollection;

        public ReportingConfigurationBuilder(IServiceCollection serviceCollection) {
            this.serviceCollection = serviceCollection;
        }

        /// <summary>
        /// The builder is dropped after the callback, and every effect lives in the service
        /// collection, so calling this twice only adds more registrations. A null callback makes
        /// Invoke throw NullReferenceException.
        /// </summary>
        public ReportingConfigurationBuilder ConfigureWebDocumentViewer(Action<WebDocumentViewerConfigurationBuilder> configure) {
            var builder = new WebDocumentViewerConfigurationBuilder(serviceCollection);
            configure.Invoke(builder);
            return this;
        }

        public ReportingConfigurationBuilder ConfigureReportDesigner(Action<ReportDesignerConfigurationBuilder> configure) {
            var builder = new ReportDesignerConfigurationBuilder(serviceCollection);
            configure.Invoke(builder);
            return this;
        }

        public ReportingConfigurationBuilder ConfigureQueryBuilder(Action<QueryBuilderConfigurationBuilder> configure) {
            var builder = new QueryBuilderConfigurationBuilder(serviceCollection);
            configure.Invoke(builder);
            return this;
        }
    }
}
