/*
 * Viewer model plus the client-side events. It is built from a generated model, and the caller
 * sets ClientSideEvents afterwards.
 */
using DevExpress.XtraReports.Web.WebDocumentViewer;

namespace DevExpress.AspNetCore.Reporting.WebDocumentViewer {
    public class WebDocumentViewerClientSideModel : WebDocumentViewerModel {
        public WebDocumentViewerClientSideEvents ClientSideEvents { get; set; }

        public WebDocumentViewerClientSideModel(WebDocumentViewerModel model) : base(model) {
        }
    }
}
