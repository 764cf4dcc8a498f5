/*
 * An empty Unity component whose Start and Update hooks do nothing.
 */
using AOT;
using SelvaTo.Proto;
using Unity.WebRTC;
using UnityEngine;

public class Global : MonoBehaviour {
    void Start() {
    }

    void Update() {
    }
}
