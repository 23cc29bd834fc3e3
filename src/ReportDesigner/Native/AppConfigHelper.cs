/*
 * Reads connection strings from the app's appsettings.json under the content root and gives them
 * to the reporting data-access layer. StaticInitialize must run first. It stores the hosting
 * environment and swaps the library's default provider factory for this class's CreateDefault, so
 * library code that asks for a default provider gets this one. The configuration root is built on
 * first access and cached in a static field shared by every instance. If hosting is still unset at
 * that moment, ContentRootPath is read from null. AspNetCoreAppConfigHelper goes through
 * CreateDefault to list every configured connection or to parse one named connection.
 */
namespace DevExpress.AspNetCore.Reporting.ReportDesigner.Native {
    using System.Collections.Generic;
    using System.Linq;
    using DevExpress.DataAccess.ConnectionParameters;
    using DevExpress.DataAccess.Native;
    using DevExpress.DataAccess.Native.Sql;
    using DevExpress.DataAccess.Sql;
    using DevExpress.Data.Entity;
    using Microsoft.Extensions.Configuration;
    using Microsoft.AspNetCore.Hosting;

    internal class AspNetCoreAppConfigHelper : AppConfigHelper {
        /// <summary>
        /// Collects every child of the ConnectionStrings section and passes them to the inherited
        /// overload, which builds the dictionary keyed by connection name.
        /// </summary>
        public static Dictionary<string, SqlDataConnection> GetConnections() {
            IConnectionStringInfo[] connectionStringInfos = RuntimeConnectionStringsProvider.CreateDefault().GetConfigFileConnections();
            return GetConnections(connectionStringInfos);
        }
        /// <summary>
        /// Returns null when the name has no entry under ConnectionStrings; otherwise the raw
        /// string is parsed into connection parameters.
        /// </summary>
        public static DataConnectionParametersBase LoadConnectionParameters(string name) {
            string connectionString = RuntimeConnectionStringsProvider.CreateDefault().GetConnectionString(name);
            return connectionString == null ? null : ConnectionStringParser.Parse(connectionString);
        }
    }

    class RuntimeConnectionStringsProvider : IConnectionStringsProvider {
        /// <summary>
        /// Cached configuration root shared across all provider instances; it is built once and
        /// never rebuilt.
        /// </summary>
        static IConfigurationRoot config;
        static IConfigurationRoot Config { get {
                if(config == null) {
                    // Passing true to AddJsonFile makes appsettings.json optional, so a missing
                    // file yields an empty configuration rather than an exception.
                    config = new ConfigurationBuilder()
                         .SetBasePath(hosting.ContentRootPath)
                        .AddJsonFile("appsettings.json", true)
                        .Build();
                }
                return config;
            } }
        static IHostingEnvironment hosting;

        /// <summary>
        /// Must be called before anything reads Config, because the lazy builder needs
        /// hosting.ContentRootPath.
        /// </summary>
        internal static void StaticInitialize(IHostingEnvironment hosting) {
            RuntimeConnectionStringsProvider.hosting = hosting;
            // From here on, any library call to the default factory creates this class instead of
            // the library's own provider.
            DevExpress.DataAccess.Native.RuntimeConnectionStringsProvider.CreateDefault = CreateDefault;
        }

        internal static IConnectionStringsProvider CreateDefault() {
            return new RuntimeConnectionStringsProvider();
        }

        /// <summary>
        /// Returns an empty array; configured connections are exposed only through
        /// GetConfigFileConnections.
        /// </summary>
        public IConnectionStringInfo[] GetConnections() {
            return new IConnectionStringInfo[0];
        }
        public IConnectionStringInfo[] GetConfigFileConnections() {
            // Each child's key becomes the name and its value the runtime string, so
            // "ConnectionStrings": { "Nwind": "..." } yields one entry named Nwind.
            return Config.GetSection("ConnectionStrings").GetChildren().Select(cs => new ConnectionStringInfo() { Name = cs.Key, RunTimeConnectionString = cs.Value }).ToArray();
        }
        /// <summary>
        /// Always returns an info object, even for an unknown name; in that case
        /// RunTimeConnectionString is null because GetConnectionString reads a missing
        /// ConnectionStrings:name key as null.
        /// </summary>
        public virtual IConnectionStringInfo GetConnectionStringInfo(string connectionStringName) {
            string connectionString = Config.GetConnectionString(connectionStringName);
            return new ConnectionStringInfo() { Name = connectionStringName, RunTimeConnectionString = connectionString };
        }
        public string GetConnectionString(string connectionStringName) {
            IConnectionStringInfo connectionStringInfo = GetConnectionStringInfo(connectionStringName);
            // The null check on the info object is only a guard; an unknown name surfaces as a
            // null RunTimeConnectionString.
            return connectionStringInfo == null ? null : connectionStringInfo.RunTimeConnectionString;
        }
    }
}
