/*
 * Builds the lobby scene and wires it into LobbyCharMove and Loading. The player gets an Animator,
 * a child camera 8 up and 12 behind, and armor. It also gets three weapon slots, each with a
 * level-up sword child, and three circle effects. Three unparented upgrade effects are flagged
 * IsPrefab. A canvas UI root holds three indexed upgrade buttons, start, settings, reset and money
 * buttons. Fields not assigned directly go through B.Set by name. Six lobby NPCs are placed last.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>Lobby: the walking character (LobbyCharMove) with camera and gear, Loading, NPCs, the upgrade and settings UI.</summary>
public static class LobbyScene
{
    public static void Build()
    {
        var player = B.Obj("Player", null, new Vector3(0f, 1f, 1f));
        var ani = B.Add<Animator>(player);
        var cam = B.Obj("Main Camera", player, new Vector3(0f, 8f, -12f));
        // The tag lets Camera.main find this camera.
        cam.tag = "MainCamera";
        B.Add<Camera>(cam);
        var armor = B.Add<SkinnedMeshRenderer>(B.Obj("char_Armor", player));
        var weapons = new GameObject[3];
        var swords = new GameObject[3];
        var circles = new GameObject[3];
        var prefabs = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            weapons[i] = B.Obj("char_Weapon" + i, player);
            swords[i] = B.Obj("levelUpSword" + i, weapons[i]);
            B.Add<MeshRenderer>(swords[i]).material.SetColor("_TintColor", Color.white);
            circles[i] = B.Obj("UpgradeCircleEffect" + i, player);
            prefabs[i] = B.Fx("UpgradeEffectPrefab" + i, null, 1f);
            prefabs[i].IsPrefab = true;
        }
        var levelUp = B.Fx("levelUpEffect", player, 1f);

        var canvas = B.Canvas("Canvas");
        var ui = B.Obj("UI", canvas);
        ui.AddComponent<RectTransform>();
        var lobby = B.Add<LobbyCharMove>(player);
        var loading = B.Add<Loading>(B.Obj("Loading"));
        loading.Player = player;
        loading._ani = ani;
        loading.UI = ui;
        // Made inactive at the player's starting point (0, 1, 1).
        loading.WarfEffect = B.Obj("WarfEffect", null, new Vector3(0f, 1f, 1f), false);
        loading.blackPanel = B.Img("blackPanel", canvas);
        // The black panel is half transparent, while the panel below starts fully transparent.
        loading.blackPanel.color = new Color(0f, 0f, 0f, 0.5f);
        loading.panel = B.Img("panel", canvas);
        loading.panel.color = new Color(0f, 0f, 0f, 0f);

        lobby._loading = loading;
        lobby.upgradeBlackImage = new GameObject[3];
        lobby.upgradeLevelTxt = new Text[3];
        lobby.upgradeCostTxt = new Text[3];
        lobby.upgradeDescribeTxt = new Text[3];
        for (int i = 0; i < 3; i++)
        {
            // A per-iteration copy: capturing i itself would hand every lambda the loop's final
            // value 3, so each button would call UpgradeBtn(3).
            int index = i;
            var btn = B.Btn("UpgradeBtn" + i, ui, () => lobby.UpgradeBtn(index)).gameObject;
            lobby.upgradeLevelTxt[i] = B.Txt("upgradeLevelTxt" + i, btn);
            lobby.upgradeCostTxt[i] = B.Txt("upgradeCostTxt" + i, btn);
            lobby.upgradeDescribeTxt[i] = B.Txt("upgradeDescribeTxt" + i, btn);
            lobby.upgradeBlackImage[i] = B.Img("upgradeBlackImage" + i, btn).gameObject;
        }
        lobby.GameStartBtn = B.Btn("GameStartBtn", ui, lobby.LobbyToLoding).gameObject;
        B.Btn("OpenSettingPanel", ui, lobby.OpenSettingPanel);
        B.Btn("InitButton", ui, lobby.InitButton);
        B.Btn("AddMoneyButton", ui, lobby.AddMoneyButton);
        // Built inactive, so its CloseSettingPanel child is skipped by a click command until the
        // panel is active.
        lobby.SettingPanel = B.Img("SettingPanel", ui, false).gameObject;
        B.Btn("CloseSettingPanel", lobby.SettingPanel, lobby.CloseSettingPanel);
        lobby.char_Armor = armor;
        lobby.char_Weapon = weapons;
        B.Set(lobby, "_ani", ani);
        B.Set(lobby, "UpgradeEffectPrefab", prefabs);
        B.Set(lobby, "UpgradeCircleEffect", circles);
        B.Set(lobby, "levelUpEffect", levelUp);
        B.Set(lobby, "levelUpSword", swords);
        B.Set(lobby, "MoneyTxt", B.Txt("MoneyTxt", ui));

        // Lobby characters: three walk waypoint loops, three pose (stand, sit, lean).
        for (int i = 0; i < 6; i++)
        {
            // NPCs start in a row at z 20, x from -8 to 7 in steps of 3.
            var npc = B.Obj("LobbyAI" + i, null, new Vector3(-8f + 3f * i, 1f, 20f));
            B.Add<Animator>(npc);
            var ai = B.Add<LobbyAIMove>(npc);
            if (i < 3)
            {
                // Each walker loops a 4-wide rectangle from z 5 to 40. For i = 1, x is 0, the
                // waypoints are (0,5), (0,40), (4,40), (4,5) and Speed is 3.
                float x = -10f + 10f * i;
                ai.Waypoints = new[] { new Vector3(x, 1f, 5f), new Vector3(x, 1f, 40f), new Vector3(x + 4f, 1f, 40f), new Vector3(x + 4f, 1f, 5f) };
                ai.Speed = 2f + i;
            }
            else if (i == 3) ai.IsStand = true;
            else if (i == 4) ai.IsSit = true;
            else ai.IsLean = true;
        }
    }
}
