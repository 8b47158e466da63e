/*
 * Contract for pooled objects, notified on enqueue and dequeue, tracking in-use state.
 */
using UnityEngine;

public interface IReturnable
{
	void Enqueued();
	void Dequeued();
	Transform Trans { get; }
	bool IsInUsing{get; set;}
}
