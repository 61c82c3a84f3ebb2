/*
 * Fills a grid with one pooled button per material of the current plane body each time the object
 * is enabled, and returns all buttons to the pool when it is disabled. Each button shows the
 * material's icon and price. Its name holds the material id, which the click handler parses back
 * to change the plane's material through ConstractorController.
 */
using UnityEngine;

public class AirPlaneColors : MonoBehaviour {

  public Transform colorButtonPrefab;
  public string priceFormat = "{0:#,0}";

  Transform thisTransform;
  Transform ThisTransform {
    get {
      if (thisTransform == null) {
        thisTransform = transform;
      }
      return thisTransform;
    }
  }

  void Awake () {
    // Without a button prefab there is nothing to spawn, so the whole object is removed.
    if (colorButtonPrefab == null) {
      Destroy(gameObject);
      return;
    }

    if (!PoolManager.Pools.ContainsKey("AirPlaneColors")) {
      PoolManager.Pools.Create("AirPlaneColors");
    }

    // Registers the button prefab in the shared pool, preloading five instances spread over five
    // frames.
    PrefabPool buttonPool = new PrefabPool(colorButtonPrefab);
    buttonPool.preloadAmount = 5;
    buttonPool.preloadFrames = 5;
    PoolManager.Pools["AirPlaneColors"].CreatePrefabPool(buttonPool);
  }
  void Update () {
  }

  void OnEnable() {
    System.Collections.Generic.List<InvGameMaterial> list = ConstractorController.BodyItem.materials;
    UIAtlas atlas = ConstractorController.BodyItem.materialIconAtlas;
    foreach(InvGameMaterial igm in list) {
      Transform t = PoolManager.Pools["AirPlaneColors"].Spawn(colorButtonPrefab, ThisTransform.position, ThisTransform.rotation);
      t.parent = ThisTransform;
      t.localScale = colorButtonPrefab.localScale;
      UISprite sp = t.GetComponentInChildren<UISprite>();
      sp.atlas = atlas;
      sp.spriteName = igm.iconName;
      UILabel lb = t.GetComponentInChildren<UILabel>();
      if(igm.price > 0) {
        // priceFormat groups digits, so 1500 shows as 1,500 in an English culture; a price of zero
        // or less shows Free.
        lb.text = string.Format(priceFormat, igm.price);
      } else {
        lb.text = "Free";
      }
      t.name = igm.id.ToString();

      UIEventListener.Get(sp.gameObject).onClick = OnColorButtonClicked;
    }

    ThisTransform.GetComponent<UIGrid>().Reposition();
  }

  void OnDisable() {
    try {
      PoolManager.Pools["AirPlaneColors"].DespawnAll();
    } catch { }
  }

  void OnColorButtonClicked(GameObject clickedItem) {
    // The listener sits on the button's sprite, so the id is read from its parent's name, which
    // OnEnable set to the material id.
    int id = int.Parse(clickedItem.transform.parent.name);

    ConstractorController.ChangeMaterial(id);
  }
}
