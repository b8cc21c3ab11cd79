/*
 * Preloads the "Game" scene and plays the lobby-to-game transition. Start begins the async load
 * but holds activation. LoadStart fades the music, hides the UI, and fades the black panel out at
 * 3 alpha per second. It also starts the warp: after 0.3 s the player switches to animation 4 and,
 * after a 0.5 s delay, sinks to y = -6 over 1 s. When that tween completes, the panel fades to
 * opaque, and after 0.5 s more the held scene is activated.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Loading : MonoBehaviour
{
  public Image panel;
  public GameObject Player;
  public GameObject WarfEffect;
  public Animator _ani;
  public GameObject UI;
  public Image blackPanel;
  private AsyncOperation oper;
  private Color _color;
  private Color blackPanelColor;


  private void Start()
  {
    oper = SceneManager.LoadSceneAsync("Game");
    // Holding activation lets loading run in the background while the lobby stays on screen;
    // LoadingToGameCor releases it.
    oper.allowSceneActivation = false;
  }


  public void LoadStart()
  {
    // The panel fade starts from fully transparent black; at 3 per second it reaches alpha 1 in
    // about a third of a second.
    _color = new Color(0f, 0f, 0f, 0f);
    blackPanelColor = blackPanel.color;
    StartCoroutine(LoadScene());
  }

  IEnumerator LoadScene()
  {
    BgmManager.instance.FadeOutMusic();
    yield return null;
    UI.SetActive(false);
    _ani.SetInteger("animation", 0);
    WarfEffectOn();
    while (blackPanelColor.a > 0f)
    {
      blackPanelColor.a -= 3f * Time.deltaTime;
      blackPanel.color = blackPanelColor;
      yield return null;
    }
  }

  private void WarfEffectOn()
  {
    StartCoroutine(WarfCor());
  }

  IEnumerator WarfCor()
  {
    WarfEffect.SetActive(true);
    yield return new WaitForSeconds(0.3f);
    _ani.SetInteger("animation", 4);
    WarfEffect.SetActive(true);
    Player.transform.DOMoveY(-6f, 1f).SetDelay(0.5f).OnComplete(() =>
    {
      LoadingToGame();
    });
    yield return null;
  }



  private void LoadingToGame()
  {
    StartCoroutine(LoadingToGameCor());
  }

  IEnumerator LoadingToGameCor()
  {
    while (_color.a < 1f)
    {
      _color.a += 3f * Time.deltaTime;
      panel.color = _color;
      yield return null;
    }
    yield return new WaitForSeconds(0.5f);
    // Clears every DOTween tween before the switch so none keep running on lobby objects after the
    // scene changes.
    DOTween.Clear();
    oper.allowSceneActivation = true;
  }
}
