/*
 * Declares an empty class that has no members and names no base class.
 */
using UnityEngine;

public class TAWindows
{
}
