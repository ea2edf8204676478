using UnityEngine;

/// <summary>
/// Bridge to the game's Android activity; DialogCrl and GameManager call its ad methods
/// (TableScreenAd, PlayAd) through CallStatic.
/// </summary>
public class AndroidCall
{
    public static AndroidJavaObject s_jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
}
