using System.Threading;

namespace LANNELIO
{
    /// <summary>
    /// Helpers for naming threads only once.
    /// </summary>
    public static class ThreadExtensions
    {
        /// <summary>
        /// Checks whether the name of the thread is empty.
        /// </summary>
        /// <param name="thread"></param>
        /// <returns>Returns false if thread is null.</returns>
        public static bool IsNameEmpty(this Thread thread)
        {
            if (thread == null)
                return false;
            // A thread-pool worker's default name counts as unset so pool threads can still be
            // given a name.
            return thread.Name == null || thread.Name == ".NET ThreadPool Worker";
        }

        /// <summary>
        /// Sets the name of the thread if it is not already set.
        /// </summary>
        /// <param name="thread"></param>
        /// <param name="threadName"></param>
        /// <returns>Returns false if the thread name has already been set for the thread.</returns>
        public static bool SetNameIfEmpty(this Thread thread, string threadName)
        {
            // A null thread gives IsNameEmpty false, so this returns false without setting
            // anything.
            if (!thread.IsNameEmpty())
                return false;
            thread.Name = threadName;
            return true;
        }
    }
}
