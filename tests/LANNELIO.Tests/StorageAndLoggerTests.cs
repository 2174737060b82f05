using LANNELIO;

namespace LANNELIO.Tests;

public class StorageAndLoggerTests
{
    [Fact]
    public void StorageManagerDeletesOnlyMatchingFilesOlderThanTheDate()
    {
        var dir = Path.Combine(Path.GetTempPath(), "lannelio-storage-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(dir, "old"));
        try
        {
            string oldLog = Path.Combine(dir, "a.log"), newLog = Path.Combine(dir, "b.log"), oldTxt = Path.Combine(dir, "c.txt");
            foreach (var f in new[] { oldLog, newLog, oldTxt })
                File.WriteAllText(f, "x");
            var cutoff = DateTime.Now.AddDays(-7);
            File.SetLastWriteTime(oldLog, cutoff.AddDays(-1));
            File.SetLastWriteTime(oldTxt, cutoff.AddDays(-1));
            Directory.SetLastWriteTime(Path.Combine(dir, "old"), cutoff.AddDays(-1));

            StorageManager.DeleteAllFilesOlderThan(dir, cutoff, "*.log");
            StorageManager.DeleteDirectoriesOlderThan(dir, cutoff, "*");

            Assert.False(File.Exists(oldLog));
            Assert.True(File.Exists(newLog));
            Assert.True(File.Exists(oldTxt));
            Assert.False(Directory.Exists(Path.Combine(dir, "old")));
            Assert.Equal("1 KB", StorageManager.CreateSpaceString(1536));
        }
        finally
        {
            Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void LoggerDropsMessagesBelowTheFilterWhateverTheSpelling()
    {
        var received = new List<LogEventArgs>();
        LogFunc handler = e => received.Add(e);
        Logger.NewLogMessage += handler;
        var filter = Logger.LogTypeFilter;
        try
        {
            Logger.LogTypeFilter = ELogType.WARN;
            Logger.Log("debug", ELogType.Verbose);
            Logger.Log("info", ELogType.eInfo);
            Logger.Log("warning", ELogType.Wrn);
            Logger.Log(new InvalidOperationException("boom"));
            Logger.Log("  ", ELogType.FATAL);

            Assert.Equal(new[] { ELogType.Warning, ELogType.Error }, received.Select(e => e.LogType).ToArray());
            Assert.Equal("boom", received[1].Error.Message);
            Assert.True(ELogType.Critical > ELogType.error && ELogType.error > ELogType.Warn);
        }
        finally
        {
            Logger.NewLogMessage -= handler;
            Logger.LogTypeFilter = filter;
        }
    }
}
