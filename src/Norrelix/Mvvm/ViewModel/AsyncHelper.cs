/*
 * Runs an async delegate to completion on the calling thread. StartNew moves the delegate onto the
 * default thread-pool scheduler, so its awaits do not resume on the caller's context. Unwrap
 * exposes the inner task, and GetResult blocks on it and rethrows its original exception.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Norrelix.Mvvm.ViewModel
{
	public static class AsyncHelper
    {
        private static readonly TaskFactory _myTaskFactory = new TaskFactory(CancellationToken.None,
            TaskCreationOptions.None, TaskContinuationOptions.None, TaskScheduler.Default);

        public static TResult RunSync<TResult>(Func<Task<TResult>> func)
        {
            return _myTaskFactory.StartNew<Task<TResult>>(func).Unwrap<TResult>().GetAwaiter().GetResult();
        }

        public static void RunSync(Func<Task> func)
        {
            _myTaskFactory.StartNew(func).Unwrap().GetAwaiter().GetResult();
        }
    }
}
