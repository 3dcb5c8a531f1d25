/*
 * Shows a stack of timed text lines. AddText adds a message that lives baseTime seconds.
 * SlowUpdate repeats every slowUpdateRate seconds while the object is active: it counts every
 * message down, prints the living ones and hides the object once none remain.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class LootJournal : MonoBehaviour
{

	List<LootMessage> _messages;

	public List<LootMessage> messages {
		get { 
			if (_messages == null) {
				_messages = new List<LootMessage> ();	
			}
			return _messages;
		}
	}

	Text _text;
	public Image ImageRes;
	public Text text {
		get {
			if (_text == null) { 
				_text = GetComponentInChildren<Text> ();
			}
			return _text;
		}
	}

	public float baseTime = 5f;

	public float slowUpdateRate = 1f;

	// Use this for initialization
	void Start ()
	{
		if (messages.Count > 0) {
			messages.Clear();
		}
		foreach(LootMessage m in messages){
			m.time = baseTime;
		}
		InvokeRepeating ("SlowUpdate", slowUpdateRate, slowUpdateRate);
	}

	void SlowUpdate()
	{
		if (gameObject.activeInHierarchy) {
			StringBuilder sb = new StringBuilder ();
			for (int i = 0; i < messages.Count; ++i) {
				messages [i].time -= slowUpdateRate;
				if (messages [i].time > 0) {
					sb.AppendLine (messages [i].text);
					continue;
				}
				messages.RemoveAt (i);
				// Stepping back keeps the element that shifted into slot i from being skipped
				// after RemoveAt.
				i--;
			}
			if (messages.Count > 0) {
				text.text = sb.ToString ();
			} else {
				Hide();
			}
		}
	}

	public void Hide(){
		messages.Clear();
		this.gameObject.SetActive(false);
	}

	public void AddText(string str, bool on){
		this.gameObject.SetActive (on);
		AddText (str);
	}

	public void AddText (string str)
	{
		messages.Add (new LootMessage (str, baseTime));
		// This immediate update also spends one tick of the new message while the object is
		// active: with baseTime 5 and rate 1 it starts at 4 and disappears on the fourth later
		// tick.
		SlowUpdate ();
	}
}

public class LootMessage {
	public string text;
	public float time;

	public LootMessage ()
	{
	}

	public LootMessage (string txt, float tm)
	{
		text = txt;
		time = tm;
	}
}
