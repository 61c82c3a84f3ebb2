/*
 * Keeps a remote player's plane in step across the network. The owning client writes its parent's
 * position and rotation and its own player state on each serialisation. Other clients store these
 * values and ease toward them in Update, only in the Gaming level, and play the death effect once
 * when the state becomes Dead.
 */
using UnityEngine;

public class OnlineCharacter : Photon.MonoBehaviour
{
    private PlaneEffectManager effect;
    private Vector3 correctPlayerPos = Vector3.zero;
    private Quaternion correctPlayerRot = Quaternion.identity;
    private PlayerState state = PlayerState.Alive;
    private void Update()
    {
        if (Application.loadedLevelName != "Gaming")
        {
            return;
        }
        // Only copies owned by other clients are moved. The owner's values come from its parent
        // transform.
        if (!base.photonView.isMine)
        {
            // Moves a fraction of the remaining gap each frame. At 60 fps, 5 × 1/60 ≈ 0.083, so
            // about 8% of the distance is covered per frame.
            base.transform.position = Vector3.Lerp(base.transform.position, this.correctPlayerPos, Time.deltaTime * 5f);
            base.transform.rotation = Quaternion.Lerp(base.transform.rotation, this.correctPlayerRot, Time.deltaTime * 5f);
            // The cached effect reference makes the death effect play only once.
            if (this.state == PlayerState.Dead && this.effect == null)
            {
                this.effect = base.gameObject.GetComponent<PlaneEffectManager>();
                this.effect.PlayPlaneEffectsInChildren(PlaneEffectType.Death);
            }
        }
    }
    private void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            // The write order of position, rotation and state must match the read order below.
            stream.SendNext(base.transform.parent.position);
            stream.SendNext(base.transform.parent.rotation);
            stream.SendNext((int)PhotonNetwork.player.PlayerState());
            return;
        }
        this.correctPlayerPos = (Vector3)stream.ReceiveNext();
        this.correctPlayerRot = (Quaternion)stream.ReceiveNext();
        this.state = (PlayerState)((int)stream.ReceiveNext());
    }
}
