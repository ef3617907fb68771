// Stand-in for NGUI (Tasharen's UI kit for Unity): the widgets, panel, table and tween the scripts use.
using UnityEngine;

/// <summary>Base of the drawn widgets.</summary>
public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName;
}

public class UISlicedSprite : UISprite { }

/// <summary>A sprite atlas; found by its name.</summary>
public class UIAtlas : MonoBehaviour { }

public class UIPanel : MonoBehaviour
{
    /// <summary>Centre offset in x,y and full width and height in z,w.</summary>
    public Vector4 clipRange;
}

public class UITable : MonoBehaviour
{
    public float spacing = 30f;

    /// <summary>Stacks the active children in a column, top down.</summary>
    public void Reposition()
    {
        int i = 0;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeSelf) continue;
            Vector3 p = child.localPosition;
            child.localPosition = new Vector3(p.x, -i * spacing, p.z);
            i++;
        }
    }
}

/// <summary>Scale tween; here it only exists to be enabled.</summary>
public class TweenScale : MonoBehaviour { }
