using Tirescan.Core;
using Tirescan.Data;
using Tirescan.Gui;

namespace TirescanGui.Tests;

public class MainWindowTests
{
    [Fact]
    public void MainWindowOpensWithNewCarProject()
    {
        TestApp.RunMainWindow(async form =>
        {
            await TestApp.WaitUntil(() => TestApp.All(form).OfType<VehiclePage>().Any());
            Assert.IsType<PkwProject4W>(Controller.Instance.Project);
            Assert.True(form.Visible);
            Assert.Contains(TestApp.All(form), c => c is VehicleView && c.Visible);
        });
    }
}
