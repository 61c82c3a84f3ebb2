/*
 * Places this object's local x halfway between two reference transforms once, at start, and keeps
 * its y and z.
 */
using UnityEngine;

public class HorizonCenter2D : MonoBehaviour 
{
    public Transform leftSide;
    public Transform rightSide;

    private Transform myTran;

    void Start()
    {
        myTran = this.transform;

        Vector3 position = myTran.localPosition;

        // Midpoint: with left at -4 and right at 6, this gives -4 - (-10)/2 = 1.
        position.x = leftSide.localPosition.x - (leftSide.localPosition.x - rightSide.localPosition.x) / 2.0f;

        myTran.localPosition = position;
    }

    void Update()
    {
    }
}
