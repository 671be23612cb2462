using DorsaVel;
using Xunit;

// The session's trace as the dashboard's open paths record it (AppViewModel.OpenDashboard,
// PanelAbrir.OpenServerFile).
public class SessionInformationTests
{
    [Fact]
    public void StepsNestAndAStepTakesInTheStepsItSetGoing()
    {
        SessionStep load = null;
        var open = SessionInformation.Add("OpenDocument", () => load = SessionInformation.Add("LoadSheet"));
        Assert.Equal(new[] { load }, open.Items);
        Assert.NotNull(open.Duration);

        var marker = SessionInformation.Add("OpenDashboard");
        var later = SessionInformation.Add("NewSheet");
        marker.AddOrphanItems();
        Assert.Equal(new[] { later }, marker.Items);
        Assert.Empty(later.Items);
    }
}
