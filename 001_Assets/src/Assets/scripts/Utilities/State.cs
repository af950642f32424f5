using UnityEngine;
using System.Reflection;
using System.Collections;
using System;

	/// <summary>
	/// The State class provides a generic state machine
	/// controller. Any object with behaviours that can be 
	/// described by a state model can be controlled by an instance
	/// of this class.
	/// An object to be controlled must have an associated State 
	/// instance.
	/// All the methods in the scripting class that need to be
	/// controlled should have the StateAction attribute.
	/// </summary>

public class StateController : MessageExchanger
{
	/// <summary>
	/// Parallel to methods: index i holds the name of methods[i], and methodDict maps that name
	/// back to i.
	/// </summary>
	public string[] methodNames;
	
	public int id;
	
	public bool journaling = false;
	public string journalName; // If non-empty, then used to identify the object being
						// journaled.

	public bool journalingMessages = false;
	public bool watchingMessageQueue = false;

	public int MQDangerLevel;
	
	// Variables related to actual state transfer.
	public bool entering = true; // The object is just entering the current state.
	public bool leaving = false; // The object is about to leave the current state.
	private bool reentering; 
	
	public bool halted = false; // The state machine has been stopped

	public string prevState; // The name of the previous state, for reporting
	public float prevStateTimeFrame; // The time frame of the previous state.
	public float prevStateTime; // The actual duration of the state.
		
	// Message handling.
	public Message msg;
	private bool msgAccepted;
	public MessageRelay relay;
	
	private ArrayList msgStack;
	private ArrayList msgQueue;
	
	// Timing variables.
	private int methodState; // method number for currently-active method.
	private float stateStartTime; // the time the current state began
	public float timeFrame; // The duration allowed for the current state
	private float lastLeaveTime; // The time when the state last left a state

	// Variables for quadratic progress
	private float qpStartX;
	private float qpEndX;
	private float qpPeak;
	
	// The state queue.
	private StateQueue queue;
	private string defaultState;
	
	// Things to do with access to the scripting object.
	private MethodInfo[] methods;
	private Hashtable methodDict; // A hashtable mapping names to indices in the method array
	
	// Things relating to message receivers.
	public MessageExchanger target; // The object controlled by the class
	private Hashtable receiverDict;
	
	private Hashtable responderDict;
	
	/// <summary>
	/// Argument array for state methods; each is invoked with this controller as its only
	/// parameter.
	/// </summary>
	private object[] thisArray;
	
	//
	// Constructors.
	//
	
	public StateController(MessageExchanger newTarget, string defaultStateName, int controllerId)
	{
		Init (newTarget, defaultStateName, controllerId, null);
	}

	public StateController(MessageExchanger newTarget, string defaultStateName, int controllerId, MessageRelay newRelay)
	{
		Init (newTarget, defaultStateName, controllerId, newRelay);
	}

	public StateController(MessageExchanger newTarget)
	{
		Init (newTarget, "", 0, null);
	}

	public StateController(MessageExchanger newTarget, MessageRelay newRelay)
	{
		Init (newTarget, "", 0, newRelay);
	}

	public StateController(MessageExchanger newTarget, string defaultStateName)
	{
		Init (newTarget, defaultStateName, 0, null);
	}

	public StateController(MessageExchanger newTarget, string defaultStateName, MessageRelay newRelay)
	{
		Init (newTarget, defaultStateName, 0, newRelay);
	}

	public StateController(MessageExchanger newTarget, int controllerId)
	{
		Init (newTarget, "", controllerId, null);
	}

	public StateController(MessageExchanger newTarget, int controllerId, MessageRelay newRelay)
	{
		Init (newTarget, "", controllerId, newRelay);
	}

	//
	// Properties.
	//

	public float prevStateProgress
	{
		// Divides by zero when the previous state had no time frame, giving NaN or infinity rather
		// than throwing.
		get { return prevStateTime / prevStateTimeFrame; }
	}

	public bool isReceiving
	{
		get { return (msg == null) ? false : true; }
	}
	
	public string message
	{
		get { return (msg == null) ? "" : msg.id; }
	}
	
	public System.Object attachment
	{
		get { return (msg == null) ? null : msg.attachment; }
	}
	
	public MessageExchanger sender
	{
		get { return (msg == null) ? null : msg.sender; }
	}
	
