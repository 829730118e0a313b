using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// AdMob banner, interstitial and rewarded ads. Requests wait until purchases are initialized, so a
/// no-ads purchase is known first.
/// </summary>
public class AdsManager : MonoBehaviour
{
  public enum TYPEOFREWARD{SHIELD = 0, CHECKPOINT = 1, DEFAULT = 2}
  public TYPEOFREWARD RewardToGive{get;set;}

  [SerializeField] private string unity_ads_id;


  //ADMOB
  private string admob_id = "ADMOB_APP_ID";
  //TIEMPO ENTRE INTERSTICIALES
  [SerializeField] private float time_between_ads = 120;
  //ULTIMO TIEMPO
  private float last_ad_time_showed;


  //ADMOB BANNER
  private BannerView banner_view;
  //REWARD VIDEO
  private RewardBasedVideoAd reward_based_video;
  //INTERSTITIAL
  private InterstitialAd interstitial_ad;

  //Flag para que no se inicie el juego antes de cerrar el ad interstitial

  private bool showing_interstitial_ad = false; public bool ShowingInterstitialAd {get{return showing_interstitial_ad;} }

  //FLAG PARA DESACTIVAR ANUNCIOS
  private bool no_ads = false; public bool NoAds{get{return no_ads;}}

  void Awake()
  {
    Singleton.Instance.AdManager = this;
  }

  void Start()
  {
    //ADMOB ADS
    MobileAds.Initialize(admob_id);

    //APP REVISERA NUESTRO OBJETO DE NO_ADS. HAY QUE GARANTIZAR QUE
    //SE HA COMPROBADO Y OBTENIDO EL PRODUCTO ANTES DE PEDIR LOS ANUNCIOS
    Singleton.Instance.PurchaseManager.OnFinishedInitializing.AddListener(AfterInitializeAdStuff);


  }
  #region INITIALIZE_STUFF
  private void AfterInitializeAdStuff()
  {
    // Rewarded video is requested even with no ads, because it is the player's own choice.
    SetRewardVideoGoogleListeners();
    RequestRewardVideoGoogle();

    if(!no_ads)
    {
      RequestBanner();
      RequestInterstitialGoogleAd();
    }

    Singleton.Instance.PurchaseManager.OnFinishedInitializing.RemoveListener(AfterInitializeAdStuff);
  }

  //SE PUEDE DESACTIVAR LOS ANUNCIOS DESDE OTRA CLASE
  public void SetNoAds()
  {
    no_ads = true;

    if(banner_view != null)
    banner_view.Destroy();

    if(interstitial_ad != null)
    interstitial_ad.Destroy();

    Singleton.Instance.CanvasManager.HideNoAdsButton();
  }
  #endregion

  #region AD_INTERSTICIAL

  public void CheckIfShowInterstitialAd()
  {
    if(no_ads)
    return;

    // Interstitials are spaced at least time_between_ads seconds apart. The timestamp is updated
    // even when no ad was loaded.
    if(Time.time >= last_ad_time_showed + time_between_ads)
    {
      last_ad_time_showed = Time.time;
      ShowInterstitialAd();
    }
  }

  private void RequestInterstitialGoogleAd()
  {
    string id = "ADMOB_INTERSTITIAL_UNIT_ID";

    if(this.interstitial_ad != null)
    this.interstitial_ad.Destroy();
    this.interstitial_ad = new InterstitialAd(id);
    // Each new ad object gets its own close handler. The handler unhooks itself, so it never runs
    // twice.
    SetInterstitialAdListener();
    AdRequest request = new AdRequest.Builder().Build();
    this.interstitial_ad.LoadAd(request);
  }
  private void ShowInterstitialAd()
  {
    if(this.interstitial_ad.IsLoaded())
    {
      showing_interstitial_ad = true;
      this.interstitial_ad.Show();
    }
    else
    {
      //VOLVER A REQUEST EL AD
      Singleton.Instance.GameManager.EventSystem.gameObject.SetActive(true);
      RequestInterstitialGoogleAd();
    }
  }

  private void SetInterstitialAdListener()
  {
    this.interstitial_ad.OnAdClosed += HandleInterstitialOnAdClosed;
  }

  private void HandleInterstitialOnAdClosed(object sender, System.EventArgs args)
  {
    interstitial_ad.OnAdClosed -= HandleInterstitialOnAdClosed;
    Singleton.Instance.GameManager.EventSystem.gameObject.SetActive(true);
    print("HandleAdClosed event received");

    //VOLVEMOS A PLEDIR
    RequestInterstitialGoogleAd();

    // This flag is cleared last, after the next ad has been requested.
    showing_interstitial_ad = false;
  }

