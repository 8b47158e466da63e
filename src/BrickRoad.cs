using UnityEngine;

/// <summary>
/// A piece of road that falls away once the ball has rolled onto its "Brick" trigger.
/// </summary>
public class BrickRoad : MonoBehaviour
{
    public float m_FallSpeed = 20f;

    private bool mCollapsed;

    /// <summary>
    /// Turns off the piece's colliders and lets it drop out of the road.
    /// </summary>
    public void Collapse()
    {
        foreach (Collider c in GetComponentsInChildren<Collider>()) c.enabled = false;
        mCollapsed = true;
    }

    void Update()
    {
        if (mCollapsed) transform.Translate(0f, -m_FallSpeed * Time.deltaTime, 0f, Space.World);
    }
}
