/*
 * TextureWindow gives each window in the tree its own GameObject carrying a GUITexture, a GUIText
 * and an AudioSource. It keeps their pixel rectangles and depth in step with the window's
 * position, depth and parent. AddChild links a child, moves it one depth step in front of its
 * parent and lays it out; HandleResize turns local X and Y into screen wX and wY through the
 * parent. Objects of windows that were garbage collected are queued and destroyed the next time a
 * window is built or disabled. TextWindow is a zero-size TextureWindow that only shows text, with
 * helpers for placing it and choosing a font.
 */
using UnityEngine;

public class TextureWindow : Window
{
    #region Variables
    /// <summary>
    /// Depth of the GameObject; GUI elements with a larger z are drawn in front.
    /// </summary>
    public float z;
    public TextureWindow parent;
    public GameObject obj;
    public GUITexture guiTexture;
    public GUIText guiText;
    public AudioSource audio;
    /// <summary>
    /// The finalizer and the main thread both use this list, so every access takes the lock.
    /// </summary>
    private static readonly System.Collections.Generic.List<GameObject> pendingDestroy = new System.Collections.Generic.List<GameObject>();
    #endregion
    #region Constructors

    public TextureWindow(int x, int y, int w, int h) : base()
    {
        ConstructTextureWindow(x, y, w, h, "1TA Window", 0);
    }

    public TextureWindow(int x, int y, int w, int h, string name) : base()
    {
        ConstructTextureWindow(x, y, w, h, "1TA Window - " + name, 0);
    }

    public TextureWindow(int x, int y, int w, int h, string name, float z) : base()
    {
        ConstructTextureWindow(x, y, w, h, "1TA Window - " + name, z);
    }

    ~TextureWindow()
    {
        // Casting to object compares the reference only and skips Unity's overloaded null check on
        // the native object. Unity objects may only be destroyed from the main thread, so the
        // finalizer queues the object rather than destroying it.
        if ((object)obj != null)
        {
            lock (pendingDestroy)
            {
                pendingDestroy.Add(obj);
            }
        }
    }
    #endregion
    #region Methods

    private static void DestroyPending()
    {
        lock (pendingDestroy)
        {
            for (int i = 0; i < pendingDestroy.Count; i++)
                if (pendingDestroy[i] != null)
                    Object.Destroy(pendingDestroy[i]);
            pendingDestroy.Clear();
        }
    }

    public override void Disable(bool unlinkFromParent)
    {
        // The children are disabled by the base call after this window's own object is gone. They
        // are passed false, so only the window Disable was first called on leaves its parent's
        // list.
        DestroyPending();
        obj.active = false;
        Object.Destroy(obj);

        if (unlinkFromParent && parent != null)
        {
            parent.RemoveChild(this);
        }

        base.Disable(false);
    }

    public void ConstructTextureWindow(int x, int y, int w, int h, string name, float _z)
    {
        DestroyPending();
        X = x; Y = y; W = w; H = h;
        // The screen position equals the local one until a resize adds the parent's offset.
        wX = x; wY = y;
        z = _z;

        obj = new GameObject();
        // The object survives scene loads, so it is removed only through Disable or the pending
        // queue.
        Application.DontDestroyOnLoad(obj);
        obj.name = name;
        obj.transform.position = new Vector3(0, 0, z);
        obj.transform.rotation = Quaternion.identity;
        // A zero scale leaves placement and size entirely to pixelInset and pixelOffset.
        obj.transform.localScale = Vector3.zero;
        guiTexture = (GUITexture)obj.AddComponent(typeof(GUITexture));
        guiTexture.pixelInset = new Rect(X, Y, W, H);
        guiText = (GUIText)obj.AddComponent(typeof(GUIText));
        guiText.pixelOffset = new Vector2(X, Y);
        guiText.text = "";
        audio = (AudioSource)obj.AddComponent(typeof(AudioSource));
        obj.active = true;
    }

    public void AddChild(TextureWindow child)
    {
        children.Add(child);
        child.parent = this;
        // AddZ is relative. A child at z 0 under a parent at z 3 ends up at 4, and its own
        // descendants move by the same 4.
        child.AddZ(z+1);
        // This runs after parent is set because HandleResize reads the parent's screen position.
        child.PropogateResize();
    }

    public virtual void SetZ(float newZ)
    {
        // Unlike AddZ, this gives every descendant the same absolute z rather than an offset.
        z = newZ;
        Vector3 pos;
        pos = obj.transform.position;
        pos.z = z;
        obj.transform.position = pos;
        for (int i = 0; i < children.Count; i++)
        {
            TextureWindow child = (TextureWindow)children[i];
            child.SetZ(newZ);
        }
    }

