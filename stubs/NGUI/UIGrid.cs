// Stand-in for NGUI's UIGrid (outside library, absent here): lays its active children out in a row of fixed cells.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public bool repositionNow;

	void Start() { Reposition(); }

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	public void Reposition()
	{
		Transform myTrans = transform;
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < myTrans.childCount; ++i)
		{
			Transform t = myTrans.GetChild(i);
			if (t != null && t.gameObject.activeSelf) list.Add(t);
		}

		int x = 0;
		foreach (Transform t in list)
		{
			float z = t.localPosition.z;
			t.localPosition = new Vector3(cellWidth * x, 0f, z);
			++x;
		}
	}
}
