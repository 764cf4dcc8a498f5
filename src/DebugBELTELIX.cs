using UnityEngine;

/// <summary>
/// Thin wrapper that sends messages to the Unity console log.
/// </summary>
public class DebugBELTELIX
{
    /// <summary>
    /// Unity Log 打印
    /// </summary>
    public static void Log(string str)
    {
        Debug.Log(str);
    }
}