    public virtual void AddZ(float newZ)
    {
        z += newZ;
        Vector3 pos;
        pos = obj.transform.position;
        pos.z = z;
        obj.transform.position = pos;
        for (int i = 0; i < children.Count; i++)
        {
            TextureWindow child = (TextureWindow)children[i];
            child.AddZ(newZ);
        }
    }

    protected override bool HandleResize(EventData eventData)
    {
        // A root window keeps its screen position equal to its local one.
        if (parent == null)
            return false;

        // For X = 110 under a parent at wX = 50, the window lands at 160.
        wX = X + parent.wX;
        wY = Y + parent.wY;
        guiTexture.pixelInset = new Rect(wX, wY, W, H);
        guiText.pixelOffset = new Vector2(wX, wY);
        return true;
    }
    #endregion
}

public class TextWindow : TextureWindow
{
    #region Types
    public enum TAWindowFontType
    {
        TA_FULLSIZE,
        TANEW_FULLSIZE,
        TAWHITE_FULLSIZE,
        TA_HALFSIZE,
		ARIAL_NARROWBOLD16BLACK,
		ARIAL_NARROWBOLD24BLACK,
		ARIAL_NARROWBOLD32BLACK,
		ARIAL_NARROWBOLD48BLACK
    }

    public enum TAWindowAnchorPoint
    {
        LEFT,
        CENTER
    }
	#endregion
	#region Constructors

	public TextWindow(string name)
		: base(0, 0, 0, 0, name)
    {
        
    }

    #endregion 
    #region Methods

    public void SetPos(int x, int y, TAWindowAnchorPoint anchor)
    {
        X = x;
        Y = y;

        // An x of -1 centres the text horizontally, so under a parent 640 wide X becomes 320. This
        // needs a parent.
        if (x == -1)
            X = parent.W/2;

        wX = X + parent.wX;
        wY = Y + parent.wY;
        guiText.pixelOffset = new Vector2(wX, wY);

        // The anchor decides which point of the text sits at the offset; values outside the enum
        // fall back to upper left.
        switch(anchor)
        {
            case TAWindowAnchorPoint.LEFT:
                guiText.anchor = TextAnchor.UpperLeft;
                guiText.alignment = TextAlignment.Left;
                break;
            case TAWindowAnchorPoint.CENTER:
                guiText.anchor = TextAnchor.UpperCenter;
                guiText.alignment = TextAlignment.Center;
                break;
            default:
                guiText.anchor = TextAnchor.UpperLeft;
                break;
        }
    }

    public void SetText(string text, TAWindowFontType fontType)
    {
        guiText.text = text;
        // Each font is paired with its matching material; any unlisted value falls back to the
        // full-size TA font.
        switch(fontType)
        {
            case TAWindowFontType.TA_FULLSIZE:
                guiText.font = WA.S.fontTA_FullSize;
                guiText.material = WA.S.materialFontTA_FullSize;
                break;
            case TAWindowFontType.TANEW_FULLSIZE:
                guiText.font = WA.S.fontTANew_FullSize;
                guiText.material = WA.S.materialFontTANew_FullSize;
                break;
            case TAWindowFontType.TAWHITE_FULLSIZE:
                guiText.font = WA.S.fontTAWhite_FullSize;
                guiText.material = WA.S.materialFontTAWhite_FullSize;
                break;
            case TAWindowFontType.TA_HALFSIZE:
                guiText.font = WA.S.fontTA_HalfSize;
                guiText.material = WA.S.materialFontTA_HalfSize;
                break;
 			case TAWindowFontType.ARIAL_NARROWBOLD16BLACK:
                guiText.font = WA.S.fontArial_NarrowBold16Black;
                guiText.material = WA.S.materialFontArial_NarrowBold16Black;
                break;
 			case TAWindowFontType.ARIAL_NARROWBOLD24BLACK:
                guiText.font = WA.S.fontArial_NarrowBold24Black;
                guiText.material = WA.S.materialFontArial_NarrowBold24Black;
                break;
 			case TAWindowFontType.ARIAL_NARROWBOLD32BLACK:
                guiText.font = WA.S.fontArial_NarrowBold32Black;
                guiText.material = WA.S.materialFontArial_NarrowBold32Black;
                break;
 			case TAWindowFontType.ARIAL_NARROWBOLD48BLACK:
                guiText.font = WA.S.fontArial_NarrowBold48Black;
                guiText.material = WA.S.materialFontArial_NarrowBold48Black;
                break;
            default:
                guiText.font = WA.S.fontTA_FullSize;
                guiText.material = WA.S.materialFontTA_FullSize;
                break;
        }
    }
    #endregion 
}
