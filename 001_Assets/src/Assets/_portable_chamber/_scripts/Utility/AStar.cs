/*
 * Runs an A* search over integer node ids in steps: the AStarExpander gives each node's neighbours
 * and a distance estimate that serves as both step cost and remaining-distance guess. Init seeds
 * the queue with the start node, WorkCycle expands a bounded number of nodes per call, and once
 * the queue head is the target its backlink chain becomes path.
 */
using UnityEngine;
using System.Collections;

public class AStar {
  public int                    target;
  public int[]                  path;

  private AStarExpander         exp;
  private AStarQueue            queue;
  /// <summary>
  /// Maps a node id to the element it was expanded from; children whose id is already here are not
  /// queued again.
  /// </summary>
  private Hashtable             visited;

  public AStar(AStarExpander expander) {
    exp = expander;
  }

  public int this[int index] {
    get {
      return path[index];
    }
    set {
      path[index] = value;
    }
  }
  public string pathString {
    get {
      string str;
      if (path.Length == 0) str = "";
      else str = path[0].ToString();
      for (int i = 1; i < path.Length; i++) {
        str += string.Format(", {0}", path[i]);
      }
      return str;
    }
  }
  public int Count {
    get {
      return path.Length;
    }
  }
  public void Init(int startId, int targetId) {
    queue = new AStarQueue();
    visited = new Hashtable();
    path = null;
    
    AStarQueueElem start = new AStarQueueElem(startId, exp.EstDistance(startId, targetId));

    queue.Add(start);
    
    target = targetId;
    
    WorkCycle(1);   // Initialization
  }
  /// <summary>
  /// Continues from the last node of the current path, so path must already be set, either by a
  /// finished search or by SetPath.
  /// </summary>
  public void Init(int targetId) {
    Init(path[path.Length - 1], targetId);
  }
  public void SetPath(params int[] indices) {
    path = new int[indices.Length];
    for (int i = 0; i < indices.Length; i++) {
      path[i] = indices[i];
    }
  }
  public bool found {
    get {
      AStarQueueElem head = queue.head;
      return head != null && queue.head.id == target;
    }
  }
  public bool exhausted {
    get {
      return queue.empty;
    }
  }
  public void WorkCycle(int numTimes) {
    for (int i = 0; i < numTimes &&
                    !found &&
                    !queue.empty; i++) {
      // Take the item off the head of the queue
      AStarQueueElem head = queue.Take();

      // Expand it
      int[] cells = exp.Expand(head.id);

      // Put the children on the queue (unless we've been here before)
      foreach (int child in cells) {
        if (visited.Contains(child)) continue;
        
        float distFromStart = head.distFromStart + exp.EstDistance(head.id, child);
        float estPathLength = distFromStart + exp.EstDistance(child, target);

        AStarQueueElem elem = new AStarQueueElem(child, estPathLength, distFromStart, head);

        queue.Add(elem);
      }

      // Record the visit
      visited[head.id] = head;      
    }

    // The path is built once per search. When start equals target, found is already true before
    // the loop, so this yields the one-element path [startId].
    if (found && path == null) {
      path = Backtrace();
    }
  }
  /// <summary>
  /// Walks backlinks from the target element back to the start, then fills the array back to front;
  /// for example the chain 7 -&gt; 4 -&gt; 1 becomes [1, 4, 7].
  /// </summary>
  private int[] Backtrace() {
    ArrayList pathlist = new ArrayList();

    for (AStarQueueElem backtracker = queue.head;
         backtracker != null;
         backtracker = backtracker.backlink) {
      pathlist.Add(backtracker.id);
    }

    int[] ret = new int[pathlist.Count];
    for (int i = 0; i < ret.Length; i++) {
      ret[ret.Length - i - 1] = (int)pathlist[i];
    }
    return ret;
  }
}
