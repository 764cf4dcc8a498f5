/*
 * Callbacks a capturer listener can implement; both have empty default bodies, so implementers
 * override only what they need.
 */
using UnityEngine;

namespace UniSelvaTo {
    public interface VideoCapturerDelegate {
        // optional methods
        void Capturer(VideoCapturer capturer, Dimensions? didUpdateDimensions) {}
        void Capturer(VideoCapturer capturer, VideoCapturer.CapturerState didUpdateState) { }
    }
}
