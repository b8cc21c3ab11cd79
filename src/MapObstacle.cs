/*
 * Keeps at most one obstacle layout active. Awake and MapObstacleOff hide every layout;
 * MakeObstacle hides them all and then shows only the one at index, which must be in range.
 */
using UnityEngine;

public class MapObstacle : MonoBehaviour
{
  public GameObject[] lv_Obstalce;

  void Awake()
  {
    for(int i=0; i< lv_Obstalce.Length; i++)
    {
        lv_Obstalce[i].SetActive(false);
    }
  }  

  public void MakeObstacle(int index)
  {
      for(int i=0; i< lv_Obstalce.Length; i++)
      {
          lv_Obstalce[i].SetActive(false);
      }

      lv_Obstalce[index].SetActive(true);
  }
  
  public void MapObstacleOff()
  {
    for(int i=0; i< lv_Obstalce.Length; i++)
    {
        lv_Obstalce[i].SetActive(false);
    }
  }
}
