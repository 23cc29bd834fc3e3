/*
 * Registers document viewer services in the shared IServiceCollection. The file storage methods
 * create the working directory, register its settings object and the storage as singletons, then
 * choose a communication service by synchronization mode, defaulting to InterThread. Any other
 * mode throws ArgumentException, but only after the storage has already been registered. Other
 * methods register drill-through, connection factory and cleaner services, or set a static flag.
 * All registrations go through private helpers that call ReportingConfigurator with the stored
 * collection.
 */
using System;
using System.ComponentModel;
using System.IO;
using DevExpress.AspNetCore.Reporting.Native;
using DevExpress.DataAccess.Web;
using DevExpress.XtraReports.Web.WebDocumentViewer;
using DevExpress.XtraReports.Web.WebDocumentViewer.Native;
using DevExpress.XtraReports.Web.WebDocumentViewer.Native.Services;
using Microsoft.Extensions.DependencyInjection;


namespace DevExpress.AspNetCore.Reporting {
    public class WebDocumentViewerConfigurationBuilder {
        private readonly IServiceCollection serviceCollection;

        /// <summary>
        /// Shared message for the three storage methods when the mode is neither InterProcess nor
        /// InterThread.
        /// </summary>
        const string UnsupportedStorageSynchronizationModeException = "Unsupported StorageSynchronizationMode value.";

        public WebDocumentViewerConfigurationBuilder(IServiceCollection serviceCollection) {
            this.serviceCollection = serviceCollection;
        }

        public void UseFileDocumentStorage(string workingDirectory) {
            UseFileDocumentStorage(workingDirectory, StorageSynchronizationMode.InterThread);
        }

        [DXHelpExclude(true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void UseFileDocumentStorage(string workingDirectory, StorageSynchronizationMode storageSynchronizationMode) {
            CreateIfNotExists(workingDirectory);
            FileDocumentStorageSettings settings = new FileDocumentStorageSettings(workingDirectory);
            RegisterSingleton(settings);
            RegisterSingleton<IDocumentPersistentStorage, FileDocumentStorage>();

            // The same two communication classes serve documents, reports and exported documents,
            // each under its own interface.
            if (storageSynchronizationMode == StorageSynchronizationMode.InterProcess) {
                RegisterSingleton<IDocumentsInterXCommunicationService, InterProcessCommunicationService>();
            } else if (storageSynchronizationMode == StorageSynchronizationMode.InterThread) {
                RegisterSingleton<IDocumentsInterXCommunicationService, InterThreadCommunicationService>();
            } else {
                // Reached, for example, by an undefined value cast to StorageSynchronizationMode,
                // since an enum variable can hold any value of its underlying type.
                throw new ArgumentException(UnsupportedStorageSynchronizationModeException, nameof(storageSynchronizationMode));
            }
        }

        [DXHelpExclude(true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void UseFileReportStorage(string workingDirectory) {
            UseFileReportStorage(workingDirectory, StorageSynchronizationMode.InterThread);
        }

        [DXHelpExclude(true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void UseFileReportStorage(string workingDirectory, StorageSynchronizationMode storageSynchronizationMode) {
            // Same sequence as UseFileDocumentStorage, but with the report storage settings type
            // and the report communication interface.
            CreateIfNotExists(workingDirectory);
            FileReportStorageSettings settings = new FileReportStorageSettings(workingDirectory);

            RegisterSingleton(settings);
            RegisterSingleton<IReportStorage, FileReportStorage>();

            if (storageSynchronizationMode == StorageSynchronizationMode.InterProcess) {
                RegisterSingleton<IReportsInterXCommunicationService, InterProcessCommunicationService>();
            } else if (storageSynchronizationMode == StorageSynchronizationMode.InterThread) {
                RegisterSingleton<IReportsInterXCommunicationService, InterThreadCommunicationService>();
            } else {
                throw new ArgumentException(UnsupportedStorageSynchronizationModeException, nameof(storageSynchronizationMode));
            }
        }

        [DXHelpExclude(true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void UseFileExportedDocumentStorage(string workingDirectory) {
            UseFileExportedDocumentStorage(workingDirectory, StorageSynchronizationMode.InterThread);
        }

        [DXHelpExclude(true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void UseFileExportedDocumentStorage(string workingDirectory, StorageSynchronizationMode storageSynchronizationMode) {
            // Same sequence again, for exported documents, with their own settings type and
            // interface.
            CreateIfNotExists(workingDirectory);
            var settings = new FileExportedDocumentStorageSettings(workingDirectory);

            RegisterSingleton(settings);
            RegisterSingleton<IExportedDocumentStorage, FileExportedDocumentStorage>();

            if (storageSynchronizationMode == StorageSynchronizationMode.InterProcess) {
                RegisterSingleton<IExportedDocumentsInterXCommunicationService, InterProcessCommunicationService>();
            } else if (storageSynchronizationMode == StorageSynchronizationMode.InterThread) {
                RegisterSingleton<IExportedDocumentsInterXCommunicationService, InterThreadCommunicationService>();
            } else {
                throw new ArgumentException(UnsupportedStorageSynchronizationModeException, nameof(storageSynchronizationMode));
            }
        }

        /// <summary>
        /// CreateDirectory also creates any missing parent directories. A null path makes it throw
        /// ArgumentNullException, and an empty path makes it throw ArgumentException.
        /// </summary>
        static void CreateIfNotExists(string workingDirectory) {
            if (!Directory.Exists(workingDirectory))
                Directory.CreateDirectory(workingDirectory);
        }

        public void EnablePassingExportOptionsPasswordsToClient() {
            // Sets a static flag on ExportingStrategy, so it takes effect at once and for the
            // whole process rather than through the service collection.
            ExportingStrategy.AllowSendPasswordsToClient = true;
        }

        public void UseEmptyStoragesCleaner() {
            // Transient, unlike the file storages, which are singletons.
            RegisterTransient<IStoragesCleaner, EmptyStoragesCleaner>();
        }

        public void RegisterWebDocumentViewerDrillThroughProcessor<T>() where T : class, IWebDocumentViewerDrillThroughProcessor {
            // Scoped, so there is one instance per request scope.
            RegisterScoped<IWebDocumentViewerDrillThroughProcessor, T>();
        }

        public void RegisterConnectionProviderFactory<T>() where T : class, IConnectionProviderFactory {
            RegisterScoped<IConnectionProviderFactory, T>();
        }


        /// <summary>
        /// Thin wrappers that pass the stored collection to ReportingConfigurator, one for each
        /// lifetime.
        /// </summary>
        private void RegisterTransient<T, TImpl>() where TImpl : class, T {
            ReportingConfigurator.RegisterTransient<T, TImpl>(serviceCollection);
        }
        private void RegisterSingleton<T, TImpl>() where TImpl : class, T {
            ReportingConfigurator.RegisterSingleton<T, TImpl>(serviceCollection);
        }
        private void RegisterScoped<T, TImpl>() where TImpl : class, T {
            ReportingConfigurator.RegisterScoped<T, TImpl>(serviceCollection);
        }
        /// <summary>
        /// T is inferred from the argument, so each settings class is registered under its own
        /// type.
        /// </summary>
        private void RegisterSingleton<T>(T instance) {
            ReportingConfigurator.RegisterSingleton(serviceCollection, instance);
        }
    }
}
