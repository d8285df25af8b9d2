/*
 * Checks that a new AsyncLock made on every call over one shared AsyncSemaphore(1) still lets only
 * one holder in at a time, even while the holder awaits. Twenty concurrent requests count
 * themselves in and out under the lock, a lock-free maximum records the highest count, and
 * afterwards a fresh lock must be obtained within a second.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JalraLia.NET.Common.Utils;
using Xunit;

namespace Tests.Framework
{
    public class AsyncLockTests
    {
        /// <summary>
        /// Static, so every AsyncLock in the test wraps the same count of 1. The exclusion comes
        /// from this semaphore, not from the short-lived lock objects.
        /// </summary>
        private static readonly AsyncSemaphore _communicatorSemaphore = new AsyncSemaphore(1);

        [Fact]
        public async Task OneHolderAtATimeAcrossAwaits()
        {
            int inside = 0, mostInside = 0;

            async Task Request()
            {
                // The communicators' pattern: a new AsyncLock over the shared semaphore per call.
                using (await new AsyncLock(_communicatorSemaphore).LockAsync())
                {
                    int now = Interlocked.Increment(ref inside);
                    InterlockedMax(ref mostInside, now);
                    // The delay gives up the thread while the lock is held, so any second entrant
                    // would push inside to 2.
                    await Task.Delay(5);
                    Interlocked.Decrement(ref inside);
                }
            }

            await Task.WhenAll(Enumerable.Range(0, 20).Select(_ => Task.Run(Request)));

            Assert.Equal(1, mostInside);
            // Released after the last block: the next caller gets in at once.
            using (await new AsyncLock(_communicatorSemaphore).LockAsync().WaitAsync(System.TimeSpan.FromSeconds(1)))
            {
            }
        }

        private static void InterlockedMax(ref int target, int value)
        {
            int seen;
            // The loop ends once the stored value is already at least value or the exchange
            // succeeds. A failed exchange means another thread wrote first, so it reads again; for
            // example, target 1 and value 2 leave 2.
            while ((seen = Volatile.Read(ref target)) < value && Interlocked.CompareExchange(ref target, value, seen) != seen)
            {
            }
        }
    }
}
