/*
 * Gives the data source wizard the connection names found in appsettings.json, each name serving
 * as its own description.
 */
namespace DevExpress.AspNetCore.Reporting.ReportDesigner.Native.Services {
    using System.Collections.Generic;
    using System.Linq;
    using DevExpress.DataAccess.ConnectionParameters;
    using DevExpress.DataAccess.Native.Sql;
    using DevExpress.DataAccess.Native.Web;
    using DevExpress.DataAccess.Web;

    public class ConfigFileDataSourceWizardConnectionStringsProvider : IDataSourceWizardConnectionStringsProvider {
        public Dictionary<string, string> GetConnectionDescriptions() {
            // Maps every connection key to itself, so a connection named Nwind appears as Nwind ->
            // Nwind.
            return AspNetCoreAppConfigHelper.GetConnections().Keys.ToDictionary(x=> x, x=> x);
        }

        /// <summary>
        /// Always returns null, so this provider supplies no parameters for any name.
        /// </summary>
        public DataConnectionParametersBase GetDataConnectionParameters(string name) {
            return null;
        }
    }
}
