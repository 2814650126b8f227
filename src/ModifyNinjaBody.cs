/*
 * Shows one of several body variants on a character, lets buttons cycle through them, and saves
 * the choice per character in PlayerPrefs. Start reads the saved 1-based index under a key chosen
 * by which character name the object's name contains. Update then shows the matching entry of
 * Bodies every frame and hides the rest. The click handlers move the index with wrap-around, play
 * a sound, and write it back under a key chosen by CharacterSelectionNew.currentChracterIndicator,
 * so a choice saved this way is read back only when both pick the same character.
 */
using UnityEngine;

public class ModifyNinjaBody : MonoBehaviour
{
    public AudioSource audioOne;

    public GameObject[] Bodies;

    /// <summary>
    /// 1-based: 1 selects Bodies[0] and Bodies.Length selects the last entry. A value of 0 or one
    /// above Bodies.Length matches no loop index, so Update changes nothing.
    /// </summary>
    public int BodyIndicator;

    private void Start()
    {
        // Found by object name here, which replaces any value assigned in the Inspector. It plays
        // on every Next or Previous click, even when the index does not change.
        audioOne = GameObject.Find("CharacterSelectionController").GetComponent<AudioSource>();
        // These checks are not exclusive, so a name containing two character names ends with the
        // later key. A name matching none keeps the Inspector value, and a missing key defaults to
        // body 1.
        if (gameObject.name.Contains("Ninja"))
        {
            BodyIndicator = PlayerPrefs.GetInt("NinjaCurrentBody", defaultValue: 1);
        }
        if (gameObject.name.Contains("Cowboy"))
        {
            BodyIndicator = PlayerPrefs.GetInt("CowboyCurrentBody", defaultValue: 1);
        }
        if (gameObject.name.Contains("Clown"))
        {
            BodyIndicator = PlayerPrefs.GetInt("ClownCurrentBody", defaultValue: 1);
        }
        if (gameObject.name.Contains("BruceLee"))
        {
            BodyIndicator = PlayerPrefs.GetInt("BruceLeeCurrentBody", defaultValue: 1);
        }
        if (gameObject.name.Contains("Bunny"))
        {
            BodyIndicator = PlayerPrefs.GetInt("BunnyCurrentBody", defaultValue: 1);
        }
        if (gameObject.name.Contains("Witch"))
        {
            BodyIndicator = PlayerPrefs.GetInt("WitchCurrentBody", defaultValue: 1);
        }
        if (gameObject.name.Contains("FantasyGirl"))
        {
            BodyIndicator = PlayerPrefs.GetInt("FantasyGirlCurrentBody", defaultValue: 1);
        }
    }

    private void Update()
    {
        // The outer loop only acts when i equals BodyIndicator, and then the inner loop activates
        // Bodies[i-1] and deactivates every other entry. Example: with 3 bodies and BodyIndicator
        // 2, Bodies[1] is shown and Bodies[0] and Bodies[2] are hidden.
        for (int i = 1; i <= Bodies.Length; i++)
        {
            if (BodyIndicator != i)
            {
                continue;
            }
            for (int j = 1; j <= Bodies.Length; j++)
            {
                if (j == i)
                {
                    Bodies[j - 1].SetActive(value: true);
                }
                else
                {
                    Bodies[j - 1].SetActive(value: false);
                }
            }
        }
    }

