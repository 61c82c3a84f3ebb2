/*
 * Keeps its GameObject alive across scene loads, starting from Awake.
 */
using UnityEngine;


/// <summary>
/// If attached to an object, makes the object presist when loading new Unity levels.
/// </summary>
public class TestDontDestroyOnLoad : MonoBehaviour
{
	public TestDontDestroyOnLoad()
	{
	}

	void Awake()
	{
		Object.DontDestroyOnLoad(this.gameObject);
	}
}
