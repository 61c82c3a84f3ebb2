/*
 * Clones a GameObject or a Transform, puts the clone under a given parent and copies the source's
 * local position, rotation and scale onto it. The clone therefore sits under its new parent the
 * way the source sat under its own.
 */
using UnityEngine;

public class GameObjectUtilities {
    /// <summary>
    /// obj with original posintion
    /// </summary>
    public static GameObject InstantiateToChildWithOrginalLocalPosition(GameObject toInstantiateGameObj, Transform parentTran)
    {
        Transform t = toInstantiateGameObj.transform;

        GameObject gameObj = Object.Instantiate(toInstantiateGameObj) as GameObject;
        Transform trans = gameObj.transform;
        // The local values are set after parenting because assigning parent keeps the world pose,
        // which would otherwise change them.
        trans.parent = parentTran;
        trans.localPosition = t.localPosition;
        trans.localRotation = t.localRotation;
        trans.localScale = t.localScale;

        return gameObj;
    }

    /// <summary>
    /// obj with original posintion
    /// </summary>
    public static Transform InstantiateToChildWithOrginalLocalPosition(Transform toInstantiateTransform, Transform parentTran) {
        Transform t = toInstantiateTransform.transform;

        Transform trans = Object.Instantiate(toInstantiateTransform) as Transform;
        trans.parent = parentTran;
        trans.localPosition = t.localPosition;
        trans.localRotation = t.localRotation;
        trans.localScale = t.localScale;

        return trans;
    }
}
