/*
 * Moves this camera between 3D points, one per UIIdentifier, when a "UI3DCameraChange" message
 * arrives. Each request can pass through intermediate points, which are queued and tweened in
 * order. While the camera moves it broadcasts "UICameraEffect" plus a point's name so effects
 * there hide or show in step with it. On the first LateUpdate, panels that Awake had switched on
 * are switched off, every point's effects are reset and the 2D camera is enabled. The static oUIID
 * and tUIID let a new instance jump to one view and then animate to another.
 */
using UnityEngine;

using Holoville.HOTween;

using System.Collections;
using System.Collections.Generic;

public class UI3DCameraControl : MonoBehaviour
{
	public Camera UI2DCamera;

	public Transform MainCameraPoint;

	public Transform[] UI3DCameraPoints;

	public GameObject[] UI2DPanels;
	public GameObject[] UI2DPanels2;

	Transform self;

	Transform target;

	/// <summary>
	/// Static so the pass-by route survives until StartResume uses it and then clears it.
	/// </summary>
	public static UIIdentifier[] passBy;

	public float CameraChangeTime = 2.0f;

	public float PassByTime = 1.0f;

	public static bool IsUI2DCameraReady { get; private set; }

	public static bool IsUI3DCameraChanging { get; private set; }

	public static UIIdentifier CurrentUI { get; private set; }

	bool isFirstCall = true;

	void Awake()
	{
		queue = new Queue<UIIdentifier>();

		CurrentUI = UIIdentifier.Main;

		self = transform;

		target = MainCameraPoint;

		Messenger.AddListener<UIIdentifier, UIIdentifier[]>("UI3DCameraChange", UICameraChange);

		UI2DCamera.enabled = false;

		// The panels are turned on here and off again in the first LateUpdate, so each one is
		// active for one frame before it is hidden.
		for (int i = 0; i < UI2DPanels.Length; i++) {
			UI2DPanels [i].SetActive (true);
		}
		for (int i = 0; i < UI2DPanels2.Length; i++) {
			UI2DPanels2 [i].SetActive (true);
		}
	}

	void LateUpdate() 
	{
		if (isFirstCall) {
			isFirstCall = false;

			for (int i = 0; i < UI3DCameraPoints.Length; i++) {
				// A time of -1 with false hides the effects at every point at once, without
				// tweening.
				Messenger.Broadcast<float, bool> ("UICameraEffect" + UI3DCameraPoints[i].gameObject.name, -1, false);
			}

			for (int i = 0; i < UI2DPanels.Length; i++) {
				UI2DPanels [i].SetActive (false);
			}
			for (int i = 0; i < UI2DPanels2.Length; i++) {
				UI2DPanels2 [i].SetActive (false);
			}

			UI2DCamera.enabled = true;
			IsUI2DCameraReady = true;

			StartCoroutine (StartResume ());
		}
	}

	void OnDestroy()
	{
		Messenger.Cleanup();
	}

	public static UIIdentifier oUIID = UIIdentifier.Unknown;
	public static UIIdentifier tUIID = UIIdentifier.Unknown;
	IEnumerator StartResume()
	{
		// Runs only when both are set. The camera is turned off while it is placed on oUIID,
		// turned back on after a short wait, and then animated to tUIID. Both IDs are then reset
		// to Unknown.
		if (oUIID != UIIdentifier.Unknown && tUIID != UIIdentifier.Unknown) {
			gameObject.camera.enabled = false;

			Messenger.Broadcast<float, bool> ("UICameraEffect" + target.gameObject.name, -1, false);
			Change (oUIID, -1);

			yield return new WaitForSeconds (0.001f);

			gameObject.camera.enabled = true;

			UICameraChange (tUIID, passBy);

			oUIID = UIIdentifier.Unknown;
			tUIID = UIIdentifier.Unknown;
			passBy = null;
		}
	}

	void UICameraChange(UIIdentifier UIID, UIIdentifier[] PassBy)
	{
		// A request that arrives while a change is running is dropped, not queued.
		if (IsUI3DCameraChanging) {
			return;
		}
		IsUI3DCameraChanging = true;

		// Unknown pass-by entries are skipped. For example, PassBy [A, Unknown, B] with UIID C
		// queues A, B, C.
		if (UIID != UIIdentifier.Unknown) {
			if (PassBy != null) {
				for (int i = 0; i < PassBy.Length; i++) {
					if (PassBy [i] != UIIdentifier.Unknown) {
						queue.Enqueue (PassBy [i]);
					}
				}
			}
			queue.Enqueue (UIID);

			StartCoroutine (StartChange (UIID, PassBy));
		} else {
			Debug.LogError ("Unknown UIID");
			queue.Clear();
			IsUI3DCameraChanging = false;
		}
	}

	Queue<UIIdentifier> queue;

	IEnumerator StartChange(UIIdentifier UIID, UIIdentifier[] PassBy)
	{
		Messenger.Broadcast<float, bool> ("UICameraEffect" + target.gameObject.name, 0.0f, false);

		// Each pass-by point gets its own PassByTime wait, and the final point gets
		// CameraChangeTime. With the defaults and two pass-bys that is 1 + 1 + 2 = 4 seconds.
		while (queue.Count > 1) {
			Change(queue.Dequeue(), PassByTime);
			yield return new WaitForSeconds(PassByTime);
		}
		Change(queue.Dequeue(), CameraChangeTime);

		// By now target is the final point, so its effects get CameraChangeTime and true, which
		// lets them time their entrance to the camera's arrival.
		Messenger.Broadcast<float, bool> ("UICameraEffect" + target.gameObject.name, CameraChangeTime, true);
	}

	void Change(UIIdentifier UIID, float time)
	{
		// The enum value is used as an array index, and a negative value picks MainCameraPoint.
		int tIdx = (int) UIID;

		if (tIdx >= 0 && tIdx < UI2DPanels.Length) {
			UI2DPanels [tIdx].SetActive (true);
		}

		target = tIdx >= 0 ? UI3DCameraPoints [tIdx] : MainCameraPoint;

		HOTween.To (self, time, new TweenParms()
		           .Prop ("position", target.position)
		           .Prop ("forward", target.forward)
		           .Ease (EaseType.EaseInQuad)
		           .OnComplete(() => {
			// The flag is cleared and CurrentUI set only if the queue is empty when this tween
			// completes.
			if (queue.Count == 0) {
				IsUI3DCameraChanging = false;

				CurrentUI = (UIIdentifier) tIdx;
			}
		})).Play();
	}
}
