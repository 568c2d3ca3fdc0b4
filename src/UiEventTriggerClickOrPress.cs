/*
 * Splits a press into a click or a hold at 0.2 s: a release before then fires onClick, while a
 * press still down after 0.2 s fires onDown, and its later release fires onUp.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems; 
using UnityEngine.Events; 

public class UiEventTriggerClickOrPress : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	public UnityEvent e_onClick;
	public UnityEvent e_onDown;
	public UnityEvent e_onUp;

	float lastDownTime;
	bool isDown;

	public void OnPointerDown(PointerEventData eventData) 
	{ 
		// Restarting discards the timer from any earlier press, so only the latest press can fire
		// onDown.
		StopCoroutine("IEnum_update");
		StartCoroutine("IEnum_update");

		lastDownTime = Time.time;

		isDown = true;
	}

	IEnumerator IEnum_update()
	{
		float t = 0;
		while(t < 0.2f)
		{
			t+= Time.deltaTime;
			yield return null;
		}
		if(isDown)
		{
			print("down");
			e_onDown.Invoke();
		}
	}

	public void OnPointerUp(PointerEventData eventData) 
	{ 
		isDown = false;
		if(Time.time - lastDownTime < 0.2f)
		{
			print("click");
			e_onClick.Invoke();
		}
		else
		{
			e_onUp.Invoke();
			print("up");
		}
	}
}
