/*
 * Builds a width-by-height quad and, once filling is set, grows it upward from zero height over
 * fillTime seconds while blending its colour from empty to full.
 */
using UnityEngine;

/// <summary>
/// Little scaling level-indicator.
/// </summary>
public class PowerLevel : MonoBehaviour
{
	public float width;
	public float height;

	public float fillTime;
	public bool filling;

	public Color emptyColour;
	public Color fullColour;

	/// <summary> Marks beginning of fill-up. </summary>
	private float startTime;
	/// <summary> Used to detect if this is the first moment. </summary>
	private bool started;

	void Start()
	{
		MeshFilter filter = (MeshFilter)this.GetComponent("MeshFilter");

		filter.mesh = new Mesh();
		filter.mesh.vertices = new Vector3[] {
			Vector3.zero,
			Vector3.right * width,
			Vector3.up * height,
			Vector3.right * width + Vector3.up * height
		};
		// Triangles 0-2-1 and 2-3-1 cover the quad; vertex 0 sits at the local origin, so scaling
		// y keeps the bottom edge fixed.
		filter.mesh.triangles = new int[] { 0, 2, 1, 2, 3, 1 };
		filter.mesh.normals = new Vector3[] { -Vector3.forward, -Vector3.forward, -Vector3.forward, -Vector3.forward };
		filter.mesh.uv = new Vector2[] { Vector2.zero, Vector2.right, Vector2.up, Vector2.right + Vector2.up };

		this.transform.localScale = new Vector3(1.0f, 0.0f, 1.0f);

		this.filling = false;
	}

	void Update()
	{
		if (this.filling)
		{
			// The start time is taken on the first frame that filling is true.
			if (!this.started)
			{
				this.started = true;
				this.startTime = Time.time;
			}

			// With fillTime 2, one second after filling starts progress is 0.5: half height,
			// halfway colour.
			float progress = (Time.time - this.startTime) / this.fillTime;

			this.transform.localScale = new Vector3(1.0f, progress, 1.0f);
			this.renderer.material.color = Color.Lerp(emptyColour, fullColour, progress);

			if (progress >= 1.0f)
			{
				this.filling = false;
			}
		}
	}
}
