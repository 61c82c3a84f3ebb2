// Stand-in for NGUI's UIAtlas (outside library, absent here): the atlas that sprites and items name; it holds no sprites.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
