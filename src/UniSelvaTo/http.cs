/*
 * Fetches a URL as text on a serial queue. The request runs inside a queued async job. A failed
 * transfer throws with Unity's error message, and an empty body throws a response network error.
 * Unwrap flattens the queued task into the string.
 */
using System;
using System.Threading.Tasks;
using Cysharp.Threading.Tasks;
using Cysharp.Threading.Tasks.Linq;
using Dispatch;
using UnityEngine.Networking;
using UniSelvaTo.ErrorException;

namespace UniSelvaTo {
    public class HTTP {
        public UniTask<string> Get(SerialQueue queue, Uri url) {
            return queue.Async<UniTask<string>>(async () => {
                // The using declaration disposes the request when the job ends, including when it
                // throws.
                using var request = UnityWebRequest.Get(url);
                await request.SendWebRequest();
                if (request.result != UnityWebRequest.Result.Success) {
                    throw new Exception(request.error);
                }

                var dat = request.downloadHandler.text;
                // An empty body counts as a failure even when the transfer succeeded.
                if (string.IsNullOrEmpty(dat)) {
                    throw new EnumException<NetworkError>(NetworkError.Response, "data is null");
                }

                return dat;
            }).Unwrap();
        }
    }
}
