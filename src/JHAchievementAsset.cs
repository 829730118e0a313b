/*
 * Base achievement asset holding an id and an achieved flag; subclasses override CheckCondition,
 * which here always reports false.
 */
using UnityEngine;

public class JHAchievementAsset : ScriptableObject
{
    public string id;
    [SerializeField] protected bool achieved;

    public bool IsAchieved { get { return achieved; } }

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public virtual bool CheckCondition()
    {
        return false;
    }
}
