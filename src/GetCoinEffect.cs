/*
 * Pooled particle effect that plays at a given point and returns itself to the object pool after
 * m_EffectDuration seconds.
 */
using UnityEngine;
using System.Collections;

public class GetCoinEffect : ReturnableObject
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
		StartCoroutine(ShowAnimator());

		transform.position = pPosition;
		mEffect.Play();
		// Invoke looks Stop up by its name string, so renaming that method stops the recycle.
		Invoke("Stop", m_EffectDuration);
	}

	IEnumerator ShowAnimator()
	{
		yield return new WaitForSeconds(0.5f);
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
