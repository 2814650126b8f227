using UnityEngine;

/// <summary>
/// Character choice on the "CharacterSelectionController" object. currentChracterIndicator runs
/// 1..7 in the order of Characters and of the outfit keys ModifyNinjaBody saves, and the chosen
/// name is saved as "SelectedCharacter" for the race.
/// </summary>
public class CharacterSelectionNew : MonoBehaviour
{
    public static int currentChracterIndicator;
    public GameObject[] Characters;
    static readonly string[] CharacterNames = { "Ninja", "Cowboy", "Clown", "BruceLee", "Bunny", "Witch", "FantasyGirl" };

    void Start()
    {
        currentChracterIndicator = System.Array.IndexOf(CharacterNames, PlayerPrefs.GetString("SelectedCharacter", "Ninja")) + 1;
        ShowCurrentCharacter();
    }

    public void NextCharacterClick()
    {
        currentChracterIndicator = currentChracterIndicator % CharacterNames.Length + 1;
        SaveCurrentCharacter();
    }

    public void PreviousCharacterClick()
    {
        currentChracterIndicator = (currentChracterIndicator + CharacterNames.Length - 2) % CharacterNames.Length + 1;
        SaveCurrentCharacter();
    }

    void SaveCurrentCharacter()
    {
        PlayerPrefs.SetString("SelectedCharacter", CharacterNames[currentChracterIndicator - 1]);
        ShowCurrentCharacter();
    }

    void ShowCurrentCharacter()
    {
        for (int i = 0; i < Characters.Length; i++)
        {
            Characters[i].SetActive(i == currentChracterIndicator - 1);
        }
    }
}
