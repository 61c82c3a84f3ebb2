// Stand-in for Photon PUN's PhotonView, Photon.MonoBehaviour, PhotonStream, PhotonMessageInfo and the RPC attribute (outside library, absent here).
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace UnityEngine
{
	[System.AttributeUsage(System.AttributeTargets.Method)]
	public class RPC : System.Attribute { }
}

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
	}
}

public static class Extensions
{
	public static PhotonView GetPhotonView(this GameObject go)
	{
		return go.GetComponent<PhotonView>();
	}

	// True when the two points are closer than the precision, compared as a squared distance.
	public static bool AlmostEquals(this Vector3 target, Vector3 second, float sqrMagnitudePrecision)
	{
		return (target - second).sqrMagnitude < sqrMagnitudePrecision;
	}
}

public class PhotonStream
{
	readonly List<object> data;
	int read;

	public PhotonStream(bool write, object[] incoming)
	{
		isWriting = write;
		data = incoming == null ? new List<object>() : new List<object>(incoming);
	}

	public bool isWriting { get; private set; }
	public bool isReading { get { return !isWriting; } }
	public int Count { get { return data.Count; } }
	public void SendNext(object obj) { if (isWriting) data.Add(obj); else Debug.LogError("PhotonStream: SendNext on a reading stream."); }
	public object ReceiveNext() { if (isReading && read < data.Count) return data[read++]; Debug.LogError("PhotonStream: nothing to read."); return null; }
	public object[] ToArray() { return data.ToArray(); }
}

public class PhotonMessageInfo
{
	public readonly PhotonPlayer sender;
	public readonly double timestamp;
	public readonly PhotonView photonView;

	public PhotonMessageInfo(PhotonPlayer player, double timestamp, PhotonView view)
	{
		sender = player;
		this.timestamp = timestamp;
		photonView = view;
	}
}

public class PhotonView : Photon.MonoBehaviour
{
	public Component observed;
	public ViewSynchronization synchronization = ViewSynchronization.ReliableDeltaCompressed;
	public int ownerId;
	public int instantiationId;
	public object[] instantiationData;
	public int prefix = -1;
	int id;
	internal object[] lastSent;

	public int viewID { get { return id; } set { id = value; ownerId = value / 1000; } }

	public bool isSceneView { get { return id / 1000 == 0; } }

	public PhotonPlayer owner
	{
		get { return PhotonNetwork.playerList.FirstOrDefault(p => p.ID == ownerId); }
	}

	public bool isMine
	{
		get { return ownerId == 0 ? PhotonNetwork.room == null || PhotonNetwork.isMasterClient : ownerId == PhotonNetwork.player.ID; }
	}

	/// <summary>
	/// Buffered targets run once, like their plain counterparts, and nothing is stored for players
	/// who join later, unlike PUN, which replays buffered RPCs to them.
	/// </summary>
	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		// Other clients live outside this process; only this client's copy runs the call.
		if (target == PhotonTargets.All || target == PhotonTargets.AllBuffered || (target == PhotonTargets.MasterClient && PhotonNetwork.isMasterClient))
			ExecuteRpc(methodName, PhotonNetwork.player, parameters ?? new object[0]);
	}

	internal void ExecuteRpc(string methodName, PhotonPlayer sender, object[] args)
	{
		bool found = false;
		foreach (var mb in GetComponents<UnityEngine.MonoBehaviour>())
		{
			foreach (var m in mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (m.Name != methodName || !m.IsDefined(typeof(RPC), true)) continue;
				var ps = m.GetParameters();
				object[] a = args;
				if (ps.Length == args.Length + 1 && ps[ps.Length - 1].ParameterType == typeof(PhotonMessageInfo))
					a = args.Concat(new object[] { new PhotonMessageInfo(sender, PhotonNetwork.time, this) }).ToArray();
				if (ps.Length != a.Length) continue;
				m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, a, null);
				found = true;
			}
		}
		if (!found) Debug.LogError(string.Format("PhotonView {0}: no method '{1}' marked [RPC] takes {2} argument(s).", id, methodName, args.Length));
	}

	/// <summary>
	/// The synchronization setting is not checked here, so a view set to Off still runs
	/// OnPhotonSerializeView, which PUN skips.
	/// </summary>
	internal void Serialize(bool write, object[] incoming, PhotonPlayer sender)
	{
		// Only an observed MonoBehaviour's OnPhotonSerializeView runs; PUN also serializes an
		// observed Transform or Rigidbody itself, which this stub skips by returning.
		var target = observed as UnityEngine.MonoBehaviour;
		if (target == null) return;
		var m = target.GetType().GetMethod("OnPhotonSerializeView", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if (m == null) return;
		var stream = new PhotonStream(write, incoming);
		m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, new object[] { stream, new PhotonMessageInfo(sender, PhotonNetwork.time, this) }, null);
		if (write && stream.Count > 0) lastSent = stream.ToArray();
	}
}
