/*
 * Each physics step, moves this object from its starting local position and yaw in proportion to
 * the rotation of the object named Setting. It also passes that rotation's x and y to the material
 * as _CameraVector.
 */
using UnityEngine;

public class MoveSpeed : MonoBehaviour {
    public float speed=1;
    public float rotationSpeed=1;

    private GameObject cameraSetting;
    Vector3 settingRotation;

    private Vector3 locPosition;
    private Vector3 locRotation;

    public Vector2 cameraVector;

    public Material mat;
    


    void Start () {
        cameraSetting = GameObject.Find("Setting");

        locPosition = transform.localPosition;
        locRotation = transform.localEulerAngles;

        mat = this.GetComponent<Renderer>().material;

    }

    private void FixedUpdate()
    {
        SpeedControl();
    }
    void SpeedControl()
    {

                  settingRotation = cameraSetting.transform.localEulerAngles;

                      // Euler angles arrive in 0..360. Values of 300 or more are shifted down by
                      // 360, so a reading of 350 becomes -10 and small tilts either way stay near
                      // zero.
                      if (settingRotation.x >= 300)
                          settingRotation.x = settingRotation.x - 360;
                      if (settingRotation.y >= 300)
                          settingRotation.y = settingRotation.y - 360;
                      if (settingRotation.z >= 300)
                          settingRotation.z = settingRotation.z - 360;

        cameraVector.x = settingRotation.x;
        cameraVector.y = settingRotation.y;

        mat.SetVector("_CameraVector",cameraVector);

                  // Vertical offset uses 0.6 of speed: with speed 0.01 and a y tilt of -10, y
                  // moves by -0.06.
                  transform.localPosition = new Vector3(
                      settingRotation.x * speed + locPosition.x,
                      settingRotation.y * speed *0.6f + locPosition.y,
                      settingRotation.z * speed  + locPosition.z
                  );

                  transform.localEulerAngles = new Vector3(locRotation.x, -settingRotation.x * rotationSpeed + locRotation.y, locRotation.z);
             


    }
    
}
