/*
 * Holds open A* nodes in an ArrayList sorted by estimated path length, largest first, so the
 * cheapest node sits at the end, where Take and head reach it without shifting.
 */
using UnityEngine;
using System.Collections;

public class AStarQueueElem {
  public int                    id;
  public float                  estPathLength;
  public float                  distFromStart;
  public AStarQueueElem         backlink;

  // Defaults
  public AStarQueueElem() { }
  public AStarQueueElem(int newId, float newEstLength) {
    id = newId;
    estPathLength = newEstLength;
    distFromStart = 0;
    backlink = null;
  }
  public AStarQueueElem(int newId, float newEstLength, float newDist) {
    id = newId;
    estPathLength = newEstLength;
    distFromStart = newDist;
    backlink = null;
  }
  public AStarQueueElem(int newId, float newEstLength, float newDist, AStarQueueElem newBackLink) {
    id = newId;
    estPathLength = newEstLength;
    distFromStart = newDist;
    backlink = newBackLink;
  }
}

public class AStarQueue {
  ArrayList queue;
  public AStarQueue() {
    queue = new ArrayList();
  }
  /// <summary>
  /// Scans from the cheap end and inserts just after the first dearer element, so equal keys go
  /// behind older ones: adding 5 to [9, 5, 2] gives [9, 5new, 5, 2], and the older 5 is taken
  /// first.
  /// </summary>
  public void Add(AStarQueueElem item) {
    for (int i = queue.Count - 1; i >= 0; i--) {
      AStarQueueElem examine = (AStarQueueElem)queue[i];
      if (item.estPathLength < examine.estPathLength) {
        queue.Insert(i + 1, item);
        return;
      }
    }
    queue.Insert(0, item);
  }
  /// <summary>
  /// Call only when the queue is not empty, since the tail index would then be -1.
  /// </summary>
  public AStarQueueElem Take() {
    AStarQueueElem tail = (AStarQueueElem)queue[queue.Count - 1];
    queue.RemoveAt(queue.Count - 1);
    return tail;
  }

  public AStarQueueElem head {
    get {
      if (queue.Count > 0)
        return (AStarQueueElem)queue[queue.Count - 1];
      else
        return null;
    }
  }
  public bool empty {
    get {
      return queue.Count == 0;
    }
  }
}
