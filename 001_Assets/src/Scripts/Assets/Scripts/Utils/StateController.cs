/*
 * Declares attributes that tag handler methods with controller ids and message names, plus a
 * simple queue of state names. StateActionAttribute holds a list of ids and checks membership in
 * AppliesTo. ReceivesAttribute and RespondsToAttribute copy their message names and default the
 * controller to 0. StateQueue wraps an ArrayList: Add appends, Push inserts at the front, Shift
 * removes the head, and Pull returns its name.
 */
using System.Collections;
using System;

[AttributeUsage(AttributeTargets.Method)]
public class StateActionAttribute : System.Attribute
{
	public int[] states;
	
	/// <summary>
	/// With no arguments, the method applies to controller 0 only.
	/// </summary>
	public StateActionAttribute()
	{
		states = new int[1];
		states[0] = 0;
	}
	public StateActionAttribute(params int[] activeStates)
	{
		// The ids are copied element by element into a new array.
		states = new int[activeStates.Length];
		for (int j=0; j < states.Length; j++) states[j] = activeStates[j];
	}
	
	/// <summary>
	/// Linear scan that is true if any listed id equals the given controller id.
	/// </summary>
	public bool AppliesTo(int id)
	{
		for (int j=0; j < states.Length; j++) {
			if (states[j] == id) return true;
		};
		return false;
	}
}

[AttributeUsage(AttributeTargets.Method)]
public class ReceivesAttribute : System.Attribute
{
	public string[] msg;
	public int controller;
	
	public ReceivesAttribute(int controllerID, params string[] newMessages)
	{
		msg = new string[newMessages.Length];
		System.Array.Copy(newMessages, 0, msg, 0, msg.Length);
		controller = controllerID;
	}
	
	public ReceivesAttribute(params string[] newMessages)
	{
		msg = new string[newMessages.Length];
		System.Array.Copy(newMessages, 0, msg, 0, msg.Length);
		controller = 0;
	}
}

[AttributeUsage(AttributeTargets.Method)]
public class RespondsToAttribute : System.Attribute
{
	public int controller;
	public string[] messages;
	
	public RespondsToAttribute(int newController, params string[] newMessages)
	{
		messages = new string[newMessages.Length];
		System.Array.Copy(newMessages, 0, messages, 0, newMessages.Length);
		controller = newController;
	}
	
	public RespondsToAttribute(params string[] newMessages)
	{
		messages = new string[newMessages.Length];
		System.Array.Copy(newMessages, 0, messages, 0, newMessages.Length);
		controller = 0;
	}
}

public class StateQueueElem
	{
		public string stateName;
		
		public StateQueueElem(string newStateName)
		{
			stateName = newStateName;
		}
	};

public class StateQueue
{
	private ArrayList queue;
	
	public StateQueue()
	{
		queue = new ArrayList();
	}
	
	/// <summary>
	/// Peeks at the first element without removing it, returning null when the queue is empty.
	/// </summary>
	public StateQueueElem head
	{
		get {
			if(queue.Count > 0) {
				return (StateQueueElem)queue[0];
			} else {
				return null;
			}
		}
	}
	
	public bool empty
	{
		get {return queue.Count == 0;}
	}
	
	public void Add(StateQueueElem elem)
	{
		queue.Add(elem);
	}
	
	public void Add(string elemName)
	{
		queue.Add(new StateQueueElem(elemName));
	}
	
	/// <summary>
	/// Removes and returns the front element, or returns null when the queue is empty.
	/// </summary>
	public StateQueueElem Shift()
	{
		if(queue.Count > 0) {
			StateQueueElem res = (StateQueueElem)queue[0];
			queue.RemoveAt(0);
			return res;
		} else {
			return null;
		}
	}

	/// <summary>
	/// Inserting at index 0 makes this element the next one Shift or Pull returns, ahead of earlier
	/// additions.
	/// </summary>
	public void Push(string elemName)
	{
		queue.Insert(0, new StateQueueElem(elemName));
	}

	/// <summary>
	/// Returns an empty string instead of null when there is nothing to pull.
	/// </summary>
	public string Pull()
	{
		StateQueueElem temp = Shift();
		if(temp != null) {
			return temp.stateName;
		} else {
			return "";
		}
	}
};
