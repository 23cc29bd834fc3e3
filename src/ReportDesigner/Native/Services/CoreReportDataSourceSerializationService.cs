/*
 * Specializes the base data source serialization service with its own pattern for cutting a
 * parameters key, and makes TrimParametersKey protected internal.
 */
namespace DevExpress.AspNetCore.Reporting.ReportDesigner.Native.Services {
    using DevExpress.DataAccess.Web;
    using DevExpress.XtraReports.Web.ClientControls;
    using DevExpress.XtraReports.Web.ReportDesigner.Native.Services;

    public class CoreReportDataSourceSerializationService : ReportDataSourceSerializationService {
        /// <summary>
        /// Matches a JSON object with exactly one string property whose value is letters, digits,
        /// hyphens or underscores; for {"conn":"abc123"}, key is conn and value is abc123.
        /// </summary>
        protected override string CutParametersKeyRegex { get { return "^{\"(?<key>.+)\":\"(?<value>[\\da-zA-Z-_]+)\"}$"; } }
        public CoreReportDataSourceSerializationService(ISecureDataConverter secureDataConverter, IDataSourceWizardConnectionStringsProvider dataSourceWizardConnectionStringsProvider, IConnectionProviderFactory connectionProviderFactory)
            : base(secureDataConverter, dataSourceWizardConnectionStringsProvider, connectionProviderFactory) { }

        /// <summary>
        /// Only forwards to the base implementation; the override exists to widen access to
        /// protected internal.
        /// </summary>
        protected override internal string TrimParametersKey(string parametersJson) {
            return base.TrimParametersKey(parametersJson);
        }
    }
}
