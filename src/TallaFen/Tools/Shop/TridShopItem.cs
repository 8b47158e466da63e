/*
 * A shop entry that sits on a scene object. Its inspector fields back the IShopItem properties.
 * The IsActivated setter raises ItemActivated only when the item goes from inactive to active.
 * StartIdleAnimation saves the current rotation and turns on a spin that Update applies each
 * frame, and StopIdleAnimation turns the spin off and puts that rotation back. Audio playback is
 * passed to Shop.Inst.
 */
using System;
using UnityEngine;

namespace TallaFen.Tools.Shop
{
    /// <summary>
    /// A ball model in the shop. Its Renderer and MeshFilter are what the ball takes as its skin.
    /// </summary>
    public class TridShopItem : MonoBehaviour, IShopItem
    {
        public string m_ItemName;
        public string m_DisplayName;
        public string m_Description;
        public ItemUnlockType m_UnlockType;
        public string m_ProductID;
        public string m_Price;
        public float m_PriceAmount;
        public string m_PriceUnit;
        public AudioClip m_Audio;
        public float m_RotateSpeed = 20f;

        private bool mIsActivated;
        private bool mAnimating;
        private Quaternion mBaseRotation;

        public event Action<IShopItem> ItemActivated;

        public bool IsActivated
        {
            get { return OnGetIsActivated(); }
            set
            {
                // Both reads go through the virtual getter, so a subclass that keeps the state
                // elsewhere still fires the event once: setting true on an inactive item fires it,
                // while setting true again, or setting false, fires nothing.
                bool wasActivated = OnGetIsActivated();
                OnSetIsActivated(value);
                if (!wasActivated && OnGetIsActivated() && ItemActivated != null)
                    ItemActivated(this);
            }
        }

        protected virtual bool OnGetIsActivated() { return mIsActivated; }

        protected virtual void OnSetIsActivated(bool pIsActivated) { mIsActivated = pIsActivated; }

        public float Width { get { return 0f; } }
        public string Price { get { return m_Price; } set { m_Price = value; } }
        public float PriceAmount { get { return m_PriceAmount; } set { m_PriceAmount = value; } }
        public string PriceUnit { get { return m_PriceUnit; } set { m_PriceUnit = value; } }
        public string ID { get { return m_ProductID; } }
        public string Name { get { return m_ItemName; } }
        public string DisplayName { get { return m_DisplayName; } set { m_DisplayName = value; } }
        public string Description { get { return m_Description; } set { m_Description = value; } }
        public ItemUnlockType UnlockType { get { return m_UnlockType; } set { m_UnlockType = value; } }
        public Transform Trans { get { return transform; } }

        public void StartIdleAnimation()
        {
            mBaseRotation = Trans.rotation;
            mAnimating = true;
        }

        public void StopIdleAnimation()
        {
            mAnimating = false;
            // Snaps back to the rotation saved by StartIdleAnimation, so the item leaves the
            // preview in its original pose.
            Trans.rotation = mBaseRotation;
        }

        public void PlayAudio()
        {
            Shop.Inst.PlayAudio(m_Audio);
        }

        private void Update()
        {
            if (mAnimating)
                Trans.Rotate(new Vector3(0f, Time.deltaTime * m_RotateSpeed, 0f));
        }
    }
}