	public bool isReply
	{
		get { return (msg == null) ? false : msg.isReply; }
	}
	
	public bool stackEmpty
	{
		get { return (msgStack.Count == 0) ? true : false; }
	}
	
	public Message stackTop
	{
		get { return stackEmpty ? null : (Message)msgStack[msgStack.Count - 1]; }
	}
	
	//
	// Message queue methods.
	//
	
	// Add a new message to the queue.
	public void MQAdd(Message newMsg)
	{
		// Messages are handled first in, first out.
		msgQueue.Add (newMsg);
	}
	
	// Take the first message from the queue.
	public Message MQTake()
	{
		if (msgQueue.Count == 0)
		    return null;
		else
		{
			Message tmp;
			tmp = (Message)msgQueue[0];
			msgQueue.RemoveAt(0);
			
			return tmp;
		}
	}
	
	// Drop the first message from the queue.
	public void MQDrop()
	{
		if (msgQueue.Count != 0)
		    msgQueue.RemoveAt(0);
	}
	
	public bool noQueuedMessages
	{
	    get { return (msgQueue.Count == 0) ? true : false; }
	}
	
	public Message MQHead
	{
		get { return (msgQueue.Count == 0) ? null : (Message)msgQueue[0]; }
	}
	
	public int MQCount
	{
		get { return msgQueue.Count; }
	}


	// return the name of the current state.
	public string state
	{
		get 
		{ 
			// methodState is -1 after an unknown state name, so the placeholder text is returned
			// and StateInSet never matches a real state.
			if ((methodState >= 0) && (methodState < methodNames.Length))
				return methodNames[methodState];
			else
				return "<No valid state selected>";
		}
		set
		{
			// Previous-state data is recorded even when the new name is unknown. Its duration ends
			// at lastLeaveTime, the end of the last state method run, not at this assignment.
			if (methodState != -1)
			{
				prevState = methodNames[methodState];
				prevStateTimeFrame = timeFrame;
				prevStateTime = lastLeaveTime - stateStartTime;
			}
			else
			{
				prevState = "";
				prevStateTimeFrame = 0;
				prevStateTime = 0;
				prevStateTime = 0;
			}
			if (methodDict.ContainsKey(value))
			{
				if (journaling)
				    if (journalName == "")
						Debug.Log (string.Format("State (ID={0}): \"{1}\" ", id, value));
                    else
						Debug.Log (string.Format("{0} (ID={1}): \"{2}\" ", 
						                         journalName, id, value));
				methodState = (int)methodDict[value];
				stateStartTime = Time.time;
				entering = true;
				// Set so that a state change made from inside a running state method still leaves
				// entering true once that method returns.
				reentering = true;
				leaving = false;
				// progress stays 0 and withinTime stays true until the state method sets a new
				// time frame.
				timeFrame = 0.0f;
			}
			else
			{
				if (journaling)
					if (journalName == "")
						Debug.Log (string.Format("No such state as \"{0}\" (ID={1})", value, id));
                    else
						Debug.Log (string.Format("{0} (ID={1}): No such state as \"{2}\" ", 
					                         journalName, id, value));
							
				// With no valid state, Update runs no state method until a valid name is assigned.
				methodState = -1;
			}
		}	
	}
	
	// time is the time since the state last changed.
	public float time
	{
		get { return Time.time - stateStartTime; }
	    // Moves the start time so that the elapsed time reads as value; setting 2 makes time read
	    // 2 now.
	    set { stateStartTime = Time.time - value; }
	}
	
	public float progress
	{
		get { return (timeFrame == 0.0f) ? 0.0f : time / timeFrame; }
	}
	
	public float clampedProgress
	{
		get { return (Mathf.Clamp01(progress)); }
	}
	
	public float qProgress
	{
		get
		{
			float t = progress;
			
			// Parabola over progress: 0 at 0 and 1, peak 1 at 0.5. A progress of 0.25 gives 1 −
			// 0.25 = 0.75.
			return (1 - ((2 * t - 1) * (2 * t - 1)));
		}
	}
	
	// The following two members implement a quadratic transition, for use
	// in situations where we want acceleration from a stop and deceleration to
	// a stop.
	
