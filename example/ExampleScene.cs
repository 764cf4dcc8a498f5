// The host's part, played here in Unity's place: the scene a Unity scene would hold for these scripts, with the
// serialized fields set as the scene would set them.
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the scene's objects: a tagged main camera, a capture camera, a participant-view template,
/// the RTC object with its managers, and the join menu with its child controls. It returns the menu
/// so the caller can fill in its fields and press connect.
/// </summary>
public static class ExampleScene
{
    public static JoinMenu Build()
    {
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();

        GameObject captureCamera = new GameObject("Capture Camera");
        captureCamera.AddComponent<Camera>();
        captureCamera.AddComponent<RTCCameraFollow>();

        GameObject participantViewPrefab = new GameObject("ParticipantView");
        ParticipantView participantView = participantViewPrefab.AddComponent<ParticipantView>();
        participantView.Identity = Child(participantViewPrefab, "Identity").AddComponent<Text>();
        participantView.MicState = Child(participantViewPrefab, "MicState").AddComponent<Text>();

        GameObject rtc = new GameObject("RTC");
        BELTELIXRtcManager manager = rtc.AddComponent<BELTELIXRtcManager>();
        // The manager's fields are not public, so Serialize sets them by reflection. Each name
        // must match the declared field exactly, or GetField returns null and SetValue throws a
        // NullReferenceException.
        Serialize(manager, "participantViewPrefab", participantViewPrefab);
        Serialize(manager, "screenCaptureCamera", captureCamera.GetComponent<Camera>());
        rtc.AddComponent<RTCManager>();
        rtc.AddComponent<GHZRTCManager>();
        rtc.AddComponent<GHZRTCFusionManager>();

        GameObject menu = new GameObject("JoinMenu");
        JoinMenu joinMenu = menu.AddComponent<JoinMenu>();
        joinMenu.PreviewCamera = Child(menu, "PreviewCamera").AddComponent<RawImage>();
        joinMenu.URLField = Child(menu, "URLField").AddComponent<InputField>();
        joinMenu.TokenField = Child(menu, "TokenField").AddComponent<InputField>();
        joinMenu.ConnectButton = Child(menu, "ConnectButton").AddComponent<Button>();
        return joinMenu;
    }

    /// <summary>
    /// Makes a named GameObject under parent, so each control is part of the menu's or the view's
    /// hierarchy.
    /// </summary>
    private static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    /// <summary>
    /// GetField looks only at the runtime type of component, for an instance field that is not
    /// public. A private field declared on a base class is not found this way.
    /// </summary>
    private static void Serialize(object component, string field, object value)
    {
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);
    }
}
