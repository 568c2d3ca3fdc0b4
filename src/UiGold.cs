/*
 * Shows the gold total rounded to whole units with a G suffix and punches the element's scale on
 * every update.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiGold : MonoBehaviour
{
	public static UiGold ins;
	Text txt;

	void Awake()
	{
		txt = GetComponentInChildren<Text>();
		ins = this;
	}

	public void UpdateUI(float _gold)
	{
		LeanTween.scale(gameObject, Vector3.one * 1.5f, 0.5f).setEasePunch();
		txt.text = _gold.ToString("0") + "G";
	}
}
