using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One participant's tile: its identity, its microphone state and the texture its video shows in.
/// </summary>
public class ParticipantView : MonoBehaviour
{
    public Text Identity;
    public Text MicState;
    public Texture VideoView;
}
