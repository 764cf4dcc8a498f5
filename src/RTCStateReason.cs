using UnityEngine;

/// <summary>
/// Declares no members; callbacks use the REMOTE state reason enums instead.
/// </summary>
public class RTCStateReason
{
   
}
