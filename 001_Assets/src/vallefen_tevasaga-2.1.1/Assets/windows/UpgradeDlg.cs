using UnityEngine;

// the upgrade offer of the shell: its picture tells what the full version adds;
// the shell's Upgrade button (and the other shell buttons) take it down again
public class UpgradeDlg : TextureWindow
{
    public UpgradeDlg(int x, int y, int w, int h, string name): base(x, y, w, h, name)
    {
        // the background
        guiTexture.texture = WA.S.upgradeImageAsset;
    }
}
