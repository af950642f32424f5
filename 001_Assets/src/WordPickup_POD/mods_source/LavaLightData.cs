/*
 * Holds one light's name, position, RGB color and intensity as public fields.
 */
using UnityEngine;
using System.Xml.Serialization;

public class LavaLightData {
	public string name;
	public double x, y, z;
	public double r, g, b;
	public double intensity;
}
