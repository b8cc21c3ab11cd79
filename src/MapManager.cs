/*
 * Instantiates the current stage's map, cycling through MapObjs by StageIndex modulo their count
 * (stage 5 with 3 maps gives map 2), and returns the instance.
 */
using UnityEngine;

public class MapManager : MonoBehaviour
{
  public GameObject[] MapObjs;
  [HideInInspector]
  public GameObject mapObjtemp;


  [Header("MapSize")]
  public float MapSizeX;
  public float MapSizeZ;


  public GameObject MapInitSetting()
  {
    mapObjtemp = Instantiate(MapObjs[DataManager.instance.StageIndex % MapObjs.Length]);

    return mapObjtemp;
  }
}
