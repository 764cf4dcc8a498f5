using System;
using System.Threading;
using UnityEngine;

namespace UniSelvaTo {
    public static class DispatchQueue {
        private static SynchronizationContext main;

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        private static void Initialize() {
            main = SynchronizationContext.Current;
        }

        /// <summary>
        /// Runs the action on Unity's main thread: at once when already there, else posted to it.
        /// </summary>
        public static void MainSafeAsync(Action action) {
            if (SynchronizationContext.Current == main) {
                action();
            } else {
                main.Post(_ => action(), null);
            }
        }
    }
}
