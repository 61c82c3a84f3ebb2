/*
 * Moves a networked object on the X/Z plane with W, A, S and D, but only on the client that owns
 * its PhotonView, because Start disables the component everywhere else.
 */
using UnityEngine;

/// <summary>
/// Sample for PhotonView of non-avatar object. Showing how ownership works.
/// </summary>
[RequireComponent(typeof(PhotonView))]
public class MoveByKeys : Photon.MonoBehaviour {
    public float speed = 10f;

	public MoveByKeys()
	{
	}

    /// <summary>
    /// Held keys add up, so W with D moves diagonally. At speed 10 and 60 frames per second, each
    /// key moves the object about 0.17 units per frame.
    /// </summary>
    void Update () {
        if (Input.GetKey(KeyCode.A))
        {
            transform.position += Vector3.left * (this.speed * Time.deltaTime);
        }
        if (Input.GetKey(KeyCode.D))
        {
            transform.position += Vector3.right * (this.speed * Time.deltaTime);
        }
        if (Input.GetKey(KeyCode.W))
        {
            transform.position += Vector3.forward * (this.speed * Time.deltaTime);
        }
        if (Input.GetKey(KeyCode.S))
        {
            transform.position += Vector3.back * (this.speed * Time.deltaTime);
        }
    }

    void Start()
    {
        this.enabled = photonView.isMine;
    }
}
