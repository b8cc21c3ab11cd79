/*
 * Builds the SDK demo screen: one EsiManagerScript and a canvas with ten buttons, each named after
 * the handler it calls, so a click command with a handler's name, such as OnShowPolicy, runs that
 * handler.
 */
using UnityEngine;

/// <summary>The SDK demo screen: EsiManagerScript and one button per handler.</summary>
public static class SdkScene
{
    public static void Build()
    {
        var esi = B.Add<EsiManagerScript>(B.Obj("EsiManager"));
        var canvas = B.Canvas("Canvas");
        B.Btn("OnLoadRewardAd", canvas, esi.OnLoadRewardAd);
        B.Btn("OnShowRewardAd", canvas, esi.OnShowRewardAd);
        B.Btn("OnLoadInterstitial", canvas, esi.OnLoadInterstitial);
        B.Btn("OnShowInterstitial", canvas, esi.OnShowInterstitial);
        B.Btn("OnUserLevelUp", canvas, esi.OnUserLevelUp);
        B.Btn("OnLevelStart", canvas, esi.OnLevelStart);
        B.Btn("OnLevelFinished", canvas, esi.OnLevelFinished);
        B.Btn("OnLevelFailed", canvas, esi.OnLevelFailed);
        B.Btn("OnEvent", canvas, esi.OnEvent);
        B.Btn("OnShowPolicy", canvas, esi.OnShowPolicy);
    }
}
