/*
 * Shows one equipped item as a single instantiated child of this transform. The child is replaced
 * when a different prefab is attached, and defaultChild is used when none is given.
 */
using UnityEngine;

/// <summary>
/// Any game object placed in the scene as a child of this object will be recognized by the Item system as
/// a place to attach items for display purposes. Attachment points can be used for things such as placing
/// weapons in a character's hand, or armor on their character, for example.
/// </summary>
[AddComponentMenu("NGUI/Examples/Item Attachment Point")]
public class InvAttachmentPoint : MonoBehaviour
{
	public InvBaseItem.Slot slot;
    public GameObject defaultChild;
				// The default child object to fall back on when the attached prefab is missing

    GameObject mPrefab;	// Prefab that's currently attached
    GameObject mChild;  // The object instantiated from the prefab
    #region 基本方法
    public GameObject Attach (GameObject prefab){
        // Passing the same non-null prefab again keeps the current child. Passing null always
        // rebuilds, which recreates the default child.
        if (mPrefab != prefab || prefab == null) {
            mPrefab = prefab;

            if (mChild != null) {
                // DestroyImmediate removes the old child at once, before the new one is created.
                Object.DestroyImmediate(mChild);
            }

            if (mPrefab == null) {
                mPrefab = defaultChild;
            }

            if (mPrefab != null) {
                Transform t = transform;
                mChild = Object.Instantiate(mPrefab, t.position, t.rotation) as GameObject;

                Transform c = mChild.transform;
                // Parenting the child and then resetting its local values places it exactly on the
                // attachment point with unit scale.
                c.parent = t;
                c.localPosition = Vector3.zero;
                c.localRotation = Quaternion.identity;
                c.localScale = Vector3.one;
            }
        }
        return mChild;
    }
    #endregion
}
