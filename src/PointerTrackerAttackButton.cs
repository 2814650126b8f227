/*
 * A pointer release calls TriggerAttackFunction on a static Attack instance shared by every
 * component of this class.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PointerTrackerAttackButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

	public static Attack obj = new Attack();

	public void OnPointerDown(PointerEventData eventData)
	{
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		obj.TriggerAttackFunction();
	}
}
