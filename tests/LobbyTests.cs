using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LobbyTests
{
    /// <summary>
    /// Looked up on every access, so after Play.Start loads a scene again it finds that scene's
    /// hero.
    /// </summary>
    static LobbyCharMove Hero => Object.FindObjectOfType<LobbyCharMove>();

    [Fact]
    public void SplashFadesThenOpensTheLobby()
    {
        Play.Start("Splash");
        Play.Do("wait 2.5");
        // At 2.5 s the splash is still up. By 6 s the lobby shows a new save's 10 money.
        Assert.NotEqual("Lobby", SceneManager.GetActiveScene().name);
        var shown = Play.Do("wait 3.5", "show");
        Assert.StartsWith("scene Lobby", shown);
        Assert.Contains("MoneyTxt = 10", shown);
    }

    [Fact]
    public void FirstLaunchWritesDefaultsAndLaterLaunchesLoadThem()
    {
        var dir = Play.Start("Lobby");
        Assert.Equal(10, ES3.Load<int>("Money"));
        Assert.Equal(0, ES3.Load<int>("StageIndex"));
        Assert.True(PlayerPrefs.HasKey("retentionStamp"));
        Play.Do("click UpgradeBtn1");
        // Passing dir back reuses the first launch's save. The 10 spent on the first upgrade
        // leaves 0, and HPLevel 1 is labelled level 2.
        Play.Start("Lobby", dir);
        var shown = Play.Do("show");
        Assert.Contains("MoneyTxt = 0", shown);
        Assert.Contains("upgradeLevelTxt1 = 等级 . 2", shown);
        Assert.Equal(1, DataManager.instance.HPLevel);
    }

    [Fact]
    public void ASecondDataManagerGoesWithoutStoppingRunningTweens()
    {
        Play.Start("Lobby");
        var moved = new GameObject("moved").transform;
        moved.DOMoveX(5f, 0.5f);
        // A second DataManager appears mid-tween. It must be removed while the 0.5 s tween still
        // ends at x = 5.
        SplashScene.DataManagerObj();
        Play.Do("wait 1");
        Assert.Single(Object.FindObjectsOfType<DataManager>());
        Assert.Equal(5f, moved.position.x);
    }

    [Fact]
    public void HeroWalksHisLoopAndTheCrowdMovesOrPoses()
    {
        Play.Start("Lobby");
        var walkers = Object.FindObjectsOfType<LobbyAIMove>();
        var before = System.Array.ConvertAll(walkers, w => w.transform.position);
        Play.Do("wait 31");
        // About 31 s of walking brings the hero to z ≈ 50.
        Assert.InRange(Hero.transform.position.z, 49f, 51f);
        int moved = 0, posed = 0;
        for (int i = 0; i < walkers.Length; i++)
        {
            if (walkers[i].transform.position != before[i]) moved++;
            else if (walkers[i].GetComponent<Animator>().GetInteger("animation") >= 8) posed++;
        }
        Assert.True(moved > 0 && posed > 0);
    }

    [Fact]
    public void UpgradesChargeTheSquaredPriceAndLockWhenUnaffordable()
    {
        Play.Start("Lobby");
        Play.Do("click AddMoneyButton");
        for (int i = 0; i < 4; i++) Play.Do("click UpgradeBtn0", "click UpgradeBtn1");
        // 10 + 4L² and 10 + 8L² for L = 0..3: (10 + 14 + 26 + 46) + (10 + 18 + 42 + 82)
        Assert.Equal(10010 - 96 - 152, ES3.Load<int>("Money"));
        Assert.Same(DataManager.instance.armorMaterial[1], Hero.char_Armor.material);
        var shown = Play.Do("show");
        Assert.Contains("upgradeLevelTxt0 = 等级 . 5", shown);
        // After four buys the label reads level 5, and the next price is 10 + 4·4² = 74.
        Assert.Contains("upgradeCostTxt0 = 74", shown);
        Assert.True(Hero.char_Weapon[1].activeSelf);
        Assert.False(Hero.char_Weapon[0].activeSelf);

        // Without dir this is a fresh save with 10 money. The first buy costs 10, the second is
        // refused and button 2 is covered.
        Play.Start("Lobby");
        Play.Do("click UpgradeBtn2", "click UpgradeBtn2");
        Assert.Equal(0, ES3.Load<int>("Money"));
        Assert.Equal(1, DataManager.instance.SPLevel);
        Assert.True(Hero.upgradeBlackImage[2].activeSelf);
    }

    [Fact]
    public void SettingsOpenCloseResetAndAddMoney()
    {
        Play.Start("Lobby");
        Assert.Contains("clicked", Play.Do("click OpenSettingPanel"));
        Assert.True(Hero.SettingPanel.activeSelf);
        Play.Do("click AddMoneyButton", "click UpgradeBtn0");
        // 10 + 10000 added, less the first UpgradeBtn0 price of 10.
        Assert.Equal(10000, ES3.Load<int>("Money"));
        Play.Do("click InitButton");
        Assert.Equal(10, ES3.Load<int>("Money"));
        Assert.Equal(0, ES3.Load<int>("AttackLevel"));
        Play.Do("click CloseSettingPanel");
        Assert.False(Hero.SettingPanel.activeSelf);
    }

    [Fact]
    public void StartButtonWarpsTheHeroAndOpensTheGame()
    {
        Play.Start("Lobby");
        Play.Do("click GameStartBtn");
        // The button is disabled at once, so a second tap cannot start again.
        Assert.False(Hero.GameStartBtn.GetComponent<UnityEngine.UI.Button>().interactable);
        Play.Do("wait 1.8");
        Assert.InRange(Hero.transform.position.y, -6.01f, -5.99f);
        Play.Do("wait 3");
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
    }
}
