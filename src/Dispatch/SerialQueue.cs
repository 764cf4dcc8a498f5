/*
 * Runs blocks one after another. Sync runs a block under a single lock. Async chains each block as
 * a continuation of the last one queued, so blocks start in call order and each one also takes the
 * lock. A continuation uses the caller's synchronization context when there is one, otherwise the
 * default scheduler. A block that throws faults only its own task, because the next continuation
 * runs whatever the previous outcome was.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Cysharp.Threading.Tasks;

namespace Dispatch {
    /// <summary>
    /// Runs its blocks one at a time, in the order they were given.
    /// </summary>
    public class SerialQueue {
        private readonly object gate = new object();
        private Task last = Task.CompletedTask;

        public T Sync<T>(Func<T> block) {
            lock (gate) {
                return block();
            }
        }

        public UniTask<T> Async<T>(Func<T> block) {
            lock (gate) {
                TaskScheduler scheduler = SynchronizationContext.Current != null
                    ? TaskScheduler.FromCurrentSynchronizationContext()
                    : TaskScheduler.Default;
                Task<T> next = last.ContinueWith(_ => Sync(block), CancellationToken.None, TaskContinuationOptions.None, scheduler);
                last = next;
                return new UniTask<T>(next);
            }
        }
    }
}
