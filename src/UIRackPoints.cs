/*
 * Draws one white point per rack in a vertical column and moves a yellow point onto the point for
 * CurrentRack. UIRackManager calls Init whenever RackNum changes and Change whenever CurrentRack
 * changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIRackPoints : MonoBehaviour {

  public static UIRackPoints Singleton { get; private set; }

  public GameObject WhitePoint, YellowPoint;

  private List<Transform> whites;
  private Transform yellow;

  void Awake() {
    if(!Singleton) {
      Singleton = this;

      yellow = YellowPoint.transform;
      whites = new List<Transform>();
    } else {
      Destroy(this);
    }
  }

  public void Init() {
    // The ratio of maximum to current racks sets the spacing: below 1 it counts as 1, up to 5 as
    // is, and above 5 at 0.75 times. With a maximum of 10 and 4 racks the step is 50; with 1 rack
    // it is 150.
    float ratio = (float)GamingController.controller.MaxPlaneHangarModel / UIRackManager.RackNum;
    float step = 20 * (ratio <= 5 ? (ratio < 1 ? 1 : ratio) : ratio * .75f);

    // Existing points are reused and only missing ones are created; surplus ones are hidden.
    int _count = whites.Count;
    for(int i=0;i<UIRackManager.RackNum;i++) {
      if(i >= _count) {
        GameObject go = (GameObject)Instantiate(WhitePoint);
        go.SetActive(true);
        go.transform.parent = transform;
        go.transform.localScale = new Vector3(18, 18, 18);
        whites.Add(go.transform);
      }
      whites[i].localPosition = new Vector3(0, i * -step, 0);
    }
    for(int i=0;i<whites.Count;i++) {
      whites[i].gameObject.SetActive(i < UIRackManager.RackNum);
    }

    // Centres the column: three points at 0, -50 and -100 get a parent y of 50.
    transform.localPosition = new Vector3(60, step * 0.5f * (UIRackManager.RackNum-1), 0);
  }

  public void Change() {
    if(Singleton) {
      yellow.localPosition = whites[UIRackManager.CurrentRack].localPosition;
    }
  }
}
