using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The multiplayer lobby scene as the game holds it: the manager with its scene PhotonView and audio,
/// one object per panel it switches (inactive until it shows them), the track dropdown, the two input
/// fields, the room-row prefab and the "LoadingPanel" with its countdown.
/// </summary>
public class LobbyScene
{
    public const int ViewID = 1;
    public Lobby2ManagerScript lobby;
    public LoadingPanel loading;

    public static LobbyScene Build()
    {
        var go = new GameObject("LobbyManager", typeof(Lobby2ManagerScript), typeof(AudioSource), typeof(PhotonView));
        go.GetComponent<PhotonView>().viewID = ViewID;
        var l = go.GetComponent<Lobby2ManagerScript>();
        var panelObject = new GameObject("LoadingPanel", typeof(LoadingPanel));
        panelObject.SetActive(false);
        var lp = panelObject.GetComponent<LoadingPanel>();
        lp.LoadingTime = 60;
        lp.Timer = Label("Timer", panelObject);
        lp.LoadingText = new GameObject("LoadingText");
        lp.LoadingText.transform.SetParent(panelObject.transform);
        l.LoadingPanel = panelObject;
        l.LP = lp;
        foreach (var f in typeof(Lobby2ManagerScript).GetFields(BindingFlags.Public | BindingFlags.Instance))
            if (f.FieldType == typeof(GameObject) && f.GetValue(l) == null)
            {
                var panel = new GameObject(f.Name);
                panel.SetActive(false);
                f.SetValue(l, panel);
            }
        l.RoomsListPanel.transform.SetParent(l.LobbyPanel.transform);
        l.RoomsListPanel.SetActive(true);
        l.audio = go.GetComponent<AudioSource>();
        l.BriefCaseSound = new AudioClip();
        l.dropDownMenu = new GameObject("Dropdown", typeof(Dropdown)).GetComponent<Dropdown>();
        l.RoomNameField = new GameObject("RoomNameField", typeof(InputField)).GetComponent<InputField>();
        l.NameStartingPanel = new GameObject("NameField", typeof(InputField)).GetComponent<InputField>();
        l.TempText = new GameObject("TempText", typeof(Text)).GetComponent<Text>();

        var row = new GameObject("Row_Room", typeof(RectTransform), typeof(Row_Room_Container_Script));
        var r = row.GetComponent<Row_Room_Container_Script>();
        r.Number = Label("Number", row); r.Name = Label("Name", row); r.Players = Label("Players", row); r.Status = Label("Status", row);
        l.Row_Room = Engine.MakePrefab(row).GetComponent<Row_Room_Container_Script>();

        return new LobbyScene { lobby = l, loading = lp };
    }

    /// <summary>A UI text under parent.</summary>
    public static Text Label(string name, GameObject parent)
    {
        var t = new GameObject(name, typeof(RectTransform), typeof(Text));
        t.transform.SetParent(parent.transform);
        return t.GetComponent<Text>();
    }

    /// <summary>The rows the list shows now, top to bottom.</summary>
    public Row_Room_Container_Script[] Rows => lobby.RoomsListPanel.GetComponentsInChildren<Row_Room_Container_Script>(true);
}
