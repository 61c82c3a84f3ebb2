/*
 * Inspector data that links a plane effect type to its effect transforms, positions and particle
 * type.
 */
using UnityEngine;

[System.Serializable]
public class PlanePartEffectModel
{
    public PlaneEffectType type;
    public Transform[] effects;
    public Vector3[] effectPostions=null;
    public ParticleEffectType effectType;
}
