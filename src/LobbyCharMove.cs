/*
 * Runs the lobby hero and the upgrade shop. Start makes an ad call and starts music, builds a pool
 * of five instances for each upgrade effect, refreshes the shop texts and gear, then starts a
 * back-and-forth walk in MoveCor. UpgradeBtn charges a price that grows with the square of the
 * stat level, plays a pooled effect, raises the level, changes gear at every fifth displayed
 * level, and saves. UpgradeButtonOnOff rewrites the level, cost and description texts and shows an
 * overlay on buttons the player cannot afford. LobbyToLoding stops the walk and hands control to
 * Loading.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class LobbyCharMove : MonoBehaviour
{
  [SerializeField]
  private Animator _ani;
  [SerializeField]
  private GameObject[] UpgradeEffectPrefab;
  private GameObject[][] UpgradeEffect;
  [SerializeField]
  private GameObject[] UpgradeCircleEffect;

  [SerializeField]
  private GameObject levelUpEffect;
  [SerializeField]
  private GameObject[] levelUpSword;

  [SerializeField]
  private Text MoneyTxt;
  public Loading _loading;
  public GameObject GameStartBtn;

  private int[] UpgradeEffectindex;

  public Image[] UpgradeImage;
  public GameObject[] upgradeBlackImage;
  public Text[] upgradeLevelTxt;
  public Text[] upgradeCostTxt;
  public Text[] upgradeDescribeTxt;


  private int cur_Armor;
  private int cur_Weapon;

  public SkinnedMeshRenderer char_Armor;

  public GameObject[] char_Weapon;

  public GameObject SettingPanel;

  void Start()
  {
    Zaldetro.Api.ZaldetroAdvert.ShowInterstitialAd(false);
    BgmManager.instance.FadeInMusic();
    BgmManager.instance.Play(0);
    // Each effect prefab gets its own rotating index into its pool, starting at 0.
    UpgradeEffectindex = new int[UpgradeEffectPrefab.Length];
    for (int i = 0; i < UpgradeEffectindex.Length; i++)
    {
      UpgradeEffectindex[i] = 0;
    }

    // Five instances per prefab, parented to the character, so quick repeated upgrades can each
    // restart a different instance.
    UpgradeEffect = new GameObject[UpgradeEffectPrefab.Length][];
    for (int i = 0; i < UpgradeEffectPrefab.Length; i++)
    {
      UpgradeEffect[i] = new GameObject[5];
      for (int j = 0; j < 5; j++)
      {
        UpgradeEffect[i][j] = Instantiate(UpgradeEffectPrefab[i], transform);
      }
    }

    MoneyTxt.text = DataManager.instance.Money.ToString();

    UpgradeButtonOnOff();
    ChangeArmor();
    ChangeWeapon();
    _ani.SetInteger("animation", 6);
    // The walk starts at z = 1, facing -90° about y.
    transform.position = new Vector3(0f, 1f, 1f);
    transform.rotation = Quaternion.Euler(0f, -90f, 0f);
    StartCoroutine(MoveCor(0));
  }


  /// <summary>
  /// State 0 waits 0.2 s and walks from z 1 to z 50 in 30 s, then enters state 1. State 1 idles for
  /// 2 s, walks to z 94 in 30 s, snaps back to z 1 and enters state 0 again. The cycle runs until
  /// its tweens and coroutines are killed.
  /// </summary>
  IEnumerator MoveCor(int _state)
  {
    switch (_state)
    {
      case 0:
        yield return new WaitForSeconds(0.2f);
        _ani.SetInteger("animation", 7);
        transform.DOMoveZ(50f, 30f).SetEase(Ease.Linear).OnComplete(() =>
        {
          StartCoroutine(MoveCor(1));
        });
        break;
      case 1:
        _ani.SetInteger("animation", 6);
        yield return new WaitForSeconds(2f);
        _ani.SetInteger("animation", 7);
        transform.DOMoveZ(94f, 30f).SetEase(Ease.Linear).OnComplete(() =>
        {
          _ani.SetInteger("animation", 6);
          transform.position = new Vector3(0f, 1f, 1f);
          StartCoroutine(MoveCor(0));
        });
        break;
    }
  }

  public void UpgradeBtn(int index)
  {
    // Example at level 3: attack costs 10 + 4·9 = 46, HP costs 10 + 8·9 = 82, and SP costs 10 +
    // 25·9 = 235.
    int price = 10;
    switch (index)
    {
      case 0:
        price += 4 * DataManager.instance.AttackLevel * DataManager.instance.AttackLevel;
        break;
      case 1:
        price += 8 * DataManager.instance.HPLevel * DataManager.instance.HPLevel;
        break;
      case 2:
        price += 25 * DataManager.instance.SPLevel * DataManager.instance.SPLevel;
        break;
    }
    // With too little money nothing happens at all: no sound, no charge, no save.
    if (DataManager.instance.Money < price)
      return;

    SoundManager.instance.Play((int)SoundManager.SFX.UpgradeBtn);
    DataManager.instance.Money -= price;
    // Rewinding and killing the tween first resets the scale, so rapid presses do not stack punch
    // tweens.
    MoneyTxt.transform.DORewind();
    MoneyTxt.transform.DOKill();
    MoneyTxt.transform.DOPunchScale(Vector3.one * 0.2f, 0.2f, 10, 1);


    MoneyTxt.text = DataManager.instance.Money.ToString();
    // Turning the instance off and then on restarts it even if it is still active.
    UpgradeEffect[index][UpgradeEffectindex[index]].SetActive(false);
    UpgradeEffect[index][UpgradeEffectindex[index]].SetActive(true);
    UpgradeCircleEffect[index].SetActive(false);

    switch (index)
    {
      case 0:
        DataManager.instance.AttackLevel++;
        // Gear changes when level + 1 is a multiple of 5, for example at stored levels 4, 9 and
        // 14, which are displayed as 5, 10 and 15.
        if ((DataManager.instance.AttackLevel + 1) % 5 == 0)
        {
          levelUpEffect.SetActive(false);
          levelUpEffect.SetActive(true);
          ChangeWeapon();
        }
        break;
      case 1:
        DataManager.instance.HPLevel++;
        if ((DataManager.instance.HPLevel + 1) % 5 == 0)
        {
          levelUpEffect.SetActive(false);
          levelUpEffect.SetActive(true);
          ChangeArmor();
        }
        break;
      case 2:
        DataManager.instance.SPLevel++;
        if ((DataManager.instance.SPLevel + 1) % 5 == 0)
        {
          levelUpEffect.SetActive(false);
          levelUpEffect.SetActive(true);
          ChangeArmor();
        }
        break;
    }

    // Sends the sum of the three levels, as a string, to an analytics call.
    Zaldetro.Analytics.ZaldetroAnalytics.FinishLevel((DataManager.instance.AttackLevel + DataManager.instance.HPLevel + DataManager.instance.SPLevel).ToString());
    // The pool index wraps modulo 5, so after 4 it returns to 0.
    UpgradeEffectindex[index]++;
    UpgradeEffectindex[index] %= UpgradeEffect[index].Length;

    UpgradeCircleEffect[index].SetActive(true);

    UpgradeButtonOnOff();
    DataManager.instance.SaveUpgrade();
    DataManager.instance.SaveMoney();
  }


  public void LobbyToLoding()
  {
    GameStartBtn.GetComponent<Button>().interactable = false;
    // Stops the walk's tweens and MoveCor; unparenting the camera keeps it from following the
    // character's later movement.
    DOTween.Kill(this.transform);
    StopAllCoroutines();
    Camera.main.transform.SetParent(null);
    SoundManager.instance.Play((int)SoundManager.SFX.UpgradeBtn);
    _loading.LoadStart();
  }

  private void UpgradeButtonOnOff()
  {
    int Attack_price = 10;
    int HP_price = 10;
    int SP_price = 10;

    Attack_price += 4 * DataManager.instance.AttackLevel * DataManager.instance.AttackLevel;
    HP_price += 8 * DataManager.instance.HPLevel * DataManager.instance.HPLevel;
    SP_price += 25 * DataManager.instance.SPLevel * DataManager.instance.SPLevel;

    // The displayed level is the stored level + 1.
    upgradeLevelTxt[0].text = "等级 . " + (DataManager.instance.AttackLevel + 1).ToString();
    upgradeLevelTxt[1].text = "等级 . " + (DataManager.instance.HPLevel + 1).ToString();
    upgradeLevelTxt[2].text = "等级 . " + (DataManager.instance.SPLevel + 1).ToString();

    upgradeCostTxt[0].text = Attack_price.ToString();
    upgradeCostTxt[1].text = HP_price.ToString();
    upgradeCostTxt[2].text = SP_price.ToString();

    // Attack shows 10 + 10·level now and after the upgrade (level 2: 30 ➜ 40); HP shows 100 +
    // 50·level (level 2: 200 ➜ 250).
    upgradeDescribeTxt[0].text = (DataManager.instance.AttackLevel * 10 + 10).ToString() + " ➜ <color=#00ff00>" + ((DataManager.instance.AttackLevel + 1) * 10 + 10).ToString() + "</color>";
    upgradeDescribeTxt[1].text = (DataManager.instance.HPLevel * 50 + 100).ToString() + " ➜ <color=#00ff00>" + ((DataManager.instance.HPLevel + 1) * 50 + 100).ToString() + "</color>";
    // The SP value is 3 − 2·L/(20 + L) seconds, falling from 3.00 toward 1; for example, level 20
    // gives 2.00 and level 21 gives 1.98.
    upgradeDescribeTxt[2].text = (3f - 2f * ((float)DataManager.instance.SPLevel / (20 + DataManager.instance.SPLevel))).ToString("N2") + "秒 ➜ <color=#00ff00>" + (3f - 2f * ((float)(DataManager.instance.SPLevel + 1) / (20 + DataManager.instance.SPLevel + 1))).ToString("N2") + "</color>";




    // Each overlay is hidden when the cost is at most the current money, so an exact match counts
    // as affordable.
    if (Attack_price <= DataManager.instance.Money)
    {
      upgradeBlackImage[0].SetActive(false);
    }
    else
    {
      upgradeBlackImage[0].SetActive(true);
    }

    if (HP_price <= DataManager.instance.Money)
    {
      upgradeBlackImage[1].SetActive(false);
    }
    else
    {
      upgradeBlackImage[1].SetActive(true);
    }

    if (SP_price <= DataManager.instance.Money)
    {
      upgradeBlackImage[2].SetActive(false);
    }
    else
    {
      upgradeBlackImage[2].SetActive(true);
    }
  }

  private void ChangeWeapon()
  {
    // The tier is (AttackLevel + 1) / 5 in integer division, capped at the last model: level 3
    // gives 0, level 4 gives 1. levelUpSword needs at least as many entries as char_Weapon.
    cur_Weapon = Mathf.Clamp((DataManager.instance.AttackLevel + 1) / 5, 0, char_Weapon.Length - 1);
    for (int i = 0; i < char_Weapon.Length; i++)
    {
      levelUpSword[i].SetActive(false);
      char_Weapon[i].SetActive(false);
    }
    // Reads the sword's tint and then tweens its alpha to 0 over 2 s, so the highlight fades out
    // after it appears.
    var c = levelUpSword[cur_Weapon].GetComponent<MeshRenderer>().material.GetColor("_TintColor");

    char_Weapon[cur_Weapon].SetActive(true);
    levelUpSword[cur_Weapon].SetActive(true);

    c.a = 0f;
    levelUpSword[cur_Weapon].GetComponent<MeshRenderer>().material.DOColor(c, "_TintColor", 2f);
  }

  private void ChangeArmor()
  {
    // The armor tier uses the same every-five rule on HPLevel, capped at the last material.
    cur_Armor = Mathf.Clamp((DataManager.instance.HPLevel + 1) / 5, 0, DataManager.instance.armorMaterial.Length - 1);

    char_Armor.material = DataManager.instance.armorMaterial[cur_Armor];
  }


  public void OpenSettingPanel()
  {
    SettingPanel.SetActive(true);
  }

  public void CloseSettingPanel()
  {
    SettingPanel.SetActive(false);
  }

  /// <summary>
  /// Resets the stored data to defaults, then refreshes the gear, money and shop before saving.
  /// </summary>
  public void InitButton()
  {
    DataManager.instance.SetDefaultSetting();
    ChangeWeapon();
    ChangeArmor();
    MoneyTxt.text = DataManager.instance.Money.ToString();
    UpgradeButtonOnOff();
    DataManager.instance.SaveData();
  }


  /// <summary>
  /// Adds 10000 money, saves it, and refreshes the button overlays.
  /// </summary>
  public void AddMoneyButton()
  {
    DataManager.instance.Money += 10000;
    MoneyTxt.text = DataManager.instance.Money.ToString();
    DataManager.instance.SaveMoney();
    UpgradeButtonOnOff();
  }
}
