/*
 * Runs the settings panel: the sound button flips AudioMgr's audio flag, saves it through
 * ConfigHelper and starts or stops the background music to match. The other buttons call the SDK
 * and log a UI event. OnShow refreshes the sound sprite, hides the restore button and fills the
 * sound label if it is empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsUI : GameUIPanel {
    public Sprite m_SoundOnSprite;

    public Sprite m_SoundOffSprite;

    public Image m_SoundButtonImage;

    public Text m_SoundText;

    public Text m_RestoreText;

    public Text m_TwitterText;

    public Text m_FacebookText;

    public Text m_EmailText;

    public GameObject m_RestorButton;

    public void BackBtn_OnClick()
    {
        AudioMgr.Inst.PlayButtonAudio();
        this.Back();
    }

    public void SoundBtn_OnClick()
    {
        AudioMgr.Inst.PlayButtonAudio();
        AudioMgr.Inst.IsAudioOn = !AudioMgr.Inst.IsAudioOn;
        // The config is saved right after the flip, before the sprite and music are updated.
        ConfigHelper.SaveConfig();
        this.SetSoundButton();

        if (AudioMgr.Inst.IsAudioOn) {
            AudioMgr.Inst.PlayBackgroundAudio();
        } else {
            AudioMgr.Inst.StopBackgroundAudio();
        }

        AnalysisMgr.Inst.OnUIEvent("UI_Settings_Sound");
    }

    public void RestoreBtn_OnClick()
    {
        AudioMgr.Inst.PlayButtonAudio();
        TallaFen.Tools.IAP.IxlatorIAPSDK.restorePurchase();
        AnalysisMgr.Inst.OnUIEvent("UI_Settings_Restore");
    }

    public void EmailBtn_OnClick()
    {
        AudioMgr.Inst.PlayButtonAudio();
        // Passes a fixed address and subject to the SDK's email call.
        TallaFen.Tools.IAP.IxlatorIAPSDK.emailTo ("feedback@mail.example", "JustRolling_Feedback");
        AnalysisMgr.Inst.OnUIEvent("UI_Settings_Email");
    }

    public void TwitterBtn_OnClick()
    {
        AudioMgr.Inst.PlayButtonAudio();
        TallaFen.Tools.IAP.IxlatorIAPSDK.twitterFollow ();
        AnalysisMgr.Inst.OnUIEvent("UI_Settings_Twitter");
    }

    public void FbBtn_OnClick()
    {
        AudioMgr.Inst.PlayButtonAudio();
        TallaFen.Tools.IAP.IxlatorIAPSDK.dianZan ();
        AnalysisMgr.Inst.OnUIEvent("UI_Settings_Facebook");
    }

    protected override void OnShow()
    {
        base.OnShow();
        this.SetSoundButton();
        this.SetRestoreButton();

        // Filled only while empty, so the first localized text stays on later shows.
        if (string.IsNullOrEmpty(this.m_SoundText.text)) {
            this.m_SoundText.text = Localization.GetText("UI_Sound");
        }
    }

    void SetRestoreButton()
    {
        // The restore button is hidden on every show, and nothing here shows it again.
        if (this.m_RestorButton.activeInHierarchy) {
            this.m_RestorButton.SetActive(false);
        }
    }

    void SetSoundButton()
    {
        this.m_SoundButtonImage.sprite = AudioMgr.Inst.IsAudioOn ? this.m_SoundOnSprite : this.m_SoundOffSprite;
    }
        
    public void EnableAllItem()
    {
        // Sets a global flag that nothing in this file clears.
        Consts.ITEM_ENABLED = true;
    }
}
