/*
 * Data contract that holds the client callback text for designer and preview events, serialized
 * into the designer's initialization script. Every property is a string with EmitDefaultValue set
 * to false, so a null event is left out of the output rather than written as null.
 * ReportDesignerClientSideEventsBuilder fills the designer events, and its nested preview builder
 * fills the Preview-prefixed ones on this same object.
 */
namespace DevExpress.AspNetCore.Reporting.ReportDesigner {
    using System.Runtime.Serialization;

    /// <summary>
    /// Only members marked DataMember are serialized; the property names become the keys the client
    /// reads.
    /// </summary>
    [DataContract]
    public class ReportDesignerClientSideEvents {
        /// <summary>
        /// The text is passed through as given; nothing here checks that it names a real client
        /// function.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string SaveCommandExecute { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string CustomizeMenuActions { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string CustomizeParameterEditors { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string CustomizeParameterLookUpSource { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string ExitDesigner { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string ReportSaving { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string ReportSaved { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string ReportOpening { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string ReportOpened { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string ReportTabClosing { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string ReportTabClosed { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string OnServerError { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string ComponentAdded { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string CustomizeElements { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string CustomizeSaveDialog { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string CustomizeSaveAsDialog { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string CustomizeOpenDialog { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string CustomizeToolbox { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string CustomizeLocalization { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string BeforeRender { get; set; }
        /// <summary>
        /// Preview-prefixed members are written by ReportDesignerPreviewClientSideEventsBuilder,
        /// whose method names drop the prefix; for example DocumentReady sets PreviewDocumentReady.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string PreviewDocumentReady { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string PreviewEditingFieldChanged { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string PreviewCustomizeElements { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string PreviewCustomizeMenuActions { get; set; }
        /// <summary>
        /// PreviewClick keeps its prefix in the preview builder's method name as well.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string PreviewClick { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string PreviewParametersReset { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string PreviewParametersSubmitted { get; set; }
    }
}
