/*
 * Startup scene: silences Unity logging in Awake. In Start it initialises purchases and ads
 * (passing the saved no-ads flag), preloads an interstitial and a bottom banner, sets up the
 * language and local notifications, and finally loads the Main scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityMyIAP;

public class InitManager : MonoBehaviour
{
    [SerializeField]
    private LocalNotificationActivity m_LocalNotificationActivity;

    private void Awake()
    {
        Debug.unityLogger.logEnabled = false;
    }

    void Start()
    {
        Init();
    }

    void Init()
    {
        IAPManager.Init(null);
        IronSourceManager.Init(SaveManager.IsPurchasedNoAds());

        // 事前準備
        IronSourceManager.LoadInterstitial();
        IronSourceManager.LoadBanner(IronSourceBannerPosition.BOTTOM);

        IgaworksInitManager.Init();

        UnityMyMultiLanguage.MLManager.Init();
        UnityMyMultiLanguage.MLManager.LoadLanguage(Application.systemLanguage.ToString());

        m_LocalNotificationActivity.Init();
        // Read after LoadLanguage so the message comes from the language just loaded.
        m_LocalNotificationActivity.SetNotificationMessage(UnityMyMultiLanguage.MLManager.Texts.COMMENT_LOCALNOTIFICATION);

        OnInitEnd();
    }

    void OnInitEnd()
    {
        SceneManager.LoadScene("Main");
    }
}
