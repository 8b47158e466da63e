/*
 * Shop entry for a random pick. It implements IShopItem with a fixed ID, zero width and price, and
 * the RandomItem unlock type, and it ignores writes to most of its settable properties. Its name
 * and description come from inspector fields. StartIdleAnimation records the current rotation, and
 * StopIdleAnimation restores it.
 */
using System;
using UnityEngine;

using TallaFen.Tools.Shop;


public class RandomTridShopItem : MonoBehaviour, IShopItem
{
    const string NAME = "Random";
    const string DESCRIPTION = "Random Item";
    const string ITEM_ID = "RandomItemID";

    /// <summary>
    /// Captured by StartIdleAnimation so that StopIdleAnimation can undo any turning done in
    /// between.
    /// </summary>
    private Quaternion mBaseRotation;

    public AudioClip m_Audio;

    public string m_ItemName = NAME;
    public string m_ItemDescription = DESCRIPTION;
    public float m_RotateSpeed = 20f;

    // Player play audio.
    public void PlayAudio()
    {
        // Hands the inspector-assigned clip to the shop singleton for playback.
        Shop.Inst.PlayAudio(m_Audio);
    }

    //--------------------------------------------------------------------------------
    //
    public bool IsActivated { get { return true; } set { } }
    public float Width { get { return 0f; } }
    public string Price { get { return string.Empty; } set { } }


    public string ID { get { return ITEM_ID; } }
    public string Name { get { return m_ItemName; } }
    /// <summary>
    /// The only auto-property; it starts null and is separate from m_ItemName.
    /// </summary>
    public string DisplayName { get; set; }
    public string Description { get { return m_ItemDescription; } set { m_ItemDescription = value; } }

    public ItemUnlockType UnlockType { get { return ItemUnlockType.RandomItem; } set { } }
    public Transform Trans { get { return gameObject.transform; } }

    public float PriceAmount { get { return 0f; } set { } }
    public string PriceUnit { get { return string.Empty; } set { } }

    public event Action<IShopItem> ItemActivated;

    //--------------------------------------------------------------------------------
    //
    public void StartIdleAnimation()
    {
        mBaseRotation = Trans.rotation;
    }

    public void StopIdleAnimation()
    {
        Trans.rotation = mBaseRotation;
    }

    //--------------------------------------------------------------------------------
    //
    private void RotateSelf()
    {
        Transform trans = gameObject.transform;

        Vector3 euler = trans.rotation.eulerAngles;
        // Adds yaw at m_RotateSpeed degrees per second, scaled by frame time. For example, 20 at a
        // 0.05 s frame adds 1 degree.
        float toAngle = euler.y + Time.deltaTime * m_RotateSpeed;
        euler.y = toAngle;
        Trans.rotation = Quaternion.Euler(euler);
    }
}