    /// <summary>
    /// Advances to the next body, wrapping from the last back to 1. Example with 3 bodies: 1
    /// becomes 2, and 3 becomes 1. If BodyIndicator is already above Bodies.Length, neither branch
    /// runs and nothing is saved.
    /// </summary>
    public void NextBodyClick()
    {
        audioOne.Play();
        if (BodyIndicator < Bodies.Length)
        {
            BodyIndicator++;
            // Indicator values 1 to 7 map in order to the Ninja, Cowboy, Clown, BruceLee, Bunny,
            // Witch and FantasyGirl keys. Any other value changes the index in memory only.
            if (CharacterSelectionNew.currentChracterIndicator == 1)
            {
                PlayerPrefs.SetInt("NinjaCurrentBody", BodyIndicator);
            }
            if (CharacterSelectionNew.currentChracterIndicator == 2)
            {
                PlayerPrefs.SetInt("CowboyCurrentBody", BodyIndicator);
            }
            if (CharacterSelectionNew.currentChracterIndicator == 3)
            {
                PlayerPrefs.SetInt("ClownCurrentBody", BodyIndicator);
            }
            if (CharacterSelectionNew.currentChracterIndicator == 4)
            {
                PlayerPrefs.SetInt("BruceLeeCurrentBody", BodyIndicator);
            }
            if (CharacterSelectionNew.currentChracterIndicator == 5)
            {
                PlayerPrefs.SetInt("BunnyCurrentBody", BodyIndicator);
            }
            if (CharacterSelectionNew.currentChracterIndicator == 6)
            {
                PlayerPrefs.SetInt("WitchCurrentBody", BodyIndicator);
            }
            if (CharacterSelectionNew.currentChracterIndicator == 7)
            {
                PlayerPrefs.SetInt("FantasyGirlCurrentBody", BodyIndicator);
            }
        }
        else if (BodyIndicator == Bodies.Length)
        {
            // Wraps from the last body to the first and saves it with the same indicator-to-key
            // mapping.
            BodyIndicator = 1;
            if (CharacterSelectionNew.currentChracterIndicator == 1)
            {
                PlayerPrefs.SetInt("NinjaCurrentBody", BodyIndicator);
            }
            if (CharacterSelectionNew.currentChracterIndicator == 2)
            {
                PlayerPrefs.SetInt("CowboyCurrentBody", BodyIndicator);
            }
            if (CharacterSelectionNew.currentChracterIndicator == 3)
            {
                PlayerPrefs.SetInt("ClownCurrentBody", BodyIndicator);
            }
            if (CharacterSelectionNew.currentChracterIndicator == 4)
            {
                PlayerPrefs.SetInt("BruceLeeCurrentBody", BodyIndicator);
            }
            if (CharacterSelectionNew.currentChracterIndicator == 5)
            {
                PlayerPrefs.SetInt("BunnyCurrentBody", BodyIndicator);
            }
            if (CharacterSelectionNew.currentChracterIndicator == 6)
            {
                PlayerPrefs.SetInt("WitchCurrentBody", BodyIndicator);
            }
            if (CharacterSelectionNew.currentChracterIndicator == 7)
            {
                PlayerPrefs.SetInt("FantasyGirlCurrentBody", BodyIndicator);
            }
        }
    }

    /// <summary>
    /// Steps back one body, wrapping from 1 to Bodies.Length. Example with 3 bodies: 2 becomes 1,
    /// and 1 becomes 3. A value of 0 or below matches neither branch and is left as it is.
    /// </summary>
    public void PreviousBodyClick()
    {
        audioOne.Play();
        if (BodyIndicator > 1)
        {
            BodyIndicator--;
            if (CharacterSelectionNew.currentChracterIndicator == 1)
            {
                PlayerPrefs.SetInt("NinjaCurrentBody", BodyIndicator);
            }
            if (CharacterSelectionNew.currentChracterIndicator == 2)
            {
                PlayerPrefs.SetInt("CowboyCurrentBody", BodyIndicator);
            }
            if (CharacterSelectionNew.currentChracterIndicator == 3)
            {
                PlayerPrefs.SetInt("ClownCurrentBody", BodyIndicator);
            }
            if (CharacterSelectionNew.currentChracterIndicator == 4)
            {
                PlayerPrefs.SetInt("BruceLeeCurrentBody", BodyIndicator);
            }
            if (CharacterSelectionNew.currentChracterIndicator == 5)
            {
                PlayerPrefs.SetInt("BunnyCurrentBody", BodyIndicator);
            }
            if (CharacterSelectionNew.currentChracterIndicator == 6)
            {
                PlayerPrefs.SetInt("WitchCurrentBody", BodyIndicator);
            }
            if (CharacterSelectionNew.currentChracterIndicator == 7)
            {
                PlayerPrefs.SetInt("FantasyGirlCurrentBody", BodyIndicator);
            }
        }
        else if (BodyIndicator == 1)
        {
            // Wraps from the first body to the last and saves it with the same indicator-to-key
            // mapping as above.
            BodyIndicator = Bodies.Length;
            if (CharacterSelectionNew.currentChracterIndicator == 1)
            {
                PlayerPrefs.SetInt("NinjaCurrentBody", BodyIndicator);
            }
            if (CharacterSelectionNew.currentChracterIndicator == 2)
            {
                PlayerPrefs.SetInt("CowboyCurrentBody", BodyIndicator);
            }
            if (CharacterSelectionNew.currentChracterIndicator == 3)
            {
                PlayerPrefs.SetInt("ClownCurrentBody", BodyIndicator);
            }
            if (CharacterSelectionNew.currentChracterIndicator == 4)
            {
                PlayerPrefs.SetInt("BruceLeeCurrentBody", BodyIndicator);
            }
            if (CharacterSelectionNew.currentChracterIndicator == 5)
            {
                PlayerPrefs.SetInt("BunnyCurrentBody", BodyIndicator);
            }
            if (CharacterSelectionNew.currentChracterIndicator == 6)
            {
                PlayerPrefs.SetInt("WitchCurrentBody", BodyIndicator);
            }
            if (CharacterSelectionNew.currentChracterIndicator == 7)
            {
                PlayerPrefs.SetInt("FantasyGirlCurrentBody", BodyIndicator);
            }
        }
    }
}
