using Tirescan.Core;

namespace TirescanCore.Tests;

[Collection("Controller")]
public class FileCleanerTests
{
    private readonly Controller controller = TestData.Controller;
    private readonly string dir = TestData.CreateTempDirectory();

    [Fact]
    public void File_cleaner_removes_files_older_than_the_kept_days()
    {
        string oldFile = Path.Combine(dir, "old.tisc"), newFile = Path.Combine(dir, "new.tisc");
        File.WriteAllText(oldFile, "old");
        File.WriteAllText(newFile, "new");
        File.SetLastWriteTime(oldFile, DateTime.Now.AddDays(-30));
        File.SetCreationTime(oldFile, DateTime.Now.AddDays(-30));
        using var ended = new ManualResetEventSlim();
        void OnEnded(object sender, EventArgs e) => ended.Set();
        controller.FileCleanerEnded += OnEnded;
        controller.ConfigureFileCleaner(dir, TimeSpan.FromDays(7), TimeSpan.FromDays(1), EDeleteWay.FinalDelete);
        try
        {
            controller.StartFileCleaner();
            Assert.True(ended.Wait(TimeSpan.FromSeconds(30)));
        }
        finally
        {
            controller.StopFileCleaner();
            controller.FileCleanerEnded -= OnEnded;
        }

        Assert.False(File.Exists(oldFile));
        Assert.True(File.Exists(newFile));
    }
}