	// QuadProgressParams sets things up to make quadratic transition.
	public void QuadProgressParams(float qStart, float qPeak, float qEnd)
	{
		// Places the start and end rates on the curve (1 − x²)·qPeak, which peaks at x = 0. qStart
		// 0, qPeak 2, qEnd 0 gives startX −1 and endX 1, so quadProgress runs 0, then 2 at half
		// progress, then 0. qPeak must not be zero. A rate above qPeak is not reproduced, because
		// Abs turns the negative argument positive.
		qpPeak = qPeak;
		qpStartX = -Mathf.Sqrt(Mathf.Abs(1 - (qStart / qPeak)));
		qpEndX = Mathf.Sqrt(Mathf.Abs(1 - (qEnd / qPeak)));
	}
	
	// quadProgess is a property that computes the instantaneous
	// rate of a quadratic transition.

	public float quadProgress
	{
		get
		{
			float t = qpStartX + (qpEndX - qpStartX) * progress;
			
			return (1 - t * t) * qpPeak;
		}
	}
	
	// Check whether we're within the time frame for the current state
	public bool withinTime
	{
		get { return (progress <= 1.0f) ? true : false; }
	}
	
	// We need to override expectation of mailbox to be StateController, rather than Messenger.
	public StateController mailbox
	{
		get { return this; }
	}
	
	// Various control methods.
	
	// Init finds all the methods in the scripting object that have 
	// the StateAction attribute, and stores them in an array. This avoids having to do
	// reflective programming wherever the state machine is employed.
	
	private void Init (MessageExchanger newTarget, string defaultStateName, int controllerId, 
	                   MessageRelay newRelay)
	{
		target = newTarget;
		id = controllerId;
		relay = newRelay;
		
		methodState = -1;

		Type targetType = target.GetType();
		
		// Do the state control methods.
		
		MemberInfo[] controlMethodInfo = targetType.
			FindMembers(MemberTypes.Method, BindingFlags.Public | BindingFlags.Instance, 
			            new MemberFilter(StateControlFilter), id);
		
		// Only public instance methods whose StateAction attribute applies to this controller's id
		// become states. The id reaches the filters boxed as an object.
		methodNames = new string[controlMethodInfo.Length];
		methods = new MethodInfo[controlMethodInfo.Length];
		
		methodDict = new Hashtable();
			
		for (int i = 0; i < controlMethodInfo.Length; i++)
		{
			methodNames[i] = controlMethodInfo[i].Name;
			// GetMethod by name alone throws AmbiguousMatchException when the target has overloads
			// of that name, so state and receiver methods must not be overloaded.
			methods[i] = targetType.GetMethod(controlMethodInfo[i].Name);
			methodDict[controlMethodInfo[i].Name] = i;
		}
		
		// Now do the message receivers.
		
		MemberInfo[] receiverMethodInfo = targetType.
			FindMembers(MemberTypes.Method, BindingFlags.Public | BindingFlags.Instance,
			            new MemberFilter(MsgReceiveFilter), id);
		
		receiverDict = new Hashtable();
		
		
		for (int i = 0; i < receiverMethodInfo.Length; i++)
		{
			// When more than one receiver method lists the same message id, the last one found
			// wins. Receivers are invoked with the Message as their single argument.
			ReceivesAttribute[] receAttr = (ReceivesAttribute[])receiverMethodInfo[i].GetCustomAttributes(typeof(ReceivesAttribute), true);
			foreach(ReceivesAttribute rea in receAttr)
			  for (int j = 0; j < rea.msg.Length; j++)
			    receiverDict[rea.msg[j]] = targetType.GetMethod(receiverMethodInfo[i].Name);
		}

		// Finally, auto-responders.
		
		MemberInfo[] responderMethodInfo = targetType.
			FindMembers(MemberTypes.Method, BindingFlags.Public | BindingFlags.Instance, 
			            new MemberFilter(ResponderFilter), id);
		
		responderDict = new Hashtable();
		
		for (int i = 0; i < responderMethodInfo.Length; i++)
		{
			// Responders are stored by method name and later entered as a state. A responder must
			// therefore also be a state method for this controller, or the state becomes invalid.
			RespondsToAttribute[] respAttr = (RespondsToAttribute[])responderMethodInfo[i].GetCustomAttributes(typeof(RespondsToAttribute), true);
			foreach (RespondsToAttribute rea in respAttr)
			for (int j = 0; j < rea.messages.Length; j++)
				responderDict[rea.messages[j]] = responderMethodInfo[i].Name;
		}

		// Create the state queue.
	
		queue = new StateQueue();
		
		// Start off in the default state.
		
		defaultState = defaultStateName;
		// Must follow the building of methodDict. An empty or unknown default name leaves the
		// machine with no valid state.
		state = defaultState;
		
		msgStack = new ArrayList();
		msgQueue = new ArrayList();
		
		thisArray = new StateController[1];
		thisArray[0] = this;
	}
	
