/*
 * Mutual exclusion across awaits over a shared AsyncSemaphore:
 * using (await new AsyncLock(semaphore).LockAsync()) { ... } runs the block while holding one
 * count of the semaphore and gives it back when the block ends.
 */
using System;
using System.Threading.Tasks;

namespace JalraLia.NET.Common.Utils
{
    public class AsyncLock
    {
        private readonly AsyncSemaphore _semaphore;

        public AsyncLock(AsyncSemaphore semaphore)
        {
            _semaphore = semaphore;
        }

        public async Task<IDisposable> LockAsync()
        {
            await _semaphore.WaitAsync().ConfigureAwait(false);
            return new Releaser(_semaphore);
        }

        private sealed class Releaser : IDisposable
        {
            private AsyncSemaphore _semaphore;

            public Releaser(AsyncSemaphore semaphore)
            {
                _semaphore = semaphore;
            }

            public void Dispose()
            {
                // Releases once, even when disposed twice.
                _semaphore?.Release();
                _semaphore = null;
            }
        }
    }
}
