// Stand-in for NGUI's widgets (NGUI is not available here): UIRect, UIWidget, UILabel, UISprite, UITexture, UIPanel and NGUIText keep their state; nothing is drawn.
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Anchors are only stored here; no widget follows its anchor targets as NGUI's anchored widgets
/// do.
/// </summary>
public abstract class UIRect : MonoBehaviour
{
    [System.Serializable]
    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;
    }

    public AnchorPoint leftAnchor = new AnchorPoint();
    public AnchorPoint rightAnchor = new AnchorPoint();
    public AnchorPoint bottomAnchor = new AnchorPoint();
    public AnchorPoint topAnchor = new AnchorPoint();

    public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth;

    public Color color { get { return mColor; } set { mColor = value; } }
    public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
    /// <summary>
    /// Any width or height is kept; NGUI raises one below the widget's minimum to that minimum.
    /// </summary>
    public int width { get { return mWidth; } set { mWidth = value; } }
    public int height { get { return mHeight; } set { mHeight = value; } }
    public int depth { get { return mDepth; } set { mDepth = value; } }
    /// <summary>
    /// Empty here; NGUI's snaps the widget to whole pixels and sizes sprites and textures to their
    /// source.
    /// </summary>
    public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
    public enum Effect { None, Shadow, Outline, Outline8 }

    [SerializeField] string mText = "";
    [SerializeField] NGUIText.Alignment mAlignment = NGUIText.Alignment.Automatic;
    [SerializeField] Effect mEffectStyle = Effect.None;

    public string text { get { return mText; } set { mText = value ?? ""; } }
    public NGUIText.Alignment alignment { get { return mAlignment; } set { mAlignment = value; } }
    public Effect effectStyle { get { return mEffectStyle; } set { mEffectStyle = value; } }
}

public class UISprite : UIWidget
{
    [SerializeField] string mSpriteName;
    [SerializeField] float mFillAmount = 1;

    public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UITexture : UIWidget
{
    [SerializeField] Texture mTexture;
    [SerializeField] Material mMaterial;

    public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
    public Material material { get { return mMaterial; } set { mMaterial = value; } }
}

public class UIPanel : UIRect
{
    [SerializeField] float mAlpha = 1;
    [SerializeField] int mDepth;
    [SerializeField] Vector2 mClipOffset;

    public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
    public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }
    public int depth { get { return mDepth; } set { mDepth = value; } }
}

public static class NGUIText
{
    public enum Alignment { Automatic, Left, Center, Right, Justified }

    static readonly Regex symbols = new Regex(@"\[(?:[0-9a-fA-F]{6}|[0-9a-fA-F]{8}|-|/?[bisuc]|/?sub|/?sup|/url|url=[^\]]*)\]");

    // Removes NGUI's inline markup: [rrggbb] colours, [-], [b] [i] [u] [s] [c] [sub] [sup] and [url=...] tags.
    public static string StripSymbols(string text)
    {
        return text == null ? null : symbols.Replace(text, "");
    }
}
