/*
 * Exc_Cell class, declared here with no members or behavior.
 */
using UnityEngine;

public class Exc_Cell
{
}
