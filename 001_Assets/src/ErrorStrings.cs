/*
 * Keeps a fixed list of 25 message slots that all start as empty strings. Add appends in order and
 * scrolls once the list is full, while Set overwrites one slot without moving the append position.
 */
using UnityEngine;

public class ErrorStrings {
    protected int counter;
    protected int listSize;
    protected string[] errorStrings;

    public ErrorStrings(){
        listSize = 25;
        errorStrings = new string[listSize];
        for(int i = 0; i < listSize; i++){
            errorStrings[i] = "";
        }
        counter = 0;
    }
    public void Add(string s){
        //* make sure it's not running over the end
        if(counter >= listSize){
            // When full, every entry shifts down one and index 0 is dropped, so the new string
            // lands in the last slot.
            for(int i = 0; i < (listSize - 1); i++){
                errorStrings[i] = errorStrings[i + 1];
            }
            counter = listSize - 1;
        }
        errorStrings[counter++] = s;
    }
    public int GetSize(){
        return listSize;
    }
    public string Get(int idx){
        if(idx >= 0 && idx < listSize){
            return errorStrings[idx];
        }
        return "";
    }
    public void Set(string s, int idx){
        if(idx >= 0 && idx < listSize){
            errorStrings[idx] = s;
        }
    }
    public void Draw(){
    }
}
