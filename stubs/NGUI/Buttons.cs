// Stand-in for NGUI (Tasharen's UI kit for Unity): buttons, the button message, the UI camera and NGUITools.
using UnityEngine;

public class UIButtonColor : MonoBehaviour { }

public class UIButton : UIButtonColor
{
    bool isOn = true;

    /// <summary>Switching it tints the button.</summary>
    public bool isEnabled
    {
        get { return isOn; }
        set { if (isOn != value) { isOn = value; UpdateColor(value, false); } }
    }

    /// <summary>Tints the button's widget: white when enabled, grey when not.</summary>
    public void UpdateColor(bool shouldBeEnabled, bool immediate)
    {
        UIWidget widget = GetComponentInChildren<UIWidget>();
        if (widget != null) widget.color = shouldBeEnabled ? Color.white : Color.grey;
    }
}

/// <summary>On a click, sends functionName to target (its own object when target is null).</summary>
public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    void OnClick()
    {
        if (!enabled || string.IsNullOrEmpty(functionName)) return;
        (target != null ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}

public class UICamera : MonoBehaviour
{
    /// <summary>The camera that saw the last UI event.</summary>
    public static Camera currentCamera;
}

public static class NGUITools
{
    public static bool mute;

    /// <summary>No audio here: logs the clip.</summary>
    public static void PlaySound(AudioClip clip)
    {
        if (clip != null && !mute) Debug.Log("SOUND: " + clip.name);
    }
}
