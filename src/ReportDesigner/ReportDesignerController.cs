/*
 * Serves every designer request at the DXXRD route by handing it to the designer request manager
 * through the base class's ProcessRequest.
 */
namespace DevExpress.AspNetCore.Reporting.ReportDesigner {
    using System.Threading.Tasks;
    using DevExpress.XtraReports.Web.ReportDesigner.Native.Services;
    using Microsoft.AspNetCore.Mvc;

    [Route(DefaultUri)]
    public class ReportDesignerController : DevExpress.AspNetCore.Reporting.Native.ControllerBase {
        /// <summary>
        /// Also used as the default ReportDesignerHandlerUri in ReportDesignerSettings, so changing
        /// it moves both the route and the client default.
        /// </summary>
        public const string DefaultUri = "DXXRD";

        public ReportDesignerController(IReportDesignerRequestManager reportDesignerRequestManager)
            : base(reportDesignerRequestManager) { }

        /// <summary>
        /// The empty template makes this action answer the controller route itself.
        /// </summary>
        [Route("")]
        public Task<IActionResult> Invoke() {
            return ProcessRequest();
        }
    }
}