	// Convenience methods.
	
	public void Queue(params string[] stateNames)
	{
		
		foreach (string stateName in stateNames)
			queue.Add (stateName);
	}
	
	/// <summary>
	/// leaving stays true until state is assigned again, for example by Shift; until then Update
	/// runs no state method.
	/// </summary>
	public void QueueAndLeave(params string[] stateNames) // used to leave state conveniently
	{
		foreach(string stateName in stateNames)
		    queue.Add(stateName);
		
		leaving = true;
		
	}

	public void Shift()
	{
		// With an empty queue and an empty default name, state is left unchanged and leaving is
		// not cleared.
		if (!queue.empty)
		{
			state = queue.Shift().stateName;
		}
		else if (defaultState != "")
		{
			state = defaultState;
		}
	}
	
	public void Push()
	{
		queue.Push(state);
	}
	
	public void Pull()
	{
		state = queue.Pull();
	}
	
	// To support the reply/response model, we need a message stack. This
	// is a queue of waiting messages which can be used for replies. This also
	// has a variable which (hopefully temporarily) holds the current message.
	
	public void PushMessage()
	{
		msgStack.Add (msg);
	}
	
	// If the message stack is manipulated tactically, we'll need to push
	// a message which doesn't come from the msg variable.
	public void PushMessage(Message extMessage)
	{
		msgStack.Add (extMessage);
	}
	
	public void PopMessage()
	{
		if (msgStack.Count > 0)
		    msgStack.RemoveAt(msgStack.Count - 1);
	}
	
	// The filter function is written such that the state controller can filter for the
	// different kinds of method tags.
	private bool StateControlFilter(MemberInfo m, object idParam)
	{
		StateActionAttribute[] nla = (StateActionAttribute[])m.GetCustomAttributes(typeof(StateActionAttribute), true);
		int id = (int)idParam;
		
		for (int i = 0; i < nla.Length; i++)
		        if (nla[i].AppliesTo(id))
				return true;
		
		return false;
	}

	private bool MsgReceiveFilter(MemberInfo m, object idParam)
	{
		ReceivesAttribute[] nla = (ReceivesAttribute[])m.GetCustomAttributes(typeof(ReceivesAttribute), true);
		int id = (int)idParam;
		
		for (int i = 0; i < nla.Length; i++)
		        if (nla[i].controller == id)
				return true;
		
		return false;
	}

	private bool ResponderFilter(MemberInfo m, object idParam)
	{
		RespondsToAttribute[] nla = (RespondsToAttribute[])m.GetCustomAttributes(typeof(RespondsToAttribute), true);
		int id = (int)idParam;
		
		for (int i = 0; i < nla.Length; i++)
		        if (nla[i].controller == id)
				return true;
		
		return false;
	}

	// The action method. This invokes the scripting object method corresponding to the
	// current state. The method must have the StateAction attribute to be considered as a state
	// method.

