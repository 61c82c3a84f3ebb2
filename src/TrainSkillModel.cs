/*
 * Serializable trainable skill: its display image and text, its stat type, and ten-slot price and
 * amount arrays.
 */
using UnityEngine;

[System.Serializable]
public class TrainSkillModel {

	public string imageName;

	public string description;

    public InvStat.Identifier skillType = InvStat.Identifier.HeadStartPrice;

	public int[] levelPrice = new int[10];

	public float[] levelAmount = new float[10];

}
