/*
 * Drives an on-screen power button for the checkpoint power. Each frame outside hard mode it makes
 * the button interactable only while a checkpoint is usable and the player is nearly still. It
 * then picks a watch-video look or a free look, depending on whether points cover the height cost.
 * A click either moves the checkpoint or, when points fall short outside the tutorial, sets up a
 * rewarded video. The height cost is recomputed whenever play starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class JHUIPowerButton : MonoBehaviour
{
    private enum POWERTOBUY {SHIELD = 0, CHECKPOINT = 1};
    //data
    [SerializeField] private POWERTOBUY power;

    /// <summary>
    /// Tracks which look the canvas shows, so each canvas call is made only on a change rather than
    /// every frame.
    /// </summary>
    private enum CP_STATE{FREE = 0, VIDEO = 1, NEUTRAL = 2 };
    private Button ui_button;
    private JHPlayer player;
    JHPointsManager points_manager;
    private CP_STATE current_cp_state = CP_STATE.NEUTRAL;

    //cost
    [SerializeField] private float height_offset_cost = 20;
    JHGameManager game_manager;

    // Start is called before the first frame update
    void Start()
    {
        ui_button = GetComponent<Button>();
        GetComponent<Button>().onClick.AddListener(CheckWhatToDo);
        game_manager = Singleton.Instance.GameManager;
        // The height cost is refreshed through the game manager's OnPlaying event.
        game_manager.OnPlaying.AddListener(UpdateHeightCost);
        points_manager = Singleton.Instance.PointsManager;
    }

    // Update is called once per frame
    void Update()
    {
        //desactivar logica de points asegurarse que siempre es interactuable
        if(game_manager.Hardmode)
        return;

        //si hay checkpoint, cambiar el boton
        if(power == POWERTOBUY.CHECKPOINT && Singleton.Instance.Player != null)
        {
            // Tested against null first because the player object is destroyed on death.
            player = Singleton.Instance.Player;
            if(ui_button.isActiveAndEnabled)
            {    
                // When the checkpoint is not usable, the button keeps its last interactable state
                // and look.
                if(Singleton.Instance.GameManager.CheckPointUsable)
                {
                    //si el player esta quieto
                    if(player.MyRigidbody.velocity.magnitude <= 0.01f)
                    {
                        //UI VIDEO 
                        if(!ui_button.interactable )
                        {
                            // The placement sound plays only on the frame the button turns
                            // interactable, not on every frame the player stays still.
                            ui_button.interactable = true;
                            //sonido
                            Singleton.Instance.AudioManager.PlayCanPlaceCPSound();
                        }
                        
                        VideoAdUiVisibilityLogic();
                    }
                    else
                    //UI NEUTRAL
                    if(ui_button.interactable)
                    {
                        // Moving faster than 0.01, say at 0.02, makes the button non-interactable
                        // and neutral.
                        ui_button.interactable = false;
                        SetVideoAdUiToNeutral();
                    }
                }
            }
        }

    }

    #region CP_VideoLogicUi
    private void VideoAdUiVisibilityLogic()
    {
        // Video look when points are below the height cost and the checkpoint tutorial is off;
        // during the tutorial the free look shows even without enough points.
        if(points_manager.Points < points_manager.HeightCost && !Singleton.Instance.CanvasManager.CPTutorialActive)
        {
            ShowVideoAdUi();
            return;
        }
        
        HideVideoAdUi();
    }
    private void ShowVideoAdUi()
    {
        if(current_cp_state == CP_STATE.NEUTRAL || current_cp_state == CP_STATE.FREE)
        {
            current_cp_state = CP_STATE.VIDEO;
            Singleton.Instance.CanvasManager.ShowVideoAdUIForPowerButton();
        }
    }
    private void HideVideoAdUi()
    {
        if(current_cp_state == CP_STATE.NEUTRAL || current_cp_state == CP_STATE.VIDEO)
        {
            current_cp_state = CP_STATE.FREE;
            Singleton.Instance.CanvasManager.ShowAvailableFreeCPUI();
        }
    }
    private void SetVideoAdUiToNeutral()
    {
        if(current_cp_state == CP_STATE.FREE || current_cp_state == CP_STATE.VIDEO )
        {
            current_cp_state = CP_STATE.NEUTRAL;
            Singleton.Instance.CanvasManager.SetPowerButtonUIToNeutral();
        }
    }
    #endregion

    #region CP_BuyLogic

    private void CheckWhatToDo()
    {
        //sonido
        Singleton.Instance.AudioManager.PlayUISound();

        switch(power)
        {
            // Same test as VideoAdUiVisibilityLogic, so the click does what the button shows.
            case POWERTOBUY.CHECKPOINT:
                //comprobar si puede colocar el checkpoint
                if(points_manager.Points < points_manager.HeightCost && !Singleton.Instance.CanvasManager.CPTutorialActive)
                {
                    // The reward type is stored on the ads manager before the video prompt opens.
                    Singleton.Instance.AdManager.RewardToGive = AdsManager.TYPEOFREWARD.CHECKPOINT;
                    Singleton.Instance.CanvasManager.ShowWatchVideoForPowerUI();
                    Singleton.Instance.GameAnalyticsEventsJH.SendPlayerClickCheckpointButCantPlaceEvent();
                }
                else
                {
                    if(Singleton.Instance.CanvasManager.CPTutorialActive)
                    {
                        // Tutorial use is reported before the move, and in the tutorial the
                        // checkpoint moves even if points fall short.
                        Singleton.Instance.GameManager.OnCPTutoUsed.Invoke();
                    }

                    Singleton.Instance.GameManager.MoveCheckPoint();
                    //analytics
                    Singleton.Instance.GameAnalyticsEventsJH.SendPlayerClickCheckpointEvent();
                }
            break;
        }
    }
    #endregion

    public void UpdateHeightCost()
    {
        // Cost is the last bought height plus the offset: last bought 35 with the default offset
        // of 20 gives 55.
        points_manager.HeightCost = height_offset_cost + points_manager.LastHeightBought;
    }

    public void UpdateLastHeightBought()
    {
        // Stores the current points as the new baseline, then raises the cost from there.
        points_manager.LastHeightBought = Singleton.Instance.PointsManager.Points;
        UpdateHeightCost();
    }
}
