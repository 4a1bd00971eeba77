// Stand-in for the NGUI toolkit: EventDelegate, a callback held in a list that an event runs.
using System.Collections.Generic;

public class EventDelegate
{
	public delegate void Callback();

	Callback callback;

	public EventDelegate(Callback callback)
	{
		this.callback = callback;
	}

	public void Execute()
	{
		if (callback != null) callback();
	}

	public static void Add(List<EventDelegate> list, Callback callback)
	{
		foreach (EventDelegate d in list)
		{
			if (d.callback == callback) return;
		}
		list.Add(new EventDelegate(callback));
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		return list.RemoveAll(d => d.callback == callback) > 0;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		// A copy, as a handler may add or remove handlers of the same list.
		foreach (EventDelegate d in list.ToArray()) d.Execute();
	}
}
