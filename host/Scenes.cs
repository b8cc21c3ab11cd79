using System;
using UnityEngine;

/// <summary>Builds a scene by name (SceneManager.SceneBuilder) and the persistent objects the splash makes.</summary>
public static class Scenes
{
    public static void Build(string name)
    {
        switch (name)
        {
            case "Splash": SplashScene.Build(); break;
            case "Lobby": LobbyScene.Build(); break;
            case "Game": GameScene.Build(); break;
            case "Sdk": SdkScene.Build(); break;
            default: throw new ArgumentException("unknown scene: " + name + " (Splash, Lobby, Game, Sdk)");
        }
    }

    /// <summary>DataManager and the Managers root, unless they exist already (they are DontDestroyOnLoad).</summary>
    public static void EnsurePersistent()
    {
        if (UnityEngine.Object.FindObjectOfType<DataManager>() == null) SplashScene.DataManagerObj();
        if (UnityEngine.Object.FindObjectOfType<BgmManager>() == null) SplashScene.ManagersObj();
    }
}
