/*
 * Each physics step pushes gain, WeakFactor and screenPos into this renderer's own material and
 * binds the Bottom object's main texture as _BlendTex.
 */
using UnityEngine;

public class NewBehaviourScript : MonoBehaviour
{
    public Material mat;
    public float gain;
    public float WeakFactor;

    public Vector2 screenPos;

    void Start ()
    {
        mat = this.GetComponent<Renderer>().material;
    }

    void FixedUpdate ()
    {
        if (null != mat)
        {
            mat.SetFloat ("_Gain", gain);
            mat.SetFloat ("_Weaken", WeakFactor);
            mat.SetVector ("_ScreenPos", screenPos);
            mat.SetTexture ("_BlendTex", GameObject.Find ("Bottom").GetComponent<Renderer> ().material.mainTexture);
        }
        
    }
}
