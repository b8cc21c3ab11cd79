/*
 * Shows a warning marker for a quake and then fires its attack pieces one after another. Awake
 * records each piece's local offset. OnEnable restores the colours, flattens the ready effect and
 * starts a scale tween over AttackReadyTimer. When the tween ends, the marker turns clear and
 * DeActiveCor restores each piece to its saved offset, detaches it and activates it at 0.1 s
 * intervals. It then disables the marker.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class QuakeReady : MonoBehaviour
{
    public float AttackReadyTimer;
    [SerializeField]
    GameObject ReadyEffect;
    [SerializeField]
    GameObject[] AttackEffect;
    Vector3[] attackEffect_Ori_Pos;
    public float Damage;
    Color ori_color;
    Color ori_color1;
    private void Awake()
    {
        ori_color = GetComponent<SpriteRenderer>().color;
        ori_color1 = ReadyEffect.GetComponent<SpriteRenderer>().color;
        // Scale (1, 0, 1) keeps X and Z full and Y at zero, so the tween to 1 only grows the
        // effect along Y.
        ReadyEffect.transform.localScale = Vector3.right + Vector3.forward;
        attackEffect_Ori_Pos = new Vector3[AttackEffect.Length];
        for (int i = 0; i < AttackEffect.Length; i++)
        {
            attackEffect_Ori_Pos[i] = AttackEffect[i].transform.localPosition;
        }
    }
    private void OnEnable()
    {
        GetComponent<SpriteRenderer>().color = ori_color;
        ReadyEffect.GetComponent<SpriteRenderer>().color = ori_color1;
        ReadyEffect.transform.localScale = Vector3.right + Vector3.forward;

        StartCoroutine(AttackReadyCor());
    }

    IEnumerator AttackReadyCor()
    {

        ReadyEffect.transform.DORewind();
        ReadyEffect.transform.DOKill();


        ReadyEffect.transform.DOScale(1.0f, AttackReadyTimer)
            .OnComplete(() =>
            {
                GetComponent<SpriteRenderer>().color = Color.clear;
                ReadyEffect.GetComponent<SpriteRenderer>().color = Color.clear;
                if (gameObject.activeInHierarchy)
                {
                    StartCoroutine(DeActiveCor());
                }
            });
        yield return null;
    }
    IEnumerator DeActiveCor()
    {
        for (int i = 0; i < AttackEffect.Length; i++)
        {
            // The boss sets Damage after Instantiate, which may come after Awake.
            AttackEffect[i].GetComponent<QuakeAttack>().damage = Damage;
            // The piece is parented back first (an earlier firing detached it), so the saved local
            // position is relative to this marker.
            AttackEffect[i].transform.SetParent(transform);
            AttackEffect[i].transform.localPosition = attackEffect_Ori_Pos[i];
            AttackEffect[i].transform.SetParent(null);
            AttackEffect[i].SetActive(true);
            // With n pieces, the last one fires about (n-1) × 0.1 s after the first, and the
            // marker disables itself 0.1 s after that.
            yield return new WaitForSeconds(0.1f);
        }
        gameObject.SetActive(false);
    }
}
