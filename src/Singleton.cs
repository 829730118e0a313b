/*
 * Global registry of the game's managers and the current player, reached through Instance;
 * components assign themselves to its properties, as SocialManager does in Awake, and others read
 * them.
 */
using UnityEngine;

public class Singleton
{
    private static Singleton instance = null;
    public JHPlayer Player { get; set; }
    public JHGameManager GameManager { get; set; }
    public JHEditorModeManager EditorModeManager { get; set; }
    public JHTouchGamePlayControl TouchControl { get; set; }
    public JHSaveManager SaveManager { get; set; }
    public JHUICanvasManager CanvasManager { get; set; }
    public JHPointsManager PointsManager { get; set; }
    public JHPurchase PurchaseManager { get; set; }
    public AdsManager AdManager { get; set; }
    public JHAudioManager AudioManager { get; set; }
    public JHPlayServices PlayServices { get; set; }
    public JHGameAnalyticsEvents GameAnalyticsEventsJH { get; set; }
    public JHSkinManager SkinManager { get; set; }
    public SocialManager SocialManager { get; set; }

    /// <summary>
    /// The private constructor leaves Instance as the only way to get the object.
    /// </summary>
    private Singleton()
    {
    }

    public static Singleton Instance
    {
        get
        {
            // Created on first access; each property stays null until some component assigns it.
            if (instance == null)
            {
                instance = new Singleton();
            }
            return instance;
        }
    }
}
