/*
 * Fades a splash image from transparent to opaque in 1 second, holds it for 1 second, then fades
 * it out in 1 second. After that it activates the scene preloaded by the AsyncSceneTransfer on the
 * object named SceneTransfer.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MibeRiaSplash : MonoBehaviour
{
    
    private Image image = default;
    private AsyncSceneTransfer sceneTransfer = null;

    void Awake()
    {
        image = GetComponent<Image>();
        sceneTransfer = GameObject.Find("SceneTransfer").GetComponent<AsyncSceneTransfer>();
    }
    void Start()
    {
        image.color = new Color32(255, 255, 255, 0);
        Sequence mSequence = DOTween.Sequence();  
        mSequence.Append(image.DOFade(1, 1));       //페이드 인
        mSequence.Append(image.DOFade(0, 1).SetDelay(1).OnComplete(OnAnimComplete));//페이드 아웃

    }

    void OnAnimComplete()
    {
        sceneTransfer.Transfer();
    }

}
