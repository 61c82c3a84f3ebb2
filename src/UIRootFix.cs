/*
 * Adds no behaviour: its Awake does nothing.
 */
using UnityEngine;

public class UIRootFix : MonoBehaviour 
{
	void Awake()
	{
	}
}
