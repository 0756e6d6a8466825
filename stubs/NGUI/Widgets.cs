// Small working replacement for the NGUI widget kit, written from the game's calls: widgets,
// sprites, labels and buttons hold their state; nothing is drawn (the host prints the screen).
// Not NGUI; see README.md.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight
    }

    public int depth;
    public Color color = Color.white;
    public Pivot pivot = Pivot.Center;
    public int width;
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UILabel : UIWidget
{
    public string text;
}

public class UIButton : MonoBehaviour
{
    public bool isEnabled = true;
}

public class SpringPosition : Behaviour
{
}

public static class TweenPosition
{
    /// <summary>Moves the object to the target at once.</summary>
    public static void Begin(GameObject go, float duration, Vector3 pos)
    {
        go.transform.localPosition = pos;
    }
}

public static class NGUITools
{
    public static float soundVolume = 1f;

    /// <summary>There is no sound device here: nothing is played.</summary>
    public static void PlaySound(AudioClip clip)
    {
    }

    public static void Destroy(Object obj)
    {
        Object.Destroy(obj);
    }
}
