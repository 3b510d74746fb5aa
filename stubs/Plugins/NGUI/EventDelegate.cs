// Stands in for NGUI's EventDelegate: a callback kept in a widget's event list (onClick, onChange, onFinished).
using System.Collections.Generic;

public class EventDelegate
{
	public delegate void Callback();

	private Callback callback;

	/// <summary>
	/// Removed from its list after it has run once.
	/// </summary>
	public bool oneShot;

	public EventDelegate(Callback call)
	{
		callback = call;
	}

	/// <summary>
	/// Runs the callback; false when there is none.
	/// </summary>
	public bool Execute()
	{
		if (callback == null)
		{
			return false;
		}
		callback();
		return true;
	}

	#region Lists

	/// <summary>
	/// Runs every delegate of the list in order, dropping the one-shot ones after their run.
	/// A callback may change the list while it runs.
	/// </summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
		{
			return;
		}
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del != null)
			{
				del.Execute();
			}
			if (i >= list.Count || list[i] != del)
			{
				continue;
			}
			if (del != null && del.oneShot)
			{
				list.RemoveAt(i);
				continue;
			}
			i++;
		}
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		return Add(list, callback, false);
	}

	/// <summary>
	/// Adds the callback unless the list holds it already; answers the list's delegate for it.
	/// </summary>
	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list == null)
		{
			return null;
		}
		foreach (EventDelegate existing in list)
		{
			if (existing != null && existing.callback == callback)
			{
				return existing;
			}
		}
		EventDelegate del = new EventDelegate(callback) { oneShot = oneShot };
		list.Add(del);
		return del;
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev)
	{
		Add(list, ev, ev.oneShot);
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
	{
		if (ev != null)
		{
			Add(list, ev.callback, oneShot);
		}
	}

	/// <summary>
	/// Takes the callback out of the list; false when it was not there.
	/// </summary>
	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		return list != null && list.RemoveAll(del => del != null && del.callback == callback) > 0;
	}

	#endregion
}
