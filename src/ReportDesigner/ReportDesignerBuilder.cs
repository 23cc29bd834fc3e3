/*
 * Fluent builder that renders the report designer into a Razor view. The constructor sets secure
 * defaults and resolves the model generator, JSON content generator and encoding service from the
 * service provider. Each fluent call mutates the one settings instance and returns the builder. On
 * render, GenerateHtmlTemplates emits the embedded HTML template and CreateJsObject builds the
 * client model. That model is generated from the bound report and the collected data sources,
 * subreports and menu items. Builder values are overlaid on it, it is serialized to JSON, and the
 * JSON is wrapped with the client-side events into the initialization script.
 */
namespace DevExpress.AspNetCore.Reporting.ReportDesigner {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using DevExpress.AspNetCore.Reporting.Native;
    using DevExpress.AspNetCore.Reporting.ReportDesigner.Native;
    using DevExpress.AspNetCore.Reporting.ReportDesigner.Native.Services;
    using DevExpress.XtraReports.Native;
    using DevExpress.XtraReports.UI;
    using DevExpress.XtraReports.Web;
    using DevExpress.XtraReports.Web.ClientControls;
    using DevExpress.XtraReports.Web.Native.ClientControls;
    using DevExpress.XtraReports.Web.Native.ClientControls.Services;
    using DevExpress.XtraReports.Web.ReportDesigner;
    using DevExpress.XtraReports.Web.ReportDesigner.DataContracts;
    using DevExpress.XtraReports.Web.ReportDesigner.Native;
    using DevExpress.XtraReports.Web.ReportDesigner.Native.Services;
    using Microsoft.AspNetCore.Html;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.Extensions.DependencyInjection;

    public class ReportDesignerBuilder : HtmlContentBuilderBase<ReportDesignerSettings, ReportDesignerBuilder> {
        /// <summary>
        /// Null until one of the Bind overloads runs; it is passed to the model generator as it
        /// stands.
        /// </summary>
        XtraReport report;
        /// <summary>
        /// Remembered so that Bind(string) skips reloading the same URL, and copied into the model
        /// as ReportUrl.
        /// </summary>
        string reportUrl;
        readonly ReportDesignerSettings settings = new ReportDesignerSettings();

        readonly IReportDesignerModelGenerator modelGenerator;
        readonly IJSContentGenerator<ReportDesignerModel> jsContentGenerator;
        readonly IEncodingService encodingService;

        /// <summary>
        /// Wraps settings.ClientSideEvents, so every event set through it lands in the events
        /// rendered by CreateJsObject.
        /// </summary>
        protected ReportDesignerClientSideEventsBuilder ClientSideEventsBuilder { get; private set; }

        protected override ReportDesignerSettings Settings => settings;
        protected override string DataBindingName => "dxReportDesigner";

        protected override void GenerateHtmlTemplates(HtmlContentBuilder builder) {
            if(ShouldSkipRenderHtmlTemplates) {
                return;
            }
            var type = typeof(ResFinder);

            // The template is a manifest resource resolved relative to ResFinder's namespace in
            // ResFinder's assembly.
            using(var reader = new StreamReader(type.Assembly.GetManifestResourceStream(type, "Html.report-designer.html"))) {
                builder.AppendHtmlLine(reader.ReadToEnd());
            }
        }

        protected override string CreateJsObject() {
            var assignements = new StringBuilder();
            var stb = new StringBuilder();
            // Both the designer and its preview are always requested.
            var modelSettings = new ReportDesignerModelSettings(showDesigner: true, showPreview: true);
            var model = modelGenerator.Generate(report, Settings.DataSources, Settings.Subreports, Settings.MenuItems, modelSettings);

            // These assignments follow Generate, so the builder's URIs, direction and wizard flag
            // override whatever the generator put in the model.
            model.ReportUrl = reportUrl;
            model.ReportDesignerHandlerUri = Settings.ReportDesignerHandlerUri;
            model.ReportPreviewHandlerUri = Settings.ReportPreviewHandlerUri;
            model.QueryBuilderHandlerUri = Settings.QueryBuilderHandlerUri;
            model.RightToLeft = Settings.RightToLeft;
            model.WizardSettings.UseMasterDetailWizard = Settings.SettingsWizard.UseMasterDetailWizard;

            // First writes the model JSON into assignements; the next line wraps that text with
            // the client events to form the returned script.
            jsContentGenerator.GenerateJson(assignements, model, Settings.SettingsClientSideModel);
            ReportDesignerJSContentGenerator.GenerateInitializedModel(stb, encodingService, assignements.ToString(), Settings.ClientSideEvents);
            return stb.ToString();
        }

