// Stand-in for NGUI's EventDelegate (NGUI 3.0): a method of a MonoBehaviour named in the
// inspector and called back when a toggle changes or a tween finishes.

using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;

	public EventDelegate (MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
	}

	/// <summary>
	/// Calls the method (public or not, no parameters). Returns false when there is nothing to call.
	/// </summary>

	public bool Execute ()
	{
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
		MethodInfo mi = mTarget.GetType().GetMethod(mMethodName,
			BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
		if (mi == null) return false;
		mi.Invoke(mTarget, null);
		return true;
	}

	static public void Execute (List<EventDelegate> list)
	{
		if (list == null) return;
		// A callback may change the list, so it runs over a copy.
		foreach (EventDelegate del in list.ToArray())
			if (del != null) del.Execute();
	}
}
