// Small replacement for Cysharp.Threading.Tasks (UniTask, not served here): UniTask and UniTask<T> as async return
// types over System.Threading.Tasks, awaiting coroutine-style operations and UnityWebRequestAsyncOperation, Unwrap.
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using UnityEngine;

namespace Cysharp.Threading.Tasks {
    [AsyncMethodBuilder(typeof(AsyncUniTaskMethodBuilder))]
    public readonly struct UniTask {
        private readonly Task task;

        public UniTask(Task task) {
            this.task = task;
        }

        public TaskAwaiter GetAwaiter() {
            return (task ?? Task.CompletedTask).GetAwaiter();
        }

        public Task AsTask() {
            return task ?? Task.CompletedTask;
        }
    }

    [AsyncMethodBuilder(typeof(AsyncUniTaskMethodBuilder<>))]
    public readonly struct UniTask<T> {
        private readonly Task<T> task;

        public UniTask(Task<T> task) {
            this.task = task;
        }

        public TaskAwaiter<T> GetAwaiter() {
            return (task ?? Task.FromResult(default(T))).GetAwaiter();
        }

        public Task<T> AsTask() {
            return task ?? Task.FromResult(default(T));
        }
    }

    public static class UniTaskExtensions {
        public static async UniTask<T> Unwrap<T>(this UniTask<UniTask<T>> task) {
            return await await task;
        }
    }

    public static class EnumeratorAsyncExtensions {
        // Steps the operation once a frame, as a coroutine would, until it is done.
        public static TaskAwaiter GetAwaiter<T>(this T enumerator) where T : IEnumerator {
            return Run(enumerator).GetAwaiter();
        }

        /// <summary>
        /// Current is never read, so a yielded nested enumerator, AsyncOperation or WaitForSeconds
        /// is not waited for here, unlike UniTask, which runs nested enumerators and waits on such
        /// yields.
        /// </summary>
        private static async Task Run(IEnumerator enumerator) {
            while (enumerator.MoveNext()) {
                await Task.Yield();
            }
        }
    }

    public static class UnityAsyncExtensions {
        public static TaskAwaiter GetAwaiter(this AsyncOperation operation) {
            var done = new TaskCompletionSource<bool>();
            operation.completed += _ => done.TrySetResult(true);
            if (operation.isDone) {
                done.TrySetResult(true);
            }
            return ((Task)done.Task).GetAwaiter();
        }
    }

    public struct AsyncUniTaskMethodBuilder {
        private AsyncTaskMethodBuilder builder;

        public static AsyncUniTaskMethodBuilder Create() {
            return new AsyncUniTaskMethodBuilder { builder = AsyncTaskMethodBuilder.Create() };
        }

        public UniTask Task {
            get { return new UniTask(builder.Task); }
        }

        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine {
            builder.Start(ref stateMachine);
        }

        public void SetStateMachine(IAsyncStateMachine stateMachine) {
            builder.SetStateMachine(stateMachine);
        }

        public void SetResult() {
            builder.SetResult();
        }

        public void SetException(Exception exception) {
            builder.SetException(exception);
        }

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine {
            builder.AwaitOnCompleted(ref awaiter, ref stateMachine);
        }

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine {
            builder.AwaitUnsafeOnCompleted(ref awaiter, ref stateMachine);
        }
    }

    public struct AsyncUniTaskMethodBuilder<T> {
        private AsyncTaskMethodBuilder<T> builder;

        public static AsyncUniTaskMethodBuilder<T> Create() {
            return new AsyncUniTaskMethodBuilder<T> { builder = AsyncTaskMethodBuilder<T>.Create() };
        }

        public UniTask<T> Task {
            get { return new UniTask<T>(builder.Task); }
        }

        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine {
            builder.Start(ref stateMachine);
        }

        public void SetStateMachine(IAsyncStateMachine stateMachine) {
            builder.SetStateMachine(stateMachine);
        }

        public void SetResult(T result) {
            builder.SetResult(result);
        }

        public void SetException(Exception exception) {
            builder.SetException(exception);
        }

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine {
            builder.AwaitOnCompleted(ref awaiter, ref stateMachine);
        }

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine {
            builder.AwaitUnsafeOnCompleted(ref awaiter, ref stateMachine);
        }
    }
}

namespace Cysharp.Threading.Tasks.Linq {
    // The namespace the scripts import; none of its operators is called.
    public static class UniTaskAsyncEnumerable {
    }
}
