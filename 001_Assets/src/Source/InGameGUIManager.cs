/*
 * Keeps one shared list of GUI elements and calls each element's DoFrame in the order they were
 * added, dropping those that return true.
 */
using System.Collections;
using UnityEngine;

// The in-game GUI elements (graphs, loading screen ...), drawn from App_Top_Root.OnPostRender
public class InGameGUIManager
{
    protected static ArrayList list = new ArrayList();

    public static void Add(InGameGUIBase element)
    {
        list.Add(element);
    }

    public static void DoFrame()
    {
        _DoFrame();
    }

    protected static void _DoFrame()
    {
        int i = 0;
        // i advances only for kept elements, because RemoveAt moves the next one into slot i.
        while (i < list.Count)
        {
            InGameGUIBase element = (InGameGUIBase)list[i];
            if (!element.DoFrame())
            {
                i++;
            }
            else
            {
                list.RemoveAt(i);
            }
        }
    }
}
