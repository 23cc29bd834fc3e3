/*
 * Settings bag for the document viewer control. It extends ClientControlSettingsBase with the
 * handler URI, mobile and menu options, and the client-side events object.
 * WebDocumentViewerBuilder owns one instance and copies these values into the model when it
 * generates script.
 */
using DevExpress.AspNetCore.Reporting.Native;
using DevExpress.XtraReports.Web.WebDocumentViewer.DataContracts;
using DevExpress.XtraReports.Web.Native.ClientControls;
using DevExpress.XtraReports.Web.WebDocumentViewer;
using System.Collections.Generic;

namespace DevExpress.AspNetCore.Reporting.WebDocumentViewer.Native {
    public class WebDocumentViewerSettings : ClientControlSettingsBase {
        public bool AllowUrlWithJsContent { get; set; }
        public string HandlerUri { get; set; }
        public WebDocumentViewerClientSideEvents ClientSideEvents { get; private set; }
        public MobileViewerSettings SettingsMobile { get; private set; }
        public bool MobileMode { get; set; }
        public List<ClientControlsMenuItemModel> MenuItems { get; private set; }

        public WebDocumentViewerSettings() {
            MobileMode = false;
            AllowUrlWithJsContent = false;
            // Defaults to the controller route, so the client talks to WebDocumentViewerController
            // unless HandlerUri is changed.
            HandlerUri = WebDocumentViewerController.DefaultUri;
            SettingsMobile = new MobileViewerSettings();
            MenuItems = new List<ClientControlsMenuItemModel>();
            ClientSideEvents = new WebDocumentViewerClientSideEvents();
        }
    }
}
