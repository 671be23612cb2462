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

		[Fact]
		public void PriorityResetToZeroOnAPostBackStaysZero()
		{
			TestItem item = new TestItem { Priority = 2 };
			((IStateManager)item).TrackViewState();
			object firstPost = item.SaveViewState();

			TestItem restored = new TestItem();
			((IStateManager)restored).TrackViewState();
			restored.LoadViewState(firstPost);
			Assert.Equal(2, restored.Priority);
			restored.Priority = 0;
			object secondPost = restored.SaveViewState();

			TestItem next = new TestItem();
			((IStateManager)next).TrackViewState();
			next.LoadViewState(secondPost);
			Assert.Equal(0, next.Priority);
		}
	}
}
