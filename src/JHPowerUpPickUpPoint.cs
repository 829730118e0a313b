/*
 * Spawns the stored power-up prefab here each time play starts, unless the last copy still exists.
 */
using UnityEngine;

public class JHPowerUpPickUpPoint : MonoBehaviour
{
    #region VariablesDeDatos
    public GameObject my_powerup; //powerup que tiene recogido
    private GameObject powerup_created;
    #endregion

    #region Funciones_De_Unity
    // Start is called before the first frame update
    void Start()
    {
        Singleton.Instance.GameManager.OnPlaying.AddListener(CreateMyPowerUp);
    }

    #endregion

    #region FuncionesPropias
    public void CreateMyPowerUp()
    {
        // Unity's null check passes once the earlier copy was destroyed by pickup, so a new one
        // spawns.
        if(powerup_created == null)
        {
            powerup_created = Instantiate(my_powerup, transform.position, Quaternion.identity);
        }
    }
    #endregion
}
