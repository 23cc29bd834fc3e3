// Stand-in for the engine's data access: connection strings and parameters, the data source wizard's providers and patchers.
namespace DevExpress.DataAccess.ConnectionParameters {
	using System;
	using System.Collections.Generic;

	public class DataConnectionParametersBase {
		public Dictionary<string, string> Parameters { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
	}
}
namespace DevExpress.DataAccess.Sql {
	public class SqlDataConnection { }
}
namespace DevExpress.DataAccess.Native.Sql {
	using System.Data.Common;
	using DevExpress.DataAccess.ConnectionParameters;

	public static class ConnectionStringParser {
		public static DataConnectionParametersBase Parse(string connectionString) {
			var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
			var result = new DataConnectionParametersBase();
			foreach(string key in builder.Keys)
				result.Parameters[key] = (string)builder[key];
			return result;
		}
	}
}
namespace DevExpress.DataAccess.Native {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using DevExpress.Data.Entity;
	using DevExpress.DataAccess.Sql;

	public class RuntimeConnectionStringsProvider {
		public static Func<IConnectionStringsProvider> CreateDefault;
	}
	public class AppConfigHelper {
		protected static Dictionary<string, SqlDataConnection> GetConnections(IConnectionStringInfo[] connectionStringInfos) {
			// This stub makes a bare SqlDataConnection for each name and never reads
			// RunTimeConnectionString. The library's helper builds each connection from its
			// connection string.
			return connectionStringInfos.ToDictionary(x => x.Name, x => new SqlDataConnection());
		}
	}
}
namespace DevExpress.Data.Entity {
	public interface IConnectionStringInfo {
		string Name { get; }
		string RunTimeConnectionString { get; }
	}
	public class ConnectionStringInfo : IConnectionStringInfo {
		public string Name { get; set; }
		public string RunTimeConnectionString { get; set; }
	}
	public interface IConnectionStringsProvider {
		IConnectionStringInfo[] GetConfigFileConnections();
		string GetConnectionString(string connectionStringName);
	}
}
namespace DevExpress.DataAccess.Web {
	using System.Collections.Generic;
	using DevExpress.DataAccess.ConnectionParameters;

	public interface IConnectionProviderFactory { }
	public interface IDataSourceWizardConnectionStringsProvider {
		Dictionary<string, string> GetConnectionDescriptions();
		DataConnectionParametersBase GetDataConnectionParameters(string name);
	}
	public interface IDataSourceWizardDBSchemaProviderFactory { }
	public interface IDataSourceWizardDBSchemaProviderExFactory { }
	public interface ISqlDataSourceWizardCustomizationService { }
	public interface ISqlDataSourceConnectionParametersPatcher {
		DataConnectionParametersBase Patch(DataConnectionParametersBase parameters);
	}
	public interface ISqlDataSourceWizardService {
		DataConnectionParametersBase GetConnectionParameters(string name);
	}
	public interface IDataSourceSerializationService {
		string Serialize(string dataSourceJson);
		string Deserialize(string protectedDataSource);
	}
}
namespace DevExpress.DataAccess.Native.Web {
	using System.Collections.Generic;
	using DevExpress.DataAccess.ConnectionParameters;
	using DevExpress.DataAccess.Web;

	// The wizard offers T's connections alone.
	public class DataSourceWizardEmptyConnectionStringsProvider<T> : IDataSourceWizardConnectionStringsProvider where T : IDataSourceWizardConnectionStringsProvider, new() {
		readonly T provider = new T();
		public Dictionary<string, string> GetConnectionDescriptions() {
			return provider.GetConnectionDescriptions();
		}
		public DataConnectionParametersBase GetDataConnectionParameters(string name) {
			return provider.GetDataConnectionParameters(name);
		}
	}
	// The default: no connections.
	public class DataSourceWizardConnectionStringsProvider : IDataSourceWizardConnectionStringsProvider {
		public Dictionary<string, string> GetConnectionDescriptions() {
			return new Dictionary<string, string>();
		}
		public DataConnectionParametersBase GetDataConnectionParameters(string name) {
			return null;
		}
	}
	public class ConnectionProviderFactory : IConnectionProviderFactory { }
	public class WizardConnectionsBasedConnectionProviderFactory<T> : IConnectionProviderFactory where T : IDataSourceWizardConnectionStringsProvider, new() { }
	// The default patcher: the password does not reach the client.
	public class PasswordHidingConnectionParametersPatcher : ISqlDataSourceConnectionParametersPatcher {
		public DataConnectionParametersBase Patch(DataConnectionParametersBase parameters) {
			parameters.Parameters.Remove("password");
			parameters.Parameters.Remove("pwd");
			return parameters;
		}
	}
	public class BlankSqlDataSourceConnectionParametersPatcher : ISqlDataSourceConnectionParametersPatcher {
		public DataConnectionParametersBase Patch(DataConnectionParametersBase parameters) {
			return parameters;
		}
	}
	public class DataSourceWizardEnableCustomQueryService : ISqlDataSourceWizardCustomizationService { }
	public class SqlDataSourceWizardServiceContext { }
}
