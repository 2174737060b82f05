using LANNELIO;

namespace LANNELIO.Tests;

public class PartialLockTests
{
    [Fact]
    public void TimedOutWaitIsReportedAndDisposeKeepsTheHoldersSlot()
    {
        var resource = new object();
        using var holder = PartialLock.GetOrCreateLock(resource);
        holder.Wait();

        using (var waiter = PartialLock.GetOrCreateLock(resource))
        {
            Assert.False(waiter.Wait(50));
        }

        Assert.Equal(0, holder.PartialLock.CurrentCount);
    }

    [Fact]
    public void ReleasedReferenceDoesNotReleaseAgainOnDispose()
    {
        var resource = new object();
        using var other = PartialLock.GetOrCreateLock(resource);

        var first = PartialLock.GetOrCreateLock(resource);
        first.Wait();
        first.Release();
        first.Dispose();

        Assert.Equal(1, other.PartialLock.CurrentCount);
    }
}
