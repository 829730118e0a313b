/*
 * Serializable record that the save manager writes to and reads from JSON; the position is kept as
 * three floats and rebuilt by GetPos.
 */
using UnityEngine;

[System.Serializable]
class PlayerData
{
    public float position_x;
    public float position_y;
    public float position_z;

    public JHSkinManager.SKIN my_skin;

    //Record Score
    public float record_score;
    public float hc_record_score;
    //CheckPoint Refresh Height Cost
    public float checkpoint_refresh;
    public float last_checkpoint_bought;
    //SKIN COMPARTIDAS
    public JHSkinManager.SKIN[] skins_shared = new JHSkinManager.SKIN[4];
    //RATED APP
    public bool app_rated = false;

    /// <summary>
    /// Takes only the position; the other fields are filled by the caller or by JSON overwrite.
    /// </summary>
    public PlayerData(Vector3 _p)
    {
        position_x = _p.x;
        position_y = _p.y;
        position_z = _p.z;
    }

    public Vector3 GetPos()
    {
        return new Vector3(position_x, position_y, position_z);
    }
}
