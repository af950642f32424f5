/*
 * Base of the GUI window tree. Each window holds its children and a rectangle in both parent and
 * screen coordinates. ProcessEvents is called with the root once per frame and turns Unity input
 * into events sent through the whole tree. Each call first works out modality, then sends DRAW to
 * every window, then mouse down, up, over, enter and exit, and last at most one letter or digit
 * key and one control key. Event traversal visits children before their parent and can stop at the
 * first window that handles the event. Resize visits a parent before its children so they can read
 * its updated screen position.
 */
using UnityEngine;
using System.Collections;

public class Window
{
    #region Events

    /// <summary>
    /// Holds the event kind and how to route it. bailOnFirstHandle stops the walk after the first
    /// window that handles the event, and constrainToBounds skips windows whose rectangle does not
    /// contain pos.
    /// </summary>
    protected struct EventData
    {
        public UWindowEvent eventType;
        public bool bailOnFirstHandle;
        public bool constrainToBounds;
        public Vector3 pos;
        public string key;
    }

    protected enum UWindowEvent
    {
        MOUSEDOWN,
        MOUSEUP,
        MOUSEOVER,
        MOUSEENTER,
        MOUSEEXIT,
        KEYASCII,
        KEYCONTROL,
        DRAW,
        RESIZE
    }

    #endregion
    #region Variables

    /// <summary>
    /// Shared counter that gives each window built in the process its own ID.
    /// </summary>
    private static int nextID;
    public int X, Y, W, H; // Relative to parent
    public int wX, wY; // relative to screen
    public bool modal;
    public int ID;
   
    protected bool mouseInsideWindow;
    protected bool mouseDown;
    protected bool canReceiveEvents = true;

	protected ArrayList children = new ArrayList();
	
    #endregion
    #region Constructor

    public Window()
	{
		mouseInsideWindow = false;
		mouseDown = false;
        canReceiveEvents = true;
		modal = false;
        ID = nextID++;
	}

    #endregion
    #region Methods

    public void RemoveChild(Window child)
	{
        children.Remove(child);
	}

	protected bool TraverseWindowTree_HandleEvent(EventData eventData)
	{
        // Screen-space rectangle. Input.mousePosition and these rectangles both count pixels from
        // the bottom-left corner.
        Rect windowRect = new Rect(wX, wY, W, H);

        for (int i = 0; i < children.Count; i++)
        {
			Window child = (Window) children[i];
            Rect childRect = new Rect(child.wX, child.wY, child.W, child.H);

			// When bounds apply, a child that does not contain the point is skipped along with its
			// whole subtree.
			if (eventData.constrainToBounds && !childRect.Contains(eventData.pos))
				continue;

			bool handled = false;

            if (child.TraverseWindowTree_HandleEvent(eventData))
                handled = true;

            // Without bailing, every child still gets the event and the parent handles it too,
            // whatever the children returned.
            if (eventData.bailOnFirstHandle)
                if (handled)
                    return true;
        }

        // After the children, the window itself is tested against its own rectangle.
        if (eventData.constrainToBounds && !windowRect.Contains(eventData.pos))
            return false;

        if(canReceiveEvents)
        {
            switch (eventData.eventType)
            {
                case UWindowEvent.MOUSEDOWN:
                    // The press is remembered so that only windows pressed earlier receive
                    // HandleMouseUp.
                    mouseDown = true;
                    return HandleMouseDown(eventData);
                case UWindowEvent.MOUSEUP:
                    if (mouseDown)
                    {
                        mouseDown = false;
                        return HandleMouseUp(eventData);
                    }
                    break;
                case UWindowEvent.MOUSEOVER:
                    if (mouseInsideWindow)
                        return HandleMouseOver(eventData);
                    break;
                case UWindowEvent.MOUSEENTER:
                    // Enter fires once and then not again until an exit clears mouseInsideWindow;
                    // over fires only while that flag is set.
                    if (!mouseInsideWindow)
                    {
                        mouseInsideWindow = true;
                        return HandleMouseEnter(eventData);
                    }
                    break;
                case UWindowEvent.MOUSEEXIT:
                    // Exit is sent without bounds so windows the pointer has left still see it. It
                    // fires only if the pointer is now outside the window.
                    if (mouseInsideWindow && !windowRect.Contains(eventData.pos))
                    {
                        mouseInsideWindow = false;
                        return HandleMouseExit(eventData);
                    }
                    break;
                case UWindowEvent.KEYASCII:
                    return HandleKeyAscii(eventData);
                case UWindowEvent.KEYCONTROL:
                    return HandleKeyControl(eventData);
            }
        }
        
        // Drawing is not gated by canReceiveEvents, so windows blocked by a modal window still
        // update their visuals.
        if (eventData.eventType == Window.UWindowEvent.DRAW)
            return HandleDraw(eventData);

        return false;
	}

