/*
 * Serializable mission definition: a key plus per-step targets and rewards paired by index.
 */
using UnityEngine;

/// <summary>
/// 任务模型
/// </summary>
[System.Serializable]
public class MissionModel
{
    public MissionEnum key;
    public int[] targets;
    public int[] rewards;
}
