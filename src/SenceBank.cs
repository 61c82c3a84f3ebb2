/*
 * Only holds inspector-set arrays of transforms and button GUI styles.
 */
using UnityEngine;

public class SenceBank : MonoBehaviour
{
	public Transform[] Sences;
	public GUIStyle[] BtnStyle;

}
