/*
 * A semaphore that is waited for asynchronously; AsyncLock takes and releases it.
 */
using System.Threading;
using System.Threading.Tasks;

namespace JalraLia.NET.Common.Utils
{
    public class AsyncSemaphore
    {
        private readonly SemaphoreSlim _semaphore;

        public AsyncSemaphore(int initialCount)
        {
            _semaphore = new SemaphoreSlim(initialCount);
        }

        internal Task WaitAsync() => _semaphore.WaitAsync();

        internal void Release() => _semaphore.Release();
    }
}
