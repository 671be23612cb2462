/*
 * Exposes ETL defaults embedded in the assembly: a project archive, a sample job, init and load
 * SQL scripts, and standard options. Text resources are reread on each access.
 */
using Sydadex.Etl.My.Resources;

using ValmeZo;
using System;
using System.IO;
using System.Reflection;
using Sydadex.Sql;

namespace Sydadex.Etl
{
	public abstract class EtlResources:IStatic
	{
		private static readonly Assembly Assembly = Assembly.GetExecutingAssembly();
		protected EtlResources()
		{
		}

		public static FileInfo DefaultEtlProjectZip
		{
			get
			{
				// The factory writes the embedded zip bytes to a new temp file; GetOnce, keyed by
				// the property name, hands back the cached file after the first call.
				return (FileInfo)InstanceMemorizer<EtlResources>.GetOnce(() => { var f = TempDirectory.GetTempFile(FileExtensions.ExcelZIP); f.WriteAllBytes(Resources.Default_ETL_Project); return f; }, nameof(DefaultEtlProjectZip));
			}
		}

		public static void ExtractDefaultProjectTo(DirectoryInfo dir)
		{
			DefaultEtlProjectZip.UnzipToDirectory(dir);
		}

		public static string SampleJob
		{
			get
			{
				return Assembly.GetStringResource("SampleJob.job");
			}
		}

		public static string DefaultInit
		{
			get
			{
				return Assembly.GetStringResource("DefaultInit.sql");
			}
		}
		public static string DefaultLoad
		{
			get
			{
				return Assembly.GetStringResource("DefaultLoad.sql");
			}

		}

		public static EtlOptions DefaultEtlOptions
		{
			get
			{
				// Builds a new options object on each call, so callers may change it freely.
				return new EtlOptions
				{
					InsertedDateColumnName = "InsertDate",
					UpdatedDateColumnName = "UpdateDate",
					DeletedDateColumnName = "DeleteDate",
					StartDateColumnName = "StartDate",
					EndDateColumnName = "EndDate",
					DefaultEndDate = new DateTime(2100, 1, 1),
					CurrentDateExpression="getdate()".ToExpression(null)
				}; 
			}
		}


	}
}
