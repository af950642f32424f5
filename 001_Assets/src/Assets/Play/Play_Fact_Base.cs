/*
 * Declares only an empty Play_Fact_Base class, with no members.
 */
using UnityEngine;

public class Play_Fact_Base
{
}
