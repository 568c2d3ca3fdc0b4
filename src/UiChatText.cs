/*
 * Keeps a short rolling chat log and rebuilds the whole Text from it on every new message, with
 * the newest line last.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UiChatText : MonoBehaviour
{
	[SerializeField] Text txt_chat;

	List<string> msgs = new List<string>();

	public void AddMsg(string _msg)
	{
		msgs.Add(_msg);
		// Trimming at five keeps at most four lines, so a fifth message drops the oldest.
		if(msgs.Count >= 5)
		{
			msgs.RemoveAt(0);
		}
		txt_chat.text = string.Empty;
		for(int i=0; i<msgs.Count; ++i)
		{
			if(i == 0)
			{
				txt_chat.text += msgs[i];
				continue;
			}
			txt_chat.text += '\n' + msgs[i];
		}
	}

	public void Clear()
	{
		msgs.Clear();
		txt_chat.text = string.Empty;
	}
}
