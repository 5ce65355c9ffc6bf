/*
 * While the mouse button is held on this object, the scene object named Particle plays its
 * particle system and follows the cursor. Releasing the button stops the particles.
 */
using UnityEngine;
using DG.Tweening;

public class Drag : MonoBehaviour
{
    private Vector3 m_Offset;
    private Vector3 m_TargetScreenVec;

    GameObject Particle;
    ParticleSystem ParticleSystem;

    void Awake ()
    {
        Particle = GameObject.Find("Particle");
        ParticleSystem = Particle.GetComponent<ParticleSystem>();
    }
    void OnMouseDown()
    {

        ParticleSystem.Play();
    }

    System.Collections.IEnumerator OnMouseDrag()
    {
        // Keeps the particle's current camera depth, so only its screen x and y follow the mouse.
        m_TargetScreenVec = Camera.main.WorldToScreenPoint(Particle.transform.position);//粒子物体中心点的屏幕坐标

        Particle.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, m_TargetScreenVec.z));


        yield return new WaitForFixedUpdate();
    }

    void OnMouseUp()
    {
        ParticleSystem.Stop();
    }

}
