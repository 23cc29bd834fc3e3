/*
 * Fluent setters that store callback text in the ReportDesignerClientSideEvents object owned by
 * the designer settings. Each call overwrites the property's earlier value, and passing null
 * clears it, so that event is left out of the serialized output. Preview events go through a
 * nested builder that writes to the same events object. Calls can come in any order, because
 * nothing is read until the designer renders.
 */
namespace DevExpress.AspNetCore.Reporting.ReportDesigner {
    using System;

    public class ReportDesignerClientSideEventsBuilder {
        /// <summary>
        /// The same instance held by ReportDesignerSettings.ClientSideEvents; writes here are what
        /// gets rendered.
        /// </summary>
        readonly ReportDesignerClientSideEvents events;
        /// <summary>
        /// Created once in the constructor and reused by every Preview call.
        /// </summary>
        readonly ReportDesignerPreviewClientSideEventsBuilder preview;

        /// <summary>
        /// Internal, so only code in this assembly creates it, as ReportDesignerBuilder does with
        /// the settings' events object.
        /// </summary>
        internal ReportDesignerClientSideEventsBuilder(ReportDesignerClientSideEvents events) {
            this.events = events;
            preview = new ReportDesignerPreviewClientSideEventsBuilder(events);
        }

        /// <summary>
        /// Last call wins: calling this twice keeps only the second callback.
        /// </summary>
        public ReportDesignerClientSideEventsBuilder CustomizeMenuActions(string callback) {
            events.CustomizeMenuActions = callback;
            return this;
        }

        public ReportDesignerClientSideEventsBuilder CustomizeParameterEditors(string callback) {
            events.CustomizeParameterEditors = callback;
            return this;
        }

        public ReportDesignerClientSideEventsBuilder CustomizeParameterLookUpSource(string callback) {
            events.CustomizeParameterLookUpSource = callback;
            return this;
        }

        public ReportDesignerClientSideEventsBuilder ExitDesigner(string callback) {
            events.ExitDesigner = callback;
            return this;
        }

        public ReportDesignerClientSideEventsBuilder ReportSaving(string callback) {
            events.ReportSaving = callback;
            return this;
        }

        public ReportDesignerClientSideEventsBuilder ReportSaved(string callback) {
            events.ReportSaved = callback;
            return this;
        }

        public ReportDesignerClientSideEventsBuilder ReportOpening(string callback) {
            events.ReportOpening = callback;
            return this;
        }

        public ReportDesignerClientSideEventsBuilder ReportOpened(string callback) {
            events.ReportOpened = callback;
            return this;
        }

        /// <summary>
        /// Stores the callback for server errors; null removes it from the rendered events.
        /// </summary>
        public ReportDesignerClientSideEventsBuilder OnServerError(string callback) {
            events.OnServerError = callback;
            return this;
        }

        public ReportDesignerClientSideEventsBuilder ComponentAdded(string callback) {
            events.ComponentAdded = callback;
            return this;
        }

        public ReportDesignerClientSideEventsBuilder CustomizeElements(string callback) {
            events.CustomizeElements = callback;
            return this;
        }

        public ReportDesignerClientSideEventsBuilder CustomizeSaveDialog(string callback) {
            events.CustomizeSaveDialog = callback;
            return this;
        }

        public ReportDesignerClientSideEventsBuilder CustomizeSaveAsDialog(string callback) {
            events.CustomizeSaveAsDialog = callback;
            return this;
        }

        public ReportDesignerClientSideEventsBuilder CustomizeOpenDialog(string callback) {
            events.CustomizeOpenDialog = callback;
            return this;
        }

        public ReportDesignerClientSideEventsBuilder CustomizeToolbox(string callback) {
            events.CustomizeToolbox = callback;
            return this;
        }

        public ReportDesignerClientSideEventsBuilder ReportTabClosing(string callback) {
            events.ReportTabClosing = callback;
            return this;
        }

        public ReportDesignerClientSideEventsBuilder ReportTabClosed(string callback) {
            events.ReportTabClosed = callback;
            return this;
        }

        public ReportDesignerClientSideEventsBuilder CustomizeLocalization(string callback) {
            events.CustomizeLocalization = callback;
            return this;
        }

        /// <summary>
        /// Like every setter here, it only records the text; nothing runs until the designer
        /// renders.
        /// </summary>
        public ReportDesignerClientSideEventsBuilder BeforeRender(string callback) {
            events.BeforeRender = callback;
            return this;
        }

        /// <summary>
        /// The action runs at once on the single preview builder, so several Preview calls edit the
        /// same preview events.
        /// </summary>
        public ReportDesignerClientSideEventsBuilder Preview(Action<ReportDesignerPreviewClientSideEventsBuilder> configure) {
            configure(preview);
            return this;
        }
    }
}
