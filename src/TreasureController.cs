/*
 * Rolls every treasure reward up front and then reveals them one click at a time. ShowTreasures
 * draws each box by weighted chance. It pushes coin amounts or new part items onto a shared stack
 * and saves the parts to the inventory at once. Each click clones the box, flies it to
 * treasureBoxParent, pops the next reward, plays the box animation and then destroys the clone.
 * canClick stays false across that whole chain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class TreasureController : MonoBehaviour {
	
	public GameObject TouchToOpen;
	
	public Transform treasureBoxParent;
	public UISprite itemSprite;
	public Transform treasureBox;
	public GameObject treasureEffect;
	
	public int treasureBoxLeft = 5;
	
	GameObject database;
	/// <summary>
	/// Holds drawn rewards as boxed ints (coins) or InvGameItem (parts); they are popped
	/// last-in-first-out, so the last box drawn is revealed first.
	/// </summary>
	Stack items;
	
	public UILabel treasureCountLabel;
	
	public string[] iconBgNames;
	public UISprite iconBg;
	
	
	public UILabel DescriptionLabel;
	public UITweener IconTweener;

	
	public class Treasure
	{
		/// <summary>
		/// Weight on a 0 to 1 scale; ShowTreasures sums the weights in array order, coins first and
		/// then parts, to pick a reward.
		/// </summary>
		public float pencentage;
	}
	[System.Serializable]
	public class CoinTreasure : Treasure
	{
		public int coins;
	}
	[System.Serializable]
	public class PartTreasure : Treasure
	{
		public InvGameItem.Quality quality;
	}
	
	public CoinTreasure[] CoinsPencentage;
	public PartTreasure[] PartsQualityPencentage;
	
	public void ShowTreasures(int treasureCount)
	{
		CoinsBarController.forceHide = true;
		treasureBoxLeft = treasureCount;
		treasureBox.gameObject.SetActive(true);
		treasureCountLabel.enabled = true;
		treasureCountLabel.text = string.Format("x{0}",treasureBoxLeft);
		
		if(database == null)
		{
			database = Instantiate(GamingController.controller.planePartsDatabase) as GameObject;
		}
		
		if(items == null)
		{
			items = new Stack();
		}
		else
		{
			items.Clear();
		}
		
		// Flattens every part from the databases listed in database 0, so a part can be picked
		// uniformly by index.
		List<InvBaseItem> partList = new List<InvBaseItem>();
		foreach(InvBaseItem b in InvDatabase.GetDatabase(0).items)
		{
			partList.AddRange(InvDatabase.GetDatabase(b.airPlanePartsDatabaseId).items);
		}
		
		int partCount = partList.Count;
		
		List<Treasure> treasureAll = new List<Treasure>();
		treasureAll.AddRange(CoinsPencentage);
		treasureAll.AddRange(PartsQualityPencentage);
		
		for(int i=0;i<treasureBoxLeft;i++)
		{
			// Weighted pick: with coin weight 0.5, White 0.3 and Green 0.2, a draw of 0.65 skips
			// coins (0.5) and picks White (0.8). If the weights add up to no more than the draw,
			// the box yields nothing and the stack ends shorter.
			float randomPercentage = Random.Range(0f,1f);//概率
			float weightSum = 0;//给宝物
			foreach(Treasure treasure in treasureAll)
			{
				weightSum += treasure.pencentage;
				if(weightSum > randomPercentage)
				{
					
					if(treasure is CoinTreasure)
					{
						items.Push((treasure as CoinTreasure).coins);
					}
					else if(treasure is PartTreasure)
					{
						
						
						int pickedIndex = Random.Range(0,partCount);
						
						int baseItemId = InvDatabase.FindItemID(partList[pickedIndex]);
						
						InvGameItem drawnItem = new InvGameItem(baseItemId,partList[pickedIndex]);
						
						drawnItem.quality = (treasure as PartTreasure).quality;

		
						
						// An item already owned only has its count raised; otherwise this new item
						// joins the inventory with count 1.
						InvGameItem ownedItem = ConstractorController.Items.Find(drawnItem);
						
						if(ownedItem != null)
						{
							ownedItem.ItemNum++;
						}
						else
						{
							drawnItem.ItemNum = 1;
							ConstractorController.Items.Add(drawnItem);
							
						}
						
						
						items.Push(drawnItem);
						
						Debug.Log("通过概率抽到东西："+ pickedIndex +" / " + partCount);
					}
					break;
				}
			}
			System.GC.Collect();
		}
		
		// Parts are saved here, before any box is opened; coins are credited later, when the icon
		// tween finishes.
		ConstractorController.SaveGameItems();

		
		TouchToOpen.SetActive(items.Count>0);
	}
	
	/// <summary>
	/// Blocks clicks from the start of one reveal until AllComplete destroys its box clone.
	/// </summary>
	bool canClick = true;
	void OnClick()
	{
		if(canClick)
		{
			
			IconTweener.Reset();
			
			treasureEffect.SetActive(false);
			itemSprite.gameObject.SetActive(false);
			treasureBox.gameObject.SetActive(false);
			
			// Shows the prompt only if a reward remains after the one this click consumes.
			TouchToOpen.SetActive(items.Count>1);

			if(items.Count > 0)
			{
				canClick = false;
				
				treasureBoxLeft--;
				
				// The original box stays as the template; a clone without SelfRotation is the one
				// that flies and animates.
				Transform newTreasureBox = Instantiate(treasureBox) as Transform;
				
				newTreasureBox.localScale = treasureBox.lossyScale;
				newTreasureBox.position = treasureBox.position;
				newTreasureBox.gameObject.SetActive(true);
				Destroy(newTreasureBox.GetComponent<SelfRotation>());
				
				if(treasureBoxLeft > 0)
					treasureCountLabel.text = string.Format("x{0}",treasureBoxLeft);
				else
				{
					treasureBox.gameObject.SetActive(false);
					treasureCountLabel.enabled = false;
				}

				StartCoroutine("SetAtlasCoroutine");

				HOTween.To(newTreasureBox,0.5f,new TweenParms()
				.Prop("position",treasureBoxParent.position)
				.Prop("rotation",treasureBoxParent.rotation)
				.Prop("localScale",treasureBoxParent.lossyScale)
				.OnComplete(TreasureBoxMoveComplete,new object[]{newTreasureBox}));				
				
				
				AudioController.PlayEffect(openAudio);
			}
			else
			{
				
				// With nothing left, the click closes the whole reward UI and, when a
				// GamingManager exists, opens the game-over panel.
				transform.root.gameObject.SetActive(false);
				if(GamingManager.manager != null)
					GameOverController.ShowGameOverPanel();
			}
		}
		
	}
	
	IEnumerator SetAtlasCoroutine()
	{
		yield return 0;
		
		// Pops one reward per click, one frame after OnClick started the box tween.
		object reward = items.Pop();
		IconTweener.onFinished = null;
		if(reward is InvGameItem)
		{
			InvGameItem item = (reward as InvGameItem);

			itemSprite.atlas =  item.baseItem.iconAtlas;
			itemSprite.spriteName = item.baseItem.iconName;

			itemSprite.depth = 5;
			
			// Part quality picks background 0 to 3; index 4 is used for coins below.
			if( iconBg != null && iconBgNames.Length >= 4)
			{
				switch(item.quality)
				{
				case InvGameItem.Quality.White:
					iconBg.spriteName = iconBgNames[0];
				break;
				case InvGameItem.Quality.Green:
					iconBg.spriteName = iconBgNames[1];
				break;
				case InvGameItem.Quality.Blue:
					iconBg.spriteName = iconBgNames[2];
				break;
				case InvGameItem.Quality.Purple:
					iconBg.spriteName = iconBgNames[3];
				break;
				}
				iconBg.MakePixelPerfect();
			}
			


			itemSprite.enabled = true;
			
			DescriptionLabel.text = item.GetDescription();
			
			
			try {
				AchievementManager.Singleton.Fetch(AchievementEnum.GetPlaneElement);
				MissionManager.Singleton.Fetch(MissionEnum.GetPlaneElement);
			} catch {}

		}
		else if(reward is int)//coins
		{
			int coins = System.Convert.ToInt32(reward);

			itemSprite.enabled = false;
			
			iconBg.spriteName = iconBgNames[4];
			iconBg.MakePixelPerfect();
			
			DescriptionLabel.text = string.Format(Localization.Localize("TreasureCoins"),coins);
			// Coins are added only when the icon tween finishes; the handler is cleared at each
			// pop, so a part reveal credits nothing.
			IconTweener.onFinished = (tween) =>{
			
				GamingController.Document.GoldCoins += coins;
			};
		}
		yield return 0;
	}
	
	
	/// <summary>
	/// Runs when the flight tween ends; the clone arrives in parms as it was passed in OnClick.
	/// </summary>
	void TreasureBoxMoveComplete(TweenEvent data)
	{
		Transform newTreasure = ((object[])data.parms)[0] as Transform;
		
		newTreasure.animation.Play();
		
		StartCoroutine("TreasueBoxEndCoroutine",newTreasure);
	}
	
	IEnumerator TreasueBoxEndCoroutine(Transform newTreasure)
	{
		yield return 0;
		
		itemSprite.gameObject.SetActive(true);
		itemSprite.MakePixelPerfect();
		
		UITweener tw = IconTweener;
		tw.duration = 1;
		tw.Reset();
		tw.Play(true);
		treasureEffect.SetActive(true);
		
		HOTween.To(newTreasure,1,new TweenParms()
				.Prop("position",treasureBoxParent.position - Vector3.up * 0.4f));
		
		Animation anim = newTreasure.animation;
		// Waits for the box animation to end before the final move, which hands the clone to
		// AllComplete.
		while(anim.isPlaying)
		{
			yield return 0;
		};

		
		HOTween.To(newTreasure,0.3f,new TweenParms()
				.Prop("position",treasureBoxParent.position + new Vector3(0,0,2))
				.Prop("localScale",Vector3.one)
				.OnComplete(AllComplete,new object[]{newTreasure}));
		
	}
	
	void AllComplete(TweenEvent data)
	{
		Transform newTreasureBox = ((object[])data.parms)[0] as Transform;
	
		Destroy(newTreasureBox.gameObject);
		canClick = true;
	}
	
	
	/// <summary>
	/// Clears the shown reward and lets the coin bar show again.
	/// </summary>
	void OnDisable()
	{
		itemSprite.atlas = null;
		itemSprite.spriteName = null;
		DescriptionLabel.text = string.Empty;
	 	
		IconTweener.Reset();
		
		CoinsBarController.forceHide = false;
	}
	
	
	public AudioClip openAudio;
}
