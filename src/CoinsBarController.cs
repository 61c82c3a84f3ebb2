/*
 * Keeps one persistent coin bar and lets any code show, hide or move it through static members
 * that act on the last instance to run Awake. Awake stores that instance, caches the bar's
 * starting local position and keeps the object alive across scene loads. Show and Hide always set
 * the panel alpha and the object's active state together. Update also turns the object off
 * whenever alpha is zero. The forceHide setter hides the bar when set to true and shows it when
 * set to false.
 */
using UnityEngine;

public class CoinsBarController : MonoBehaviour {

	private static CoinsBarController controller;

	public UIPanel Panel;

	private GameObject _gameObject;

	public Transform CoinBar;
	
	/// <summary>
	/// Searches CoinBar for a child named "btnBuy" on every access. Returns null until some
	/// instance has run Awake.
	/// </summary>
	public static GameObject BtnBuy
	{
		get
		{
			if (controller != null)
			{
				return controller.CoinBar.FindChild("btnBuy").gameObject;
			}
			return null;
		}
	}

	public static UI3DCameraAction normal
	{
		get
		{
			return BtnBuy.GetComponent<UI3DCameraAction>();
		}
	}

	public static BackToMainUI special
	{
		get
		{
			return BtnBuy.GetComponent<BackToMainUI>();
		}
	}

	private Vector3 _coinBarLocalPosition;
	/// <summary>
	/// Write-only. The transform is left alone when Extensions.AlmostEquals reports the new value
	/// within 0.01 of the cached position, so repeated near-identical writes cost nothing.
	/// </summary>
	public static Vector3 CoinBarLocalPosition { 
		set 
		{
			if(controller == null)
			{
				return;
			}
			if(!Extensions.AlmostEquals(controller._coinBarLocalPosition, value, 0.01f))
			{
				controller._coinBarLocalPosition = value;
				controller.CoinBar.localPosition = controller._coinBarLocalPosition;
			}
    	}
	}

	private void Awake()
	{
		controller = this;

		_gameObject = gameObject;

		// The cache starts at the real position, so the first setter call compares against where
		// the bar actually is.
		_coinBarLocalPosition = CoinBar.localPosition;

		DontDestroyOnLoad (_gameObject);
	}

	private void Start()
	{
		// The bar starts transparent, so on the next Update it is deactivated unless Show has run
		// first.
		Panel.alpha = 0.0f;
	}

	private void Update()
	{
		if(Panel.alpha == 0.0f && _gameObject.activeInHierarchy)
		{
			_gameObject.SetActive(false);
		}
	}

	private static bool _forceHide = false;
	public static bool forceHide {
		get
		{
			return _forceHide;
		}
		set
		{
			_forceHide = value;
			if(value)
			{
				Hide();
			}
			else
			{
				Show();
			}
		}
	}

	public static bool IsActived{
		get
		{
			// True when the panel is fully opaque (alpha exactly 1), and also whenever forceHide
			// is set.
			return (controller && controller.Panel.alpha == 1.0f ) || forceHide;
		}
	}

	public static void Show()
	{
		if(controller == null)
		{
			return;
		}
		controller.Panel.alpha = 1.0f;
		controller._gameObject.SetActive(true);
	}

	public static void Hide()
	{
		if(controller == null)
		{
			return;
		}
		controller.Panel.alpha = 0.0f;
		controller._gameObject.SetActive(false);
	}
}
