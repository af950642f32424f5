/*
 * Declares an empty TARecycleFrame class with no members.
 */
using UnityEngine;

public class TARecycleFrame {
}