    protected bool TraverseWindowTree_HandleResizeEvent(EventData eventData)
    {
        // Parent first, so that children read the parent's freshly computed wX and wY in their own
        // HandleResize.
        HandleResize(eventData);
        
        for (int i = 0; i < children.Count; i++)
        {
            Window child = (Window)children[i];
            child.TraverseWindowTree_HandleResizeEvent(eventData);
        }

        return true;
    }

    protected void TraverseWindowTree_ClearMouseDown()
	{
        for (int i = 0; i < children.Count; i++)
        {
			Window child = (Window) children[i];
			child.TraverseWindowTree_ClearMouseDown();
        }
		mouseDown = false;
	}

    /// <summary>
    /// True if this window or any of its descendants is modal.
    /// </summary>
    protected bool TraverseWindowTree_IsAWindowModal()
    {
        for (int i = 0; i < children.Count; i++)
        {
            Window child = (Window)children[i];
            if (child.TraverseWindowTree_IsAWindowModal())
                return true;
        }

        if (modal)
            return true;

        return false;
    }
    
    protected void TraverseWindowTree_SetToReceiveEventsBasedOnModality(bool receiveEvents)
    {
        // When a modal window exists, the root is passed false. A modal window turns itself back
        // on and passes true down, so only modal windows and their descendants take input. For a
        // root A with a child B and a modal child C, A and B stop receiving input while C and its
        // children keep receiving it.
        canReceiveEvents = receiveEvents;    
        
        if (modal)
        {
            canReceiveEvents = true;
        }

        for (int i = 0; i < children.Count; i++)
        {
            Window child = (Window)children[i];
            child.TraverseWindowTree_SetToReceiveEventsBasedOnModality(canReceiveEvents);
        }
    }

    protected virtual bool HandleMouseDown(EventData eventData) { return false; }
    protected virtual bool HandleMouseUp(EventData eventData) { return false; }
    protected virtual bool HandleMouseOver(EventData eventData) { return false; }
    protected virtual bool HandleMouseEnter(EventData eventData) { return false; }
    protected virtual bool HandleMouseExit(EventData eventData) { return false; }
    protected virtual bool HandleKeyAscii(EventData eventData) { return false; }
    protected virtual bool HandleKeyControl(EventData eventData) { return false; }

    protected virtual bool HandleDraw(EventData eventData) { return false; }
    protected virtual bool HandleResize(EventData eventData) { return false; }

    public virtual void Disable(bool unlinkFromParent)
    {
        for (int i = 0; i < children.Count; i++)
        {
            Window child = (Window)children[i];
            // Children are told not to unlink, so only the window first disabled is removed from
            // its parent's list.
            child.Disable(false);
        }
    }
 
