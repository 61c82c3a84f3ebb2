/*
 * Lets one client create a networked object under a view ID it reserves itself.
 * AllocateManualPhotonView gets the ID and sends a buffered RPC, and then every client, including
 * players who join later, runs InstantiateRpc to spawn the same prefab bound to that ID.
 */
using UnityEngine;


/// <summary>
/// This special component can instantiate GameObjects per inspector but also via RPC.
/// The network instantiation is what's useful for our manual PhotonView allocation sample.
///
/// We also make sure that RPCs are issued on the PhotonView (which might not exist on this GO).
///
/// This class sets the same prefab to all viewIDs in the PhotonView.
/// If you use Instantiate() at runtime, you might want to change this or get the resource path by a parameter.
/// </summary>
[RequireComponent(typeof(PhotonView))]
public class ManualPhotonViewAllocator : MonoBehaviour
{
	public GameObject Prefab; // set by inspector

	public ManualPhotonViewAllocator()
	{
	}

	public void AllocateManualPhotonView()
	{
		// Find this object's photonview
		PhotonView view = gameObject.GetPhotonView();
		if (view == null)
		{
			Debug.LogError("Can't do manual instantiation without PhotonView component.");
			return;
		}

		// Allocate view ID from photon
		int viewID = PhotonNetwork.AllocateViewID();

		//Instantiate new object, but also sent it to all other clients
		view.RPC("InstantiateRpc", PhotonTargets.AllBuffered, viewID);
	}

	/// <summary>
	/// Each client places its copy 5 units above its own InputToEvent.inputHitPos. The prefab must
	/// carry both a PhotonView and an OnClickDestroy, because neither lookup checks for null.
	/// </summary>
	[RPC]
	public void InstantiateRpc(int viewID)
	{
		// Instantiate new object instantly on this client
		GameObject obj = Instantiate(Prefab, InputToEvent.inputHitPos + new Vector3(0, 5, 0), Quaternion.identity) as GameObject;

		// Set viewID
		obj.GetPhotonView().viewID = viewID;

		OnClickDestroy test = obj.GetComponent<OnClickDestroy>();
		// A later click on the copy then goes through DestroyRpc, which also gives back the
		// manually reserved view ID.
		test.DestroyByRpc = true;
	}
}
