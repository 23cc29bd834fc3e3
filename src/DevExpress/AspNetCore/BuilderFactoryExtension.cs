/*
 * Adds ReportDesigner and WebDocumentViewer entry points to BuilderFactory. Each call creates a
 * new builder from the factory's HtmlHelper, optionally with a control name, so settings are never
 * shared between calls.
 */
using DevExpress.AspNetCore.Reporting;
using DevExpress.AspNetCore.Reporting.ReportDesigner;
using DevExpress.AspNetCore.Reporting.WebDocumentViewer;
using DevExpress.AspNetCore.Reporting.WebDocumentViewer.Native;

namespace DevExpress.AspNetCore {
	public static class BuilderFactoryExtension {
		public static ReportDesignerBuilder ReportDesigner(this BuilderFactory factory) {
			return new ReportDesignerBuilder(factory.HtmlHelper);
		}
		public static ReportDesignerBuilder ReportDesigner(this BuilderFactory factory, string name) {
			return new ReportDesignerBuilder(factory.HtmlHelper, name);
		}
		/// <summary>
		/// Goes through the constructor overload that passes a null name.
		/// </summary>
		public static WebDocumentViewerBuilder WebDocumentViewer(this BuilderFactory factory) {
			return new WebDocumentViewerBuilder(factory.HtmlHelper);
		}
		public static WebDocumentViewerBuilder WebDocumentViewer(this BuilderFactory factory, string name) {
			return new WebDocumentViewerBuilder(factory.HtmlHelper, name);
		}
	}
}
