// Stand-in for the engine's viewer storages: in memory by default, or one file an item in a folder, locked within the process or across processes.
namespace DevExpress.XtraReports.Web.WebDocumentViewer.Native.Services {
	using System;
	using System.Collections.Concurrent;
	using System.IO;
	using System.Threading;

	public interface IItemStorage {
		void Save(string id, byte[] data);
		// Null for an unknown id.
		byte[] Load(string id);
	}
	public interface IDocumentPersistentStorage : IItemStorage { }
	public interface IReportStorage : IItemStorage { }
	public interface IExportedDocumentStorage : IItemStorage { }
	public interface IStoragesCleaner { }
	public class EmptyStoragesCleaner : IStoragesCleaner { }

	public interface IInterXCommunicationService {
		T Synchronize<T>(Func<T> action);
	}
	public interface IDocumentsInterXCommunicationService : IInterXCommunicationService { }
	public interface IReportsInterXCommunicationService : IInterXCommunicationService { }
	public interface IExportedDocumentsInterXCommunicationService : IInterXCommunicationService { }
	public class InterThreadCommunicationService : IDocumentsInterXCommunicationService, IReportsInterXCommunicationService, IExportedDocumentsInterXCommunicationService {
		readonly object sync = new object();
		public T Synchronize<T>(Func<T> action) {
			lock(sync)
				return action();
		}
	}
	public class InterProcessCommunicationService : IDocumentsInterXCommunicationService, IReportsInterXCommunicationService, IExportedDocumentsInterXCommunicationService {
		public T Synchronize<T>(Func<T> action) {
			using(var mutex = new Mutex(false, "ReportingStorages")) {
				mutex.WaitOne();
				try {
					return action();
				} finally {
					mutex.ReleaseMutex();
				}
			}
		}
	}

	public class MemoryStorage : IDocumentPersistentStorage, IReportStorage, IExportedDocumentStorage {
		readonly ConcurrentDictionary<string, byte[]> items = new ConcurrentDictionary<string, byte[]>();
		public void Save(string id, byte[] data) {
			items[id] = data;
		}
		public byte[] Load(string id) {
			return items.TryGetValue(id, out var data) ? data : null;
		}
	}
	public abstract class FileStorageBase : IItemStorage {
		readonly string workingDirectory;
		readonly IInterXCommunicationService communicationService;
		protected FileStorageBase(FileStorageSettingsBase settings, IInterXCommunicationService communicationService) {
			workingDirectory = settings.WorkingDirectory;
			this.communicationService = communicationService;
		}
		string GetPath(string id) => Path.Combine(workingDirectory, Path.GetFileName(id));
		public void Save(string id, byte[] data) {
			communicationService.Synchronize(() => { File.WriteAllBytes(GetPath(id), data); return true; });
		}
		public byte[] Load(string id) {
			return communicationService.Synchronize(() => File.Exists(GetPath(id)) ? File.ReadAllBytes(GetPath(id)) : null);
		}
	}
	public class FileDocumentStorage : FileStorageBase, IDocumentPersistentStorage {
		public FileDocumentStorage(FileDocumentStorageSettings settings, IDocumentsInterXCommunicationService communicationService) : base(settings, communicationService) { }
	}
	public class FileReportStorage : FileStorageBase, IReportStorage {
		public FileReportStorage(FileReportStorageSettings settings, IReportsInterXCommunicationService communicationService) : base(settings, communicationService) { }
	}
	public class FileExportedDocumentStorage : FileStorageBase, IExportedDocumentStorage {
		public FileExportedDocumentStorage(FileExportedDocumentStorageSettings settings, IExportedDocumentsInterXCommunicationService communicationService) : base(settings, communicationService) { }
	}

	public abstract class FileStorageSettingsBase {
		protected FileStorageSettingsBase(string workingDirectory) {
			WorkingDirectory = workingDirectory;
		}
		public string WorkingDirectory { get; }
	}
	public class FileDocumentStorageSettings : FileStorageSettingsBase {
		public FileDocumentStorageSettings(string workingDirectory) : base(workingDirectory) { }
	}
	public class FileReportStorageSettings : FileStorageSettingsBase {
		public FileReportStorageSettings(string workingDirectory) : base(workingDirectory) { }
	}
	public class FileExportedDocumentStorageSettings : FileStorageSettingsBase {
		public FileExportedDocumentStorageSettings(string workingDirectory) : base(workingDirectory) { }
	}
}
