/*
 * Holds the help text for the six powerups as static strings, which ItemShop copies into its info
 * box label when an info button is pressed.
 */
using UnityEngine;

public class InfoTexts : MonoBehaviour
{
    /// <summary>
    /// The embedded \n characters set where the label breaks lines, and the blank line separates
    /// the description from the usage hint.
    /// </summary>
    public static string shieldinfo =
                    "Applying a shield during \ngameplay protects you\nfrom other players' attacks.\n\n" +
                    "How to use:\nPress shield icon during\ngameplay";

    public static string potioninfo =
                    "Applying a potion during \ngameplay gives you\na headstart.\n\n" +
                    "How to use:\nPress potion icon during\ngameplay";
    
     public static string timeinfo =
                    "Using the time\npowerup stops other\nplayers for a while.\n\n" +
                    "How to use:\nPress clock icon during\ngameplay";

    public static string doublejumpinfo =
                    "Double jump powerup\ngives you a jump\nboost\n\n" +
                    "How to use:\nPress shoe icon during\ngameplay";

    public static string boosterinfo =
                    "Applying booster powerup\ngives you a speed\nbooster for a while\n\n" +
                    "How to use:\nPress thunder icon during\ngameplay";

    /// <summary>
    /// ItemShop.onClickRadiusInfo reads this string under this spelling.
    /// </summary>
    public static string radiiusinfo =
                    "Applying this powerup\nwill stun other players\naround you for a while\n\n" +
                    "How to use:\nPress skull icon during\ngameplay";
}
