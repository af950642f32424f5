/*
 * Serves path requests over a NavMesh as a message-driven state machine. A PlotPath request
 * carries a JourneySpec whose end points are mapped to triangles. The triangle graph is searched
 * with AStar a few expansions per Update, and the triangle path is then straightened and sent back
 * as XZ points.
 */
using UnityEngine;

public class JourneySpec {
  public Vector3        startPt;
  public Vector3        endPt;

  public JourneySpec(Vector3 newStart, Vector3 newEnd) {
    startPt = newStart;
    endPt = newEnd;
  }
}

public class AStarPlotter : MessageExchanger {
  private AStar         plotter;
  private NavMesh       nav;
  private MessageRelay  relay;
  private StateController       state;

  public int            id;

  private Vector3       startPt, endPt;
  /// <summary>
  /// Scale factor that zeroes Y, flattening request points onto the XZ plane before the triangle
  /// lookup.
  /// </summary>
  public Vector3        xz = new Vector3(1, 0, 1);

  public AStarPlotter(MessageRelay newRelay, NavMesh newNav) {
    Init(newRelay, newNav, 0);
  }
  public AStarPlotter(MessageRelay newRelay, NavMesh newNav, int newID) {
    Init(newRelay, newNav, newID);
  }
  public int[] path {
    get {
      return plotter.path;
    }
  }
  public StateController mailbox {
    get {
      return state;
    }
  }
  private void Init(MessageRelay newRelay, NavMesh newNav, int newID) {
    relay = newRelay;
    id = newID;
    state = new StateController(this, "Ready", relay);
    state.StartJournaling(string.Format("Plotter {0}", id));

    nav = newNav;
    // The NavMesh is passed in as the AStarExpander, so search node ids are triangle indices.
    plotter = new AStar(nav);
  }
  public void Update() {
    state.Update();
  }
  [StateAction]
  public void Ready(StateController state) {
    state.NaturalResponse();
  }
  void DumpPointArray(Vector3[] ptArray) {
    Debug.Log("Point array:-");
    for (int i = 0; i < ptArray.Length; i++) {
      Debug.Log(string.Format("{0}: {1}", i, ptArray[i]));
    }
  }
  void DumpIntArray(int[] intArray) {
    string str = "Ints: ";
    for (int i = 0; i < intArray.Length; i++) {
      str += string.Format("{0}, ", intArray[i]);
    }
    Debug.Log(str);
  }
  [RespondsTo("PlotPath")]
  [StateAction]
  public void PlottingPath(StateController state) {
    if (state.entering) {
      JourneySpec spec = (JourneySpec)state.stackTop.attachment;
      startPt = Vector3.Scale(spec.startPt, xz);
      endPt = Vector3.Scale(spec.endPt, xz);

      int startPtIndex = nav.PointInWhichTriangle(startPt);
      int endPtIndex = nav.PointInWhichTriangle(endPt);

      // A point outside every triangle ends the request with a reply that carries no path, the
      // same as an exhausted search below.
      if (startPtIndex == -1 || endPtIndex == -1) {
        state.ReplyAndStandby();
        return;
      }

      plotter.Init(startPtIndex, endPtIndex);
    }
    
    if (plotter.exhausted) {
      state.ReplyAndStandby();
    }
    else if (plotter.found) {
      if (plotter.path == null) {
        Debug.Log(string.Format("{0}: Null path", state.journalName));
      }

      int[] straighterPath = nav.StraightenPath(plotter.path);

      Vector3[] result = nav.PathToPointsXZ(straighterPath, startPt, endPt);


      state.ReplyAndStandby(result);  // Reply back with path
    }
    else {
      // Ten expansions per Update bound the work done each frame; the next call checks found and
      // exhausted again.
      plotter.WorkCycle(10);
    }

    // Cancel a running query and restart it
    if (state.Receiving("PlotPath")) {
      state.PopMessage();
      state.PushMessage();
      // Whenever the entering branch runs again, plotter.Init replaces the queue, the visited
      // table and the path, so nothing from the dropped search carries over.
      state.Reenter();
    }
  }

}
