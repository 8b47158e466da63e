/*
 * Serializable set of sprites the end panels put on their lottery, share and rate buttons, plus
 * the localized label for the ads option.
 */
using System;
using UnityEngine;

[System.Serializable]
public class LotteryBtnSprites {
    public Sprite m_LotterySprite;

    public Sprite m_AdsSprite;

    public Sprite m_AdsFinishedSprite;

    public Sprite m_GiftSprite;

    public Sprite m_TrialSprite;

    public Sprite m_RateSpriteCN;

    public Sprite m_ShareSpriteCN;

    public string ShowAdsText {
        get {
            return Localization.GetText("UI_Lottery_Ads");
        }
    }
}
