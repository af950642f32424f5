/*
 * Carries timed messages between MessageExchanger objects. Message holds its sender and receiver
 * only through weak references, stamps an absolute delivery time and a serial from a shared
 * counter, and builds replies that swap or substitute the endpoints. MessageRelay keeps pending
 * messages sorted by delivery time, and its Update hands each due message to the receiver's
 * mailbox, dropping those whose receiver has been collected.
 */
using UnityEngine;
using System;
using System.Collections;

public class Message
{
  /// <summary>
  /// Shared by every Message; Init and the swapping Reply each take the next value, so serials
  /// follow creation order.
  /// </summary>
  static private int masterSerial;
  
  private WeakReference senderRef;
  private WeakReference receiverRef;
  public string id;
  public object attachment;
  public float deliveryTime;
  public bool isReply;
  public int serialNum;
  
  public Message() { }
  
  public Message(MessageExchanger newSender, MessageExchanger newReceiver, string newID, 
    object newAtt, float newDelay)
  {
    Init(newSender, newReceiver, newID, newAtt, newDelay);
  }
  
  public Message(MessageExchanger newSender, MessageExchanger newReceiver, string newID)
  {
    Init(newSender, newReceiver, newID, null, 0.0f);
  }

  public MessageExchanger sender
  {
    get { return (MessageExchanger) senderRef.Target; }
    set {senderRef = new WeakReference(value); }
  }

  public MessageExchanger receiver
  {
    get { return (MessageExchanger) receiverRef.Target; }
    set { receiverRef = new WeakReference(value); }
  }
  
  public bool senderAlive { get { return senderRef.IsAlive; } }
  public bool receiverAlive { get { return receiverRef.IsAlive; } }
  
  public void Init(MessageExchanger newSender, MessageExchanger newReceiver, string newID, 
    object newAtt, float newDelay)
  {
    sender = newSender;
    receiver = newReceiver;
    id = newID;
    attachment = newAtt;
    // Stored as an absolute time: a delay of 2 at Time.time 10 gives 12.
    deliveryTime = Time.time + newDelay;
    serialNum = masterSerial++;
  }

  public Message Reply(object newAtt, float newDelay)
  {
    Message newMessage = new Message();
    
    newMessage.sender = receiver;
    newMessage.receiver = sender;
    newMessage.id = id;
    newMessage.attachment = newAtt;
    newMessage.deliveryTime = Time.time + newDelay;
    newMessage.serialNum = masterSerial++;
    newMessage.isReply = true;
    
    return newMessage;
  }
  
  public Message Reply()
  {
    return Reply(null, 0.0f);
  }
  
  public Message Reply(MessageExchanger onBehalfOf, object newAtt, float newDelay)
  {
    // Unlike the swapping Reply, this one comes from onBehalfOf, goes back to the original sender,
    // and is set up through Init like any new message.
    Message newMessage = new Message(onBehalfOf, sender, id, newAtt, newDelay);
    newMessage.isReply = true;
    
    return newMessage;
  }
  
  public Message Reply(MessageExchanger onBehalfOf)
  {
    return Reply(onBehalfOf, null, 0.0f);
  }
  
  public override string ToString()
  {
    return string.Format("{0} ({1}/{2:f3})", id, serialNum, deliveryTime);
  }
}

public class MessageRelay
{
  private ArrayList queue;
  
  public MessageRelay()
  {
    queue = new ArrayList();
  }
  
  public void Post(Message msg)
  {
    for(int i = 0; i < queue.Count; i++)
    {
      Message current = (Message) queue[i];
      
      // Strictly greater keeps equal times in posting order: with times [1, 2, 2, 3], a new 2 is
      // inserted before the 3, at index 3.
      if(current.deliveryTime > msg.deliveryTime)
      {
        queue.Insert(i, msg);
        return;
      }
    }
    
    queue.Add(msg);
  }

  public void Forward(MessageExchanger fwdAddr, Message msg)
  {
    Message relay = new Message(msg.sender, fwdAddr, msg.id, msg.attachment, 0f);
    relay.isReply = msg.isReply;
    Post(relay);
  }

  public void Update()
  {
    Message msg;
    
    // Strictly greater means a message posted with zero delay this frame, whose time equals
    // Time.time, waits for a later Update.
    while(queue.Count != 0 && Time.time > (msg = (Message) queue[0]).deliveryTime)
    {
      queue.RemoveAt(0);
      if(msg.receiverAlive)
        msg.receiver.mailbox.Receive(msg);
    }
  }
}
