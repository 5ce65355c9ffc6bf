/*
 * Rotates the object it is on by the device's gyroscope rotation rate at each physics step,
 * clamping the angles with rotateRange. Awake turns the gyro on, Start sets its update rate from
 * gyroRate, and FixedUpdate applies the turn only when a gyroscope is reported.
 */
using System;
using UnityEngine;

public class gyroscope : MonoBehaviour{
    //传感器信息：
    bool gyinfo; //是否含有传感器
    Vector3 nowEuler; //陀螺仪欧拉角
    Gyroscope go; //陀螺仪对象

    public float speedRot;
    public float gyroRate;
    public float rotateRange;

    void Awake() {
        //陀螺仪初始化
        gyinfo = SystemInfo.supportsGyroscope; //是否有陀螺仪
        go = Input.gyro; //游戏陀螺仪
        go.enabled = true; //打开游戏中的陀螺仪
    }
    void Start(){
        if (gyinfo){
            go.updateInterval = 1.0f / gyroRate;
        }

    }
	void FixedUpdate () {
		if(gyinfo){
            CameraContr(); //控制视角的方法
        }
	}

    private void CameraContr(){
        nowEuler = go.rotationRate;
        Vector2 CameraInfo = new Vector2(-nowEuler.y * speedRot, nowEuler.x * speedRot);//计算出增量
        Vector3 target = transform.localEulerAngles;
        //将增量加到相机上
        if (Math.Sqrt(CameraInfo.x * CameraInfo.x + CameraInfo.y * CameraInfo.y) > 0.001f){
            // Rate y turns about x and rate x turns about y, both scaled by speedRot; z is reset
            // to 0.
            Vector3 cameraNowAngle = new Vector3(target.x + CameraInfo.x, target.y + CameraInfo.y, 0);

            // Angles wrap at 360, so each range is split at 180: with rotateRange 20, x stays in
            // 0–20 or 340–360 and y in 0–10 or 350–360.
            if (cameraNowAngle.x > rotateRange && cameraNowAngle.x < 180)
                cameraNowAngle.x = rotateRange;
            if (cameraNowAngle.x < 360 - rotateRange && cameraNowAngle.x >= 180)//判断是否转移幅度过大
                cameraNowAngle.x = 360 - rotateRange;

            if (cameraNowAngle.y > 0.5f * rotateRange && cameraNowAngle.y < 180)
                cameraNowAngle.y = 0.5f * rotateRange;
            if (cameraNowAngle.y < 360 - 0.5f * rotateRange && cameraNowAngle.y >= 180)//判断是否转移幅度过大
                cameraNowAngle.y = 360 - 0.5f * rotateRange;

            transform.localEulerAngles = cameraNowAngle;
        }
    }
}
