// Test support: the Facebook parts of the scenes: the start with the consent answer, the MainUI
// camera that the friends' board waits for, the board (FacebookScores with its FacebookScore row
// template), the share button and the user picture.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The start until MainUI is loaded, pressing button answer of every alert; returns the alerts' texts.</summary>
	public static List<string> StartWithFacebook(int answer)
	{
		First("MainUI");
		// the parts of the first scene that coins and a new best score reach: the databases, PlayHaven
		GamingController gc = Object.FindObjectOfType<GamingController>();
		gc.planePartsDatabase = PartsDatabase.Prefab();
		gc.skillsDatabase = PartsDatabase.Skills();
		if (!Object.FindObjectOfType<PlayHaven.PlayHavenInit>())
			Object.FindObjectOfType<ADManager>().gameObject.AddComponent<PlayHaven.PlayHavenInit>();
		List<string> alerts = new List<string>();
		Engine.RunUntil(() =>
		{
			if (UIAlert.Current != null) alerts.Add(AnswerAlert(answer));
			return Application.loadedLevelName == "MainUI";
		}, 3000);
		return alerts;
	}

	static GameObject FbChild(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>MainUI's friends' board, shown once the UI camera is ready.</summary>
	public static FacebookScores FacebookBoard()
	{
		GameObject cam = new GameObject("UI3DCamera");
		cam.SetActive(false);
		cam.AddComponent<Camera>();
		UI3DCameraControl control = cam.AddComponent<UI3DCameraControl>();
		control.UI2DCamera = FbChild(cam, "UI2DCamera").AddComponent<Camera>();
		control.MainCameraPoint = FbChild(cam, "Main").transform;
		cam.SetActive(true);
		Engine.Step(1);

		GameObject board = new GameObject("FacebookScores");
		board.SetActive(false);
		FacebookScores scores = board.AddComponent<FacebookScores>();
		scores.btnFacebook = FbChild(board, "Facebook");
		scores.btnInvite = FbChild(board, "Invite");
		scores.playerRank = FbChild(board, "Rank").AddComponent<UILabel>();
		scores.playerScore = FbChild(board, "Score").AddComponent<UILabel>();
		scores.playerImage = FbChild(board, "Image").AddComponent<UITexture>();
		scores.playerImage.enabled = false;

		GameObject row = FbChild(FbChild(board, "Grid"), "Other");
		row.SetActive(false);
		FacebookScore s = row.AddComponent<FacebookScore>();
		s.RewardNewFriend = 10;
		s.New = FbChild(row, "New");
		FbChild(s.New, "Reward").AddComponent<UILabel>();
		FbChild(s.New, "Button");
		s.Item = FbChild(row, "Item");
		s.uiBar = FbChild(row, "Bar").AddComponent<UISprite>();
		s.uiName = FbChild(row, "Name").AddComponent<UILabel>();
		s.uiRank = FbChild(row, "RankNo").AddComponent<UILabel>();
		s.uiScore = FbChild(row, "Value").AddComponent<UILabel>();
		s.uiImage = FbChild(row, "Picture").AddComponent<UITexture>();
		s.btnReceive = FbChild(row, "Receive");
		s.btnRequest = FbChild(row, "Request");
		s.btnSend = FbChild(row, "Send");
		s.btnSend.AddComponent<TweenAlpha>();
		scores.Other = row;
		board.SetActive(true);
		return scores;
	}

	/// <summary>The board's row of this user, or null.</summary>
	public static FacebookScore FacebookRow(FacebookScores board, string name)
	{
		foreach (FacebookScore row in board.GetComponentsInChildren<FacebookScore>())
			if (row.uiName.text == name) return row;
		return null;
	}

	public static FacebookShare FacebookShareButton(int reward)
	{
		GameObject go = new GameObject("Share");
		go.SetActive(false);
		go.AddComponent<BoxCollider>();
		FbChild(FbChild(go, "Reward"), "Label").AddComponent<UILabel>();
		FacebookShare share = go.AddComponent<FacebookShare>();
		share.goReward = go.transform.Find("Reward").gameObject;
		share.reward = reward;
		go.SetActive(true);
		return share;
	}

	public static UIUserImage FacebookUserImage()
	{
		GameObject go = new GameObject("UserImage");
		go.SetActive(false);
		FbChild(go, "Facebook").AddComponent<UITexture>();
		FbChild(go, "GameCenter").AddComponent<UITexture>();
		FbChild(go, "Default").AddComponent<UISprite>();
		UIUserImage image = go.AddComponent<UIUserImage>();
		go.SetActive(true);
		return image;
	}
}
