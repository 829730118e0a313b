/*
 * Data asset pairing a skin enum with its sprite, death particle prefab and particle type.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Skin", menuName = "ScriptableObjects/Skin", order = 1)]
public class JHSkinAsset : ScriptableObject
{
    public JHSkinManager.SKIN skin;
    public Sprite skin_sprite;
    public GameObject particle_prefab;
    public JHSkinManager.DEATHPARTICLES skin_particle;
}
