/*
 * Keeps a static list of prize sets, advances each one on every DoFrame and drops sets that have
 * finished. Init must run before AddBonus or DoFrame because it creates the list.
 */
using System.Collections;
using UnityEngine;

public class TABonus {
    protected static ArrayList list;

    public static void AddBonus(PrizeSet prizeSet){
        _AddBonus(prizeSet);
    }
    public static void AddBonus(int prizeType, int numPrizes, Vector3 startPos, Vector3 endPos){
        _AddBonus(prizeType, numPrizes, startPos, endPos);
    }
    public static void Init(){
        _Init();
    }
    public static void DoFrame(){
        _DoFrame();
    }

    protected static void _Init(){
        list = new ArrayList();
    }
    protected static void _AddBonus(PrizeSet prizeSet){
        list.Add(prizeSet);
        return;
    }
    protected static void _AddBonus(int prizeType, int numPrizes, Vector3 startPos, Vector3 endPos){
        PrizeSet prizeSet = new PrizeSet();
        prizeSet.Init(prizeType, numPrizes, startPos, endPos);
        list.Add(prizeSet);
    }

    protected static void _DoFrame(){
        // At most one set is removed per call: the highest-indexed one found finished. Any other
        // finished sets stay in the list until a later call.
        int idxToRemove = -1;
        for(int i = 0; i < list.Count; i++){
            PrizeSet prizeSet = (PrizeSet)list[i];
            prizeSet.DoFrame();
            if(prizeSet.IsFinished()){
                idxToRemove = i;
            }
        }
        if(idxToRemove > -1){
            list.RemoveAt(idxToRemove);
        }
        return;
    }
}
