/*
 * Generates the viewer's client model as a JSON object rather than as assignments to a script
 * variable, adding the viewer's client-side events under a callbacks entry.
 */
namespace DevExpress.AspNetCore.Reporting.WebDocumentViewer.Native.Services {
    using System.Text;
    using DevExpress.XtraReports.Web.ClientControls;
    using DevExpress.XtraReports.Web.Native.ClientControls;
    using DevExpress.XtraReports.Web.Native.ClientControls.Services;
    using DevExpress.XtraReports.Web.WebDocumentViewer;
    using DevExpress.XtraReports.Web.WebDocumentViewer.Native.Services;

    /// <summary>
    /// Produces the viewer's client model as a JSON object literal under the viewer controller's
    /// route, which the designer settings also use by default for preview requests.
    /// </summary>
    public class WebDocumentViewerJSContentGenerator : WebDocumentViewerJSContentGeneratorBase {
        public WebDocumentViewerJSContentGenerator(ILocalizationInfoProvider localizationInfoProvider, IWebDocumentViewerUriProvider uriProvider, IEncodingService encodingService)
            : base(WebDocumentViewerController.DefaultUri, localizationInfoProvider, uriProvider, encodingService) { }

        /// <summary>
        /// localVarName is ignored here; the JSON object generator writes straight into stb.
        /// </summary>
        protected override IJsAssignmentGenerator GetAssignmentGenerator(StringBuilder stb, IEncodingService encodingService, string localVarName) {
            return new JsJsonObjectGenerator(stb, encodingService);
        }

        protected override IJsAssignmentGenerator CustomizeGeneratedModel(IJsAssignmentGenerator generator, string localVarName, WebDocumentViewerModel model, ClientSideModelSettings settings) {
            // Only a WebDocumentViewerClientSideModel carries events, so other models get no
            // callbacks entry; the entry is appended before the base customization runs.
            if(model is WebDocumentViewerClientSideModel jsonBasedModel) {
                generator.AppendContractRaw("callbacks", jsonBasedModel.ClientSideEvents);
            }
            return base.CustomizeGeneratedModel(generator, localVarName, model, settings);
        }
    }
}
