/// <summary>
/// Persistent sound effects (kept by the DonDestroyObj beside it), played by SFX index:
/// Play((int)SoundManager.SFX.UpgradeBtn).
/// </summary>
public class SoundManager : AudioPlayer<SoundManager>
{
    // Order of clips: boss win, button, box open.
    public enum SFX { BossWin, UpgradeBtn, BoxOpen }
}
