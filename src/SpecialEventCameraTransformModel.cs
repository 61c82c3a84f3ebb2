/*
 * Serializable camera setup for one special road type: rotation, offset, distance and animation
 * duration.
 */
using UnityEngine;

[System.Serializable]
public class SpecialEventCameraTransformModel {
    public SpecialRoadsType eventType;
    public Vector3 eulerAngles; //角度摄像机围绕x,y,z轴的旋转角度
    public Vector3 localPosition; //摄像机相对tranform的相对位置
    public float cameraDistance = 10.0f; //摄像机距离目标距离
    public float duration = 1; //动画持续时间
}
