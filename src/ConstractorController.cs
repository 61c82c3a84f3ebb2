/*
 * Runs the hangar plane-builder screen. It picks the selecting hangar, spawns the chosen plane
 * body, lets the player cycle and pay for paint materials, merges spare parts into a higher
 * quality, and writes hangar and inventory data back through GamingController and xDataPrefs. One
 * live instance is published in the static controller field, set in Awake and cleared in
 * OnDestroy. Most static members read through that field, so they work only while the scene object
 * exists. The spare-part inventory in Items is built lazily and set back to null when the body
 * selection is reset, so the next read rebuilds it from saved data. A body swap tweens the old
 * object out and the new one in, then reapplies material 0 and starts the flying effects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class ConstractorController : MonoBehaviour
{
    /// <summary>
    /// Direction a new body slides in from. None gives a zero-length tween, and Top, Bottom and
    /// None also make sure the body carries an EquipItems component.
    /// </summary>
    private enum ChangeBodyFrom
    {
        Top,
        Bottom,
        Left,
        Right,
        None
    }


    #region value

    /// <summary>
    /// Taken from the current body's airPlanePartsDatabaseId in ChangeBody, and stays 1 until a
    /// body is loaded.
    /// </summary>
    private int currentDatabaseID = 1;
    public AudioClip combineAudio;

    public float leftRightDuration = 0.2f;
    /// <summary>
    /// Equipment and _EffectManager are cached components of bodyGameObject, filled on first read
    /// by their static getters and nulled in ChangeBody so they follow the new body.
    /// </summary>
    private InvEquipment equipment = null;
    private PlaneEffectManager _EffectManager = null;
    private HangarModel currentHangar = null;
    /// <summary>
    /// -1 means no body is chosen, and Start then opens body-type selection instead of spawning.
    /// </summary>
    private int airPlaneBodyID = -1;
    private InvBaseItem body = null;
    private int bodiesCount = -1;
    private GameObject bodyGameObject = null;

    public Transform airPlane;
    public GameObject resetButton;
    public GameObject saveButton;
    public UITweener choosePlaneParts;
    public UITweener choosePlaneType;
    public UITweener PlaneTypes;
    public GameObject plane3DCamera;
    public GameObject selectPlaneBodyTypeButton;
    
    public GameObject btnQuide;
    
    /// <summary>
    /// ChangeBody uses rightPosition for Left and Right swaps and topPosition for Top and Bottom
    /// swaps. The new body spawns at airPlane.position plus the offset, and the old body moves by
    /// minus the offset.
    /// </summary>
    public Vector3 rightPosition = new Vector3(0.2f, 0, 0);
    public Vector3 topPosition = new Vector3(0.2f, 0, 0);


    /// <summary>
    /// Cached spare-part inventory shared by all static members. Null means it is rebuilt on the
    /// next Items read.
    /// </summary>
    private static List<InvGameItem> items = null;
    public static List<InvGameItem> Items
    {
        get
        {
            // Built once per reset. Saved "PlaneParts" entries come first with their counts, then
            // hangar parts that Items.Find does not match are added with ItemNum 0, and the list
            // is sorted by baseItemID. Example: saved part 7 with count 3, and a hangar part 9 not
            // found, gives the entries 7 (3) and 9 (0), in that order.
            if (items == null)
            {
                items = new List<InvGameItem>();
                List<PlanePartModel> partModels = null;
                xDataPrefs.GetClassInstance<List<PlanePartModel>>("PlaneParts", ref partModels);
                // With nothing saved, the list starts empty so the hangar loop still runs.
                if (partModels == null)
                {
                    partModels = new List<PlanePartModel>();
                }

                foreach (var model in partModels)
                {
                    InvGameItem item;
                    InvBaseItem baseItem = InvDatabase.FindByID(model.partID);
                    item = new InvGameItem(model.partID, baseItem);
                    item.quality = model.quanlty;
                    item.ItemNum = 0;
                    items.Add(item);
                    item.ItemNum += model.count;
                }
                foreach (HangarModel hangar  in Hangars)
                {
                    if (hangar == null)
                    {
                        continue;
                    }

                    foreach (PlanePartModel model in hangar.PlaneParts)
                    {
                        if (model == null)
                        {
                            continue;
                        }
                        // Entries with partID -1 are skipped and get no inventory item.
                        if (model.partID == -1)
                        {
                            continue;
                        }
                        // items is already non-null here, so this read of Items returns the list
                        // being built rather than starting another build.
                        InvGameItem item= Items.Find(model);
                        if (item == null)
                        {
                            InvBaseItem baseItem = InvDatabase.FindByID(model.partID);
                            item = new InvGameItem(model.partID, baseItem);
                            item.quality = model.quanlty;
                            item.ItemNum = 0;
                            items.Add(item);
                        }
                    }
                }
                items.Sort(delegate(InvGameItem x, InvGameItem y)
                {
                    return x.baseItemID.CompareTo(y.baseItemID);
                });
            }
            return items;
        }
    }
    public event System.Action<bool> m_OnMaterialPriceChanged;
    /// <summary>
    /// Forwards subscriptions to the live controller's instance event, so subscribing before Awake
    /// has set controller throws a NullReferenceException. The event is raised by the
    /// CurrentMaterialPrice setter with the current isUsing value.
    /// </summary>
    public static event System.Action<bool> OnMaterialPriceChange
    {
        add
        {
            controller.m_OnMaterialPriceChanged += value;
        }
        remove
        {
            controller.m_OnMaterialPriceChanged -= value;
        }
    }
    public static int CurrentDatabaseID
    {
        get
        {
            return controller.currentDatabaseID;
        }
    }

    /// <summary>
    /// Returns null while no body is spawned. Because ChangeBody clears the cache, the next read
    /// after a swap looks up the new body's component.
    /// </summary>
    public static InvEquipment Equipment
    {
        get
        {
            if (controller.equipment == null && controller.bodyGameObject != null)
            {
                controller.equipment = controller.bodyGameObject.GetComponent<InvEquipment>();
            }
            return controller.equipment;
        }
    }

    public static PlaneEffectManager EffectManager
    {
        get
        {
            if (controller._EffectManager == null && controller.bodyGameObject != null)
            {
                controller._EffectManager = controller.bodyGameObject.GetComponent<PlaneEffectManager>();
            }
            return controller._EffectManager;
        }
    }

    public static HangarModel CurrentHangar
    {
        get
        {
            return controller.currentHangar;
        }
    }

    public static int AirPlaneBodyID
    {
        get
        {
            return controller.airPlaneBodyID;
        }
    }

    public static InvBaseItem BodyItem
    {
        get
        {
            return controller.body;
        }
    }

    /// <summary>
    /// Passes GamingController.PlaneHangarModel straight through, so element changes land in the
    /// shared hangar data. Entries may be null, and callers skip them.
    /// </summary>
    public static HangarModel[] Hangars
    {
        get
        {
            return GamingController.PlaneHangarModel;
        }
    }

    public static ConstractorController controller = null;
    
    #endregion

    #region 前后台切换
    /// <summary>
    /// 退出机库时Destroy掉ConstractorController和模型
    /// </summary>
    void OnDestroy()
    {
        // Also drops the inventory cache, so the next session rebuilds it from saved prefs.
        controller = null;
        items = null;
    }

    #endregion

    #region unity

    private void Awake()
    {
        controller = this;


        // Without an assigned anchor, the controller's own transform is where bodies spawn.
        if (airPlane == null)
        {
            this.airPlane = this.transform;
        }
        if (selectPlaneBodyTypeButton != null)
        {
            UIEventListener.Get(selectPlaneBodyTypeButton).onClick = BackToSelectPlaneBodyType;
        }
        if (resetButton != null)
        {
            UIEventListener.Get(resetButton).onClick = ResetButtonClicked;
        }
        if (saveButton != null)
        {
            UIEventListener.Get(saveButton).onClick = SaveButtonClicked;
        }
        if (treasureButton != null)
        {
            UIEventListener.Get(treasureButton).onClick = OpenTreasure;
        }
        bodiesCount = InvDatabase.GetDatabase(0).items.Count;

        HOTween.Init(true, true, true);

        // The first hangar flagged IsSelecting wins. If none is flagged, Hangars[0] is used and
        // flagged, which requires Hangars[0] to be non-null.
        foreach (HangarModel hangar in Hangars)
        {
            if (hangar == null)
            {
                continue;
            }
            if (hangar.IsSelecting == true)
            {
                currentHangar = hangar;
                break;
            }
        }
        if (currentHangar == null)
        {
            currentHangar = Hangars[0];
        }
        currentHangar.IsSelecting = true;
        airPlaneBodyID = currentHangar.PlaneBodyID;

        // Starts equal to the hangar's saved material, so isUsing is true until another material
        // is chosen.
        currentMaterialId = currentHangar.PlaneMaterialID;//equiped one
    }

    #region initial open window

    void Start()
    {
        if (airPlaneBodyID != -1)
        {
            // selected is static and outlives the scene, so it is reset here; otherwise a false
            // left from an earlier visit would make SetCurrentUsingPlaneBodyId return without
            // spawning.
            selected = null;
            SetCurrentUsingPlaneBodyId(airPlaneBodyID);
        }
        else
        {
            BackToSelectPlaneBodyType(null);//初始化进入机体选择界面
        }

        // Runs after the body or the selection panel is set up, so a pending daily reward opens
        // the treasure UI on top.
        OpenDailyTreasure();
    }

    #endregion

    private void ChangeBody(ChangeBodyFrom changeFrom)
    {
        Vector3 translation = Vector3.zero;
        float duration = leftRightDuration;
        switch (changeFrom)
        {
            case ChangeBodyFrom.None:
                duration = 0;
                break;
            case ChangeBodyFrom.Left:
                translation = -rightPosition;
                break;
            case ChangeBodyFrom.Right:
                translation = rightPosition;
                break;
            case ChangeBodyFrom.Top:
                translation = topPosition;
                break;
            case ChangeBodyFrom.Bottom:
                translation = -topPosition;
                break;
            default:
                break;
        }

        // The old body slides by minus the offset and is destroyed by ToDestroyComplete, which
        // gets its transform as the step parameter. Example: a Right swap with rightPosition
        // (0.2,0,0) moves the old body to x-0.2, and the new one spawns at x+0.2 and slides back
        // to airPlane.position.
        if (bodyGameObject != null)
        {
            HOTween.To(bodyGameObject.transform, duration, new TweenParms()
                         .Prop("position", bodyGameObject.transform.position - translation)
                         .AutoKill(true)
                         .Ease(EaseType.EaseInOutQuad)
                         .OnStepComplete(ToDestroyComplete, bodyGameObject.transform));
        }
        // Cleared before spawning, so Equipment and EffectManager cannot return the outgoing
        // body's components while it is still animating out.
        bodyGameObject = null;
        equipment = null;
        _EffectManager = null;

        body = InvDatabase.FindByID(airPlaneBodyID);
        // Only items in the AirPlaneType slot spawn. For any other ID, bodyGameObject stays null
        // and the later steps act on no body.
        if (body != null && body.slot == InvBaseItem.Slot.AirPlaneType)
        {
            currentDatabaseID = body.airPlanePartsDatabaseId;
            bodyGameObject = Instantiate(body.attachment, airPlane.position + translation, airPlane.rotation) as GameObject;
            // The body is instantiated without a parent, so tweening localPosition to
            // airPlane.position moves it to the anchor in world space.
            HOTween.To(bodyGameObject.transform, duration, new TweenParms()
                         .Prop("localPosition", airPlane.position)
                         .AutoKill(true)
                         .Ease(EaseType.EaseInOutQuad));
            bodyGameObject.transform.localScale = Vector3.one;
            if (changeFrom == ChangeBodyFrom.Top || changeFrom == ChangeBodyFrom.Bottom ||
                changeFrom == ChangeBodyFrom.None)
            {
                if (bodyGameObject.GetComponent<EquipItems>() == null)
                {
                    bodyGameObject.AddComponent<EquipItems>();
                }
            }
        }

        // Resets the paint to material id 0 and recomputes the price. Exceptions, for example
        // BodyItem being null when nothing spawned, are discarded so the effects step still runs.
        try
        {
            ChangeMaterial(0);
        }
        catch { }
        try
        {
            if (EffectManager != null)
            {
                EffectManager.PlayPlaneEffectsInChildren(PlaneEffectType.Flying);
            }
        }
        catch { }
    }

    void ToDestroyComplete(TweenEvent data)
    {
        if (data.parms != null)
        {
            // parms is the object array built from the OnStepComplete arguments, so element 0 is
            // the outgoing body's transform.
            Transform toDestroy = (data.parms as object[])[0] as Transform;
            Destroy(toDestroy.gameObject);
        }
    }
    void Update()
    {
        
    }

    #endregion

    #region buttons

    /// <summary>
    /// Discards unsaved edits by dropping the inventory cache and reloading the hangar's saved body
    /// with no slide.
    /// </summary>
    public static void ResetButtonClicked(GameObject o)
    {
        items = null;
        controller.airPlaneBodyID = CurrentHangar.PlaneBodyID;
        controller.ChangeBody(ChangeBodyFrom.None);
    }
    public static void SaveButtonClicked(GameObject o)
    {
        // If the coins cannot cover the current paint price, a dialog offers the bank. Choosing
        // option 0 loads MainUI with the Bank screen as target, passing through Hangar and Main.
        if(GamingController.Document.GoldCoins - CurrentMaterialPrice <0)
        {
            UIAlert.Show(Localization.Localize("BuyMoreCoins"), UIABtns.YesNo, delegate(int idx)
              {
                  if (idx == 0)
                  {
                      UI3DCameraControl.oUIID = UIIdentifier.Constractor;
                      UI3DCameraControl.tUIID = UIIdentifier.Bank;
                      UI3DCameraControl.passBy = new UIIdentifier[] { UIIdentifier.Hangar, UIIdentifier.Main };
                      LoadingManager.LoadLevel("MainUI");
                  }
              });
            return;
        }
        // When the chosen material matches the hangar's saved one, the plane saves without a
        // prompt; otherwise the player confirms the formatted price first.
        if (isUsing)
        {
            SavePlane();
        }
        else
        {
            UIAlert.Show(string.Format(Localization.Localize("PaintPlane"), CurrentMaterialPrice), UIABtns.YesNo, delegate(int idx)
            {
                if (idx == 0)
                {
                    SavePlane();
                    ADManager.Singleton.PlayHavenRequestContent(o);
                }
            });
        }
    }

    /// <summary>
    /// Order matters: the parts and body are written first, then the material, then the coins are
    /// charged. CurrentMaterialPrice is read before it is set to 0, and that reset also raises the
    /// price event.
    /// </summary>
    static void SavePlane()
    {
        SavePlaneBody();
        CurrentHangar.PlaneMaterialID = controller.currentMaterialId;
        GamingController.Document.GoldCoins = GamingController.Document.GoldCoins - CurrentMaterialPrice;
        CurrentMaterialPrice = 0;
        // Finds CurrentHangar's index by reference, so GamingController.CreatePlaneHangars
        // rebuilds that exact slot before the models and user document are saved.
        for (int i = 0; i < Hangars.Length; i++)
        {
            if (Hangars[i] == null)
            {
                continue;
            }
            if (System.Object.ReferenceEquals(CurrentHangar, Hangars[i]))
            {
                GamingController.CreatePlaneHangars(i);//删除 重新创建
                break;
            }
        }
        GamingController.SavePlaneHangarModels();
        GamingController.SaveUserDocument();
        SaveGameItems();
    }

    /// <summary>
    /// Snapshots the equipped items as PlanePartModels with only partID and quality set. Null slots
    /// are skipped, and it requires a spawned body so that Equipment is not null.
    /// </summary>
    public static void SavePlaneBody()
    {
        List<PlanePartModel> models = new List<PlanePartModel>();
        InvGameItem[] items = Equipment.GetAllEquipedItes();
        if (items != null)
        {
            for (int i = 0; i < items.Length; i++)
            {
                if (items[i] == null)
                {
                    continue;
                }
                PlanePartModel model = new PlanePartModel();
                model.partID = items[i].baseItemID;
                model.quanlty = items[i].quality;
                models.Add(model);
            }
        }
        CurrentHangar.PlaneParts = models.ToArray();
        CurrentHangar.PlaneBodyID = AirPlaneBodyID;
        for (int i = 0; i < Hangars.Length; i++)
        {
            if (Hangars[i] == null)
            {
                continue;
            }
            if (System.Object.ReferenceEquals(CurrentHangar, Hangars[i]))
            {
                GamingController.CreatePlaneHangars(i);//删除 重新创建
                break;
            }
        }
        GamingController.SavePlaneHangarModels();
        SaveGameItems();
    }

    /// <summary>
    /// Entries with ItemNum 0 or below are dropped, so the zero-count entries that Items adds for
    /// hangar parts are never written to prefs.
    /// </summary>
    public static void SaveGameItems()
    {
        List<PlanePartModel> models = new List<PlanePartModel>();
        foreach (InvGameItem item in Items)
        {
            PlanePartModel model = new PlanePartModel();
            model.quanlty = item.quality;
            model.count = item.ItemNum;
            if (model.count <= 0)
            {
                continue;
            }
            model.partID = item.baseItemID;
            models.Add(model);
        }
        xDataPrefs.SetClassInstance<List<PlanePartModel>>("PlaneParts", models);
    }

    /// <summary>
    /// Trades 5 parts of one quality for 1 of the next quality. Example: ItemNum 7 at quality q
    /// leaves 2, and adds 1 to the q+1 entry or creates it with ItemNum 1. Below 5 it returns false
    /// and changes nothing.
    /// </summary>
    public static bool CombineGameItem(InvGameItem gameItem)
    {
        if (gameItem.ItemNum >= 5)
        {
            AudioController.PlayEffect(controller.combineAudio);
        	
            gameItem.ItemNum -= 5;
            InvGameItem desItem = null;

            int nextQuality = (int)gameItem.quality + 1;
            foreach (InvGameItem item in Items)
            {
                // If several entries match, the last one found receives the merged part.
                if ((int)item.quality == nextQuality && item.baseItemID == gameItem.baseItemID)
                {
                    desItem = item;
                }
            }
            if (desItem == null)
            {
                desItem = new InvGameItem(gameItem.baseItemID, gameItem.baseItem);
                desItem.ItemNum = 1;
                desItem.quality = (InvGameItem.Quality)nextQuality;
                Items.Add(desItem);
            }
            else
            {
                desItem.ItemNum++;
            }
            // A spent source entry stays in the list while an equipped item has the same ID and
            // quality, so the equipped part keeps its inventory entry.
            if (gameItem.ItemNum <= 0)
            {
                bool isRemove = true;
                if(Equipment.GetAllEquipedItes()!=null)
                    foreach (InvGameItem item in Equipment.GetAllEquipedItes())
                    {
                        if (item == null)
                            continue;
                        if (item.baseItemID==gameItem.baseItemID && item.quality==gameItem.quality)
                        {
                            isRemove = false;
                            break;
                        }
                    }
                if(isRemove)
                    Items.Remove(gameItem);
            }

            Items.Sort(delegate(InvGameItem x, InvGameItem y)
            {
                return x.baseItemID.CompareTo(y.baseItemID);
            });
            SaveGameItems();
            // Achievement and mission errors are discarded after the save has already happened, so
            // the merge still reports success.
            try
            {
                AchievementManager.Singleton.Fetch(AchievementEnum.CombinePlaneElement);
                MissionManager.Singleton.Fetch(MissionEnum.CombinePlaneElement);
            }
            catch { }
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// The spawned body is not parented to the controller, so it is destroyed explicitly when the
    /// controller is disabled.
    /// </summary>
    void OnDisable()
    {
        try
        {
            if (bodyGameObject != null)
            {
                Destroy(bodyGameObject);
            }
        }
        catch { }
    }
    #endregion

    #region change

    /// <summary>
    /// Returns every non-null part of the current hangar to the saved "PlaneParts" counts. A part
    /// matching on partID and quality gets +1; otherwise it is added with count 1. It works on the
    /// prefs directly, not on the Items cache.
    /// </summary>
    public static void UnEquip(int planeBodyId)
    {
        List<PlanePartModel> models = xDataPrefs.GetClassInstance<List<PlanePartModel>>("PlaneParts");
        for (int i = 0; i < CurrentHangar.PlaneParts.Length; i++)
        {
            PlanePartModel m = CurrentHangar.PlaneParts[i];
            if (m != null)
            {
                int partId = m.partID;
                InvGameItem.Quality q = m.quanlty;
                bool found = false;
                foreach (PlanePartModel model in models)
                {
                    if (model.partID == partId && model.quanlty == q)
                    {
                        model.count++;
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    PlanePartModel model = new PlanePartModel();
                    model.partID = partId;
                    model.quanlty = q;
                    model.count = 1;
                    models.Add(model);
                }
            }
        }
        xDataPrefs.SetClassInstance<List<PlanePartModel>>("PlaneParts", models);
    }


    /// <summary>
    /// Gate for body picks. Null lets every call through. True, set by BackToSelectPlaneBodyType,
    /// allows one pick and then turns false. False makes later calls return until selection is
    /// reopened or Start resets it to null.
    /// </summary>
    static bool? selected = null;
    public static void SetCurrentUsingPlaneBodyId(int planeBodyId)
    {
        if (selected != null && !selected.Value)
        {
            return;
        }
        if (selected != null && selected.Value == true)
        {
            selected = false;
        }
        // Started by name so the coroutine runs on the live controller. Forward shows the parts
        // panel.
        controller.StartCoroutine("PlayPanelAnimation", true);
        controller.airPlaneBodyID = planeBodyId;
        controller.ChangeBody(ChangeBodyFrom.None);
    }

    public void BackToSelectPlaneBodyType(GameObject o)
    {
        // Re-arms the one-pick gate, shows the type panels, and drops the inventory cache. The
        // body is destroyed at once rather than tweened out.
        selected = true;
        controller.StartCoroutine("PlayPanelAnimation", false);
        items = null;
        if (bodyGameObject != null)
        {
            Destroy(bodyGameObject);
            bodyGameObject = null;
        }
    }

    /// <summary>
    /// Does nothing unless all three tweeners are assigned. Forward plays the parts panel forward
    /// and both type panels in reverse, and the 3D camera and btnQuide follow forward. It waits the
    /// parts panel's duration when going forward, and one frame otherwise.
    /// </summary>
    public IEnumerator PlayPanelAnimation(bool forward)
    {
        if (choosePlaneParts != null && choosePlaneType != null && PlaneTypes != null)
        {
            if (plane3DCamera != null)
            {
                plane3DCamera.SetActive(forward);
            }
            choosePlaneParts.Play(forward);
            choosePlaneType.Play(!forward);
            PlaneTypes.Play(!forward);
            btnQuide.SetActive(forward);
            if (forward)
            {
                yield return new WaitForSeconds(choosePlaneParts.duration);
            }
            else
            {
                yield return 0;
            }
        }
    }

    #region material
    /// <summary>
    /// Compares only material IDs, so it is true even when the shown body differs from the hangar's
    /// saved body.
    /// </summary>
    static bool isUsing
    {
        get
        {
            return CurrentHangar.PlaneMaterialID == controller.currentMaterialId;

        }
    }
    public static int CurrentMaterialPrice
    {
        get
        {
            return controller.currentMaterialPrice;
        }

        // Raises the price event on every set, even when the value does not change.
        set
        {
            controller.currentMaterialPrice = value;
            if ((controller.m_OnMaterialPriceChanged != null))
            {
                controller.m_OnMaterialPriceChanged(isUsing);
            }
        }
    }

    int currentMaterialId = 0;
    int currentMaterialPrice = 0;
    /// <summary>
    /// Sets the price to 0 first and then looks up the material. The price stays 0 only when both
    /// the hangar's saved body and its saved material match the current ones; otherwise it takes
    /// mat.price. An unknown id applies no material and returns 0.
    /// </summary>
    public static int ChangeMaterial(int id)
    {
        controller.currentMaterialId = id;
        CurrentMaterialPrice = 0;
        foreach (InvGameMaterial mat in BodyItem.materials)
        {
            if (mat.id == id)
            {
                Equipment.ChangeRendererMaterial(mat.material);
                if (CurrentHangar.PlaneBodyID == AirPlaneBodyID && (CurrentHangar.PlaneMaterialID == id))
                {
                    return CurrentMaterialPrice;
                }
                else
                {
                    CurrentMaterialPrice = mat.price;
                    return CurrentMaterialPrice;
                }
            }
        }
        return CurrentMaterialPrice;
    }
    public static void ChangeToNextMaterial()
    {
        int count = BodyItem.materials.Count;
        if (count > 0)
        {
            for (int i = 0; i < count; i++)
            {
                // Advances to the next material in list order and wraps. Example: for material IDs
                // [0,4,9] with current id 9, i is 2, which equals count-1, so i becomes 0 and id 0
                // is applied. If the current id is not in the list, nothing changes.
                if (BodyItem.materials[i].id == controller.currentMaterialId)
                {
                    if (i == count - 1)
                    {
                        i = 0;
                    }
                    else
                    {
                        i++;
                    }
                    controller.currentMaterialId = BodyItem.materials[i].id;
                    Equipment.ChangeRendererMaterial(BodyItem.materials[i].material);
                    // The saved body is compared against BodyItem.id16, not AirPlaneBodyID as in
                    // ChangeMaterial.
                    if (CurrentHangar.PlaneBodyID == BodyItem.id16 && (CurrentHangar.PlaneMaterialID == controller.currentMaterialId))
                    {
                        //已经喷了涂料，再换回默认涂料。不收钱
                        CurrentMaterialPrice = 0;
                    }
                    else
                    {
                        CurrentMaterialPrice = BodyItem.materials[i].price;
                    }
                    // Breaking here stops the loop from running on with the i it just changed.
                    break;
                }
            }
        }
    }

    #endregion

    #region treasure
    public GameObject treasureUI;
    public GameObject treasureButton;

    public int treasurePrice = 300;

    /// <summary>
    /// Needs treasureUI to be assigned. The price is checked against the coins before it is
    /// deducted, and the treasure view then opens with 1 treasure.
    /// </summary>
    public static void OpenTreasure(GameObject o)
    {
        if (controller.treasureUI == null) return;

        if (GamingController.Document.GoldCoins < controller.treasurePrice)
        {
            UIAlert.Show(Localization.Localize("BuyMoreCoins"), UIABtns.YesNo,
                         delegate(int idx)
                         {
                             if (idx == 0)
                             {
                                 UI3DCameraControl.oUIID = UIIdentifier.Constractor;
                                 UI3DCameraControl.tUIID = UIIdentifier.Bank;
                                 UI3DCameraControl.passBy = new UIIdentifier[] { UIIdentifier.Hangar, UIIdentifier.Main };
                                 LoadingManager.LoadLevel("MainUI");
                             }
                         });
            return;
        }

        GamingController.Document.GoldCoins -= controller.treasurePrice;

        controller.treasureUI.SetActive(true);
        controller.treasureUI.GetComponentInChildren<TreasureController>().ShowTreasures(1);
    }

    void OpenDailyTreasure()
    {
        if (controller.treasureUI == null) return;
        // The pending count is cleared after it is shown, so each reward opens the treasure UI
        // once.
        if (DailyRewards.DailyRewardsCount > 0)
        {
            controller.treasureUI.SetActive(true);
            controller.treasureUI.GetComponentInChildren<TreasureController>().ShowTreasures(DailyRewards.DailyRewardsCount);
            DailyRewards.DailyRewardsCount = 0;
        }
    }
    #endregion
    #endregion
}
