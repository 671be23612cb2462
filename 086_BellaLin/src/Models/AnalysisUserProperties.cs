using System.Collections.Generic;
using System.IO;
using Sydadex.Sql;
using ValmeZo;

namespace BellaLin.Models
{
	/// <summary>
	/// What BellaLin keeps for the user between sessions, in the configuration folder: the recent
	/// files and the language each catalog is shown in.
	/// </summary>
	[SDL("ANALYSIS USER PROPERTIES")]
	public class AnalysisUserProperties
	{
		static FileInfo File => new FileInfo(Path.Combine(Config.Directory.FullName, "BellaLin.config"));

		static AnalysisUserProperties _Singleton;

		public static AnalysisUserProperties Singleton => _Singleton ??= File.TrySydadexDeserialize<AnalysisUserProperties>() ?? new AnalysisUserProperties();

		private RecentFileCollection<AnalysisRecentFile> _ArchivosRecientes;

		public RecentFileCollection<AnalysisRecentFile> ArchivosRecientes
		{
			get => _ArchivosRecientes;
			set
			{
				if (_ArchivosRecientes != null) _ArchivosRecientes.CollectionChanged -= OnRecentFilesChanged;
				_ArchivosRecientes = value ?? new RecentFileCollection<AnalysisRecentFile>();
				_ArchivosRecientes.CollectionChanged += OnRecentFilesChanged;
			}
		}

		/// <summary>
		/// The language chosen for each catalog, by the catalog's GUID.
		/// </summary>
		public Dictionary<string, Languages> IdiomasPreferidosDeCatalogos { get; set; } = new Dictionary<string, Languages>();

		public AnalysisUserProperties()
		{
			ArchivosRecientes = new RecentFileCollection<AnalysisRecentFile>();
		}

		/// <summary>
		/// The language the user chose for the catalog, else the catalog's own default.
		/// </summary>
		public Languages get_IdiomaPreferidoDelCatalogo(ICommonCatalog catalog)
		{
			if (catalog?.Guid != null && IdiomasPreferidosDeCatalogos.TryGetValue(catalog.Guid, out var language))
				return language;
			return catalog?.DefaultLanguage ?? Languages.SystemLanguage;
		}

		/// <summary>
		/// Shows the catalog in that language and keeps the choice.
		/// </summary>
		public void set_IdiomaPreferidoDelCatalogo(ICommonCatalog catalog, Languages value)
		{
			if (catalog?.Guid == null)
				return;
			IdiomasPreferidosDeCatalogos[catalog.Guid] = value;
			catalog.SetSelectedLanguage(value);
			Save();
		}

		private void OnRecentFilesChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) => Save();

		public void Save()
		{
			// Only the singleton is the user's: the copies that reading the file makes save nothing.
			if (!ReferenceEquals(this, _Singleton))
				return;
			Config.Directory.Create();
			System.IO.File.WriteAllText(File.FullName, this.SydadexSerialize());
		}
	}
}
