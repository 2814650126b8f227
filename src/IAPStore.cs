/*
 * Keeps a diamond balance in the PlayerPrefs key TotalDiamonds, the key that ItemShop spends from.
 * Start writes each package size into its label once. Update re-reads the stored balance every
 * frame, so the label follows changes made by any script. Each package handler adds its fixed
 * amount to the stored balance, builds a MobileNativeMessage with that amount and plays the shared
 * success sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class IAPStore : MonoBehaviour
{

    public Text totalDiamonds;
    public Text package1text;
    public Text package2text;
    public Text package3text;

    public int Package1Diamonds;
    public int Package2Diamonds;
    public int Package3Diamonds;
    
    // Start is called before the first frame update
    void Start()
    {
        package1text.text = Package1Diamonds + " Diamonds";
        package2text.text = Package2Diamonds + " Diamonds";
        package3text.text = Package3Diamonds + " Diamonds";
    }

    // Update is called once per frame
    void Update()
    {
          totalDiamonds.text= PlayerPrefs.GetInt("TotalDiamonds").ToString();
    }

    public void onClickPackage1()
    {

        // This reads the stored int, adds to it and writes it back: a balance of 120 plus a
        // Package1Diamonds of 50 stores 170.
        PlayerPrefs.SetInt("TotalDiamonds", PlayerPrefs.GetInt("TotalDiamonds")+Package1Diamonds);

        new MobileNativeMessage("Purchase successful",  Package1Diamonds + " diamonds were added");

        SoundManager._Instance.playSuccessSound();
   
    }


    public void onClickPackage2()
    {

        PlayerPrefs.SetInt("TotalDiamonds", PlayerPrefs.GetInt("TotalDiamonds")+Package2Diamonds);

        new MobileNativeMessage("Purchase successful",  Package2Diamonds + " diamonds were added");

        SoundManager._Instance.playSuccessSound();
   
    }


    public void onClickPackage3()
    {

        PlayerPrefs.SetInt("TotalDiamonds", PlayerPrefs.GetInt("TotalDiamonds")+Package3Diamonds);

        new MobileNativeMessage("Purchase successful",  Package3Diamonds + " diamonds were added");
        
        SoundManager._Instance.playSuccessSound();
   
    }



}
