/*
 * Awake looks up a pickup bundle's child objects by fixed names, fills fields inherited from
 * PickupBundle_Parent_script, and hides the pickup, ball, card and number billboard. It then
 * builds card layout tables: for each card count n from 1 to 12 there are X and Y offset arrays of
 * length n, written in whole units and then multiplied by 0.05, plus a scale table. It ends by
 * resetting the base class's mode and pickup flags.
 */
using UnityEngine;

public class PickupBundle_Machine_script : PickupBundle_Parent_script
{
    public void Awake()
    {
        // The two early returns skip everything below, including the mode and flag reset at the
        // end.
        Transform pickupWrapperTransform = base.transform.FindChild("PickupWrapper");
        if (pickupWrapperTransform == null)
        {
            GB.SSDebug("pickupWrapperTransform == null");
            return;
        }
        pickupWrapper = pickupWrapperTransform.gameObject;

        Transform pickupMeshObjectTransform = pickupWrapper.transform.FindChild("SpiderforUnity/R02:SpiderMainMover/R02:Bones/R02:SpiderRoot");
        if (pickupMeshObjectTransform == null)
        {
            GB.SSDebug("pickupMeshObjectTransform == null");
            return;
        }
        pickupMeshObject = pickupMeshObjectTransform.gameObject;

        ballWrapper = base.transform.FindChild("BallWrapper").gameObject;
        ball = ballWrapper.transform.FindChild("ball_56").gameObject;
        topLight = ballWrapper.transform.FindChild("TopLight").gameObject;
        explosion = ballWrapper.transform.FindChild("explosion").gameObject;
        card = base.transform.FindChild("Card").gameObject;
        numberBillboard = base.transform.FindChild("NumberBillboard").gameObject;
        digit1 = numberBillboard.transform.FindChild("Digit1").gameObject;
        digit2 = numberBillboard.transform.FindChild("Digit2").gameObject;
        digit3 = numberBillboard.transform.FindChild("Digit3").gameObject;
        // The billboard is shrunk to 75% on each Awake; pickupOriginalScale records the wrapper's
        // x scale before the wrapper is hidden.
        numberBillboard.transform.localScale *= 0.75f;
        pickupOriginalScale = pickupWrapper.transform.localScale.x;
        pickupWrapper.SetActiveRecursively(false);
        ballWrapper.SetActiveRecursively(false);
        card.SetActiveRecursively(false);
        numberBillboard.SetActiveRecursively(false);
        // Searched for across the whole scene by name rather than under this bundle.
        answer3 = GameObject.Find("Answer3");
        // Entry i in the X and Y arrays of one size is card i's offset. With three cards, (0,30),
        // (20,-10) and (-20,-10) become (0,1.5), (1,-0.5) and (-1,-0.5) after scaling. The loops
        // below index the Y array by the X array's length, so each pair must be the same length.
        cardOffsetsX1 = new float[] { 0 };
        cardOffsetsX2 = new float[] { 0, 0 };
        cardOffsetsX3 = new float[] { 0, 20, -20 };
        cardOffsetsX4 = new float[] { 20, -20, 20, -20 };
        cardOffsetsX5 = new float[] { 28, -28, 0, 28, -28 };
        cardOffsetsX6 = new float[] { 20, -20, 20, -20, 20, -20 };
        cardOffsetsX7 = new float[] { 0, 28, 0, -28, 28, 0, -28 };
        cardOffsetsX8 = new float[] { 16, -16, 16, -16, 16, -16, 16, -16 };
        cardOffsetsX9 = new float[] { 28, 0, -28, 28, 0, -28, 28, 0, -28 };
        cardOffsetsX10 = new float[] { 20, 0, -20, 20, -20, 20, 0, -20, 20, -20 };
        cardOffsetsX11 = new float[] { 28, 0, -28, 28, 0, -28, 28, -28, 28, 0, -28 };
        cardOffsetsX12 = new float[] { 28, 0, -28, 28, 0, -28, 28, 0, -28, 28, 0, -28 };
        cardOffsetsY1 = new float[] { 0f };
        cardOffsetsY2 = new float[] { 24f, -24 };
        cardOffsetsY3 = new float[] { 30f, -10, -10 };
        cardOffsetsY4 = new float[] { 30f, 30f, -10, -10 };
        cardOffsetsY5 = new float[] { 36f, 36f, 8, -20, -20 };
        cardOffsetsY6 = new float[] { 36f, 36f, 0, 0, -36, -36 };
        cardOffsetsY7 = new float[] { 36f, 8, 8, 8, -20, -20, -20 };
        cardOffsetsY8 = new float[] { 40, 40, 12, 12, -16, -16, -44, -44 };
        cardOffsetsY9 = new float[] { 36f, 36f, 36f, 8, 8, 8, -20, -20, -20 };
        cardOffsetsY10 = new float[] { 44, 32, 44, 20f, 20f, -20, -32, -20, -44, -44 };
        cardOffsetsY11 = new float[] { 40, 40, 40, 12, 0, 12, -16, -16, -44, -44, -44 };
        cardOffsetsY12 = new float[] { 40, 40, 40, 12, 12, 12, -16, -16, -16, -44, -44, -44 };
        // Twelve entries, matching the twelve table sizes.
        cardScales = new float[] { 1.5f, 1.5f, 1.5f, 1.5f, 1.35f, 1.5f, 1.25f, 1.25f, 1.25f, 1f, 1.25f, 1.25f };
        int i;
        // Each unit becomes 0.05, so 28 becomes 1.4 and 44 becomes 2.2. The arrays are newly
        // created just above, so repeated Awake calls don't compound the scaling.
        float a = 0.05f;

        for (i = 0; i < cardOffsetsX1.Length; i++)
        {
            cardOffsetsX1[i] *= a;
            cardOffsetsY1[i] *= a;
        }
        for (i = 0; i < cardOffsetsX2.Length; i++)
        {
            cardOffsetsX2[i] *= a;
            cardOffsetsY2[i] *= a;
        }
        for (i = 0; i < cardOffsetsX3.Length; i++)
        {
            cardOffsetsX3[i] *= a;
            cardOffsetsY3[i] *= a;
        }
        for (i = 0; i < cardOffsetsX4.Length; i++)
        {
            cardOffsetsX4[i] *= a;
            cardOffsetsY4[i] *= a;
        }
        for (i = 0; i < cardOffsetsX5.Length; i++)
        {
            cardOffsetsX5[i] *= a;
            cardOffsetsY5[i] *= a;
        }
        for (i = 0; i < cardOffsetsX6.Length; i++)
        {
            cardOffsetsX6[i] *= a;
            cardOffsetsY6[i] *= a;
        }
        for (i = 0; i < cardOffsetsX7.Length; i++)
        {
            cardOffsetsX7[i] *= a;
            cardOffsetsY7[i] *= a;
        }
        for (i = 0; i < cardOffsetsX8.Length; i++)
        {
            cardOffsetsX8[i] *= a;
            cardOffsetsY8[i] *= a;
        }
        for (i = 0; i < cardOffsetsX9.Length; i++)
        {
            cardOffsetsX9[i] *= a;
            cardOffsetsY9[i] *= a;
        }
        for (i = 0; i < cardOffsetsX10.Length; i++)
        {
            cardOffsetsX10[i] *= a;
            cardOffsetsY10[i] *= a;
        }
        for (i = 0; i < cardOffsetsX11.Length; i++)
        {
            cardOffsetsX11[i] *= a;
            cardOffsetsY11[i] *= a;
        }
        for (i = 0; i < cardOffsetsX12.Length; i++)
        {
            cardOffsetsX12[i] *= a;
            cardOffsetsY12[i] *= a;
        }

        // Leaves the base class in its starting state, with nothing picked up and no relaunch
        // pending.
        base.mode = 0;
        base.relaunchPickup = false;
        base.pickedUp = false;
    }
}
