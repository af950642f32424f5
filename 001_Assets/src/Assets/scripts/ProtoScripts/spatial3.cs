/*
 * Interfaces for a StateController mailbox and for indexed Transform targets that register hits.
 */
using UnityEngine;


public interface MessageExchanger {
	StateController mailbox { get; }
}//end interface


public interface TargetHolder {
  int Count();
  Transform Item(int index);
  void RegisterHit(Transform target);
}
