/*
 * Restarts a sibling UI tweener from its beginning each time the object is enabled, and removes
 * this component if there is no tweener.
 */
using UnityEngine;

public class PlayUITweenerOnEnable : MonoBehaviour 
{
    private UITweener tweener;

    void OnEnable()
    {
        if(tweener == null)
            tweener = GetComponent<UITweener>();

        if(tweener == null)
        {
            Destroy(this);
            return;
        }

        tweener.Reset();
        tweener.Play(true);
    }
}
