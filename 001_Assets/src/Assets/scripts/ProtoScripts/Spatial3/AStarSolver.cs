/*
 * Interface over integer node ids with two members: expansion and estimated distance.
 */
using UnityEngine;

public interface AStarExpander {
  int[] Expand(int starter);
  float EstDistance(int node1, int node2);
}
