using UnityEngine;

/**
 * Base of the basket-specific frame-rate strategies: each basket overrides ModifyFPSStrategyLevel to raise
 * (increase == true) or lower its detail by one step.
 */
public class FPSBasketControl_script : FPSControl_script {

	public virtual bool ModifyFPSStrategyLevel(bool increase) {
		return false;
	}
}
