/*
 * Receives the document viewer's client requests at the DXXRDV route and passes each one to the
 * base controller, which processes it with the injected request manager.
 */
using DevExpress.AspNetCore.Reporting.Native;
using DevExpress.XtraReports.Web.WebDocumentViewer.Native.Services;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;

namespace DevExpress.AspNetCore.Reporting.WebDocumentViewer {
    [Route(DefaultUri)]
    public class WebDocumentViewerController : DevExpress.AspNetCore.Reporting.Native.ControllerBase {
        /// <summary>
        /// Also used as the default HandlerUri in WebDocumentViewerSettings, so changing it moves
        /// both the route and the client default.
        /// </summary>
        public const string DefaultUri = "DXXRDV";

        public WebDocumentViewerController(IWebDocumentViewerRequestManager webDocumentViewerRequestManager) : base(webDocumentViewerRequestManager) {
        }

        [Route("")]
        public Task<IActionResult> Invoke() {
            return ProcessRequest();
        }
    }
}
