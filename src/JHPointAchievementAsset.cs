/*
 * Achievement asset met when the saved record points reach min_number_to_compare.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Point Achievement", menuName = "ScriptableObjects/PointAchievementAsset", order = 1)]
public class JHPointAchievementAsset : JHAchievementAsset
{
    [SerializeField] private float min_number_to_compare;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    /// <summary>
    /// Each call recomputes achieved: with a threshold of 500, a record of 500 unlocks the
    /// achievement at full progress, while 499 sets achieved to false.
    /// </summary>
    public override bool CheckCondition()
    {
        if (Singleton.Instance.PointsManager.RecordPoints >= min_number_to_compare)
        {
            Singleton.Instance.PlayServices.UnlockAchievement(id, 100.0f);
            achieved = true;
            return true;
        }
        else
        {
            achieved = false;
            return false;
        }
    }
}
