/*
 * Declares an empty TAOptions class with no fields or methods.
 */
using UnityEngine;

public class TAOptions {
}
