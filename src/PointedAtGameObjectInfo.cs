/*
 * Draws a label beside the pointer showing the PhotonView details of the object that InputToEvent
 * reports under it.
 */
using UnityEngine;


/// <summary>
/// Simple OnGUI helper. Uses InputToEvent to find objects under the pointer.
/// </summary>
[RequireComponent(typeof(InputToEvent))]
public class PointedAtGameObjectInfo : MonoBehaviour
{
	public PointedAtGameObjectInfo()
	{
	}

	void OnGUI()
	{
		if (InputToEvent.goPointedAt != null)
		{
			PhotonView view = InputToEvent.goPointedAt.GetPhotonView();
			if (view != null)
			{
				// GUI y runs downward, so the top is Screen.height minus mouse y, raised by 15:
				// with mouse y 100 on a 600 px screen, the label top is at 485.
				GUI.Label(new Rect(Input.mousePosition.x + 5, Screen.height - Input.mousePosition.y - 15, 300, 30), string.Format("ViewID {0} InstID {1} Lvl {2} {3}", view.viewID, view.instantiationId, view.prefix, view.isSceneView ? "scene" : view.isMine ? "mine" : "remote"));
			}
		}
	}
}
