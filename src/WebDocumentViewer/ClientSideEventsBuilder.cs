/*
 * Holds the client-side event handler strings the document viewer emits, plus a fluent builder
 * that fills them in. WebDocumentViewerBuilder creates the builder over its settings' own events
 * object, so each setter writes straight into the settings that CreateJsObject later serializes.
 * The public constructor instead makes a builder over a private events object that no other code
 * can reach.
 */
using System.Runtime.Serialization;

namespace DevExpress.AspNetCore.Reporting.WebDocumentViewer {
    /// <summary>
    /// Under DataContract serialization, only members marked DataMember are written.
    /// EmitDefaultValue = false drops any handler left null, so events that are never set do not
    /// appear in the output.
    /// </summary>
    [DataContract]
    public class WebDocumentViewerClientSideEvents {
        /// <summary>
        /// Each handler value is stored exactly as given; nothing in this file checks or changes
        /// it.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string DocumentReady { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string EditingFieldChanged { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string ParametersSubmitted { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string ParametersReset { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string PreviewClick { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string CustomizeElements { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string CustomizeMenuActions { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string CustomizeParameterEditors { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string CustomizeParameterLookUpSource { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string CustomizeLocalization { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string BeforeRender { get; set; }
    }

    /// <summary>
    /// Every setter overwrites any earlier value and returns this for chaining. Passing null clears
    /// that handler, which then drops out of serialization.
    /// </summary>
    public class WebDocumentViewerClientSideEventsBuilder {
        /// <summary>
        /// Shared, not copied: the setters change this instance, which may be the one owned by a
        /// WebDocumentViewerSettings.
        /// </summary>
        readonly WebDocumentViewerClientSideEvents events;

        /// <summary>
        /// Public callers get a builder over a new events object that is not attached to anything.
        /// </summary>
        public WebDocumentViewerClientSideEventsBuilder()
            : this(new WebDocumentViewerClientSideEvents()) {
        }
        /// <summary>
        /// Internal so that the viewer builder can bind to the events object held by its settings.
        /// </summary>
        internal WebDocumentViewerClientSideEventsBuilder(WebDocumentViewerClientSideEvents events) {
            this.events = events;
        }

        public WebDocumentViewerClientSideEventsBuilder DocumentReady(string callback) {
            events.DocumentReady = callback;
            return this;
        }
        public WebDocumentViewerClientSideEventsBuilder EditingFieldChanged(string callback) {
            events.EditingFieldChanged = callback;
            return this;
        }
        public WebDocumentViewerClientSideEventsBuilder ParametersSubmitted(string callback) {
            events.ParametersSubmitted = callback;
            return this;
        }
        public WebDocumentViewerClientSideEventsBuilder ParametersReset(string callback) {
            events.ParametersReset = callback;
            return this;
        }
        public WebDocumentViewerClientSideEventsBuilder PreviewClick(string callback) {
            events.PreviewClick = callback;
            return this;
        }
        public WebDocumentViewerClientSideEventsBuilder CustomizeElements(string callback) {
            events.CustomizeElements = callback;
            return this;
        }
        public WebDocumentViewerClientSideEventsBuilder CustomizeMenuActions(string callback) {
            events.CustomizeMenuActions = callback;
            return this;
        }
        public WebDocumentViewerClientSideEventsBuilder CustomizeParameterEditors(string callback) {
            events.CustomizeParameterEditors = callback;
            return this;
        }
        public WebDocumentViewerClientSideEventsBuilder CustomizeParameterLookUpSource(string callback) {
            events.CustomizeParameterLookUpSource = callback;
            return this;
        }
        public WebDocumentViewerClientSideEventsBuilder CustomizeLocalization(string callback) {
            events.CustomizeLocalization = callback;
            return this;
        }
        public WebDocumentViewerClientSideEventsBuilder BeforeRender(string callback) {
            events.BeforeRender = callback;
            return this;
        }
    }
}
