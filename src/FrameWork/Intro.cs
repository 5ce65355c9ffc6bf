/*
 * Tweens beforePosition to (0,0,-2) over one second and copies it onto the camera each frame.
 */
using UnityEngine;
using DG.Tweening;


    public class Intro : MonoBehaviour
    {
        public Vector3 beforePosition=new Vector3(0,0,-0.5f);
        public Transform cameraTransform; //获取相机的Transform的组件的工具

        // Use this for initialization
        void Start()
        {
            DOTween.To(()=> beforePosition, x=> beforePosition=x, new Vector3(0,0,-2), 1);

    }


    
        private void Update()
        {
            cameraTransform.position = beforePosition;
            // Vector3 equality is approximate, so the tween's final value is enough to disable
            // this script.
            if (cameraTransform.position==new Vector3(0,0,-2))
            {
                enabled = false;
            }
        }

    }
