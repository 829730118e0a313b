/*
 * Builds, once in Awake, pooled objects for each skin: three inactive containers of physics
 * fragments cut from the skin's sprite, and for each distinct death-particle type, three inactive
 * particle instances. Two dictionaries keyed by skin and by particle type hold the pools, and the
 * Get methods hand out an instance for the currently selected skin asset. It also times how long
 * the current skin has been played, restarting the timer whenever the elapsed time is read.
 */
using System.Collections.Generic;
using UnityEngine;

public class JHSkinManager : MonoBehaviour
{

    #region Properties
    public Dictionary<SKIN, SlicesPool> dictionary_slices_pool = new Dictionary<SKIN, SlicesPool>();
    public Dictionary<DEATHPARTICLES, DeathParticlesPool> dictionary_dead_particles_pool = new Dictionary<DEATHPARTICLES, DeathParticlesPool>();

    public SKIN CurrentSkinEnum { get { return CurrentSkinAsset.skin; } }

    public JHSkinAsset CurrentSkinAsset
    {
        get { return current_skin_asset; }
        set { current_skin_asset = value; }
    }

    public JHSampleButton PreviousSkinSelected { get; set; }

    #endregion

    #region Enum

    public enum SKIN
    {
        DEFAULT,
        RED,
        GREEN,
        MULTICOLOR,
        BLACK,
        ILUMINATI,
        MING_VASE,
        CHICKEN,
        EIGHTBALL,
        PENGUIN,
        USAFOOTBALL,
        EUFOOTBALL,
        BASEBALL,
        MINION,
        GLASSWATTER,
        BASKETBALL,
        BANANA,
        DIAMOND,
        APPLE,
        PEAR,
        PINEAPPLE,
        BALDY,
        SMILEY,
        VASE,
        ICECUBE,
        CAT,
        CANELA,
        DOGE,
        DOG,
        NONE
    }

    public enum DEATHPARTICLES
    {
        DEFAULT,
        FEATHERS,
        MULTICOLOR,
        DOGE,
    }
    #endregion

    private void Awake()
    {
        // The containers must exist before CreateAllSlices, which parents every fragment and
        // particle under them.
        skin_pool = new GameObject();
        particle_pool = new GameObject();

        skin_pool.name = "skin_pool";
        particle_pool.name = "particle_pool";

        Singleton.Instance.SkinManager = this;

        CreateAllSlices();
    }

    public long TimePlayingWithSkin
    {
        get
        {
            // Whole seconds since the timer last started: started at 30 and read at 95.7 gives 95
            // - 30 = 65. Reading also restarts the timer, so two reads in a row give the time
            // between them.
            long x = (long)Time.time - time_playing_with_skin;
            StartSkinSelectedTimer();

            return x;
        }
    }

    private void Start()
    {
        StartSkinSelectedTimer();
    }

    public void StartSkinSelectedTimer()
    {
        time_playing_with_skin = (long)Time.time;
    }

    public GameObject GetSlicesFromMySkin()
    {
        // The indexer throws KeyNotFoundException when the current skin had no entry in
        // skin_assets at Awake, since no pool was built for it.
        return dictionary_slices_pool[CurrentSkinEnum].GetFreeSlice();
    }

    public GameObject GetParticleFromMySkin()
    {
        return dictionary_dead_particles_pool[current_skin_asset.skin_particle].GetFreeParticles();
    }

    public JHSkinAsset GetSkinAsset(SKIN _skin)
    {
        // Linear search returning the first asset with that skin, or null when none matches.
        JHSkinAsset temp = null;
        for (int i = 0; i < skin_assets.Length; i++)
        {
            if (skin_assets[i].skin == _skin)
            {
                temp = skin_assets[i];
                break;
            }
        }

        return temp;
    }

    private void CreateAllSlices()
    {
        for (int i = 0; i < skin_assets.Length; i++)
        {
            SlicesPool new_slices_pool = new SlicesPool();

            new_slices_pool.my_skin_type = skin_assets[i].skin;

            // Three copies per skin, matching the fixed size of SlicesPool's array.
            for (int j = 0; j < 3; j++)
            {
                GameObject temp = CreateSlices(skin_assets[i].skin_sprite);
                temp.name = skin_assets[i].skin.ToString();

                new_slices_pool.slices_pool[j] = temp;
                temp.transform.SetParent(skin_pool.transform);
            }

            // Skins sharing a particle type share one pool, built from the first such asset's
            // prefab.
            CreateParticle(skin_assets[i]);

            // Add throws if two assets name the same skin.
            dictionary_slices_pool.Add(skin_assets[i].skin, new_slices_pool);
        }
    }

