/*
 * Builds the child named "PlayHaven" holding a content requester copy, which PlayHavenInit looks
 * up when this object is clicked.
 */
using UnityEngine;

namespace PlayHaven
{
	public class PlayHavenContentRequest : MonoBehaviour
	{
		public GameObject ContentRequesterPrefab;
		
		public enum Trigger {
			Auto,
			Manual,
			OnClick,
		}
		
		public Trigger trigger = Trigger.OnClick;
		
		void Start()
		{
			// The requester is only built when its placement may currently be requested, so
			// stopped ads leave no child.
			if(ContentRequesterPrefab && PlayHavenInit.CanPlayHavenRequestContent(ContentRequesterPrefab.GetComponent<PlayHavenContentRequester>().placement))
			{
				GameObject root = new GameObject("PlayHaven");
				root.transform.parent = transform;
				
				GameObject content = Instantiate(ContentRequesterPrefab) as GameObject;
				content.transform.parent = root.transform;
				content.AddComponent<PlayHavenOnRewardGiven>();			
			}
		}
		
		void OnClick()
		{
			// Auto and Manual triggers do nothing on click.
			if(trigger == Trigger.OnClick)
			{
				PlayHavenInit.PlayHavenRequestContent(gameObject);
			}
		}
	}
}
