/*
 * Fluent setters for the designer's preview events, each writing a Preview-prefixed property of
 * the shared ReportDesignerClientSideEvents object. Method names drop the prefix, except
 * PreviewClick.
 */
namespace DevExpress.AspNetCore.Reporting.ReportDesigner {

    public class ReportDesignerPreviewClientSideEventsBuilder {
        readonly ReportDesignerClientSideEvents events;

        /// <summary>
        /// Internal, so it is created only by ReportDesignerClientSideEventsBuilder, which passes
        /// the same events object it writes itself.
        /// </summary>
        internal ReportDesignerPreviewClientSideEventsBuilder(ReportDesignerClientSideEvents events) {
            this.events = events;
        }

        public ReportDesignerPreviewClientSideEventsBuilder DocumentReady(string callback) {
            events.PreviewDocumentReady = callback;
            return this;
        }

        public ReportDesignerPreviewClientSideEventsBuilder EditingFieldChanged(string callback) {
            events.PreviewEditingFieldChanged = callback;
            return this;
        }

        public ReportDesignerPreviewClientSideEventsBuilder CustomizeElements(string callback) {
            events.PreviewCustomizeElements = callback;
            return this;
        }

        public ReportDesignerPreviewClientSideEventsBuilder CustomizeMenuActions(string callback) {
            events.PreviewCustomizeMenuActions = callback;
            return this;
        }

        public ReportDesignerPreviewClientSideEventsBuilder PreviewClick(string callback) {
            events.PreviewClick = callback;
            return this;
        }

        /// <summary>
        /// Sets PreviewParametersSubmitted; as with every setter, the last value wins and null
        /// omits the event.
        /// </summary>
        public ReportDesignerPreviewClientSideEventsBuilder ParametersSubmitted(string callback) {
            events.PreviewParametersSubmitted = callback;
            return this;
        }

        public ReportDesignerPreviewClientSideEventsBuilder ParametersReset(string callback) {
            events.PreviewParametersReset = callback;
            return this;
        }
    }
}
