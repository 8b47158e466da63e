/*
 * Pooled particle effect that plays at a given point and, after m_EffectDuration seconds, returns
 * itself to the object pool.
 */
using UnityEngine;

public class StarEffect : ReturnableObject
{
	ParticleSystem mEffect;
	public float m_EffectDuration = 2;

	protected override void Awake()
	{
		base.Awake();

		mEffect = GetComponent<ParticleSystem>();        
	}

	public void ShowCollidingEffect(Vector3 pPosition)
	{
		transform.position = pPosition;
		mEffect.Play();
		Invoke("Stop", m_EffectDuration);
	}

	void Stop()
	{
		GameMgr.Inst.ObjectPool.Recycle(this);
	}

	protected override void OnEnqueued()
	{
		base.OnEnqueued();
	}
}
