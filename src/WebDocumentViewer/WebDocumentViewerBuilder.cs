/*
 * Renders the document viewer into a Razor page: a fluent builder collects settings and a bound
 * report, then the base class asks it for HTML templates and a JavaScript object. The constructor
 * resolves the report resolver, model generator and script generator from the base class's
 * ServiceProvider, and ties the client events builder to the settings. CreateJsObject builds a
 * model from the bound report and menu items, copies settings into it, wraps it with the client
 * events and serializes it. Settings are read only there, so they must be made before rendering.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using DevExpress.AspNetCore.Reporting.Native;
using DevExpress.AspNetCore.Reporting.WebDocumentViewer.Native;
using DevExpress.XtraReports.UI;
using DevExpress.XtraReports.Web;
using DevExpress.XtraReports.Web.Native.ClientControls;
using DevExpress.XtraReports.Web.Native.ClientControls.Services;
using DevExpress.XtraReports.Web.WebDocumentViewer;
using DevExpress.XtraReports.Web.WebDocumentViewer.Native;
using DevExpress.XtraReports.Web.WebDocumentViewer.Native.Services;
using DevExpress.XtraReports.Web.WebDocumentViewer.DataContracts;
using DevExpress.XtraReports.Web.ClientControls;
using Microsoft.Extensions.DependencyInjection;
using System;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace DevExpress.AspNetCore.Reporting.WebDocumentViewer {
    public class WebDocumentViewerBuilder : HtmlContentBuilderBase<WebDocumentViewerSettings, WebDocumentViewerBuilder> {
        /// <summary>
        /// Created inline so it already exists when the constructor body sets its Name and captures
        /// its ClientSideEvents.
        /// </summary>
        readonly WebDocumentViewerSettings settings = new WebDocumentViewerSettings();
        /// <summary>
        /// Passed into ReportModelInfo alongside the report. It stays null if only Bind(XtraReport)
        /// is used, and that overload never clears it.
        /// </summary>
        string reportUrl;
        XtraReport report;
        readonly IWebDocumentViewerModelGenerator modelGenerator;
        readonly IJSContentGenerator<WebDocumentViewerModel> jsContentGenerator;
        readonly IWebDocumentViewerReportResolver reportResolver;

        /// <summary>
        /// Private; callers reach it only through ClientSideEvents(configure).
        /// </summary>
        private WebDocumentViewerClientSideEventsBuilder ClientSideEventsBuilder { get; set; }

        protected override WebDocumentViewerSettings Settings {
            get { return settings; }
        }

        protected override string DataBindingName {
            get { return "dxReportViewer"; }
        }

        /// <summary>
        /// Appends the viewer's HTML templates from an embedded resource located by ResFinder's
        /// assembly and namespace, unless the base class says to skip them. If the resource is
        /// missing, GetManifestResourceStream returns null and the StreamReader constructor throws
        /// ArgumentNullException.
        /// </summary>
        protected override void GenerateHtmlTemplates(HtmlContentBuilder builder) {
            if (ShouldSkipRenderHtmlTemplates) {
                return;
            }

            Type containedType = typeof(ResFinder);
            using (StreamReader reader = new StreamReader(containedType.Assembly.GetManifestResourceStream(containedType, "Html.web-document-viewer.html"))) {
                builder.AppendHtmlLine(reader.ReadToEnd());
            }
        }

        /// <summary>
        /// These setters write into Settings and return this. The values are read only when
        /// CreateJsObject runs, so the order of the calls does not matter.
        /// </summary>
        public WebDocumentViewerBuilder Name(string name) {
            Settings.Name = name;
            return this;
        }
        public WebDocumentViewerBuilder Width(string width) {
            Settings.Width = width;
            return this;
        }
        public WebDocumentViewerBuilder Height(string height) {
            Settings.Height = height;
            return this;
        }
        public WebDocumentViewerBuilder AutoBind(bool autoBind) {
            Settings.AutoBind = autoBind;
            return this;
        }
        public WebDocumentViewerBuilder CssClassName(string cssClassName) {
            Settings.CssClassName = cssClassName;
            return this;
        }
        public WebDocumentViewerBuilder RightToLeft(bool rightToLeft) {
            Settings.RightToLeft = rightToLeft;
            return this;
        }
        /// <summary>
        /// The callback runs at once against the live settings object, not a copy.
        /// </summary>
        public WebDocumentViewerBuilder SettingsClientSideModel(Action<ClientSideModelSettings> configure) {
            configure(Settings.SettingsClientSideModel);
            return this;
        }
        public WebDocumentViewerBuilder MobileMode(bool mobileMode) {
            Settings.MobileMode = mobileMode;
            return this;
        }
        public WebDocumentViewerBuilder HandlerUri(string handlerUri) {
            Settings.HandlerUri = handlerUri;
            return this;
        }
        public WebDocumentViewerBuilder AllowUrlWithJsContent(bool allowUrlWithJsContent) {
            Settings.AllowUrlWithJsContent = allowUrlWithJsContent;
            return this;
        }

        /// <summary>
        /// Runs the callback on the builder bound to Settings.ClientSideEvents, so its changes show
        /// up in the generated script.
        /// </summary>
        public WebDocumentViewerBuilder ClientSideEvents(Action<WebDocumentViewerClientSideEventsBuilder> configure) {
            configure(ClientSideEventsBuilder);
            return this;
        }

        public WebDocumentViewerBuilder SettingsMobile(Action<MobileViewerSettings> configure) {
            configure(Settings.SettingsMobile);
            return this;
        }

        protected override string CreateJsObject() {
            StringBuilder jsContent = new StringBuilder();
            // Without a bound report the model generator receives null report info; a stored URL
            // with no report is ignored here.
            ReportModelInfo reportModelInfo = report != null ? new ReportModelInfo(reportUrl, report) : null;
            
            var model = modelGenerator.Generate(reportModelInfo, Settings.MenuItems);
            // These assignments override whatever the generator put into the model for the same
            // properties.
            model.RightToLeft = Settings.RightToLeft;
            model.MobileMode = Settings.MobileMode;
            model.MobileModeSettings = Settings.SettingsMobile;
            model.AllowURLsWithJSContent = Settings.AllowUrlWithJsContent;
            model.HandlerUri = Settings.HandlerUri;

            // Copies the model through the base constructor and attaches the events object, so the
            // serialized output carries both.
            var eventsModel = new WebDocumentViewerClientSideModel(model) { ClientSideEvents = Settings.ClientSideEvents };

            // Script text is appended to jsContent, shaped by the client-side model settings
            // configured through SettingsClientSideModel.
            jsContentGenerator.Generate(jsContent, null, eventsModel, Settings.SettingsClientSideModel);
            return jsContent.ToString();
        }

        public WebDocumentViewerBuilder(IHtmlHelper htmlHelper) : this(htmlHelper, null) {
        }

        /// <summary>
        /// The services are fetched with GetService, so any that are not registered come back null.
        /// The failure then shows only later, in Bind(string) or CreateJsObject.
        /// </summary>
        public WebDocumentViewerBuilder(IHtmlHelper htmlHelper, string name) : base(htmlHelper) {
            RequestManagerBase.InitializeSecureDefaults();
            settings.Name = name;
            reportResolver = ServiceProvider.GetService<IWebDocumentViewerReportResolver>();
            modelGenerator = ServiceProvider.GetService<IWebDocumentViewerModelGenerator>();
            jsContentGenerator = ServiceProvider.GetService<IJSContentGenerator<WebDocumentViewerModel>>();
            ClientSideEventsBuilder = new WebDocumentViewerClientSideEventsBuilder(settings.ClientSideEvents);
        }

        /// <summary>
        /// Stores the URL, asks the resolver for the report and binds it; the URL is kept for
        /// ReportModelInfo. The inequality check only skips an identical assignment, so Bind("a")
        /// called twice still resolves the report twice.
        /// </summary>
        public WebDocumentViewerBuilder Bind(string reportUrl) {
            if(this.reportUrl != reportUrl) {
                this.reportUrl = reportUrl;
            }
            Bind(reportResolver.Resolve(this.reportUrl));
            return this;
        }

        /// <summary>
        /// Returns void, unlike the Bind overloads, so it cannot be chained. A null array makes the
        /// MemoryStream constructor throw, and any earlier reportUrl is left in place.
        /// </summary>
        public void OpenReportXmlLayout(byte[] reportLayout) {
            using (var stream = new MemoryStream(reportLayout)) {
                Bind(XtraReport.FromStream(stream, true));
            }
        }

        /// <summary>
        /// Replaces the bound report; null unbinds it, so CreateJsObject passes null report info.
        /// The reportUrl field is not touched.
        /// </summary>
        public WebDocumentViewerBuilder Bind(XtraReport report) {
            if (!ReferenceEquals(this.report, report)) {
                this.report = report;
            }
            return this;
        }
    }
}
