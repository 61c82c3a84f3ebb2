/*
 * Sets up a startup object that survives scene loads: runs in the background, adds the coroutine
 * and network time components, sets linear as the default tween ease and writes a first-run flag.
 * Start then waits for FacebookInitialize before loading levelName.
 */
using System.Collections;
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// 초기 설정.
/// </summary>
public class Initialize : MonoBehaviour
{
	public string levelName;

	void Awake()
	{
		DontDestroyOnLoad(this.gameObject);

		Application.runInBackground = true;
		Optimization();

		gameObject.AddComponent<InitCoroutine>();
		gameObject.AddComponent<NetworkTime>();
		HOTween.defEaseType = EaseType.Linear;

		InitPrefs();
	}

	IEnumerator Start()
	{
		FacebookInitialize.Starting = true;
		FacebookInitialize.Initialize();
		
		// Polled once per frame with no timeout.
		while (!FacebookInitialize.IsInited)
		{
			yield return new WaitForEndOfFrame();
		}
		
		FacebookInitialize.Starting = false;

		//로딩매니저를 통해 메인으로 넘어감
		LoadingManager.LoadLevel(levelName, null, null, null, null, () =>
		                         {
			ADManager.Singleton.ShowInterstitial(1u);
		});

	}

	//최적화
	void Optimization()
	{
	}

	/// <summary>
	/// 초기 데이터 저장.
	/// </summary>
	void InitPrefs()
	{
		if (!xDataPrefs.Get<bool>("IsInited"))
		{
			xDataPrefs.Set("IsInited", true);
			xDataPrefs.Save();
		}
	}
}
