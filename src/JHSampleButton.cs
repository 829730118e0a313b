/*
 * Shop button for one skin, unlocked in one of three ways: a store purchase when money_unlock is
 * set, a social share when share_unlock is set, or otherwise reaching price in record points.
 * CheckIfUnlocked sets the lock, price and tick icons from saved state; a click runs UseSkin,
 * which buys, shares or selects as the mode requires. Selecting goes through the skin manager,
 * which remembers the last selected button so only one tick shows, and either changes the live
 * player's skin or stores the choice.
 */
using UnityEngine;
using UnityEngine.UI;

public class JHSampleButton : MonoBehaviour
{
    public Button my_button;
    public Text price_text;
    public Image my_image;

    [SerializeField] private Image lock_image;
    [SerializeField] private Image tick_image;
    [SerializeField] private Image share_image; //we use this when we unlock this skin by sharing on social media
    [SerializeField] private int price;
    [SerializeField] private bool bought;

    [SerializeField] private bool money_unlock;
    [SerializeField] private bool share_unlock;

    public JHSkinAsset skin_asset;

    /// <summary>
    /// Outside store mode the price text shows the serialized price; share skins swap it for the
    /// share icon.
    /// </summary>
    private void Awake()
    {
        if (!money_unlock)
        {
            price_text.text = price.ToString();
        }
        if (share_unlock)
        {
            share_image.gameObject.SetActive(true);
            price_text.gameObject.SetActive(false);
        }
    }

    private void Start()
    {
        my_button.onClick.AddListener(UseSkin);
    }

    public void SetAsBought()
    {
        if (money_unlock && !bought)
        {
            bought = true;
            Unlock();
            // Clearing listeners before re-adding leaves UseSkin as the single listener added from
            // code.
            my_button.onClick.RemoveAllListeners();
            my_button.onClick.AddListener(UseSkin);
        }
        if (share_unlock && !bought)
        {
            bought = true;
            Unlock();
            my_button.onClick.RemoveAllListeners();
            my_button.onClick.AddListener(UseSkin);
        }
    }

    public void SetItemPrice(string _price)
    {
        price_text.text = _price;
    }

    public void BuyFromStore()
    {
        if (bought)
            return;

        Singleton.Instance.PurchaseManager.BuyNonConsumableSkin(skin_asset.skin);
    }

    /// <summary>
    /// Store skins stay clickable while locked so a tap can start the purchase; other locked skins
    /// can't be clicked.
    /// </summary>
    private void Lock()
    {
        lock_image.gameObject.SetActive(true);
        if (!money_unlock)
        {
            my_button.interactable = false;
            return;
        }
        my_button.interactable = true;
    }

    private void Unlock()
    {
        lock_image.gameObject.SetActive(false);
        my_button.interactable = true;
        if (bought)
        {
            price_text.gameObject.SetActive(false);
            share_image.gameObject.SetActive(false);
        }
        // The skin already in use gets the tick through UseSkin; any other unlocked skin loses it.
        if (Singleton.Instance.SkinManager.CurrentSkinAsset == skin_asset)
        {
            UseSkin();
        }
        else
        {
            DeselectSkin();
        }
    }

    private void UseSkin()
    {
        if (money_unlock)
        {
            if (!bought)
            {
                BuyFromStore();
                return;
            }
        }
        else if (!bought)
        {
            if (share_unlock)
            {
                Singleton.Instance.SocialManager.ShareScore(SharingFinished);
                return;
            }

            // Points mode: with price 300, a record of 250 leaves the skin unbought, while 300
            // marks it bought on this button.
            if (Singleton.Instance.PointsManager.RecordPoints < price)
                return;

            bought = true;
            price_text.gameObject.SetActive(false);
        }

        // Only one button shows a tick: the previous selection is cleared before this one is
        // recorded.
        if (Singleton.Instance.SkinManager.PreviousSkinSelected != null)
        {
            Singleton.Instance.SkinManager.PreviousSkinSelected.DeselectSkin();
            Singleton.Instance.SkinManager.PreviousSkinSelected = this;
        }
        else
        {
            Singleton.Instance.SkinManager.PreviousSkinSelected = this;
        }

        tick_image.gameObject.SetActive(true);

        // Without a player the choice goes straight to the skin manager's current skin asset.
        if (Singleton.Instance.Player != null)
        {
            Singleton.Instance.Player.ChangeSkin(skin_asset);
            Singleton.Instance.AudioManager.PlayUISound();
            Singleton.Instance.SkinManager.StartSkinSelectedTimer();
        }
        else
        {
            Singleton.Instance.SkinManager.CurrentSkinAsset = skin_asset;
            Singleton.Instance.AudioManager.PlayUISound();
            Singleton.Instance.SkinManager.StartSkinSelectedTimer();
        }
    }

    /// <summary>
    /// Share callback: saving the shared skin lets later CheckIfUnlocked calls treat it as bought;
    /// it then selects the skin like UseSkin but plays no UI sound.
    /// </summary>
    private void SharingFinished()
    {
        Singleton.Instance.SaveManager.AddSharedSkin(skin_asset.skin);
        bought = true;
        price_text.gameObject.SetActive(false);
        share_image.gameObject.SetActive(false);

        //use it
        if (Singleton.Instance.SkinManager.PreviousSkinSelected != null)
        {
            Singleton.Instance.SkinManager.PreviousSkinSelected.DeselectSkin();
            Singleton.Instance.SkinManager.PreviousSkinSelected = this;
        }
        else
        {
            Singleton.Instance.SkinManager.PreviousSkinSelected = this;
        }

        tick_image.gameObject.SetActive(true);

        if (Singleton.Instance.Player != null)
        {
            Singleton.Instance.Player.ChangeSkin(skin_asset);
            Singleton.Instance.SkinManager.StartSkinSelectedTimer();
        }
        else
        {
            Singleton.Instance.SkinManager.CurrentSkinAsset = skin_asset;
            Singleton.Instance.SkinManager.StartSkinSelectedTimer();
        }
    }

    private void DeselectSkin()
    {
        tick_image.gameObject.SetActive(false);
    }

    public void CheckIfUnlocked()
    {
        if (money_unlock)
        {
            if (bought)
            {
                Unlock();
            }
            else
            {
                Lock();
            }
        }
        else
        {
            // Share skins are always unlocked so a tap can share; bought only decides whether the
            // price and share icon are hidden.
            if (share_unlock)
            {
                if (Singleton.Instance.SaveManager.CheckIfSkinAlreadyShared(skin_asset.skin))
                {
                    bought = true;
                }
                Unlock();
            }
            else 
            if (Singleton.Instance.PointsManager.RecordPoints >= price)
            {
                Unlock();
            }
            else
            {
                // Below the threshold, a skin already bought by points on this button stays
                // usable.
                if (!bought)
                {
                    Lock();
                }
                else
                {
                    Unlock();
                }
            }
        }
    }
}