	public void Update()
	{
		// At most one queued message is taken per call, before the state method runs. While
		// leaving or halted, the queue is not drained.
		if ((methodState >= 0) && (methodState < methods.Length) && !leaving && !halted)
		{
			reentering = false;
			msgAccepted = false;
			
			if (noQueuedMessages)
				msg = null;
			else
			{
				msg = MQTake();
				// The warning compares the count remaining after this take.
				if (watchingMessageQueue)
					if (MQCount > MQDangerLevel)
						Debug.Log(string.Format("{0} ({1}): **** Message queue warning - length {2}, soft limit: {3} ****", 
					                        journalName, state, MQCount, MQDangerLevel));
			}
			
			// An exception thrown by the state method reaches the caller wrapped in
			// TargetInvocationException.
			methods[methodState].Invoke(target, thisArray);
			
			lastLeaveTime = Time.time;
			
			// Stays true only if the state was assigned or Reenter was called during the
			// invocation; otherwise later runs see entering false.
			entering = reentering;
			reentering = false;
			

			
		}
		
		// Finally, quickly check whether an incoming message remains to be caught. If so,
		// and if there's a handler for it, then handle it. This is different from most
		// message handling in that it doesn't depend on checking via Receiving, but does
		// nonetheless invoke a method - we don't need Receiving (with all its overhead) because
		// the list will tell us unambiguously that the state receives the message.
		
		if ((msg != null) && !msgAccepted && !halted)
			if (receiverDict.Contains(msg.id))
			{
				// This fallback runs only when no Receiving, ReceivingReply, MapResponses or
				// NaturalResponse call accepted the message. Ignoring does not set msgAccepted, so
				// an ignored message still reaches its receiver here.
				MethodInfo receiverMethod = (MethodInfo)receiverDict[msg.id];
				Message[] msgArg = new Message[1];
				msgArg[0] = msg;
				receiverMethod.Invoke(target, msgArg);
				if (journalingMessages)
				{
					if (isReply)
						Debug.Log(string.Format("{0} ({1}): Reply \"{2}\" caught by {3}", 
					                        journalName, state, msg.id, receiverMethod.Name));
					else
						Debug.Log(string.Format("{0} ({1}): Message \"{2}\" caught by {3}", 
					                        journalName, state, msg.id, receiverMethod.Name));
				}
			}
			else if (journalingMessages)
			{
				if (isReply)
					Debug.Log(string.Format("{0} ({2}): Reply not handled: \"{1}\"", journalName, msg.id, state));
				else
					Debug.Log(string.Format("{0} ({2}): Message not handled: \"{1}\"", journalName, msg.id, state));
			}
		
		// Clear the current message variable, because it doesn't continue to 
		// point to a message.
		
		if (!halted)
			msg = null;
	}
	
	public void Reenter()
	{
		reentering = true;
		// Restarts the state timer as well, so time and progress begin again from zero.
		stateStartTime = Time.time;
	}
	
	public void Halt()
	{
		// Update then runs no state methods or receivers and keeps the current message in msg. No
		// method here clears halted.
		halted = true;
	}
	
	// Convenience routines for journaling.
	
	public void StartJournaling(string jName)
	{
		journaling = true; journalName = jName;
	}
	
	public void StartJournaling()
	{
		journaling = true;
	}
	
	public void StopJournaling()
	{
		journaling = false;
	}
	
	public void StartJournalingMessages(string jName)
	{
		journalingMessages = true; journalName = jName;
	}
	
	public void StartJournalingMessages()
	{
		journalingMessages = true;
	}
	
	public void StopJournalingMessages()
	{
		journalingMessages = false;
	}
	
	// Watch the message queue.
	public void StartWatchingQueue(string jName, int limit)
	{
		journalName = jName; watchingMessageQueue = true; MQDangerLevel = limit;
	}
	
	public void StartWatchingQueue(int limit)
	{
		watchingMessageQueue = true; MQDangerLevel = limit;
	}
	
	public void StopWatchingQueue()
	{
		watchingMessageQueue = false;
	}
	
	// Utility methods.
	
	// This goes alongside the filter, which is designed to select methods that count as
	// action methods.
	
	public bool StateInSet(params string[] set)
	{
		for(int i = 0; i < set.Length; i++)
		  if (state == set[i])
		    return true;
		
		return false;
	}
	
	// Interaction with state machines: classes that receive
	// messages assume they can use this procedure as an
	// interface.
	public void Receive (Message incoming)
	{
		// Incoming messages are only queued; Update handles them one per call.
		MQAdd(incoming);		
	}

	// SenderName extracts a name that can be used in a journal message reporting on
	// the origin of a message.
	private string SenderName(Message nameMsg)
	{
		return (msg.senderAlive) ? msg.sender.mailbox.journalName : "dead object";
	}

	// Check whether the machine is in a receptive mode for
	// a particular message.
	public bool Receiving (params string[] msgNames)
	{
		if(msg == null) return false;
		for(int i = 0; i < msgNames.Length; i++)
	    	if (msg.id == msgNames[i] && !msg.isReply) 
		    {
				// Accepting suppresses the fallback receiver in Update. Replies never match here,
				// only in ReceivingReply.
				msgAccepted = true;
				if (journalingMessages)
					Debug.Log(string.Format("{0} ({3}): Message \"{1}\" received from {2}", 
				                        journalName, msg, SenderName(msg), state));
				return true;
			}
		return false;
	}

