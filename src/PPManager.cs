/*
 * Switches the PP particle objects on Pause and Restart messages. Every object except the one
 * named PP_Speed starts off and is turned off again on Restart.
 */
using UnityEngine;
using System.Collections.Generic;

public class PPManager : MonoBehaviour
{
    public Transform[] PP;

    private List<Transform> prePP = new List<Transform>();

    // Use this for initialization
	void Awake () {
	    Messenger.AddListener<bool>("Pause", Pause);
        Messenger.AddListener("Restart", Restart);

	    foreach (var p in PP)
	    {
	        if (p.name != "PP_Speed")
	        {
                p.gameObject.SetActive(false);
	        }
	    }
	}
	
    public void Pause(bool isPause)
    {
        if (isPause)
        {
            // Only objects that are active at pause time are remembered, so resuming turns those
            // back on and leaves the rest off.
            prePP.Clear();
            foreach (var p in PP)
            {
                if (p.gameObject.activeInHierarchy)
                {
                    prePP.Add(p);
                    p.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            foreach (var p in prePP)
            {
                p.gameObject.SetActive(true);
            }
        }
    }

    public void Restart()
    {
        foreach (var p in PP)
        {
            if (p.name != "PP_Speed")
            {
                p.gameObject.SetActive(false);
            }
        }
    }
}
