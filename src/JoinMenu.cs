/*
 * Shows a live webcam preview in a RawImage until the connect button is pressed, then stops the
 * preview and hands the typed URL and token to the BELTELIXRtcManager singleton to join a room.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Threading.Tasks;
using Task = System.Threading.Tasks.Task;
using SelvaTo.Proto;
using UniSelvaTo;
using Unity.WebRTC;

public class JoinMenu : MonoBehaviour
{
    public RawImage PreviewCamera;
    public InputField URLField;
    public InputField TokenField;
    public Button ConnectButton;
    private LocalVideoTrack m_PreviewTrack;

    private void Start()
    {
        Debug.Log("JoinMenu.Start()");
        this.m_PreviewTrack = LocalVideoTrack.CreateWebCamCapturerTrack(new WebCamDevice());
        this.PreviewCamera.texture = ((VideoStreamTrack)this.m_PreviewTrack.MediaTrack).Texture;
        // The RawImage is bound to the track's texture before capture is started.
        this.m_PreviewTrack.Start();

        this.ConnectButton.onClick.AddListener(
            delegate ()
            {
                this.m_PreviewTrack.Stop();
                // ConnectRoom is async void, so this handler returns at once and a failed
                // connection only shows up as a logged warning.
                BELTELIXRtcManager.Instance.ConnectRoom(this.URLField.text, this.TokenField.text);
            }
        );
    }

}
