// Stand-in for NGUI's UIAtlas (outside library, absent here): the atlas sprites and items name; no sprites are held.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
