/*
 * Persists player progress as JSON in one file under the persistent data path. Save gathers spawn
 * position, skin, record scores, checkpoint cost data, shared skins and the rating flag from other
 * managers into a PlayerData, and runs on application quit. Load runs in Start, after managers
 * registered in Awake, pushes saved values back and then raises OnLoaded. Shared skins live in a
 * list here between saves.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Events;

public class JHSaveManager : MonoBehaviour
{

    /// <summary>
    /// When false, Load does nothing, so play starts from scene defaults.
    /// </summary>
    [SerializeField] private bool load_data = true;

    //eventos
    public UnityEvent OnLoaded = new UnityEvent();

    //saved skins
    List<JHSkinManager.SKIN> shared_skins_list = new List<JHSkinManager.SKIN>();

    private void Awake()
    {
        Singleton.Instance.SaveManager = this;
    }

    // Start is called before the first frame update
    private void Start()
    {
        Load();
    }

    //SHARED SKINS
    public void AddSharedSkin(JHSkinManager.SKIN _s)
    {
        // Adds without checking for duplicates; callers can test with CheckIfSkinAlreadyShared
        // first.
        shared_skins_list.Add(_s);
    }
    public bool CheckIfSkinAlreadyShared(JHSkinManager.SKIN _s)
    {
        return shared_skins_list.Contains(_s);
    }

    //save
    public void Save()
    {
    PlayerData data = new PlayerData(Singleton.Instance.GameManager.PlayerSpawnPos.position);
    data.my_skin = Singleton.Instance.SkinManager.CurrentSkinEnum;
    data.record_score = Singleton.Instance.PointsManager.RecordPoints;
    data.hc_record_score = Singleton.Instance.PointsManager.HcRecordPoints;
    data.checkpoint_refresh = Singleton.Instance.PointsManager.HeightCost;
    data.last_checkpoint_bought = Singleton.Instance.PointsManager.LastHeightBought;
    //Skins shared
    data.skins_shared = shared_skins_list.ToArray();
    //Rated App
    data.app_rated = Singleton.Instance.PointsManager.AppRated;

    // Each save replaces the whole file.
    File.WriteAllText(Application.persistentDataPath + "/jhp.dat", JsonUtility.ToJson(data));
    }

    //load
    public void Load()
    {
        //desactivar para editor
        if(!load_data)
        return;

        // With no file, nothing is applied and OnLoaded is not raised.
        if(File.Exists(Application.persistentDataPath + "/jhp.dat"))
        {
            PlayerData data = new PlayerData(Vector3.zero);

            try
            {
                // Overwrite fills the existing object, so fields missing from the JSON keep their
                // defaults; malformed text throws ArgumentException and aborts with nothing
                // applied.
                JsonUtility.FromJsonOverwrite(File.ReadAllText(Application.persistentDataPath + "/jhp.dat"), data);
            }
            catch(System.ArgumentException)
            {
                return;
            }

            Singleton.Instance.GameManager.PlayerSpawnPos.position = data.GetPos();
            Singleton.Instance.SkinManager.CurrentSkinAsset = Singleton.Instance.SkinManager.GetSkinAsset(data.my_skin);
            Singleton.Instance.PointsManager.RecordPoints = data.record_score;
            Singleton.Instance.PointsManager.HcRecordPoints = data.hc_record_score;
            Singleton.Instance.PointsManager.LastHeightBought = data.last_checkpoint_bought;
            Singleton.Instance.PointsManager.HeightCost = data.checkpoint_refresh;
            //Rated APP
            Singleton.Instance.PointsManager.AppRated = data.app_rated;
            // Called after all point values are set, so the points manager works from loaded data.
            Singleton.Instance.PointsManager.UpdatePointsAfterLoad();
            //Skins shared
            shared_skins_list.Clear();
            // Cleared first so a second load does not append duplicates.
            if(data.skins_shared != null)
                shared_skins_list.AddRange(data.skins_shared);
            //evento
            OnLoaded.Invoke();
        }
    }

    private void OnApplicationQuit()
    {
        Save();
        Debug.Log("Application Quit");
    }
    
    /// <summary>
    /// Editor context-menu action; deletes the save file only if it exists.
    /// </summary>
    [ContextMenu("Delete Data")]
    public void DeleteData()
    {
        if(File.Exists(Application.persistentDataPath + "/jhp.dat"))
        {
            File.Delete(Application.persistentDataPath + "/jhp.dat");
        }
    }
    
}
