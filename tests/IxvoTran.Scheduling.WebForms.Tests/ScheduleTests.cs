using System;
using System.IO;
using System.Web.UI;
using Xunit;

namespace IxvoTran.Scheduling.WebForms.Tests
{
	public class ScheduleTests
	{
		[Fact]
		public void LoadingAFileThatIsNoScheduleLeavesTheFileClosed()
		{
			string path = Path.GetTempFileName();
			File.WriteAllText(path, "not a schedule");
			Assert.Throws<FileLoadException>(() => new Schedule().LoadFrom(path, ContentType.Binary));

			// The file can be opened for writing again at once.
			using (new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }
			File.Delete(path);
		}
	}
}