	// Check if we're ignoring a message
	public bool Ignoring (params string[] msgNames)
	{
		if(msg == null) return false;
		for(int i = 0; i < msgNames.Length; i++)
	    	if (msg.id == msgNames[i]) 
		    {
				if (journalingMessages)
					Debug.Log(string.Format("{0} ({3}): Ignoring message \"{1}\" received from {2}", 
				                        journalName, msg, SenderName(msg), state));
					return true;
			}
		return false;
	}
	
	// Same as Receiving, but for replies, not broadcasts.
	// Checks whether the current message is a reply to another.

	public bool ReceivingReply(params string[] msgNames)
	{
		
		if(msg == null) return false;
		for(int i = 0; i < msgNames.Length; i++)
	    	if (msg.id == msgNames[i] && msg.isReply) 
		    {
				msgAccepted = true;
				
				if (journalingMessages)
					Debug.Log (string.Format("{0} ({3}): Reply \"{1}\" received from {2}", 
				                        journalName, msg, msg.sender.mailbox.journalName, state));

				return true;
			}
		
		return false;
	}
	
	// Discard a queue of similar messages.
	public void DiscardSimilar(float timePeriod)
	{
		// The current message msg must be set, because it is dereferenced once the queue is
		// non-empty.
		if (noQueuedMessages)
		   return;
		
		int dropCount = 0;
		
		// Drops queued messages from the head while they share the current id and arrived less
		// than timePeriod after it. The first other message stops the scan, so later duplicates
		// survive.
		while((!noQueuedMessages)    
		      && (MQHead.id == msg.id) 
		      && (!((MQHead.deliveryTime - msg.deliveryTime) >= timePeriod)))
		{
			MQDrop();
			dropCount++;
		}
		
		if (journalingMessages)
			if (dropCount > 0)
				Debug.Log(string.Format("{0} ({1}): Discarding {2} similar messages",
				                        journalName, state, dropCount));
	}
	
	// Methods for sending messages.
	
	public void SendMessage(MessageExchanger addressee, string msgID, System.Object attach, float delay = 0.0f)
	{
		// relay is null for controllers built without one, and every send and reply posts through
		// it.
		Message m = new Message(target, addressee, msgID, attach, delay);
		relay.Post(m);
		
		if (journalingMessages)
			Debug.Log (string.Format("{0} ({3}): Sending message \"{1}\" to {2}", 
		                      journalName, m, addressee, state));
	}
	
	public void SendMessage(MessageExchanger addressee, string msgID)
	{
		Message m = new Message(target, addressee, msgID);
		relay.Post(m);
		
		if (journalingMessages)
			Debug.Log (string.Format("{0} ({3}): Sending message \"{1}\" to {2}", 
		                      journalName, m, addressee, state));
	}

	public void SendMessage(MessageExchanger src, MessageExchanger addressee, string msgID, System.Object attach, float delay)
	{
		Message m = new Message(src, addressee, msgID, attach, delay);
		relay.Post(m);
		
		if (journalingMessages)
			Debug.Log (string.Format("{0} ({4}): Sending message \"{1}\" from {2} to {3}", 
		                      journalName, m, src, addressee, state));
	}
	
	public void SendMessage(MessageExchanger src, MessageExchanger addressee, string msgID)
	{
		Message m = new Message(src, addressee, msgID);
		relay.Post(m);
		
		if (journalingMessages)
			Debug.Log (string.Format("{0} ({4}): Sending message \"{1}\" from {2} to {3}", 
		                      journalName, m, src, addressee, state));
	}
	
	// These methods introduce the capability of sending messages to oneself, although this is not
	// guaranteed to be immediate, as messages may arrive ahead of it.
	
	public void SendSelfMessage(string msgID, System.Object attach, float delay = 0.0f)
	{
		Message m = new Message(target, target, msgID, attach, delay);
		relay.Post(m);
		
		if (journalingMessages)
			Debug.Log (string.Format("{0} ({2}): Sending message \"{1}\" to self", journalName, m, state));
	}
	
	public void SendSelfMessage(string msgID)
	{
		Message m = new Message(target, target, msgID, null, 0.0f);
		relay.Post(m);
		
		if (journalingMessages)
			Debug.Log (string.Format("{0} ({2}): Sending message \"{1}\" to self", journalName, m, state));
	}
	
