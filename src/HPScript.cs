/*
 * Keeps an enemy's HP bar above thisObject and fills it each frame from the CurHP/MaxHP ratio of
 * its ObjectStatus. Start picks the class icon by checking which of four movement components the
 * enemy carries, and sets the bar's height from its first child Animator.
 */
using UnityEngine;
using UnityEngine.UI;

public class HPScript : MonoBehaviour
{
  public Image HPFill;
  public Image cooltimeImage;
  public Image EnemyClass;
  public Sprite[] EnemyClassSprites;

  [HideInInspector]
  public GameObject thisObject;
  private ObjectStatus status;

  private float y_pos;
  private Camera camera;


  private void OnEnable()
  {
    transform.position = Vector3.one * 50000f;
  }

  public void HPBarInit()
  {
    transform.position = Vector3.one * 50000f;
  }

  void Start()
  {
    camera = Camera.main;
    status = thisObject.GetComponent<ObjectStatus>();
    // The checks run in this order, and the first match wins; with none of the four present, the
    // icon keeps its current sprite.
    if (thisObject.GetComponent<ArcherMove>() != null)
    {
      EnemyClass.sprite = EnemyClassSprites[0];
    }
    else if (thisObject.GetComponent<KnightMove>() != null)
    {
      EnemyClass.sprite = EnemyClassSprites[1];
    }
    else if (thisObject.GetComponent<MageMove>() != null)
    {
      EnemyClass.sprite = EnemyClassSprites[2];
    }
    else if (thisObject.GetComponent<SpearMove>() != null)
    {
      EnemyClass.sprite = EnemyClassSprites[3];
    }
    // Example: a child Animator with localScale.x 1.5 puts the bar 5.5 units above the enemy's
    // pivot.
    y_pos = 4f + thisObject.GetComponentInChildren<Animator>().transform.localScale.x;
  }

  void Update()
  {
    transform.position = camera.WorldToScreenPoint(thisObject.transform.position
       + y_pos * Vector3.up);
    HPFill.fillAmount = status.CurHP / status.MaxHP;
  }
}
