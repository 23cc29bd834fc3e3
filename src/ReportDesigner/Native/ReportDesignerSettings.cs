/*
 * Holds the designer options that ReportDesignerBuilder collects before rendering: the data
 * source, subreport and menu collections filled through builder callbacks, the MDI flag, the
 * wizard settings and the three handler routes. The constructor creates every collection, so
 * callbacks can add entries without null checks. AllowMDI starts as true. The handler URI setters
 * are internal, so only code in this assembly changes them.
 */
namespace DevExpress.AspNetCore.Reporting.ReportDesigner.Native {
    using System.Collections.Generic;
    using DevExpress.AspNetCore.Reporting.Native;
    using DevExpress.AspNetCore.Reporting.QueryBuilder;
    using DevExpress.AspNetCore.Reporting.WebDocumentViewer;
    using DevExpress.XtraReports.Web.Native.ClientControls;
    using DevExpress.XtraReports.Web.ReportDesigner.DataContracts;

    public class ReportDesignerSettings : ClientControlSettingsBase {
        /// <summary>
        /// Name-to-object map handed unchanged to the model generator when the designer renders.
        /// </summary>
        public Dictionary<string, object> DataSources { get; private set; }
        public ReportDesignerClientSideEvents ClientSideEvents { get; private set; }
        public List<ClientControlsMenuItemModel> MenuItems { get; private set; }
        public Dictionary<string, string> Subreports { get; private set; }
        public bool AllowMDI { get; set; }
        public WizardSettings SettingsWizard { get; private set; }

        /// <summary>
        /// Defaults to the designer controller route and is copied into the client model at render
        /// time.
        /// </summary>
        public string ReportDesignerHandlerUri { get; internal set; }
        public string ReportPreviewHandlerUri { get; internal set; }
        public string QueryBuilderHandlerUri { get; internal set; }

        public ReportDesignerSettings() {
            AllowMDI = true;
            // The collections are created once here; their setters are private, so builder
            // callbacks mutate these same instances.
            DataSources = new Dictionary<string, object>();
            Subreports = new Dictionary<string, string>();
            MenuItems = new List<ClientControlsMenuItemModel>();
            ClientSideEvents = new ReportDesignerClientSideEvents();
            SettingsWizard = new WizardSettings();

            // Default handler addresses are the routes of the designer, viewer and query builder
            // controllers.
            ReportDesignerHandlerUri = ReportDesignerController.DefaultUri;
            ReportPreviewHandlerUri = WebDocumentViewerController.DefaultUri;
            QueryBuilderHandlerUri = QueryBuilderController.DefaultUri;
        }
    }
}
