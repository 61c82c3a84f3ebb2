/*
 * Destroys its networked object when OnClick is called, either through PhotonNetwork.Destroy or,
 * for manually allocated views, through a buffered RPC that every client runs.
 */
using UnityEngine;


/// <summary>
/// Simple script that destroys the GameObject on click.
/// </summary>
[RequireComponent(typeof(PhotonView))]
public class OnClickDestroy : Photon.MonoBehaviour
{
	public bool DestroyByRpc;

	public OnClickDestroy()
	{
	}

	void OnClick()
	{
		if (!this.DestroyByRpc)
		{
			PhotonNetwork.Destroy(this.gameObject);
		}
		else
		{
			this.photonView.RPC("DestroyRpc", PhotonTargets.AllBuffered);
		}
	}

	[RPC]
	public void DestroyRpc()
	{
		Destroy(this.gameObject);
		PhotonNetwork.UnAllocateViewID(this.photonView.viewID);
	}
}
