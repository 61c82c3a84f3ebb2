/*
 * Forces a full garbage collection every 50th frame.
 */
using System;
using UnityEngine;

public class ReleaseMemory : MonoBehaviour
{
    private void Update()
    {
        if (Time.frameCount % 50 == 0) GC.Collect();
    }
}
