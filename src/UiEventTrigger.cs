/*
 * Tells a single click, a long press, a double click and a click-then-hold apart on one UI
 * element, using a timing coroutine that the first press starts. A second press inside the first
 * 0.25 s window switches to a further 0.2 s window. Whether the pointer is still down when a
 * window ends decides which event fires. Releasing after a long press or a click-then-hold fires
 * its own up event.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.EventSystems; 
using UnityEngine.Events; 
 
public class UiEventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	public UnityEvent e_onClick;

	public UnityEvent e_onDown;
	public UnityEvent e_onClickDown;

	public UnityEvent e_onDoubleClick;

	public UnityEvent e_onUp;
	public UnityEvent e_onClickDownUp;

	bool isDown;
	bool isSecondClick;
	bool canUpdate = true; 
	bool isPointDown;
	bool isPointClickDown;

	public void OnPointerDown(PointerEventData eventData) 
	{ 
		isDown = true;
		// canUpdate is false while a sequence is being timed, so a press at that point counts as
		// the second click.
		if(canUpdate)
		{
			isSecondClick = false;
			StopCoroutine("IEnum_update");
			StartCoroutine("IEnum_update");
		}
		else
		{
			isSecondClick = true;
		}
	}

	IEnumerator IEnum_update()
	{
		isPointDown = false;
		canUpdate = false;
		float t = 0;
		while(true)
		{
			t += Time.deltaTime;
			// After 0.25 s with no second press, a pointer still down means a long press and a
			// released one means a click.
			if(t > 0.25f)
			{
				if(isDown)
				{
					isPointDown = true;
					print("down...");
					e_onDown.Invoke();
				}
				else
				{
					print("click...");
					e_onClick.Invoke();
				}
				break;
			}
			if(isSecondClick)
			{
				t = 0;
				while(true)
				{
					t += Time.deltaTime;
					if(t > 0.2f)
					{
						if(isDown)
						{
							print("click and press");
							isPointClickDown = true;
							e_onClickDown.Invoke();
						}
						else
						{
							print("double click");
							e_onDoubleClick.Invoke();
						}
						break;
					}

					yield return null;

				}
				break;
			}
			yield return null;
		}
		// Resetting these lets the next press begin a new sequence.
		isSecondClick = false;
		canUpdate = true;
	}

	// Hiding the object stops the timing coroutine, so the next press starts a fresh sequence.
	void OnDisable()
	{
		canUpdate = true;
	}

	public void OnPointerUp(PointerEventData eventData) 
	{ 
		isDown = false;
		if(isPointDown)
		{
			e_onUp.Invoke();
		}
		if(isPointClickDown)
		{
			isPointClickDown = false;
			e_onClickDownUp.Invoke();
		}
	}
}
