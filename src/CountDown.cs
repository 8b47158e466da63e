using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The end screen's gift countdown: counts down whole seconds to 0 and shows the time left as mm:ss
/// in the Text on its object; at 0 the round-end operation becomes the gift.
/// </summary>
public class CountDown : MonoBehaviour
{
    private IEnumerator mCountDown;

    public void Begin(float pSeconds)
    {
        Stop();
        mCountDown = DoCountDown(Mathf.Max(0, Mathf.CeilToInt(pSeconds)));
        StartCoroutine(mCountDown);
    }

    public void Stop()
    {
        if (mCountDown != null)
        {
            StopCoroutine(mCountDown);
            mCountDown = null;
        }
    }

    private IEnumerator DoCountDown(int pSeconds)
    {
        Text text = GetComponent<Text>();
        while (true)
        {
            text.text = (pSeconds / 60).ToString("00") + ":" + (pSeconds % 60).ToString("00");
            if (pSeconds <= 0)
                break;
            yield return new WaitForSeconds(1f);
            pSeconds--;
        }
        mCountDown = null;
        RoundMgr.Inst.OperationType = RoundEndOperationType.GiftCoin;
    }
}
