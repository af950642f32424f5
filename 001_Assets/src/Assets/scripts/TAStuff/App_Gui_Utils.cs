/*
 * Declares only an empty class with a no-argument constructor.
 */
using UnityEngine;

public class App_Gui_Utils
{
	public App_Gui_Utils ()
	{
	}
}
