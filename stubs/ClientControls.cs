// Stand-in for the engine's client-control plumbing: HTTP answers, the JSON object writer, request dispatch and service contracts.
namespace DevExpress.XtraReports.Web {
	// Anchor of the embedded templates in Html/.
	public class ResFinder { }
}
namespace DevExpress.XtraReports.Web.ClientControls {
	public class ClientSideModelSettings { }
	public interface ISecureDataConverter {
		string Protect(string entity);
		string Unprotect(string protectedEntity);
	}
}
namespace DevExpress.XtraReports.Web.Native.ClientControls {
	using System.Reflection;
	using System.Runtime.Serialization;
	using System.Text;
	using System.Text.Json;
	using DevExpress.XtraReports.Web.Native.ClientControls.Services;

	public interface IHttpResponse {
		int StatusCode { get; set; }
		string ContentType { get; set; }
		void AddHeader(string key, string value);
		void BinaryWrite(byte[] bytes);
		void Write(string content);
	}
	public abstract class HttpActionResultBase {
		public abstract void Write(IHttpResponse response);
	}
	public class JsonHttpActionResult : HttpActionResultBase {
		readonly object value;
		readonly int statusCode;
		public JsonHttpActionResult(object value, int statusCode) {
			this.value = value;
			this.statusCode = statusCode;
		}
		public override void Write(IHttpResponse response) {
			response.StatusCode = statusCode;
			response.ContentType = "application/json; charset=utf-8";
			response.Write(JsonSerializer.Serialize(value));
		}
	}
	public class BinaryHttpActionResult : HttpActionResultBase {
		public string FileName { get; set; }
		public string ContentDisposition { get; set; }
		public string ContentType { get; set; }
		public byte[] Bytes { get; set; }
		/// <summary>
		/// This stub's Write ignores FileName and ContentDisposition and adds no header, so no
		/// Content-Disposition reaches the client. The library's binary result writes that header
		/// from these properties when a file is downloaded.
		/// </summary>
		public override void Write(IHttpResponse response) {
			response.ContentType = ContentType;
			response.BinaryWrite(Bytes);
		}
	}
	public class ClientControlsMenuItemModel { }
	public interface IJsAssignmentGenerator {
		IJsAssignmentGenerator Append(string name, object value);
		IJsAssignmentGenerator AppendRaw(string name, string value);
		IJsAssignmentGenerator AppendContractRaw(string name, object contract);
		void Close();
	}
	// Writes one JSON object: strings through the encoding service, other values as JSON, raw values as given.
	public class JsJsonObjectGenerator : IJsAssignmentGenerator {
		readonly StringBuilder stb;
		readonly IEncodingService encodingService;
		bool empty = true;
		public JsJsonObjectGenerator(StringBuilder stb, IEncodingService encodingService) {
			this.stb = stb;
			this.encodingService = encodingService;
			stb.Append('{');
		}
		public IJsAssignmentGenerator Append(string name, object value) {
			return AppendRaw(name, value == null || value is string ? encodingService.EncodeJavaScriptString((string)value) : JsonSerializer.Serialize(value));
		}
		public IJsAssignmentGenerator AppendRaw(string name, string value) {
			AppendName(name);
			stb.Append(value);
			return this;
		}
		// The data members' values are script function names, so they are written raw.
		public IJsAssignmentGenerator AppendContractRaw(string name, object contract) {
			AppendName(name);
			var members = new JsJsonObjectGenerator(stb, encodingService);
			foreach(var property in contract.GetType().GetProperties()) {
				var member = property.GetCustomAttribute<DataMemberAttribute>();
				var value = (string)property.GetValue(contract);
				if(member != null && (value != null || member.EmitDefaultValue))
					members.AppendRaw(member.Name ?? property.Name, value ?? "null");
			}
			members.Close();
			return this;
		}
		public void Close() {
			stb.Append('}');
		}
		void AppendName(string name) {
			if(!empty)
				stb.Append(',');
			empty = false;
			stb.Append(encodingService.EncodeJavaScriptString(name)).Append(':');
		}
	}
	public static class ClientControlCommonBootstrapper {
		/// <summary>
		/// This stub registers only the localization info provider. The library's bootstrapper also
		/// registers the other shared client-control services.
		/// </summary>
		public static void RegisterStandardServices(IServiceContainerRegistrator registrator) {
			registrator.RegisterSingleton<ILocalizationInfoProvider, LocalizationInfoProvider>();
		}
	}
}
namespace DevExpress.XtraReports.Web.Native.ClientControls.Services {
	using System;
	using System.Collections.Generic;
	using System.Collections.Specialized;
	using System.IO;
	using System.Security.Cryptography;
	using System.Text;
	using System.Text.Json;
	using DevExpress.XtraReports.Web.ClientControls;
	using DevExpress.XtraReports.Web.WebDocumentViewer.Native;

	public interface IServiceContainerRegistrator {
		void RegisterInstance<T>(T instance);
		void RegisterScoped<T, TImpl>() where TImpl : T;
		void RegisterSingleton<T, TImpl>() where TImpl : T;
		void RegisterTransient<T, TImpl>() where TImpl : T;
	}
	public interface IEncodingService {
		string EncodeJavaScriptString(string javascriptCode);
	}
	public interface ILocalizationInfoProvider { }
	public class LocalizationInfoProvider : ILocalizationInfoProvider { }
	public interface IJSContentGenerator<TModel> {
		void Generate(StringBuilder stb, string localVarName, TModel model, ClientSideModelSettings settings);
		void GenerateJson(StringBuilder stb, TModel model, ClientSideModelSettings settings);
	}
	public interface IRequestManager {
		HttpActionResultBase ProcessRequest(NameValueCollection query);
	}
	// Runs the action that "actionKey" names on "arg"; an action's value that is no HTTP answer is sent as JSON.
	public abstract class RequestManagerBase : IRequestManager {
		protected abstract Dictionary<string, Func<string, object>> Actions { get; }

		public static void InitializeSecureDefaults() {
			ExportingStrategy.AllowSendPasswordsToClient ??= false;
		}
		public HttpActionResultBase ProcessRequest(NameValueCollection query) {
			string actionKey = query["actionKey"], arg = query["arg"];
			if(!Actions.TryGetValue(actionKey ?? string.Empty, out var action))
				return Error(400, "Unknown action: " + actionKey);
			if(arg == null)
				return Error(400, "The request has no arg.");
			try {
				var result = action(arg);
				return result as HttpActionResultBase ?? new JsonHttpActionResult(result, 200);
			} catch(Exception e) when(e is KeyNotFoundException || e is FileNotFoundException || e is DirectoryNotFoundException) {
				return Error(404, e.Message);
			} catch(Exception e) when(e is CryptographicException || e is JsonException || e is InvalidOperationException) {
				return Error(400, e.Message);
			}
		}
		static HttpActionResultBase Error(int statusCode, string message) {
			return new JsonHttpActionResult(new { error = message }, statusCode);
		}
	}
}
