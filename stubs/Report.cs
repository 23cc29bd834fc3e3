// Stand-in for the engine's report: a small XML (or JSON) layout with a name, named text items, C# scripts and an export password.
namespace DevExpress.XtraReports.UI {
	using System.CodeDom.Compiler;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Text.Json.Serialization;
	using System.Xml.Serialization;
	using Microsoft.CodeAnalysis;
	using Microsoft.CodeAnalysis.CSharp;

	public class ReportItem {
		[XmlAttribute]
		public string Name { get; set; }
		[XmlText]
		public string Text { get; set; }
	}
	[XmlRoot("Report")]
	public class XtraReport {
		static readonly XmlSerializer serializer = new XmlSerializer(typeof(XtraReport));
		[XmlAttribute]
		public string Name { get; set; }
		// Kept out of the JSON form, so the designer's model does not hand it to the page.
		[XmlAttribute, JsonIgnore]
		public string ExportPassword { get; set; }
		[XmlElement("Text")]
		public List<ReportItem> Items { get; set; } = new List<ReportItem>();
		public string Scripts { get; set; }

		public static XtraReport FromStream(Stream stream, bool loadScripts) {
			var report = (XtraReport)serializer.Deserialize(stream);
			if(!loadScripts)
				report.Scripts = null;
			return report;
		}
		public byte[] SaveLayoutToBytes() {
			using(var stream = new MemoryStream()) {
				serializer.Serialize(stream, this);
				return stream.ToArray();
			}
		}
		// The built document is the report's text, one line an item.
		public string CreateDocument() {
			return string.Join("\n", Items.Select(x => x.Text));
		}
		// Compiles the scripts as members of a class; line numbers are those of the scripts themselves.
		public CompilerErrorCollection ValidateScripts() {
			var tree = CSharpSyntaxTree.ParseText("using System;\nclass ReportScripts {\n#line 1\n" + Scripts + "\n}");
			var compilation = CSharpCompilation.Create("ReportScripts", new[] { tree },
				new[] { MetadataReference.CreateFromFile(typeof(object).Assembly.Location) },
				new CSharpCompilationOptions(OutputKind.DynamicallyLinkedLibrary));
			var errors = new CompilerErrorCollection();
			foreach(var diagnostic in compilation.GetDiagnostics().Where(x => x.Severity >= DiagnosticSeverity.Warning)) {
				var position = diagnostic.Location.GetMappedLineSpan().StartLinePosition;
				errors.Add(new CompilerError(null, position.Line + 1, position.Character + 1, diagnostic.Id, diagnostic.GetMessage()) {
					IsWarning = diagnostic.Severity == DiagnosticSeverity.Warning
				});
			}
			return errors;
		}
	}
}
namespace DevExpress.XtraReports.Native {
	using System.Text.Json;
	using DevExpress.XtraReports.UI;

	public static class ReportLayoutJsonSerializer {
		public static XtraReport CreateReportFromJson(string json) {
			return JsonSerializer.Deserialize<XtraReport>(json);
		}
	}
}
namespace DevExpress.XtraReports.Native.CodeCompletion {
	using System;
	using System.Collections.Concurrent;
	using System.Linq;
	using System.Net;
	using DevExpress.XtraReports.UI;

	public class SetCodeDomRequest {
		public string ReportLayout { get; set; }
	}
	public class SetCodeDomResponse { }
	public class GetCompletionsRequest {
		public string Prefix { get; set; }
	}
	public class ResponseCompletionContainer {
		public string[] Completions { get; set; }
	}
	public class CleanRequest { }
	public class CleanResponse { }
	// Keeps each layout sent for code completion in a process-wide table, under a key that a cookie carries.
	public class CodeCompletionRequestManager : IDisposable {
		const string CookieName = "ReportCodeCompletion";
		static readonly ConcurrentDictionary<string, XtraReport> reports = new ConcurrentDictionary<string, XtraReport>();
		public CookieCollection CookieCollection { get; } = new CookieCollection();
		string Key => CookieCollection[CookieName]?.Value ?? string.Empty;

		public SetCodeDomResponse SetReportLayoutJSON(SetCodeDomRequest request) {
			string key = Guid.NewGuid().ToString("N");
			reports[key] = ReportLayoutJsonSerializer.CreateReportFromJson(request.ReportLayout);
			CookieCollection.Add(new Cookie(CookieName, key));
			return new SetCodeDomResponse();
		}
		public ResponseCompletionContainer GetCompletions(GetCompletionsRequest request) {
			var names = reports.TryGetValue(Key, out var report)
				? report.Items.Select(x => x.Name).Where(x => x != null && x.StartsWith(request.Prefix ?? string.Empty)).ToArray()
				: new string[0];
			return new ResponseCompletionContainer { Completions = names };
		}
		public CleanResponse Clean(CleanRequest request) {
			reports.TryRemove(Key, out _);
			return new CleanResponse();
		}
		public void Dispose() { }
	}
}
