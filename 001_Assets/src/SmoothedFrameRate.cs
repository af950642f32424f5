/*
 * Averages the last 20 frame-rate samples with a circular buffer and a running sum, so Add and Get
 * each take constant time.
 */
using UnityEngine;

public class SmoothedFrameRate {
    protected int listSize;
    protected float listSizeInv;
    protected float[] list;
    protected int counter;
    protected float acc;

    public SmoothedFrameRate(){
        listSize = 20;
        listSizeInv = 1f / listSize;
        list = new float[listSize];
        for(int i = 0; i < listSize; i++){
            list[i] =  0f;
        }
        counter = 0;
        acc = 0f;
    }
    public void Add(float fps){
        // Subtracts the sample being overwritten so acc stays the buffer's sum. Until 20 samples
        // arrive, the zero slots pull the average down.
        acc -= list[counter];
        list[counter] = fps;
        acc += fps;
        counter++;
        if(counter >= listSize){
            counter = 0;
        }
    }
    public float Get(){
        return acc * listSizeInv;
    }
}
