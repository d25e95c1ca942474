/*
 * Base MonoBehaviour whose Awake, Start and OnDestroy forward to overridable Super hooks. The
 * default start checks every two seconds and shows the banner at mAdPos when none is visible, and
 * teardown kills every DOTween tween, not only this object's.
 */
using UnityEngine;
using DG.Tweening;

public class PBase : MonoBehaviour
{
    protected Common.AdsPosition mAdPos = Common.AdsPosition.Bottom;
    private void Awake()
    {
        SuperAwake();
    }

    private void Start()
    {
        SuperStart();
    }

    private void OnDestroy()
    {
        SuperDestroy();
    }

    protected virtual void SuperAwake()
    {
    }

    protected virtual void SuperStart()
    {
        // Invoked by method name, so renaming OnBannerShow silently stops the polling.
        InvokeRepeating("OnBannerShow", 0, 2f);
    }

    protected virtual void OnFinishLoading()
    {
    }

    protected virtual void SuperDestroy()
    {
        DOTween.KillAll();
        WJSound2D.StopAllEffect();
    }

    void LateUpdate()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            WJUtils.CallAction_Void(16, string.Empty);
        }
    }

    protected void OnBannerShow()
    {
        if (!WJUtils.IsAdsVisible())
        {
            ShowAds();
        }
    }

    protected void ShowAds()
    {
        Common.ShowAds(mAdPos);
    }

    protected void HideAds()
    {
        WJUtils.HideAds();
    }
}
