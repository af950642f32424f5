/*
 * App_Utils_Graph class, declared here with no members or behavior.
 */
using UnityEngine;

public class App_Utils_Graph
{
}
