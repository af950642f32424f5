/*
 * Holds font textures and their character-width text assets, set in the inspector. Awake publishes
 * the instance through the static field A and keeps the object across scene loads, so other code
 * can reach the fonts through A.
 */
using UnityEngine;

public class DropBox_FontMgr : MonoBehaviour
{
    public static DropBox_FontMgr A;

    public Texture2D arialNarrowBold48;
    public TextAsset arialNarrowBold48Widths;

    public Texture2D arialNarrowBold32;
    public TextAsset arialNarrowBold32Widths;

    public Texture2D arialNarrowBold24;
    public TextAsset arialNarrowBold24Widths;

    public Texture2D arialNarrowBold16;
    public TextAsset arialNarrowBold16Widths;

    public Texture2D comicSansMSBold12;
    public TextAsset comicSansMSBold12Widths;

    public Texture2D taFontFullSize;
    public TextAsset taFontFullSizeWidths;

    public Texture2D taFontHalfSize;
    public TextAsset taFontHalfSizeWidths;

    public void Awake()
    {
        A = (DropBox_FontMgr)GetComponent(typeof(DropBox_FontMgr));
        Application.DontDestroyOnLoad(gameObject);
    }

}