    private void CreateParticle(JHSkinAsset _my_asset)
    {
        if (dictionary_dead_particles_pool.ContainsKey(_my_asset.skin_particle)) return;

        DeathParticlesPool new_p_pool = new DeathParticlesPool();

        for (int j = 0; j < 3; j++)
        {
            GameObject temp = Object.Instantiate(_my_asset.particle_prefab);
            temp.SetActive(false);
            temp.name = _my_asset.particle_prefab.name;

            new_p_pool.particle_pool[j] = temp;
            temp.transform.SetParent(particle_pool.transform);
        }

        dictionary_dead_particles_pool.Add(_my_asset.skin_particle, new_p_pool);
    }

    private GameObject CreateSlices(Sprite _sprite)
    {
        GameObject go_container = new GameObject();

        go_container.SetActive(false);

        SourceSprite = _sprite;

        float PixelsToUnits = 4f;
        // Tile edge in pixels from the texture height; the int division happens before conversion,
        // so 64 pixels and 8 rows give 8, and 65 would too. Columns reuse this size, so tiles are
        // square. GetPixel below needs a readable texture.
        float size = SourceSprite.texture.height / NumberOfRows;

        TileSprites = new Sprite[NumberOfColumns, NumberOfRows];

        for (int x = 0; x < NumberOfColumns; x++)
        {
            for (int y = 0; y < NumberOfRows; y++)
            {
                // Only tiles whose centre pixel is fully opaque produce a fragment, so transparent
                // areas give none.
                if (SourceSprite.texture.GetPixel((int)(x * size + size / 2), (int)(y * size + size / 2)).a >= 1f)
                {
                    // With size 8, tile x 2, y 3 samples pixel (20, 28) and, if opaque, cuts the
                    // 8-by-8 rect starting at (16, 24).
                    Rect TileRect = new Rect(x * size, y * size, size, size);
                    TileSprites[x, y] = Sprite.Create(SourceSprite.texture, TileRect, Vector2.zero, PixelsToUnits);

                    GameObject go = new GameObject("Tile-" + x.ToString() + "-" + y.ToString());
                    go.transform.SetParent(go_container.transform);

                    SpriteRenderer renderer = go.AddComponent<SpriteRenderer>();
                    renderer.sprite = TileSprites[x, y];

                    // Tiles are a quarter unit apart, shifted back by half the grid span: with 8
                    // columns, x 0 sits at -1 and x 7 at 0.75.
                    go.transform.position = new Vector3(x / PixelsToUnits - (NumberOfColumns / (PixelsToUnits * 2)), y / PixelsToUnits - (NumberOfRows / (PixelsToUnits * 2)));
                    
                    go.AddComponent<Rigidbody2D>();
                    go.AddComponent<BoxCollider2D>();

                    go.GetComponent<Rigidbody2D>().mass = 2;
                    go.GetComponent<Rigidbody2D>().angularDrag = 0;
                    // Fragments get their own layer by name; NameToLayer returns -1 if no such
                    // layer is defined.
                    go.layer = LayerMask.NameToLayer("Fragments");
                }
            }
        }

        go_container.AddComponent<JHSlicesController>().InitializeSlices(skin_pool.transform);
        return go_container;
    }
    #region Slices

    private GameObject skin_pool;
    private GameObject particle_pool;

    private long time_playing_with_skin;

    [SerializeField]
    private JHSkinAsset[] skin_assets;
    [SerializeField]
    private JHSkinAsset current_skin_asset;

    /// <summary>
    /// Scratch fields overwritten by each CreateSlices call.
    /// </summary>
    Sprite[,] TileSprites;
    public int NumberOfColumns;
    public int NumberOfRows;

    Sprite SourceSprite;
    #endregion
}

public class SlicesPool
{
    public JHSkinManager.SKIN my_skin_type;

    public GameObject[] slices_pool = new GameObject[3];

    public GameObject GetFreeSlice()
    {
        // Hands out the first inactive object; when all three are active the first one is reused
        // even though it is in use.
        for (int i = 0; i < slices_pool.Length; i++)
            if (slices_pool[i].activeInHierarchy == false) return slices_pool[i];   

        return slices_pool[0];
    }
}

public class DeathParticlesPool
{
    public JHSkinManager.DEATHPARTICLES my_particle_type;

    public GameObject[] particle_pool = new GameObject[3];

    public GameObject GetFreeParticles()
    {
        for (int i = 0; i < particle_pool.Length; i++)
            if (particle_pool[i].activeInHierarchy == false) return particle_pool[i];

        return particle_pool[0];
    }
}
