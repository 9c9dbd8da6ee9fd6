/*
 * Queues notification texts and shows them in arrival order on one label through a single
 * coroutine, then hides the label once the queue is empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Shows notifications on its label one after another, each for DisplayTime seconds.
/// </summary>
public class InfoText : MonoBehaviour
{
	public static InfoText Instance;

	public UILabel Label;
	public float DisplayTime = 2f;

	private Queue<string> notifications = new Queue<string>();
	private bool showing;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		Label.enabled = false;
	}

	public void ShowNotification(string text)
	{
		notifications.Enqueue(text);
		// While a run is showing, new text only joins the queue, and the running loop picks it up,
		// so two coroutines never share the label.
		if (!showing)
			StartCoroutine(ShowNotifications());
	}

	private IEnumerator ShowNotifications()
	{
		showing = true;
		while (notifications.Count > 0)
		{
			Label.text = notifications.Dequeue();
			Label.enabled = true;
			yield return new WaitForSeconds(DisplayTime);
		}
		Label.enabled = false;
		showing = false;
	}
}
