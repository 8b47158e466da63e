/*
 * Plays a particle burst at a given position and stops emission after m_EffectDuration seconds.
 * UpdateMaterial swaps the renderer's material.
 */
using UnityEngine;

public class BonusCoinEffect : MonoBehaviour
{
    public ParticleSystemRenderer m_Renderer;

    ParticleSystem mEffect;

    public float m_EffectDuration = 2;

    void Awake()
    {
        mEffect = GetComponent<ParticleSystem>();
    }

    public void UpdateMaterial(Material pMaterial)
    {
        // Reading material yields the renderer's own instance, which is destroyed once
        // sharedMaterial replaces it.
        Material temp = m_Renderer.material;

        m_Renderer.sharedMaterial = pMaterial;

        Destroy(temp);
    }

    public void ShowCollidingEffect(Vector3 pPosition)
    {
        transform.position = pPosition;
        mEffect.Play();
        Invoke("StopEffect", m_EffectDuration);
    }

    void StopEffect()
    {
        mEffect.Stop();
    }
}