        public ReportDesignerBuilder(IHtmlHelper htmlHelper) : this(htmlHelper, null) { }

        public ReportDesignerBuilder(IHtmlHelper htmlHelper, string name) : base(htmlHelper) {
            // Runs before any service is resolved, so the defaults are set for everything this
            // builder does afterwards.
            RequestManagerBase.InitializeSecureDefaults();
            settings.Name = name;
            // GetService returns null when a service is not registered, and CreateJsObject then
            // has nothing to call; all three services must be registered.
            modelGenerator = ServiceProvider.GetService<IReportDesignerModelGenerator>();
            jsContentGenerator = ServiceProvider.GetService<IJSContentGenerator<ReportDesignerModel>>();
            encodingService = ServiceProvider.GetService<IEncodingService>();
            // Shares settings.ClientSideEvents rather than copying it, so edits through
            // ClientSideEvents(...) reach rendering.
            ClientSideEventsBuilder = new ReportDesignerClientSideEventsBuilder(settings.ClientSideEvents);
        }

        public ReportDesignerBuilder Name(string name) {
            Settings.Name = name;
            return this;
        }

        public ReportDesignerBuilder Width(string width) {
            Settings.Width = width;
            return this;
        }

        public ReportDesignerBuilder Height(string height) {
            Settings.Height = height;
            return this;
        }

        public ReportDesignerBuilder AutoBind(bool autoBind) {
            Settings.AutoBind = autoBind;
            return this;
        }

        public ReportDesignerBuilder CssClassName(string cssClassName) {
            Settings.CssClassName = cssClassName;
            return this;
        }

        public ReportDesignerBuilder RightToLeft(bool rightToLeft) {
            Settings.RightToLeft = rightToLeft;
            return this;
        }

        public ReportDesignerBuilder SettingsClientSideModel(Action<ClientSideModelSettings> configure) {
            // The callback runs at once on the live settings object; a null action throws.
            configure(Settings.SettingsClientSideModel);
            return this;
        }

        public ReportDesignerBuilder SettingsWizard(Action<WizardSettings> configure) {
            configure(Settings.SettingsWizard);
            return this;
        }

        public ReportDesignerBuilder ReportDesignerHandlerUri(string designerHandlerUri) {
            // Replaces the controller-route default set in the ReportDesignerSettings constructor.
            Settings.ReportDesignerHandlerUri = designerHandlerUri;
            return this;
        }

        public ReportDesignerBuilder ReportPreviewHandlerUri(string previewHandlerUri) {
            Settings.ReportPreviewHandlerUri = previewHandlerUri;
            return this;
        }

        public ReportDesignerBuilder QueryBuilderHandlerUri(string queryBuilderHandlerUri) {
            Settings.QueryBuilderHandlerUri = queryBuilderHandlerUri;
            return this;
        }

        public ReportDesignerBuilder ClientSideEvents(Action<ReportDesignerClientSideEventsBuilder> configure) {
            configure(ClientSideEventsBuilder);
            return this;
        }

        public ReportDesignerBuilder DataSources(Action<Dictionary<string, object>> configure) {
            // Entries added here are sent as-is to the model generator; adding a key that already
            // exists in the dictionary throws.
            configure(Settings.DataSources);
            return this;
        }

        public ReportDesignerBuilder Subreports(Action<Dictionary<string, string>> configure) {
            configure(Settings.Subreports);
            return this;
        }

        public ReportDesignerBuilder MenuItems(Action<List<ClientControlsMenuItemModel>> configure) {
            configure(Settings.MenuItems);
            return this;
        }

        public ReportDesignerBuilder AllowMDI(bool allowMdi) {
            Settings.AllowMDI = allowMdi;
            return this;
        }

        public ReportDesignerBuilder Bind(string reportUrl) {
            // Loads only when the URL changes; calling Bind("A") twice reads storage once, while
            // Bind("A") then Bind("B") loads both.
            if(this.reportUrl != reportUrl) {
                this.reportUrl = reportUrl;
                OpenReportXmlLayout(ReportStorageService.GetData(reportUrl));
            }
            return this;
        }

        /// <summary>
        /// The layout must be non-null, because MemoryStream rejects null; the stream is disposed
        /// once the report is loaded.
        /// </summary>
        public void OpenReportXmlLayout(byte[] reportLayout) {
            using(var stream = new MemoryStream(reportLayout)) {
                Bind(XtraReport.FromStream(stream, true));
            }
        }

        /// <summary>
        /// Replaces the report without touching reportUrl, so a URL from an earlier Bind(string)
        /// still reaches the model.
        /// </summary>
        public ReportDesignerBuilder Bind(XtraReport report) {
            if(this.report != report) {
                this.report = report;
            }
            return this;
        }
    }
}