    public static void ProcessEvents(Window win)
    {
        if (win == null)
            return;

        EventData eventData;
        eventData.eventType = UWindowEvent.MOUSEDOWN;
        eventData.bailOnFirstHandle = true;
        eventData.constrainToBounds = true;
        eventData.pos = Input.mousePosition;
        // Every field must be assigned before the struct is passed by value. Each dispatch below
        // sets the routing fields it needs.
        eventData.key = "a";

        // Modality is recomputed on every call, so adding or removing a modal window takes effect
        // from the next frame.
        if (win.TraverseWindowTree_IsAWindowModal())
            win.TraverseWindowTree_SetToReceiveEventsBasedOnModality(false);
        else
            win.TraverseWindowTree_SetToReceiveEventsBasedOnModality(true);

        eventData.eventType = UWindowEvent.DRAW;
        eventData.bailOnFirstHandle = false;
        eventData.constrainToBounds = false;
        eventData.pos = Input.mousePosition;
        win.TraverseWindowTree_HandleEvent(eventData);

        if (Input.GetMouseButtonDown(0))
        {
            // Stale press flags are cleared so a new press starts from a clean state.
            win.TraverseWindowTree_ClearMouseDown();
            eventData.eventType = UWindowEvent.MOUSEDOWN;
            eventData.bailOnFirstHandle = true;
            eventData.constrainToBounds = true;
            eventData.pos = Input.mousePosition;
            win.TraverseWindowTree_HandleEvent(eventData);
        }

        if (Input.GetMouseButtonUp(0))
        {
            eventData.eventType = UWindowEvent.MOUSEUP;
            eventData.bailOnFirstHandle = true;
            // The release is sent without bounds so a window pressed and then released outside
            // still gets its mouse-up. Every press flag is cleared afterwards.
            eventData.constrainToBounds = false;
            eventData.pos = Input.mousePosition;
            win.TraverseWindowTree_HandleEvent(eventData);
            win.TraverseWindowTree_ClearMouseDown();
        }

        {
            eventData.eventType = UWindowEvent.MOUSEOVER;
            eventData.bailOnFirstHandle = false;
            eventData.constrainToBounds = true;
            eventData.pos = Input.mousePosition;
            win.TraverseWindowTree_HandleEvent(eventData);
        }

        {
            eventData.eventType = UWindowEvent.MOUSEENTER;
            eventData.bailOnFirstHandle = false;
            eventData.constrainToBounds = true;
            eventData.pos = Input.mousePosition;
            win.TraverseWindowTree_HandleEvent(eventData);
        }

        {
            eventData.eventType = UWindowEvent.MOUSEEXIT;
            eventData.bailOnFirstHandle = false;
            eventData.constrainToBounds = false;
            eventData.pos = Input.mousePosition;
            win.TraverseWindowTree_HandleEvent(eventData);
        }

        int i;

        string key = "";

        string asciiKeys = "abcdefghijklmnopqrstuvwxyz0123456789";

        // If several keys go down in the same frame, the last one in this string wins, so at most
        // one KEYASCII event is sent per frame.
        for(i = 0; i < asciiKeys.Length; i++)
        {
            if(Input.GetKeyDown(asciiKeys.Substring(i,1)))
            {
                key = asciiKeys.Substring(i, 1);
            }
        }

        if(key != "")
        {
            eventData.eventType = UWindowEvent.KEYASCII;
            eventData.bailOnFirstHandle = true;
            eventData.constrainToBounds = false;
            eventData.key = key;
            win.TraverseWindowTree_HandleEvent(eventData);
        }

        key = "";

        // These are Unity key-name strings. As with letters, only the last key in this list that
        // went down is dispatched.
        string[] ctrlKeys = {"backspace", "tab", "return", "escape", "space", "delete", "enter",
                                "insert", "home", "end", "page up", "page down", "up", "down", "left", "right"};

        for (i = 0; i < ctrlKeys.Length; i++)
        {
            if (Input.GetKeyDown(ctrlKeys[i]))
            {
                key = ctrlKeys[i];
            }
        }

        if (key != "")
        {
            eventData.eventType = UWindowEvent.KEYCONTROL;
            eventData.bailOnFirstHandle = true;
            eventData.constrainToBounds = false;
            eventData.key = key;
            win.TraverseWindowTree_HandleEvent(eventData);
        }
	}
    
    public void PropogateResize()
    {
        // Starts the parent-first resize pass at this window, so only this window and its subtree
        // are laid out again.
        EventData e = new EventData();
        TraverseWindowTree_HandleResizeEvent(e);
    }

    public virtual void InformParent(int data) { }
    #endregion
}
