/*
 * Runs the play panel of the shell each frame: five save-slot names, a new-game name box,
 * select/delete dialogs, a Go panel and two timed messages. _DoFrame polls these parts in a fixed
 * order and shares show flags between them, so a click on one part closes or resets the others.
 * The result is one int: -1 for nothing, 0..4 for a slot picked with Go, 10 for a new name picked
 * with Go, and 5..9 for a confirmed delete of slot 0..4. The Go panel gets its position only from
 * Restart.
 */
using UnityEngine;

class ShellContext_Play
{
    protected ShellContext_Play_5Names show5Names;
    protected ShellContext_Play_NewGame shellContext_Play_NewGame;
    protected ShellContext_SelectedGo selectedGo;
    protected MemorySlotMsg memorySlotMsg_AllFull;
    protected MemorySlotMsg memorySlotMsg_Empty;

    protected bool showSelectDeleteDlg;
    protected bool showReallyDeleteDlg;
    protected SelectDeleteDlg selectDeleteDlg;
    protected ReallyDeleteDlg reallyDeleteDlg;

    protected bool showGo;
    protected bool allSlotsFull;

    public ShellContext_Play(string[] _fiveNames) { _ShellContext_Play(_fiveNames);}
    public void Restart() { _Restart();}

    // Returns >=0 if a game is chosen, -1 otherwise
    public int DoFrame(ref string name) { return _DoFrame(ref name);}

    //***********************************************************

    protected void _ShellContext_Play(string[] _fiveNames)
    {
        // Top-left corner of a centered 640x480 layout. For example, a 1024x768 screen gives
        // (192,144), which puts the new-game box at (222,494).
        int x = (Screen.width-640)/2;
        int y = (Screen.height-480)/2;

        show5Names = new ShellContext_Play_5Names(_fiveNames);
        shellContext_Play_NewGame = new ShellContext_Play_NewGame(x+30, y+60+290);
        selectedGo = new ShellContext_SelectedGo();
        memorySlotMsg_AllFull = new MemorySlotMsg("Memory slots full");
        memorySlotMsg_Empty = new MemorySlotMsg("Memory slot empty");

        // Both dialogs use raw screen coordinates, just right of and above the screen center, with
        // no layout offset.
        selectDeleteDlg = new SelectDeleteDlg(Screen.width/2 + 20, Screen.height/2 - 30);
        reallyDeleteDlg = new ReallyDeleteDlg(Screen.width/2 + 20, Screen.height/2 - 30);
        showSelectDeleteDlg = false;
        showReallyDeleteDlg = false;

        showGo = false;

        // Computed once from the names and never updated later. An empty string marks a free slot,
        // and at least five entries are read.
        allSlotsFull = true;
        for (int i=0; i<5; i++) {
            if (_fiveNames[i] == "") allSlotsFull = false;
        }
    }

    protected void _Restart()
    {
        show5Names.Restart();
        shellContext_Play_NewGame.Restart();
        // Sets the Go panel's position in layout space. Its constructor leaves the position at
        // zero.
        selectedGo.Restart(340, 130);
        memorySlotMsg_Empty.show = false;
        memorySlotMsg_AllFull.show = false;
        showSelectDeleteDlg = false;
        showReallyDeleteDlg = false;
        showGo = false;
    }

    //***********************************************************

    protected int _DoFrame(ref string name)
    {
        int rC = -1;

        int thisReturn = show5Names.DoFrame();
        // -2 means an empty slot was clicked. The "empty" message restarts its five-second timer
        // and every other open part closes.
        if (thisReturn == -2) {
            memorySlotMsg_Empty.Restart();
            memorySlotMsg_AllFull.show = false;
            showSelectDeleteDlg = false;
            showReallyDeleteDlg = false;
            shellContext_Play_NewGame.Restart();
            showGo = false;
        }
        // A click on a used slot opens the select/delete dialog for that slot and closes
        // everything else.
        if (thisReturn >= 0 && thisReturn <= 4) {
            selectDeleteDlg.Restart();
            selectDeleteDlg.selectedIdx = thisReturn;
            showSelectDeleteDlg = true;
            memorySlotMsg_Empty.show = false;
            memorySlotMsg_AllFull.show = false;
            shellContext_Play_NewGame.Restart();
            showGo = false;
        }

        // Runs before the select/delete block. A confirm dialog opened by Delete in this frame is
        // therefore first drawn in the next frame.
        if (showReallyDeleteDlg) {
            int idx = reallyDeleteDlg.DoFrame();
            if (idx == 0) showReallyDeleteDlg = false;
            if (idx == 2) {
                showReallyDeleteDlg = false;
                // For example, confirming slot 2 returns 7, which stays apart from 0..4 and 10.
                rC = reallyDeleteDlg.selectedIdx + 5; // Very Bizarre way to communicate back to the caller, but I want to use ints instead of an enum
            }
        }

        if (showSelectDeleteDlg) {
            int idx = selectDeleteDlg.DoFrame();
            if (idx == 0) showSelectDeleteDlg = false;
            if (idx == 1) {     // Select chosen
                showGo = true;
                showSelectDeleteDlg = false;
                // Stores the slot's name and its index. GetData hands the index back when Go is
                // hit.
                selectedGo.SetValue(show5Names.GetName(selectDeleteDlg.selectedIdx), selectDeleteDlg.selectedIdx);
            }
            if (idx == 2) {     // Delete chosen
                showSelectDeleteDlg = false;
                showReallyDeleteDlg = true;
                reallyDeleteDlg.selectedIdx = selectDeleteDlg.selectedIdx;
            }
        }

        // 0 means the name box was clicked in any mode. The box only starts taking a name when a
        // slot is free.
        int newGameSwitchReturn = shellContext_Play_NewGame.DoFrame(allSlotsFull);
        if (newGameSwitchReturn == 0) {
            memorySlotMsg_Empty.show = false;
            memorySlotMsg_AllFull.show = false;
            showSelectDeleteDlg = false;
            showReallyDeleteDlg = false;
            showGo = false;
            // With no free slot, the click shows the "full" message instead of starting entry.
            if (allSlotsFull) memorySlotMsg_AllFull.Restart();
        } else if (newGameSwitchReturn == 1) {
            // Only on a 1 result is the caller's name written. The data value 10 marks a new game.
            string val = shellContext_Play_NewGame.GetValidName();
            showGo = true;
            selectedGo.SetValue(val, 10);
            name = val;
        }

        if (showGo) {
            bool goHit = selectedGo.DoFrame();
            if (goHit) {
                rC = selectedGo.GetData();
            }
        }

        // Drawn last so the messages sit over everything. Each returns at once while hidden.
        memorySlotMsg_Empty.DoFrame();
        memorySlotMsg_AllFull.DoFrame();

        return rC;
    }
}
