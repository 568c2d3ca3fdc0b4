/*
 * Holds references to the tool and ingredient slots of a crafting panel, along with its craft
 * click handler.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiCraft : MonoBehaviour
{
	public UiSlot uiSlot_tools;
	public UiSlot uiSlot_ingredients;

	public void OnClick_craft()
	{
		
	}
}
