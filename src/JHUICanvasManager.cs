/*
 * Drives the game's on-screen canvas. It shows and hides the play, leaderboard, share, store,
 * power, video-ad, rate, no-ads and skin-tab elements in response to game events and button calls,
 * and it writes the current and record scores. Awake registers the component in Singleton.Instance
 * and captures the score text's starting color. Start subscribes to GameManager and SaveManager
 * events and puts the UI into its menu layout. Every frame, Update enables the store button only
 * while the player is at rest on the ground; opening the store or the watch-video panel switches
 * GameManager to the UI state, and closing them invokes OnUIDisable and can return to the previous
 * state.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class JHUICanvasManager : MonoBehaviour
{
    [SerializeField]
    private GameObject play_button_ui;
    public GameObject PlayButtonUI { get { return play_button_ui; } }

    [SerializeField]
    private GameObject points_ui;
    public GameObject PointsUI { get { return points_ui; } }

    [SerializeField]
    private Text current_points_text;
    [SerializeField]
    private Text record_points_text;

    /// <summary>
    /// Captured from current_points_text in Awake and restored by the LIGHT branch of
    /// ChangePointUIColors, while the DARK branch uses for_dark_bg_color instead.
    /// </summary>
    private Color orig_color;
    [SerializeField]
    private Color for_dark_bg_color;
    /// <summary>
    /// Score threshold used by SetPoints: a score strictly above it (default 500) switches both
    /// score texts to the dark-background color, so exactly 500 still gives LIGHT.
    /// </summary>
    [SerializeField]
    private float color_ui_limit_change = 500;

    [SerializeField]
    private GameObject store_button_ui;
    public GameObject StoreButtonUI { get { return store_button_ui; } }

    [SerializeField]
    private GameObject store_ui;
    public GameObject StoreUI { get { return store_ui; } }

    [SerializeField]
    private GameObject power_button_ui;
    public GameObject PowerButtonUI { get { return power_button_ui; } }

    [SerializeField]
    private GameObject video_ad_ui;

    [SerializeField]
    private ParticleSystem cp_button_particle;
    [SerializeField]
    private GameObject watch_video_for_power_UI;
    [SerializeField]
    private Text watch_video_text;
    [SerializeField]
    private Text video_button_text;
    [SerializeField]
    private GameObject video_button;
    public GameObject VideoButton { get { return video_button; } }

    /// <summary>
    /// Set to the real time since startup in Start; other code can overwrite it through the
    /// write-only TimeBase property.
    /// </summary>
    private float time_base;
    public float TimeBase { set { time_base = value; } }

    [SerializeField]
    private GameObject no_ads_button_ui;

    [SerializeField]
    private GameObject leaderboard_button_ui;
    public GameObject LeaderboardButtonUI { get { return leaderboard_button_ui; } }


    [SerializeField]
    private GameObject share_button_ui;

    public GameObject parabola_debug_ui;

    /// <summary>
    /// Starts true, and while it stays true ShowPowerButtonUI leaves the power button hidden. Until
    /// other code sets CPTutorialActive to false, only ShowPowerButtonUIForTutorial can reveal the
    /// button.
    /// </summary>
    private bool cp_tutorial_active = true;
    public bool CPTutorialActive { get { return cp_tutorial_active; } set { cp_tutorial_active = value; } }



    [SerializeField]
    private GameObject more_soon_ui;
    /// <summary>
    /// Defaults to false; ShowPlayAndLeaderboardBt reveals more_soon_ui only after this flag has
    /// been set through IsShowMoreSoonUI.
    /// </summary>
    private bool show_more_soon_ui = false;
    public bool IsShowMoreSoonUI { get { return show_more_soon_ui; } set { show_more_soon_ui = value; } }

    [SerializeField]
    private Text more_soon_text;



    [SerializeField]
    private JHTitleSelector title_selector;



    [SerializeField]
    private GameObject rate_canvas;
    [SerializeField]
    private GameObject rate_button;
    [SerializeField]
    private Text rate_app_text;

    [SerializeField] public GameObject slider_canvas;

    public Image normal_mode_ui;
    public Image hc_mode_ui;
    /// <summary>
    /// Tracks which mode ToggleModeUI last selected and starts false to match the SetNormalModeUI
    /// call at the end of Start. Calling SetNormalModeUI or SetHCModeUI directly does not change
    /// it.
    /// </summary>
    private bool hc_ui = false;

    /// <summary>
    /// Copy of Singleton.Instance.Player, refreshed every frame by StoreButtonUIUpdate.
    /// </summary>
    private JHPlayer player;
    /// <summary>
    /// Fetched from the store button's hierarchy on the first StoreButtonUIUpdate call and reused
    /// afterwards.
    /// </summary>
    private Button store_ui_button_component;

    public enum POINTS_UI_COLOR
    {
        LIGHT,
        DARK
    }
    /// <summary>
    /// Records which palette ChangePointUIColors last applied.
    /// </summary>
    private POINTS_UI_COLOR current_points_ui_color;

   
    /// <summary>
    /// ShowStoreCanvas stops the free-checkpoint particle, and HideStoreCanvas restarts it only
    /// when this is true. ShowAvailableFreeCPUI sets it; ShowVideoAdUIForPowerButton and
    /// SetPowerButtonUIToNeutral clear it.
    /// </summary>
    private bool is_cp_particle_playing = false;

    [SerializeField]
    private GameObject free_skin_panel;
    [SerializeField]
    private GameObject special_skin_panel;

    [SerializeField]
    private GameObject free_skin_panel_button;
    [SerializeField]
    private GameObject special_skin_panel_button;

    /// <summary>
    /// Runs before any Start, so other components can reach this manager through
    /// Singleton.Instance.CanvasManager in their Start. The original score color is cached here
    /// before SetPoints can recolor it.
    /// </summary>
    private void Awake()
    {
        Singleton.Instance.CanvasManager = this;
        orig_color = current_points_text.color;
    }

    private void Start()
    {
        // OnPlaying reveals the power button (subject to hard mode and the tutorial flag) and
        // hides the menu buttons. OnDead hides the power button again, OnMenu brings the menu
        // buttons back, and OnEditorMode hides them without touching the power button.
        Singleton.Instance.GameManager.OnPlaying.AddListener(ShowPowerButtonUI);
        Singleton.Instance.GameManager.OnPlaying.AddListener(HidePlayAndLeaderBt);
        Singleton.Instance.GameManager.OnMenu.AddListener(ShowPlayAndLeaderboardBt);
        Singleton.Instance.GameManager.OnDead.AddListener(HidePowerButtonUI);
        Singleton.Instance.GameManager.OnEditorMode.AddListener(HidePlayAndLeaderBt);

        // The rate button depends on the saved AppRated flag and record scores, so it is
        // re-evaluated once saved data has loaded.
        Singleton.Instance.SaveManager.OnLoaded.AddListener(CheckIfShowRateAppButtonUI);

        // May show the rate button from values read before loading finishes;
        // CheckIfShowRateAppButtonUI settles it on OnLoaded.
        ShowPlayAndLeaderboardBt();

        HideSpecialSkinsTab();
        // Called without a state return, but it still invokes OnUIDisable, plays the UI sound and
        // shows the no-ads button unless ads are removed. The power button it shows is hidden
        // again on the next line.
        HideStoreCanvas();
        HidePowerButtonUI();

        time_base = Time.realtimeSinceStartup;
        
        SetCorrectLangText();

        title_selector.SetTitle();

        // Ends in normal mode, which also forces GameManager.Hardmode to false and shows the
        // normal-mode record.
        SetNormalModeUI();
    }

    [SerializeField] private SystemLanguage sys_lang;

    private void Update()
    {
        StoreButtonUIUpdate();
    }

    /// <summary>
    /// Shows the rate button only while the app is unrated, and ShowRateButton further requires a
    /// record above 100.
    /// </summary>
    private void CheckIfShowRateAppButtonUI()
    {
        if(Singleton.Instance.PointsManager.AppRated == false)
        {
            ShowRateButton();
        }
        else
        {
            HideRateButton();
        }
    }

    /// <summary>
    /// Because hc_ui starts false, the first call after Start selects hard mode.
    /// </summary>
    public void ToggleModeUI()
    {
        hc_ui = !hc_ui;
        if (hc_ui)
        {
            SetHCModeUI();
        }
        else
        {
            SetNormalModeUI();
        }
        Singleton.Instance.AudioManager.PlayUISound();
    }

    /// <summary>
    /// Sets the game's hard-mode flag as well as the visuals, so this panel switch is also the mode
    /// switch.
    /// </summary>
    public void SetNormalModeUI()
    {
        Singleton.Instance.GameManager.Hardmode = false;
        normal_mode_ui.gameObject.SetActive(true);
        hc_mode_ui.gameObject.SetActive(false);
        SetRecordPoints(Singleton.Instance.PointsManager.RecordPoints);
    }

    /// <summary>
    /// In hard mode ShowPowerButtonUI and the other power-button methods return early, so the power
    /// button stays as it is.
    /// </summary>
    public void SetHCModeUI()
    {
        Singleton.Instance.GameManager.Hardmode = true;
        normal_mode_ui.gameObject.SetActive(false);
        hc_mode_ui.gameObject.SetActive(true);
        SetRecordPoints(Singleton.Instance.PointsManager.HcRecordPoints);
    }

    /// <summary>
    /// The store button is interactable when no player exists, or when the player's rigidbody speed
    /// is at most 0.01 and it is grounded. For example, a grounded player moving at 0.02 disables
    /// it. Each write is guarded so interactable changes only when its value differs.
    /// </summary>
    private void StoreButtonUIUpdate()
    {
        if(store_ui_button_component == null)
        {
            // store_button_ui must hold a Button on itself or a child, since the code below
            // dereferences the result.
            store_ui_button_component = store_button_ui.GetComponentInChildren<Button>();
        }

        if(Singleton.Instance.Player != null)
        {
            player = Singleton.Instance.Player;
            if (player.MyRigidbody.velocity.magnitude <= 0.01f && player.IsGrounded)
            {
                if (store_ui_button_component.interactable == false)
                {
                    store_ui_button_component.interactable = true;
                }
            }
            else if(store_ui_button_component.interactable == true)
            {
                store_ui_button_component.interactable = false;
            }
        }
        else
        {
            if (store_ui_button_component.interactable == false)
            {
                store_ui_button_component.interactable = true;
            }
        }
    }

    /// <summary>
    /// Hides the more-soon panel and the rate button along with the menu buttons, regardless of
    /// their flags.
    /// </summary>
    private void HidePlayAndLeaderBt()
    {
        play_button_ui.SetActive(false);
        leaderboard_button_ui.SetActive(false);
        share_button_ui.SetActive(false);
        HideMoreSoonUI();
        slider_canvas.SetActive(false);
        HideRateButton();
    }

    /// <summary>
    /// The more-soon panel returns only if show_more_soon_ui is set. The rate button returns only
    /// if the app is unrated and ShowRateButton's score check passes.
    /// </summary>
    private void ShowPlayAndLeaderboardBt()
    {
        play_button_ui.SetActive(true);
        leaderboard_button_ui.SetActive(true);
        share_button_ui.SetActive(true);
        if(show_more_soon_ui)
            ShowMoreSoonUI();
        slider_canvas.SetActive(true);
        if (Singleton.Instance.PointsManager.AppRated == false)
        {
            ShowRateButton();
        }
    }

    /// <summary>
    /// For example, 501 gives DARK, while 500 or 120 gives LIGHT.
    /// </summary>
    public void SetPoints(float _p)
    {
        current_points_text.text = _p.ToString();
        ChangePointUIColors(_p > color_ui_limit_change ? POINTS_UI_COLOR.DARK : POINTS_UI_COLOR.LIGHT);
    }

    /// <summary>
    /// Applies one palette to both the current and record score texts so they always match.
    /// </summary>
    public void ChangePointUIColors(POINTS_UI_COLOR _color)
    {
        switch (_color)
        {
            case POINTS_UI_COLOR.LIGHT:
                current_points_text.color = orig_color;
                record_points_text.color = orig_color;
                current_points_ui_color = POINTS_UI_COLOR.LIGHT;
                break;
            case POINTS_UI_COLOR.DARK:
                current_points_text.color = for_dark_bg_color;
                record_points_text.color = for_dark_bg_color;
                current_points_ui_color = POINTS_UI_COLOR.DARK;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Only the text changes; the color stays whatever SetPoints last chose.
    /// </summary>
    public void SetRecordPoints(float _p)
    {
        record_points_text.text = _p.ToString();
    }

    /// <summary>
    /// Enters the UI state first. Then every JHSampleButton under this canvas, inactive ones
    /// included, refreshes its unlocked state before the store becomes visible.
    /// </summary>
    public void ShowStoreCanvas()
    {
        Singleton.Instance.GameManager.ChangeState(JHGameManager.GAMESTATE.UI);
        JHSampleButton[] sample_buttons = GetComponentsInChildren<JHSampleButton>(true);
        foreach (JHSampleButton sb in sample_buttons)
        {
            sb.CheckIfUnlocked();
        }

        store_ui.SetActive(true);
        StoreButtonUI.SetActive(false);
        parabola_debug_ui.SetActive(true);
        HidePowerButtonUI();

        // Stops the particle without clearing is_cp_particle_playing, so HideStoreCanvas can
        // resume it.
        cp_button_particle.Stop();
        HideNoAdsButton();
        HideRateButton();

        Singleton.Instance.AudioManager.PlayUISound();
    }

    /// <summary>
    /// With the default false the game state is left as is, as in Start; true has GameManager
    /// restore the state that ShowStoreCanvas replaced. OnUIDisable fires in either case, before
    /// any state change.
    /// </summary>
    public void HideStoreCanvas(bool _return_to_previous_state = false)
    {
        store_ui.SetActive(false);
        StoreButtonUI.SetActive(true);
        parabola_debug_ui.SetActive(false);
        // ShowPowerButtonUI still applies the hard-mode and tutorial checks, so the button may
        // stay hidden.
        ShowPowerButtonUI();

        if (is_cp_particle_playing)
            cp_button_particle.Play();

        ShowNoAdsButton();

        Singleton.Instance.GameManager.OnUIDisable.Invoke();

        if(_return_to_previous_state)
        {
            Singleton.Instance.GameManager.ReturnToPreviousState();
        }
        Singleton.Instance.AudioManager.PlayUISound();
    }

    public void ShowPowerButtonUI()
    {
        if (Singleton.Instance.GameManager.Hardmode)
            return;

        if(cp_tutorial_active == false)
            power_button_ui.SetActive(true);
    }

    /// <summary>
    /// Ignores cp_tutorial_active so the tutorial can present the button, but still respects hard
    /// mode.
    /// </summary>
    public void ShowPowerButtonUIForTutorial()
    {
        if (Singleton.Instance.GameManager.Hardmode)
            return;

        power_button_ui.SetActive(true);
    }

    public void HidePowerButtonUI()
    {
        power_button_ui.SetActive(false);
    }

    /// <summary>
    /// Shows the fully white video-ad overlay on the power button and stops the free-checkpoint
    /// particle, flagging it off.
    /// </summary>
    public void ShowVideoAdUIForPowerButton()
    {
        video_ad_ui.GetComponent<Image>().color = Color.white;
        cp_button_particle.Stop();
        is_cp_particle_playing = false;
        power_button_ui.GetComponent<Image>().color = Color.white;
        video_ad_ui.SetActive(true);
    }

    public void HideVideoAdUIForPowerButton()
    {
        video_ad_ui.SetActive(false);
    }

    /// <summary>
    /// Hides the video overlay, plays the particle, records that it plays so the store can restore
    /// it, and plays the matching audio.
    /// </summary>
    public void ShowAvailableFreeCPUI()
    {
        if (Singleton.Instance.GameManager.Hardmode)
            return;

        HideVideoAdUIForPowerButton();

        power_button_ui.GetComponent<Image>().color = Color.white;
        cp_button_particle.Play();
        is_cp_particle_playing = true;
        Singleton.Instance.AudioManager.PlayFreeCheckPointAudio();
    }

    /// <summary>
    /// Stops the particle and dims the video overlay to half grey at half alpha, leaving the
    /// overlay active.
    /// </summary>
    public void SetPowerButtonUIToNeutral()
    {
        if (Singleton.Instance.GameManager.Hardmode)
            return;

        cp_button_particle.Stop();
        is_cp_particle_playing = false;
        power_button_ui.GetComponent<Image>().color = Color.white;
        video_ad_ui.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
    }

    /// <summary>
    /// Requires a record strictly above 100 in either mode: a normal record of 100 with a hard
    /// record of 101 still shows the button. This method never hides it.
    /// </summary>
    public void ShowRateButton()
    {
        if (Singleton.Instance.PointsManager.RecordPoints > 100 || Singleton.Instance.PointsManager.HcRecordPoints > 100)
            rate_button.SetActive(true);
    }

    public void HideRateButton()
    {
        rate_button.SetActive(false);
    }

    /// <summary>
    /// HideRateUI undoes this. The rate button comes back only if the app is still unrated.
    /// </summary>
    public void ShowRateUI()
    {
        rate_canvas.SetActive(true);
        HidePlayAndLeaderBt();

        StoreButtonUI.SetActive(false);
    }

    public void HideRateUI()
    {
        rate_canvas.SetActive(false);
        ShowPlayAndLeaderboardBt();

        StoreButtonUI.SetActive(true);
    }

    public void ShowMoreSoonUI()
    {
        more_soon_ui.SetActive(true);
    }
    public void HideMoreSoonUI()
    {
        more_soon_ui.SetActive(false);
    }

    /// <summary>
    /// AppRated is set before HideRateUI, so the ShowPlayAndLeaderboardBt call inside it does not
    /// show the rate button again.
    /// </summary>
    public void AppStoreLink()
    {
        Singleton.Instance.PointsManager.AppRated = true;
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
        HideRateUI();
        HideRateButton();
    }

    /// <summary>
    /// Follows the ShowStoreCanvas pattern: enters the UI state and hides the store, power and
    /// no-ads buttons while the panel is open.
    /// </summary>
    public void ShowWatchVideoForPowerUI()
    {
        Singleton.Instance.GameManager.ChangeState(JHGameManager.GAMESTATE.UI);
        store_button_ui.SetActive(false);
        HidePowerButtonUI();
        HideNoAdsButton();
        watch_video_for_power_UI.SetActive(true);
        video_button.SetActive(true);
    }

    /// <summary>
    /// Closes the panel but leaves video_button active. OnUIDisable fires before any return to the
    /// previous state.
    /// </summary>
    public void HideWatchVideoForPowerUI(bool _return_to_previous_state = false)
    {
        store_button_ui.SetActive(true);
        watch_video_for_power_UI.SetActive(false);
        ShowPowerButtonUI();
        ShowNoAdsButton();

        Singleton.Instance.GameManager.OnUIDisable.Invoke();

        if (_return_to_previous_state)
        {
            Singleton.Instance.GameManager.ReturnToPreviousState();
        }
        Singleton.Instance.AudioManager.PlayUISound();
    }

    /// <summary>
    /// The tabs exclude each other. Opening one disables its own tab button and hides the other
    /// panel, which re-enables that panel's button.
    /// </summary>
    public void ShowFreeSkinsTab()
    {
        free_skin_panel.SetActive(true);

        free_skin_panel_button.GetComponent<Button>().interactable = false;
        HideSpecialSkinsTab();
        Singleton.Instance.AudioManager.PlayUISound();
    }

    public void HideFreeSkinsTab()
    {
        free_skin_panel.SetActive(false);
        free_skin_panel_button.GetComponent<Button>().interactable = true;
    }
    public void ShowSpecialSkinsTab()
    {
        special_skin_panel.SetActive(true);
        special_skin_panel_button.GetComponent<Button>().interactable = false;
        HideFreeSkinsTab();
        Singleton.Instance.AudioManager.PlayUISound();
    }

    public void HideSpecialSkinsTab()
    {
        special_skin_panel.SetActive(false);
        special_skin_panel_button.GetComponent<Button>().interactable = true;
    }

    /// <summary>
    /// Leaves the button hidden once AdManager.NoAds is true.
    /// </summary>
    private void ShowNoAdsButton()
    {
        if (Singleton.Instance.AdManager.NoAds)
            return;

        no_ads_button_ui.SetActive(true);
    }

    public void HideNoAdsButton()
    {
        no_ads_button_ui.SetActive(false);
    }

    /// <summary>
    /// Can also be run from the inspector context menu. Application.systemLanguage selects one set
    /// of four strings, and any language without its own case falls back to the English set.
    /// </summary>
    [ContextMenu("Update Lang")]
    private void SetCorrectLangText()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Chinese:
                watch_video_text.text = "你必须走得更高！\n或者观看广告以获得免费检查点！";
                video_button_text.text = "视频";
                more_soon_text.text = "正在开发中！\n更多即将到来！\n感谢参与！";
                rate_app_text.text = "你喜欢这个游戏吗？\n请评价！\n谢谢！";
                break;
            case SystemLanguage.Dutch:
                watch_video_text.text = "Spring hoger!\nOf bekijk de video om een \u200B\u200Bgratis checkpoint te krijgen!";
                video_button_text.text = "video";
                more_soon_text.text = "In ontwikkeling!\nBinnenkort meer!\nBedankt voor het spelen!";
                rate_app_text.text = "Vind je dit spelletje leuk?\nBeoordeel alstublieft!\nDank je!";
                break;
            case SystemLanguage.English:
                watch_video_text.text = "Go Higher!\nor\nWatch a video to get a FREE checkpoint!";
                video_button_text.text = "video";
                more_soon_text.text = "Under Development!\nMore To Come Soon!\nThank You For Playing!";
                rate_app_text.text = "Do you like this game?\nPlease rate!\nThank you!";
                break;
            case SystemLanguage.French:
                watch_video_text.text = "Saute plus haut!\nOu\nRegardez la vidéo pour obtenir un point de contrôle gratuit!";
                video_button_text.text = "vidéo";
                more_soon_text.text = "En cours de développement!\nPlus à venir bientôt!\nMerci d'avoir joué!";
                rate_app_text.text = "Aimez-vous ce jeu?\nVeuillez noter s'il vous plaît!\nJe vous remercie!";
                break;
            case SystemLanguage.German:
                watch_video_text.text = "Spring höher!\nOder\nSehen Sie sich das Video an, um einen kostenlosen Checkpoint zu erhalten!";
                video_button_text.text = "video";
                more_soon_text.text = "In Entwicklung!\nMehr bald zu kommen!\nDanke fürs Spielen!";
                rate_app_text.text = "Magst du dieses Spiel?\nBitte bewerten!\nVielen Dank!";
                break;
            case SystemLanguage.Italian:
                watch_video_text.text = "Vai più in alto!\nOppure guarda il video per ottenere un checkpoint gratuito!";
                video_button_text.text = "video";
                more_soon_text.text = "In fase di sviluppo!\nPiù a venire presto!\nGrazie per aver giocato!";
                rate_app_text.text = "Ti piace questo gioco?\nDai un voto!\nGrazie!";
                break;
            case SystemLanguage.Japanese:
                watch_video_text.text = "あなたはもっと高く登らなければなりません！\n無料のチェックポイントを得るためにビデオを見てください！";
                video_button_text.text = "ビデオ";
                more_soon_text.text = "開発中で！\nもうすぐ！\nプレイしてくれてありがとう！";
                rate_app_text.text = "あなたはこのゲームが好きですか？\n評価してください！\nありがとうございました！";
                break;
            case SystemLanguage.Korean:
                watch_video_text.text = "당신은 더 높아야합니다!\n또는 무료 체크 포인트를 얻기 위해 비디오를보십시오!";
                video_button_text.text = "비디오";
                more_soon_text.text = "개발중인!\n더 많은 것을 곧!\n연주 해줘서 고마워!";
                rate_app_text.text = "이 게임이 마음에 드십니까?\n평가 바랍니다!\n고맙습니다!";
                break;
            case SystemLanguage.Norwegian:
                watch_video_text.text = "Gå høyere!\nEller se en video for å få et gratis kontrollpunkt!";
                video_button_text.text = "video";
                more_soon_text.text = "Under utvikling!\nMer til å komme snart!\nTakk for at du spiller!";
                rate_app_text.text = "Liker du dette spillet?\nVennligst vurder!\nTakk skal du ha!";
                break;
            case SystemLanguage.Portuguese:
                watch_video_text.text = "Vá mais alto!\nOu\nassista a um vídeo para obter um checkpoint grátis!";
                video_button_text.text = "vídeo";
                more_soon_text.text = "Em desenvolvimento!\nMais para vir logo!\nObrigado por jogar!";
                rate_app_text.text = "Você gosta deste jogo?\nPor favor avalie!\nObrigado!";
                break;
            case SystemLanguage.Spanish:
                watch_video_text.text = "Ve mas álto!\no\nMira un vídeo para conseguir un punto de control GRATIS!";
                video_button_text.text = "vídeo";
                more_soon_text.text = "¡En desarrollo!\n¡Más por venir pronto!\n¡Gracias por jugar!";
                rate_app_text.text = "¿Te gusta el juego?\n¡Por favor, valora!\n¡Gracias!";
                break;
            case SystemLanguage.ChineseSimplified:
                watch_video_text.text = "你必须走得更高！\n或者观看广告以获得免费检查点！";
                video_button_text.text = "视频";
                more_soon_text.text = "正在开发中！\n更多即将到来！\n谢谢你来玩！";
                rate_app_text.text = "你喜欢这个游戏吗？\n请评价！\n谢谢！";
                break;
            case SystemLanguage.ChineseTraditional:
                watch_video_text.text = "你必須走得更高！\n或者觀看廣告以獲得免費檢查點！";
                video_button_text.text = "視頻";
                more_soon_text.text = "正在開發中！\n更多即將到來！\n謝謝你來玩！";
                rate_app_text.text = "你喜歡這個遊戲嗎？\n請評價！\n謝謝！";
                break;
            default:
                watch_video_text.text = "Go Higher!\nor\nWatch a video to get a FREE checkpoint!";
                video_button_text.text = "video";
                more_soon_text.text = "Under Development!\nMore To Come Soon!\nThank You For Playing!";
                rate_app_text.text = "Do you like this game?\nPlease rate!\nThank you!";
                break;

        }
    }

    /// <summary>
    /// Inspector context-menu action that marks every JHSampleButton under this canvas, inactive
    /// ones included, as bought.
    /// </summary>
    [ContextMenu("Unlock All Skin")]
    private void UnlockAllSkins()
    {
        foreach (JHSampleButton sb in GetComponentsInChildren<JHSampleButton>(true))
        {
            sb.SetAsBought();
        }
    }


}
