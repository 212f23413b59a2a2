/*
 * Turns a button press into hiding a set of objects. Start sets the Selectable to swap sprites and
 * adds an EventTrigger with click, down and up entries. Down and click deactivate every object in
 * disableObjects, and up reactivates them. The enter and exit handlers disable and enable the same
 * list, but Start adds no entries that lead to them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Studio;


public class PressedEffectController : MonoBehaviour
{
	// Add the All Object which we need to disable while pressing this object...
	
	[Header("All the objects that gonna disable when pressed")]
	[SerializeField] List<GameObject> disableObjects;
	
	
	// To Change the image of this object when we pressed the object...
	[SerializeField] Sprite normalSprite;
	[SerializeField] Sprite pressedSprite;

	[SerializeField] Selectable selectable;

	void Start()
	{
		
		// Without a Selectable, Start returns before any EventTrigger is added, so pressing never
		// hides or restores the listed objects.
		if(selectable == null)
		{
			Debug.Log("Error not able to intract with it");
			return;
		}
				
		selectable.transition = Selectable.Transition.SpriteSwap;
		// The disabled and highlighted states both reuse normalSprite, so only the pressed state
		// looks different.
		SpriteState currentSpriteState = new SpriteState();
		currentSpriteState.disabledSprite = normalSprite;
        currentSpriteState.pressedSprite = pressedSprite;
        currentSpriteState.highlightedSprite = normalSprite;
		selectable.spriteState = currentSpriteState;
		
		
		// A new EventTrigger is added at runtime, so the three entries below are the only ones
		// that route to this component.
		EventTrigger trigger = gameObject.AddComponent<EventTrigger>();
        
        EventTrigger.Entry  pointerClick = new EventTrigger.Entry();
        pointerClick.eventID = EventTriggerType.PointerClick;
        // The cast assumes the event data is a PointerEventData, which is what pointer events
        // pass.
        pointerClick.callback.AddListener((data) => { OnPointerClickDelegate((PointerEventData)data); });
        trigger.triggers.Add(pointerClick);
		
		EventTrigger.Entry  pointerDown = new EventTrigger.Entry();
        pointerDown.eventID = EventTriggerType.PointerDown;
        pointerDown.callback.AddListener((data) => { OnPointerDownDelegate((PointerEventData)data); });
        trigger.triggers.Add(pointerDown);
		
		EventTrigger.Entry  pointerUp = new EventTrigger.Entry();
        pointerUp.eventID = EventTriggerType.PointerUp;
        pointerUp.callback.AddListener((data) => { OnPointerUpDelegate((PointerEventData)data); });
        trigger.triggers.Add(pointerUp);
	}
	
	private void OnPointerClickDelegate(PointerEventData data)
    {
        // The input module sends PointerUp before PointerClick, so after a full click this runs
        // last and the objects end up inactive.
        disableObjects.ForEach(x => x.SetActive(false));
    }
	
	
	
	private void OnPointerDownDelegate(PointerEventData data)
    {
		
		disableObjects.ForEach(x => x.SetActive(false));
    }
	
	
	
	private void OnPointerEnterDelegate(PointerEventData data)
	{
		
		disableObjects.ForEach(x => x.SetActive(false));
	}
	
	private void OnPointerUpDelegate(PointerEventData data)
    {
        
		// Every listed object is reactivated on release, whatever its state was before the press.
		disableObjects.ForEach(x => x.SetActive(true));
    }
	
	private void OnPointerExitDelegate(PointerEventData data)
	{
		
		disableObjects.ForEach(x => x.SetActive(true));
	}
}
