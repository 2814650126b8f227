/*
 * Runs a shop where the diamond balance in PlayerPrefs buys single units of six powerups, each
 * kept in its own PlayerPrefs counter. Start shows the inspector prices and grants a one-time
 * starter stock and diamond bonus, guarded by the isfirstrun key. It then fills the count labels.
 * Each buy handler checks the balance, adds one to a counter, subtracts that price and refreshes
 * only that counter's label. The info handlers show a shared panel and swap in the matching
 * InfoTexts string.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemShop : MonoBehaviour
{
    /// <summary>
    /// Prices are whole diamonds set in the inspector, and firstRunPrize is the diamond bonus added
    /// once, on the first Start.
    /// </summary>
    public int shieldPrice,potionPrice,timePrice,doubleJumpPrice,boosterPrice, radiusPrice,firstRunPrize;
    public Text shiledText, potionText, timeText, doubleJumpText, boosterText, radiusText;

    /// <summary>
    /// These labels show the owned counts, as opposed to the price labels above.
    /// </summary>
    public Text shields,potions,times,doublejumps,boosters,radiuses;

    /// <summary>
    /// This panel is shared by every powerup's help text; the info handlers show it and
    /// onClickInfoClose hides it.
    /// </summary>
    public GameObject infobox;

    public Text infoText;

    // Start is called before the first frame update
    void Start()
    {
        infoText.text = "";
        shiledText.text = shieldPrice.ToString();
        potionText.text = potionPrice.ToString();
        timeText.text = timePrice.ToString();
        doubleJumpText.text = doubleJumpPrice.ToString();
        boosterText.text = boosterPrice.ToString();
        radiusText.text = radiusPrice.ToString();

        //on first run
        if(PlayerPrefs.GetInt("isfirstrun")==0)
        {
            // GetInt returns 0 for a key that was never set, so on a fresh install isfirstrun
            // reads 0 and this block runs; each grant is added to the stored count, not written
            // over it.
            PlayerPrefs.SetInt("TotalShields",PlayerPrefs.GetInt("TotalShields")+3);
            PlayerPrefs.SetInt("TotalPotions",PlayerPrefs.GetInt("TotalPotions")+2);
            PlayerPrefs.SetInt("TotalTimes",PlayerPrefs.GetInt("TotalTimes")+4);
            PlayerPrefs.SetInt("TotalDoubleJump",PlayerPrefs.GetInt("TotalDoubleJump")+7);
            PlayerPrefs.SetInt("TotalBoosters",PlayerPrefs.GetInt("TotalBoosters")+9);
            PlayerPrefs.SetInt("TotalRadius",PlayerPrefs.GetInt("TotalRadius")+5);
            PlayerPrefs.SetInt("TotalDiamonds",PlayerPrefs.GetInt("TotalDiamonds")+firstRunPrize);
            // The flag is set last, so later Starts skip the grants.
            PlayerPrefs.SetInt("isfirstrun",1);
            

        }

            // These reads come after the grant, so the first run already shows the starter stock.
            shields.text = PlayerPrefs.GetInt("TotalShields").ToString();
            potions.text = PlayerPrefs.GetInt("TotalPotions").ToString();
            times.text = PlayerPrefs.GetInt("TotalTimes").ToString();
            doublejumps.text = PlayerPrefs.GetInt("TotalDoubleJump").ToString();
            boosters.text = PlayerPrefs.GetInt("TotalBoosters").ToString();
            radiuses.text = PlayerPrefs.GetInt("TotalRadius").ToString();
    }

    public void onClickAddShield()
    {
        // The check is strictly greater: with a shieldPrice of 50, a balance of 50 buys nothing,
        // while 51 buys one shield and leaves 1.
        if(PlayerPrefs.GetInt("TotalDiamonds")>shieldPrice)
        {
        PlayerPrefs.SetInt("TotalShields",PlayerPrefs.GetInt("TotalShields")+1);
        PlayerPrefs.SetInt("TotalDiamonds",PlayerPrefs.GetInt("TotalDiamonds")-shieldPrice);
        // Only the count label is refreshed here; IAPStore's Update redraws the diamond total when
        // that component is running.
        shields.text = PlayerPrefs.GetInt("TotalShields").ToString();
        SoundManager._Instance.playSuccessSound();

        }


    }

    public void onClickAddPotion()
    {
        if(PlayerPrefs.GetInt("TotalDiamonds")>potionPrice)
        {
        PlayerPrefs.SetInt("TotalPotions",PlayerPrefs.GetInt("TotalPotions")+1);
        PlayerPrefs.SetInt("TotalDiamonds",PlayerPrefs.GetInt("TotalDiamonds")-potionPrice);
        potions.text = PlayerPrefs.GetInt("TotalPotions").ToString();
        SoundManager._Instance.playSuccessSound();

        }

    }

    public void onClickAddTime()
    {
        if(PlayerPrefs.GetInt("TotalDiamonds")>timePrice)
        {
        PlayerPrefs.SetInt("TotalTimes",PlayerPrefs.GetInt("TotalTimes")+1);
        PlayerPrefs.SetInt("TotalDiamonds",PlayerPrefs.GetInt("TotalDiamonds")-timePrice);
        times.text = PlayerPrefs.GetInt("TotalTimes").ToString();
        SoundManager._Instance.playSuccessSound();

        }

    }

    public void onClickAddDoubleJump()
    {
        if(PlayerPrefs.GetInt("TotalDiamonds")>doubleJumpPrice)
        {
        PlayerPrefs.SetInt("TotalDoubleJump",PlayerPrefs.GetInt("TotalDoubleJump")+1);
        PlayerPrefs.SetInt("TotalDiamonds",PlayerPrefs.GetInt("TotalDiamonds")-doubleJumpPrice);
        doublejumps.text = PlayerPrefs.GetInt("TotalDoubleJump").ToString();
        SoundManager._Instance.playSuccessSound();

        }
    }

    public void onClickAddBooster()
    {
       if(PlayerPrefs.GetInt("TotalDiamonds")>boosterPrice)
        {
        PlayerPrefs.SetInt("TotalBoosters",PlayerPrefs.GetInt("TotalBoosters")+1);
        PlayerPrefs.SetInt("TotalDiamonds",PlayerPrefs.GetInt("TotalDiamonds")-boosterPrice);
        boosters.text = PlayerPrefs.GetInt("TotalBoosters").ToString();
        SoundManager._Instance.playSuccessSound();

        }
    }

        public void onClickAddRadius()
    {
        // The radius buy follows the same rule as the other buys, with its counter stored under
        // TotalRadius.
        if(PlayerPrefs.GetInt("TotalDiamonds")>radiusPrice)
        {
        PlayerPrefs.SetInt("TotalRadius",PlayerPrefs.GetInt("TotalRadius")+1);
        PlayerPrefs.SetInt("TotalDiamonds",PlayerPrefs.GetInt("TotalDiamonds")-radiusPrice);
        radiuses.text = PlayerPrefs.GetInt("TotalRadius").ToString();
        SoundManager._Instance.playSuccessSound();

        }
    }


    /// <summary>
    /// This hides the panel without clearing infoText, so the panel keeps the last text until
    /// another info button replaces it.
    /// </summary>
    public void onClickInfoClose()
    {
        infobox.SetActive(false);
    }

    public void onClickShieldInfo()
    {
        // The panel is activated before the text is swapped, so pressing another info button while
        // the panel is open only replaces the text.
        infobox.SetActive(true);
        infoText.text = InfoTexts.shieldinfo;
    }
     public void onClickPotionInfo()
    {
        infobox.SetActive(true);
        infoText.text = InfoTexts.potioninfo;
    }
    public void onClickTimeInfo()
    {
        infobox.SetActive(true);
        infoText.text = InfoTexts.timeinfo;
    }
    public void onClickDoubleJumpInfo()
    {
        infobox.SetActive(true);
        infoText.text = InfoTexts.doublejumpinfo;
    }
    public void onClickBoosterInfo()
    {
        infobox.SetActive(true);
        infoText.text = InfoTexts.boosterinfo;
    }
    public void onClickRadiusInfo()
    {
        infobox.SetActive(true);
        infoText.text = InfoTexts.radiiusinfo;
    }
}
