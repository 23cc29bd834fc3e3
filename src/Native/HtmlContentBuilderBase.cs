/*
 * Renders a reporting client control into a Razor view as IHtmlContent. WriteTo rebuilds a private
 * HtmlContentBuilder each time through UpdateInnerState and then writes it out. Derived types
 * supply the settings, the binding name, the template markup and the JavaScript model object.
 */
namespace DevExpress.AspNetCore.Reporting.Native {
	using System;
	using System.Collections.Concurrent;
	using System.IO;
	using System.Text.Encodings.Web;
	using DevExpress.Utils;
	using DevExpress.XtraReports.Web.ReportDesigner;
	using Microsoft.AspNetCore.Html;
	using Microsoft.AspNetCore.Mvc.Rendering;
	using Microsoft.Extensions.Primitives;

	public abstract class HtmlContentBuilderBase<TSettings, TImpl> : IHtmlContent where TSettings : ClientControlSettingsBase where TImpl : HtmlContentBuilderBase<TSettings, TImpl> {
		protected abstract TSettings Settings { get; }
		protected abstract string DataBindingName { get; }
		protected IHtmlHelper HtmlHelper { get; private set; }
		protected IServiceProvider ServiceProvider {
			get {
				// Without an HtmlHelper, this falls back to the root provider that
				// ReportingConfigurator.Configure stores. Before Configure runs, that provider may
				// not be set.
				return HtmlHelper != null ? HtmlHelper.ViewContext.HttpContext.RequestServices : DefaultReportDesignerContainer.Current;
			}
		}
		private readonly HtmlContentBuilder htmlContentBuilder = new HtmlContentBuilder();
		internal bool ShouldSkipRenderHtmlTemplates { get; set; }
		public HtmlContentBuilderBase(IHtmlHelper htmlHelper) {
			HtmlHelper = htmlHelper;
		}
		public void WriteTo(TextWriter writer, HtmlEncoder encoder) {
			UpdateInnerState();
			htmlContentBuilder.WriteTo(writer, encoder);
		}
		/// <summary>
		/// Both branches return the same shared builder, and WriteTo clears and refills it. What
		/// the builder holds therefore depends on whether Build or WriteTo ran last. When AutoBind
		/// is off, Name must be set.
		/// </summary>
		public HtmlContentBuilder Build(string propertyNameToBind) {
			if(Settings.AutoBind) {
				return htmlContentBuilder;
			} else {
				Guard.ArgumentIsNotNullOrEmpty(Settings.Name, "Name");
				return GenerateDiv(htmlContentBuilder, propertyNameToBind);
			}
		}
		HtmlContentBuilder GenerateDiv(HtmlContentBuilder builder, string dataPropertyName) {
			GenerateHtmlTemplates(builder);
			builder.AppendHtmlLine(ClientControlHtmlGenerator.GenerateHtmlElement(Settings, dataPropertyName, DataBindingName));
			return builder;
		}
		/// <summary>
		/// With AutoBind on, the output is the templates, then a div bound to "$data", then a
		/// script applying CreateJsObject() to the element with id Name. With AutoBind off, only
		/// the JS object is written, and the caller binds it.
		/// </summary>
		protected void UpdateInnerState() {
			htmlContentBuilder.Clear();
			if(Settings.AutoBind) {
				GenerateDiv(htmlContentBuilder, "$data");
				var scriptBlock = ClientControlHtmlGenerator.GetBindingScriptElement(CreateJsObject(), Settings.Name);
				htmlContentBuilder.AppendHtmlLine(scriptBlock);
			} else {
				htmlContentBuilder.AppendHtmlLine(CreateJsObject());
			}
		}
		protected abstract void GenerateHtmlTemplates(HtmlContentBuilder builder);
		protected abstract string CreateJsObject();
		/// <summary>
		/// Returns this instance as the derived type, so the call can be chained in a view.
		/// </summary>
		internal TImpl SkipRenderHtmlTemplates() {
			ShouldSkipRenderHtmlTemplates = true;
			return (TImpl)this;
		}
	}
}
