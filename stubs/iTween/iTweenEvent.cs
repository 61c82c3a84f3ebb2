// Stand-in for iTween's iTweenEvent (outside library, absent here): type only; src holds a reference and calls nothing.
using UnityEngine;

public class iTweenEvent : MonoBehaviour {
}
