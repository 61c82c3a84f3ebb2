/*
 * Moves a marker along x with a slider, labels it with the percentage, and shows an extra object
 * once the value exceeds condition.
 */
using UnityEngine;

public class UISliderPoint : MonoBehaviour
{
    public Transform point;
    public float length;

    public Vector3 oPosition;

    public GameObject show;

    private void OnSliderChange (float val)
    {
        // With length 200 and value 0.25, the marker sits 50 units right of oPosition.
        point.localPosition = oPosition + new Vector3 (length * val, 0, 0);

        var lab = point.GetComponentInChildren<UILabel>();

        if(lab)
        {
            lab.text = string.Format("{0:0}%", val * 100);
        }

        if(show)
        {
            show.SetActive(val > condition);
        }
    }

    public float condition = 0.8f;
}
