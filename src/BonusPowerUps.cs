/*
 * Six UI pointer handlers, each of which turns a pointer release on its object into one
 * PlayerController power-up call: double jump, head start, blast, shield, speed booster or timer.
 * A release only acts while the linked Button's UI Button component is enabled, so disabling that
 * component blocks the power-up. Pointer down does nothing. Each class holds its own static
 * controller, shared by every instance of that class but not with the other classes.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PointerTrackerDoubleJump : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {


	/// <summary>
	/// Static, so every PointerTrackerDoubleJump in the scene calls the same controller object.
	/// </summary>
	public static PlayerController obj = new PlayerController();
	/// <summary>
	/// Must carry a UnityEngine.UI.Button component; otherwise GetComponent returns null and the
	/// enabled check throws on release.
	/// </summary>
	public GameObject Button;

	/// <summary>
	/// Left empty, but kept because Unity's event system delivers pointer-up only to the object
	/// that took the pointer-down.
	/// </summary>
	public void OnPointerDown(PointerEventData eventData)
	{
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		// The check reads the enabled flag at release time, so a button disabled between press and
		// release does not fire.
		if (Button.GetComponent<UnityEngine.UI.Button>().enabled) {
			obj.DoubleJumpFunction ();
		}
	}
}
public class PointerTrackerHeadStartButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {


	public static PlayerController obj = new PlayerController();
	public GameObject Button;

	public void OnPointerDown(PointerEventData eventData)
	{
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		if (Button.GetComponent<UnityEngine.UI.Button>().enabled) {
			// Same gate as the other handlers: nothing happens while the linked Button component
			// is disabled.
			obj.EnableHeadStartFunction ();
		}
	}
}
public class PointerTrackerRadiusBlast : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {


	public static PlayerController obj = new PlayerController();
	public GameObject Button;

	public void OnPointerDown(PointerEventData eventData)
	{
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		if (Button.GetComponent<UnityEngine.UI.Button>().enabled) {
			// Runs once per release, so a single tap sends exactly one blast request.
			obj.EnableBlastFunction ();
		}
	}
}
public class PointerTrackerShieldButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {


	public static PlayerController obj = new PlayerController();
	public GameObject Button;

	public void OnPointerDown(PointerEventData eventData)
	{
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		if (Button.GetComponent<UnityEngine.UI.Button>().enabled) {
			obj.EnableShieldFunction ();
		}
	}
}


public class PointerTrackerSpeedBooster : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {



	public static PlayerController obj = new PlayerController();
	public GameObject Button;

	public void OnPointerDown(PointerEventData eventData)
	{
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		if (Button.GetComponent<UnityEngine.UI.Button>().enabled) {
			obj.SpeedBoosterFunction ();
		}
	}
}
public class PointerTrackerTimerAttackButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {



	public static PlayerController obj = new PlayerController();
	public GameObject Button;

	public void OnPointerDown(PointerEventData eventData)
	{
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		if (Button.GetComponent<UnityEngine.UI.Button>().enabled) {
			obj.TimerPowerUpFunction ();
		}
	}
}