	// Finally, the facility to forward a message to another object. This sends
	// a message on behalf of another object.
	
	public void ForwardMessage(MessageExchanger fwdAddr, Message msg)
	{
		relay.Forward(fwdAddr, msg);
		
		if (journalingMessages)
			Debug.Log (string.Format("{0} ({3}): Forwarding message \"{1}\" to {2}", journalName, msg, fwdAddr, state));
	}

	// Reply methods. These methods look up the top message on the
	// message stack, and generate an appropriate reply to the
	// sender of that message.
	
	public void Reply(MessageExchanger onBehalfOf, System.Object repAttachment, float delay)
	{
		// Nothing is posted when no message was pushed. The reply answers the top of the stack,
		// which is then popped, so nested pushes are answered last in, first out.
		if (stackEmpty)
		{
			if (journalingMessages)
				Debug.Log ("Attempt to reply to non-existent message");
		}
		else
		{
			Message replyM = stackTop.Reply(onBehalfOf, repAttachment, delay);
			
			relay.Post(replyM); PopMessage();
			
			if (journalingMessages)
				Debug.Log (string.Format("{0} ({3}): Replying to message \"{1}\" from {2}", journalName, 
				                     replyM, replyM.receiver, state));
		}
	}
	
	public void Reply(System.Object repAttachment, float delay)
	{
		if (stackEmpty)
		{
			if (journalingMessages)
				Debug.Log ("Attempt to reply to non-existent message");
		}
		else
		{
			Message replyM = stackTop.Reply(repAttachment, delay);
			
			relay.Post(replyM); PopMessage();
			
			if (journalingMessages)
				Debug.Log (string.Format("{0} ({3}): Replying to message \"{1}\" from {2}", journalName, 
				                     replyM, replyM.receiver, state));
		}
	}
	
	public void Reply()
	{
		Reply(null, 0.0f);
	}
	
	
	public void Reply(MessageExchanger onBehalfOf)
	{
		Reply (onBehalfOf, null, 0.0f);
	}
	
	// This is a combined method which performs a reply and 
	// clears the state
	public void ReplyAndStandby(System.Object repAttachment)
	{
		Reply(repAttachment, 0.0f);
		// With an empty default name this leaves no valid state, and Update runs nothing.
		state = defaultState;
	}
	
	public void ReplyAndStandby()
	{
		ReplyAndStandby(null);
	}
	
	// Clear the reply stack and return to the default state.
	public void Standby()
	{
		// Pops at most one entry; deeper stacked messages remain.
		if (!stackEmpty)
		    PopMessage();
		
		if (journalingMessages)
			Debug.Log (string.Format("{0}: Standing by", journalName));
			
		state = defaultState;
	}
	
	// Methods for entering a reply state.
	
	public void PushAndRespond(string responseState)
	{
		// The message is pushed before the state changes, so the response state can reply to it.
		PushMessage();
		state = responseState;
	}
	
	public void PushAndRespond(string responseState, Message pushMsg)
	{
		PushMessage(pushMsg);
		state = responseState;
	}

	// MessageResponse is an indirect method which allows the programmer to specify 
	// a table of states which is accessed in response to incoming messages. This is to
	// provide automatic message handling.
	
	// This method pushes the current message and switches to a new state whenever a message is received.
	
	public void MessageResponse(string newMessage, string newState)
	{
		if (Receiving (newMessage))
			PushAndRespond(newState);
	}
	
	// This method maps a table of responses, in the form:
	// message state
	// message state, etc.
	// to pairs of state machine states.
	
	public void MapResponses(params string[] resTable)
	{
		if (msg == null) return;
		
		// The table must hold message/state pairs, because an odd length throws when the last name
		// matches. Every matching pair pushes the message again, and the last match decides the
		// state.
		for (int i = 0; i < resTable.Length; i += 2)
			if(msg.id == resTable[i])
			{ 
				msgAccepted = true;
				PushAndRespond(resTable[i + 1]);
			}
	}
	
	// This method maps a message response on to a respective state with a
	// name that is identical to the message.
	
	public void NaturalResponse()
	{
		if (msg == null) return;
		// The responder's method name is used directly as the state name.
		if (responderDict.Contains(msg.id))
		{
			msgAccepted = true;
			PushAndRespond((string)(responderDict[msg.id]));
		}
	}
}
