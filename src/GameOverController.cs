/*
 * Shows and hides the end-of-run panels through static methods that all go through one shared
 * scene instance. That instance is set in Awake, otherwise found in the scene or created on a new
 * GameObject, and OnApplicationQuit clears it. Showing the game-over panel requests ads first,
 * then chooses the panel by offline mode.
 */
using UnityEngine;

public class GameOverController : MonoBehaviour
{
	private static GameOverController m_instance;
	
	//There must be a controller in the scene shared by the static functions.
	public static GameOverController controller {
		get
		{
			// Lookup order is the cached instance, then any GameOverController already in the
			// scene, then a newly created one.
			if (m_instance == null) {
				m_instance = FindObjectOfType(typeof(GameOverController)) as GameOverController ;

				if (m_instance == null) {
					GameObject go = new GameObject ("GameOverController");
					m_instance = go.AddComponent(typeof(GameOverController)) as GameOverController;

					Debug.Log ("Could not locate an GameOverController object. GameOverController was Generated Automaticly.");

					if(m_instance.gameOverPanel != null)
					{
						m_instance.gameOverPanel = Instantiate(m_instance.gameOverPanel) as GameObject;
					}
				}
			}
			return m_instance;
		}
	}

	public GameObject onlinePanel;
	public GameObject gameOverPanel;
	public GameObject treasurePanel;

	void  OnApplicationQuit (){
		m_instance = null;
	}

	void Awake(){
		m_instance = this;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public static void ShowTreasurePanel()
	{
		// The panel is activated before the child TreasureController is looked up, because
		// GetComponentInChildren skips inactive objects by default.
		controller.treasurePanel.SetActive(true);
		controller.treasurePanel.GetComponentInChildren<TreasureController>().ShowTreasures(GamingManager.TreasureBoxCount);
	}

	public static void HideTreasurePanel()
	{
		controller.treasurePanel.SetActive(false);
	}

	public static void ShowGameOverPanel()
	{
		ADManager.Singleton.PlayHavenRequestContent(controller.gameObject);
		ADManager.Singleton.ShowInterstitial(2);

		if(Online.Singleton.offlineMode)
		{
			controller.gameOverPanel.SetActive(true);
		}
		else
		{
			controller.onlinePanel.SetActive(true);
			// Only the online path adds the run's coins, cast to int, to the saved gold total; the
			// offline path shows its panel without adding them.
			GamingController.Document.GoldCoins +=(int) GamingManager.AcquiredCoins;
		}
	}

	public static void HideGameOverPanel()
	{
		controller.gameOverPanel.SetActive(false);
	}
}
