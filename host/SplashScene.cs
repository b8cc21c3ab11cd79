using UnityEngine;
using UnityEngine.UI;

/// <summary>Splash: the logo fade (MibeRiaSplash), the held lobby load (SceneTransfer) and the persistent objects.</summary>
public static class SplashScene
{
    public static void Build()
    {
        var canvas = B.Canvas("Canvas");
        B.Add<MibeRiaSplash>(B.Img("Splash", canvas).gameObject);
        B.Add<AsyncSceneTransfer>(B.Obj("SceneTransfer")).sceneName = "Lobby";
        Scenes.EnsurePersistent();
    }

    // Persistent objects are filled while inactive, then switched on, so their Awake sees the fields
    // whether they are made inside a scene build or before the first scene (Scenes.EnsurePersistent).
    public static GameObject DataManagerObj()
    {
        var go = B.Obj("DataManager", null, false);
        var dm = B.Add<DataManager>(go);
        dm.armorMaterial = new Material[5];
        for (int i = 0; i < dm.armorMaterial.Length; i++) dm.armorMaterial[i] = new Material { name = "armorMaterial" + i };
        dm.PlayerDatas = new[] { new DataManager.PlayerData { MaxSpeed = 10f, Accelerate = 1f, Friction = 0.2f, CannotMoveTimer = 0.3f, BulletIndex = 0 } };
        go.SetActive(true);
        return go;
    }

    public static GameObject ManagersObj()
    {
        var go = B.Obj("Managers", null, false);
        B.Add<DonDestroyObj>(go);
        B.Add<BgmManager>(go).clips = Clips("bgm", "Lobby", "Game", "Boss");
        B.Add<SoundManager>(go).clips = Clips("sfx", "BossWin", "UpgradeBtn", "BoxOpen");
        B.Add<AdsManager>(go);
        B.Add<IAPManager>(go);
        B.Add<TimeInterstitialShower>(go);
        var retention = B.Add<Retention>(go);
        B.Add<FacebookManager>(go).Retention = retention;
        go.SetActive(true);
        return go;
    }

    static AudioClip[] Clips(string prefix, params string[] names) =>
        System.Array.ConvertAll(names, n => new AudioClip { name = prefix + n });
}
