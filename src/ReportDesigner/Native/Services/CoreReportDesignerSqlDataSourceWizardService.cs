/*
 * SQL data source wizard service that resolves named connections from appsettings.json through
 * AspNetCoreAppConfigHelper.
 */
namespace DevExpress.AspNetCore.Reporting.ReportDesigner.Native.Services {
    using DevExpress.DataAccess.ConnectionParameters;
    using DevExpress.DataAccess.Native.Web;
    using DevExpress.DataAccess.Web;
    using DevExpress.XtraReports.Web.ReportDesigner.Native.Services;

    public class CoreReportDesignerSqlDataSourceWizardService : ReportDesignerSqlDataSourceWizardService {
        public CoreReportDesignerSqlDataSourceWizardService(SqlDataSourceWizardServiceContext dataSourceWizardServiceContext, ISqlDataSourceConnectionParametersPatcher connectionParametersPatcher, IConnectionProviderFactory connectionProviderFactory)
            : base(dataSourceWizardServiceContext, connectionParametersPatcher, connectionProviderFactory) { }

        /// <summary>
        /// Returns null when the name is not under ConnectionStrings; otherwise the parameters are
        /// parsed from the configured string.
        /// </summary>
        protected override DataConnectionParametersBase LoadParametersFromConfig(string name) {
            return AspNetCoreAppConfigHelper.LoadConnectionParameters(name);
        }
    }
}