  #endregion

  #region AD_BANNER

  private void RequestBanner()
  {
    if(no_ads)
    return;

    if (this.banner_view == null)
    {
      string id = "ADMOB_BANNER_UNIT_ID";
      // The 250 × 50 custom size is anchored to the bottom right.
      this.banner_view = new BannerView(id, new AdSize(250, 50), AdPosition.BottomRight);
      AdRequest request = new AdRequest.Builder().Build();
      this.banner_view.LoadAd(request);
    }
  }
  private void HideBannerAd()
  {
    if(no_ads)
    return;

    if(this.banner_view != null)
      this.banner_view.Hide();
  }
  #endregion

  #region AD_REWARDED_VIDEOS_GOOGLE

  private void SetRewardVideoGoogleListeners()
  {
    // Get singleton reward based video ad reference.
    this.reward_based_video = RewardBasedVideoAd.Instance;

    // Called when an ad request has successfully loaded.
    this.reward_based_video.OnAdLoaded += HandleRewardBasedVideoLoadedGoogle;
    // Called when an ad request failed to load.
    this.reward_based_video.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoadGoogle;
    // Called when an ad is shown.
    this.reward_based_video.OnAdOpening += HandleRewardBasedVideoOpenedGoogle;
    // Called when the ad starts to play.
    this.reward_based_video.OnAdStarted += HandleRewardBasedVideoStartedGoogle;
    // Called when the user should be rewarded for watching a video.
    this.reward_based_video.OnAdRewarded += HandleRewardBasedVideoRewardedGoogle;
    // Called when the ad is closed.
    this.reward_based_video.OnAdClosed += HandleRewardBasedVideoClosedGoogle;
    // Called when the ad click caused the user to leave the application.
    this.reward_based_video.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplicationGoogle;
  }

  private void RequestRewardVideoGoogle()
  {
    string id = "ADMOB_REWARDED_UNIT_ID";
    AdRequest request = new AdRequest.Builder().Build();
    this.reward_based_video.LoadAd(request, id);
  }

  public void HandleRewardBasedVideoLoadedGoogle(object sender, System.EventArgs args)
  {
    print("HandleRewardBasedVideoLoaded event received");
  }

  public void HandleRewardBasedVideoFailedToLoadGoogle(object sender, AdFailedToLoadEventArgs args)
  {
    print(
      "HandleRewardBasedVideoFailedToLoad event received with message: "
      + args.Message);
  }

  public void HandleRewardBasedVideoOpenedGoogle(object sender, System.EventArgs args)
  {
    print("HandleRewardBasedVideoOpened event received");
  }

  public void HandleRewardBasedVideoStartedGoogle(object sender, System.EventArgs args)
  {
    print("HandleRewardBasedVideoStarted event received");
  }

  public void HandleRewardBasedVideoClosedGoogle(object sender, System.EventArgs args)
  {
    // Input is restored on close, since it was disabled before the video was shown.
    Singleton.Instance.GameManager.EventSystem.gameObject.SetActive(true);
    print("HandleRewardBasedVideoClosed event received");
    RequestRewardVideoGoogle();
  }

  public void HandleRewardBasedVideoRewardedGoogle(object sender, Reward args)
  {
    //Move Checkpoint
    Singleton.Instance.GameManager.MoveCheckPoint();


    string type = args.Type;
    double amount = args.Amount;
    print("HandleRewardBasedVideoRewarded event received for " + amount.ToString() + " " + type);
  }

  public void HandleRewardBasedVideoLeftApplicationGoogle(object sender, System.EventArgs args)
  {
    print("HandleRewardBasedVideoLeftApplication event received");
  }

  //MUESTRA UNA VIDEO RECOMPENSADA PARA EL PODER DE LOS CHECKPOINT
  public void ShowRewardVideoForPowerUpGOOGLE()
  {
    //EVITAR QUE EL CLICK DE PASO A TRAVES DEL UI
    Singleton.Instance.GameManager.EventSystem.gameObject.SetActive(false);
    Singleton.Instance.CanvasManager.HideWatchVideoForPowerUI(true);
    
    //show video
    if(this.reward_based_video.IsLoaded())
    {
      this.reward_based_video.Show();
    }
    else
    {
      Singleton.Instance.GameManager.EventSystem.gameObject.SetActive(true);
    }

  }
  #endregion
}
