/*
 * Switches the mission board between tab groups, where each group is a checkbox with its grid and
 * item objects, looked up by checkbox name. The first frame shows only the checked group and
 * remembers which one it is. A click on another tab slides the old grid off to the left, then
 * slides the new one in from that same spot.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Holoville.HOTween;

public class UIMissionBoard : MonoBehaviour {
    public UIMissionGroup[] groups;
    /// <summary>
    /// Keys are checkbox names, so each group's checkbox needs a distinct name or Add throws.
    /// </summary>
    private Dictionary<string, UICheckbox> checkboxDict;
    private Dictionary<string, GameObject> gridDict;
    private Dictionary<string, GameObject> itemDict;
    private string checkedName;
    private bool isInited;
    #region Tween
    Vector3 oV3 = new Vector3(0, 100, -1);
    Vector3 tV3 = new Vector3(-1000, 100, -1);
    #endregion

    void Start() {
        checkboxDict = new Dictionary<string, UICheckbox>();
        gridDict = new Dictionary<string, GameObject>();
        itemDict = new Dictionary<string, GameObject>();
        for (int i = 0; i < groups.Length; i++) {
            UICheckbox cb = groups[i].checkbox;
            checkboxDict.Add(cb.name, cb);
            gridDict.Add(cb.name, groups[i].grid);
            itemDict.Add(cb.name, groups[i].item);
            UIEventListener.Get(cb.gameObject).onClick = OnCheck;
        }
    }
    void Update() {
        // Runs once, on the first frame after Start, and must set checkedName before any tab click
        // is handled.
        if (!isInited) {
            isInited = true;
            for (int i = 0; i < groups.Length; i++) {
                var cb = groups[i].checkbox;
                groups[i].grid.SetActive(cb.isChecked);
                groups[i].item.SetActive(cb.isChecked);
                if (cb.isChecked) {
                    checkedName = cb.name;
                }
            }
        }
    }

    void OnCheck(GameObject o) {
        if (checkedName != o.name) {
            checkboxDict[checkedName].isChecked = false;
            checkboxDict[o.name].isChecked = true;
            itemDict[checkedName].SetActive(false);
            itemDict[o.name].SetActive(true);
            GameObject last = gridDict[checkedName],
                go = gridDict[o.name];
            checkedName = o.name;
            // Example: the old grid moves from its place to x -1000 over half a second. The new
            // grid's panel clip and offset are then reset, and it starts at x -1000 and moves to
            // (0, 100) over another half second.
            HOTween.To(
                last.transform, .5f, new TweenParms().Prop("localPosition", tV3).AutoKill(true)
                    .OnComplete(() => {
                        last.SetActive(false);
                        UIPanel up = go.transform.parent.GetComponent<UIPanel>();
                        up.clipRange = new Vector4(0, 0, up.clipRange.z, up.clipRange.w);
                        go.transform.parent.localPosition = Vector3.zero;
                        go.transform.localPosition = tV3;
                        go.SetActive(true);
                        HOTween.To(go.transform, .5f, new TweenParms().Prop("localPosition", oV3).AutoKill(true))
                            .Play();
                    })
            ).Play();
        }
        else {
            // Clicking the open tab keeps it checked instead of letting it toggle off.
            checkboxDict[o.name].isChecked = true;
        }
    }
}

[Serializable]
public class UIMissionGroup {
    public UICheckbox checkbox;
    public GameObject grid;
    public GameObject item;
}
