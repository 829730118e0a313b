/*
 * Shows one localized title object and hides the others, based on the device language that Unity
 * reports in Application.systemLanguage. The five title objects are assigned in the Inspector, and
 * SetTitle is the only method. Each call sets all five objects, so exactly one title ends up
 * active whatever state they were in before.
 */
using UnityEngine;

public class JHTitleSelector : MonoBehaviour
{
    /// <summary>
    /// Every branch of SetTitle uses all five references, so each one must be assigned in the
    /// Inspector before SetTitle runs.
    /// </summary>
    [SerializeField]
    private GameObject generic_title;
    [SerializeField]
    private GameObject simp_chinese_title;
    [SerializeField]
    private GameObject traditional_chinese_title;
    [SerializeField]
    private GameObject corean_title;
    [SerializeField]
    private GameObject jap_title;
    /// <summary>
    /// Each case writes all five objects rather than only the one to show, so the result never
    /// depends on which titles were active before.
    /// </summary>
    public void SetTitle()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.ChineseSimplified:
                this.generic_title.SetActive(false);
                this.simp_chinese_title.SetActive(true);
                this.traditional_chinese_title.SetActive(false);
                this.corean_title.SetActive(false);
                this.jap_title.SetActive(false);
                break;

            case SystemLanguage.Japanese:
                this.generic_title.SetActive(false);
                this.simp_chinese_title.SetActive(false);
                this.traditional_chinese_title.SetActive(false);
                this.corean_title.SetActive(false);
                this.jap_title.SetActive(true);
                break;

            case SystemLanguage.Korean:
                this.generic_title.SetActive(false);
                this.simp_chinese_title.SetActive(false);
                this.traditional_chinese_title.SetActive(false);
                this.corean_title.SetActive(true);
                this.jap_title.SetActive(false);
                break;

            // The plain Chinese value, which does not say which script is used, gets the
            // simplified title, the same as ChineseSimplified above.
            case SystemLanguage.Chinese:
                this.generic_title.SetActive(false);
                this.simp_chinese_title.SetActive(true);
                this.traditional_chinese_title.SetActive(false);
                this.corean_title.SetActive(false);
                this.jap_title.SetActive(false);
                break;

            case SystemLanguage.ChineseTraditional:
                this.generic_title.SetActive(false);
                this.simp_chinese_title.SetActive(false);
                this.traditional_chinese_title.SetActive(true);
                this.corean_title.SetActive(false);
                this.jap_title.SetActive(false);
                break;

            // Any other language, English included, falls back to the generic title.
            default:
                this.generic_title.SetActive(true);
                this.simp_chinese_title.SetActive(false);
                this.traditional_chinese_title.SetActive(false);
                this.corean_title.SetActive(false);
                this.jap_title.SetActive(false);
                break;
        }
    }
}
