/*
 * Shows the hangar as a vertical carousel of racks in which slot 1 is the centred, selected slot.
 * Rack 0 holds a lock model and offers buying a new rack, and rack i shows the plane of hangar
 * model i-1. Awake counts the existing hangar models, places every rack so that CurrentRack sits
 * in the centre slot, and wires the buttons. Up and Down then shift every rack one slot with
 * wrap-around, and whichever rack lands in slot 1 becomes CurrentRack and the plane used for play.
 * Setting RackNum or CurrentRack also refreshes the UIRackPoints indicator through its Singleton,
 * so that component's Awake must run first.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class UIRackManager : MonoBehaviour {

  /// <summary>
  /// Cost grows by 400 per owned rack: with RackNum 1 (only the lock rack) it is 200, and with
  /// RackNum 3 it is 1000.
  /// </summary>
  private int Price {
    get {
      return (RackNum - 1) * 400 + 200;
    }
  }

  /// <summary>
  /// Total racks including the lock rack at index 0. Setting it rebuilds the indicator points, so
  /// it must be set before CurrentRack, whose setter indexes those points.
  /// </summary>
  private static int rackNum;
  public static int RackNum {
    get {
      return rackNum;
    }
    set {
      rackNum = value;
      UIRackPoints.Singleton.Init();
    }
  }

  /// <summary>
  /// Index into Racks of the rack in the centre slot. 0 means the buy rack; otherwise it is the
  /// plane from hangar model CurrentRack - 1. The setter moves the yellow indicator point.
  /// </summary>
  private static int currentRack;
  public static int CurrentRack {
    get {
      return currentRack;
    }
    set {
      currentRack = value;
      UIRackPoints.Singleton.Change();
    }
  }

  public GameObject btnUp, btnDown, btnBuy, btnConstractor;

  public GameObject RackTemplate, LockTemplate;

  public UILocalize labelConstractor;
  public string[] labelConstractorStrings;

  public GameObject labelInvalidPlaneTweener;
  public UILabel labelInvalidPlane;

  public GameObject StartPlay;

  /// <summary>
  /// Indexed by rack index, which never changes; each entry's pos is the slot it currently
  /// occupies.
  /// </summary>
  private List<UIRack> Racks;
  /// <summary>
  /// Slot i sits at y = -(i-1)*0.777, so with RackNum 3 the slots are at 0.777, 0 and -0.777, and
  /// slot 1 is the centre.
  /// </summary>
  private List<Vector3> RackPos;
  /// <summary>
  /// Entry points one step beyond the first and last slot, so a rack that wraps around slides in
  /// from outside instead of crossing the column.
  /// </summary>
  private Vector3 RackPosTop;
  private Vector3 RackPosBottom;
  /// <summary>
  /// Set while a move tween runs and cleared by the tween callbacks, so UpDown ignores clicks until
  /// the move ends.
  /// </summary>
  private bool isChanging;

  public Vector3 defaultLocalRotation = new Vector3(0, 270, 0);
  public Vector3 defaultLocalPosition = Vector3.zero;
  public float defaultLocalScale = 5;

  public AudioClip rackChangingAudio;
  public AudioClip buyHangarAudio;

  void Awake() {
    // init data
    int count = 1;
    // Counting starts at 1 for the lock rack and adds one per existing hangar model, so two
    // non-null models give RackNum 3.
    foreach(HangarModel hm in GamingController.PlaneHangarModel) {
      if(hm != null) {
        count++;
      }
    }
    RackNum = count;
    
    CurrentRack = GamingController.CurrentPlayUsingPlane + 1;

    // init RackPos
    RackPos = new List<Vector3>();
    for(int i=0;i<RackNum;i++) {
      RackPos.Add(new Vector3(0, -(i-1) * 0.777f, 0));
    }

    RackPosTop = RackPos[0] + new Vector3(0, 0.777f, 0);
    RackPosBottom = RackPos[RackNum - 1] - new Vector3(0, 0.777f, 0);

    Racks = new List<UIRack>();

    // init racks
    for(int i=0;i<RackNum;i++) {
      InitRack(false);
    }

    // init buttons
    InitButtons();

    // init current button state
    CurrentRackState();
  }

  /// <summary>
  /// Keeps the buy and constructor buttons matched to CurrentRack every frame, switching only when
  /// the state differs.
  /// </summary>
  void Update() {
    if(CurrentRack == 0) {
      if(!btnBuy.activeSelf) {
        btnBuy.SetActive(true);
        btnConstractor.SetActive(false);
      }
    } else {
      if(btnBuy.activeSelf) {
        btnBuy.SetActive(false);
        btnConstractor.SetActive(true);
      }
    }
  }

  private void InitRack(bool unlock) {
    // The new rack's index is its place in Racks, so racks must be created in order for rack n to
    // match hangar model n-1.
    Racks.Add(new UIRack());
    int index = Racks.Count - 1;
    // init rack and plane
    GameObject rack = (GameObject)Instantiate(RackTemplate);
    rack.SetActive(true);
    rack.transform.parent = transform;

    // Rack 0 and a just-bought rack get the lock model. Other racks get a copy of their hangar
    // plane only when the model exists and has a body, so an empty hangar slot shows a bare rack.
    GameObject plane = null;
    if(unlock) {
      plane = (GameObject)Instantiate(LockTemplate);
    } else if(index == 0) {
      plane = (GameObject)Instantiate(LockTemplate);
    } else {
      if(GamingController.PlaneHangarModel[index - 1] != null && GamingController.PlaneHangarModel[index - 1].PlaneBodyID != -1) {
        GameObject hangarPlane = GamingController.PlaneHangars[index - 1];
        if(hangarPlane != null) {
          plane = Instantiate(hangarPlane) as GameObject;
        }
      }
    }

    if(plane != null) {
      plane.SetActive(true);
      plane.transform.parent = rack.transform;
      plane.transform.localRotation = Quaternion.Euler(defaultLocalRotation);
      plane.transform.localScale = defaultLocalScale * Vector3.one;
      plane.transform.localPosition = defaultLocalPosition;
    }

    // Shifts so that rack CurrentRack lands in slot 1, wrapping once by RackNum, which covers
    // every value index + 1 - CurrentRack can take. Example: with RackNum 3 and CurrentRack 2,
    // rack 0 goes to slot 2, rack 1 to slot 0 and rack 2 to slot 1.
    int pos = index + (1 - CurrentRack);
    if(pos < 0) {
      pos += RackNum;
    }
    if(pos > RackNum - 1) {
      pos -= RackNum;
    }
    rack.transform.localPosition = RackPos[pos];
    Racks[index].pos = pos;
    Racks[index].Rack = rack.transform;

    // A bought rack starts with the lock model, which shrinks to nothing over 0.5 s and is then
    // destroyed, revealing the new empty rack.
    if(unlock) {
      HOTween.To(plane.transform, 0.5f, new TweenParms().Prop("localScale", Vector3.zero).AutoKill(true).OnComplete(
        delegate() {
          Destroy(plane);
        }
      )).Play();
    }
  }

  private void InitButtons() {
    UIEventListener.Get(btnUp).onClick = new UIEventListener.VoidDelegate(delegate(GameObject go) {
      UpDown(false);
    });
    UIEventListener.Get(btnDown).onClick = new UIEventListener.VoidDelegate(delegate(GameObject go) {
      UpDown(true);
    });
    UIEventListener.Get(btnBuy).onClick = new UIEventListener.VoidDelegate(delegate(GameObject go) {
      // RackNum - 1 is the number of plane racks already owned, and it is capped by
      // MaxPlaneHangarModel.
      if(RackNum - 1 >= GamingController.controller.MaxPlaneHangarModel) {
        UIAlert.Show("MoreHangarRackComingSoon");
        return;
      }
      UIAlert.Show(string.Format(Localization.Localize("BuyHangarRack"), Price), UIABtns.YesNo, delegate(int idx) {
        // Button index 0 is the affirmative answer.
        if(idx == 0) {
          // Gold coins
          if(GamingController.Document.GoldCoins >= Price) {
            // buy
            AudioController.PlayEffect(buyHangarAudio);

            GamingController.Document.GoldCoins = GamingController.Document.GoldCoins - Price;
            // Raising RackNum re-lays the indicator points. The new hangar model takes index
            // RackNum - 2, which matches the rack index RackNum - 1 that InitRack below creates.
            RackNum++;
            GamingController.NewPlaneHangarModel(RackNum - 2);

            // Appends the new bottom slot using the same -(i-1)*0.777 rule and moves the bottom
            // entry point below it.
            RackPos.Add(new Vector3(0, -(RackNum - 2) * 0.777f, 0));
            RackPosBottom = RackPos[RackNum - 1] - new Vector3(0, 0.777f, 0);

            // The buy button is active only while CurrentRack is 0, so rack 0 is centred and the
            // last existing rack has wrapped to slot 0. That rack moves to the new bottom slot,
            // freeing slot 0 for the new rack. Example: with 3 racks before buying, rack 2 moves
            // from slot 0 to slot 3, and new rack 3 takes slot 0.
            Racks[Racks.Count - 1].pos = Racks.Count;
            Racks[Racks.Count - 1].Rack.localPosition = RackPos[Racks.Count];

            InitRack(true);
            // An instant down move shifts every rack one slot, bringing the new rack into slot 1
            // so it becomes CurrentRack and is selected.
            Changing(false, 0);
          } else {
            // redirect to bank
            UIAlert.Show("BuyMoreCoins", UIABtns.YesNo, delegate(int idx2) {
              if(idx2 == 0) {
                // open up bank
                Messenger.Broadcast<UIIdentifier, UIIdentifier[]>("UI3DCameraChange", UIIdentifier.Bank, new UIIdentifier[] { UIIdentifier.Main });
              }
            });
          }
        }
      });
    });
  }

  /// <summary>
  /// Moves every rack one slot over duration seconds: up goes to slot - 1 and down to slot + 1,
  /// wrapping at the ends. It then records the rack that reaches slot 1 as CurrentRack and marks
  /// its hangar model for play. Each tween's completion clears isChanging.
  /// </summary>
  private void Changing(bool isUp, float duration) {
    AudioController.PlayEffect(rackChangingAudio);
    
    // two racks is special. just switch!
    if(RackNum == 2 && !isUp) {
      for(int i=0;i<Racks.Count;i++) {
        int pos = Racks[i].pos;
        int newPos;
        if(pos == 0) {
          newPos = 1;
          HOTween.To(Racks[i].Rack, duration, new TweenParms().Prop("localPosition", RackPos[1]).AutoKill(true).OnComplete(delegate() {
            isChanging = false;
          })).Play();
        } else {
          newPos = 0;
          HOTween.To(Racks[i].Rack, duration, new TweenParms().Prop("localPosition", RackPosBottom).AutoKill(true).OnComplete(delegate() {
            for(int j=0;j<Racks.Count;j++) {
              if(Racks[j].pos == 0) {
                Racks[j].Rack.localPosition = RackPos[0];
              }
            }
            isChanging = false;
          })).Play();
        }
        Racks[i].pos = newPos;

        if(newPos == 1) {
          CurrentRack = i;
        }
      }
    } else {
      // do change up or down
      for(int i=0;i<Racks.Count;i++) {
        int pos = Racks[i].pos;
        int newPos;
        if(isUp) {
          // Example with 4 slots: moving up, slot 0 wraps to 3 and slot 2 goes to 1; moving down,
          // slot 3 wraps to 0.
          newPos = (pos == 0) ? RackPos.Count - 1 : pos - 1;
        } else {
          newPos = (pos == RackPos.Count - 1) ? 0 : pos + 1;
        }
        // A rack that wraps to the other end first jumps to the entry point beyond that end, so it
        // slides in from outside rather than across the other racks.
        if(isUp && pos == 0) {
          Racks[i].Rack.localPosition = RackPosBottom;
        }
        if(!isUp && newPos == 0) {
          Racks[i].Rack.localPosition = RackPosTop;
        }
        HOTween.To(Racks[i].Rack, duration, new TweenParms().Prop("localPosition", RackPos[newPos]).AutoKill(true).OnComplete(delegate() {
          isChanging = false;
        })).Play();
        Racks[i].pos = newPos;

        if(newPos == 1) {
          CurrentRack = i;
        }
      }
    }

    CurrentRackState();

    // Only the model behind the centre rack is flagged for play and becomes CurrentPlayUsingPlane.
    // With the buy rack centred (CurrentRack 0) no index matches, so all flags are cleared and
    // CurrentPlayUsingPlane keeps its previous value.
    for(int i=0;i<GamingController.PlaneHangarModel.Length;i++) {
      if(GamingController.PlaneHangarModel[i] != null) {
        if(i == CurrentRack - 1) {
          GamingController.PlaneHangarModel[i].IsUsingForPlay = true;
          GamingController.PlaneHangarModel[i].IsSelecting = true;
          GamingController.SavePlaneHangarModels();
          GamingController.CurrentPlayUsingPlane = i;
        } else {
          GamingController.PlaneHangarModel[i].IsUsingForPlay = false;
          GamingController.PlaneHangarModel[i].IsSelecting = false;
        }
      }
    }
    GamingController.SavePlaneHangarModels();
  }

  /// <summary>
  /// The buy rack shows the buy button, and a plane rack shows the constructor button. The
  /// invalid-plane message replaces StartPlay for the buy rack or for a model without a body
  /// (PlaneBodyID -1). The constructor label also switches between its two localization keys.
  /// </summary>
  private void CurrentRackState() {
    if(CurrentRack == 0) {
      show(btnBuy);
      hide(btnConstractor);
    } else {
      if(btnConstractor.transform.localScale != Vector3.one) {
        hide(btnBuy);
        show(btnConstractor);
      }
    }

    if(CurrentRack == 0 || (CurrentRack != 0 && GamingController.PlaneHangarModel[CurrentRack - 1].PlaneBodyID == -1)) {
      labelConstractor.key = labelConstractorStrings[1];
      labelConstractor.Localize();
      show(
        labelInvalidPlaneTweener,
        delegate() {
          labelInvalidPlane.alpha = 1;
        }
      );
      // Scale checks stop show and hide from restarting on an element already in that state, since
      // both first snap the scale to their starting value.
      if(StartPlay.transform.localScale == Vector3.one) {
        hide(StartPlay);
      }
    } else {
      labelConstractor.key = labelConstractorStrings[0];
      labelConstractor.Localize();
      hide(
        labelInvalidPlaneTweener,
        delegate() {
          labelInvalidPlane.alpha = 0;
        }
      );
      if(StartPlay.transform.localScale == Vector3.zero) {
        show(StartPlay);
      }
    }
  }

  private void show(GameObject go) {
    show(go, null);
  }

  /// <summary>
  /// Snaps the scale to zero and grows it to full over 0.5 s. The object is activated and onStart
  /// runs when the tween begins.
  /// </summary>
  private void show(GameObject go, System.Action onStart) {
    go.transform.localScale = Vector3.zero;
    HOTween.To(go.transform, 0.5f, new TweenParms().Prop("localScale", Vector3.one).AutoKill(true).OnStart(delegate() {
      go.SetActive(true);
      if(onStart != null) {
        onStart();
      }
    })).Play();
  }

  private void hide(GameObject go) {
    hide(go, null);
  }

  /// <summary>
  /// Snaps the scale to full and shrinks it to zero over 0.5 s. The object is deactivated and
  /// onComplete runs at the end.
  /// </summary>
  private void hide(GameObject go, System.Action onComplete) {
    go.transform.localScale = Vector3.one;
    HOTween.To(go.transform, 0.5f, new TweenParms().Prop("localScale", Vector3.zero).AutoKill(true).OnComplete(delegate() {
      go.SetActive(false);
      if(onComplete != null) {
        onComplete();
      }
    })).Play();
  }

  /// <summary>
  /// Drops input while a move is running; a clicked move takes one second.
  /// </summary>
  private void UpDown(bool isUp) {
    if(isChanging) return;
    isChanging = true;
    Changing(isUp, 1.0f);
  }
}

/// <summary>
/// Pairs a rack's transform with the slot it currently occupies.
/// </summary>
public class UIRack {
  public int pos;
  public Transform Rack;
}
