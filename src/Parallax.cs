/*
 * Each physics step shifts every background layer along x by the camera's x movement since the
 * last step, scaled by the layer's negated z.
 */
using UnityEngine;

public class Parallax : MonoBehaviour {

	public Transform[] backgrounds;
	private float[] parallaxScales;
	public float smoothing;
	public Transform cam;

	private Vector3 previousCamPos;

	void Start ()
	{
		previousCamPos = cam.position;
		parallaxScales = new float[backgrounds.Length];

		for(int i = 0; i < backgrounds.Length; i++)
		{
			parallaxScales[i] = backgrounds[i].position.z*-1;
		}
	}

	void FixedUpdate ()
	{
		for (int i = 0; i < backgrounds.Length; i++)
		{
			// A layer at z 5 gets a scale of -5, so a camera move of +0.1 aims it +0.5, with the
			// camera. A layer at z -2 aims -0.2, the other way. Lerp then covers only smoothing ×
			// step of that gap.
			float parallax = (previousCamPos.x - cam.position.x) * parallaxScales[i];

			float backgroundTargetPosX = backgrounds[i].position.x + parallax;

			Vector3 backgroundTargetPos = new Vector3(backgroundTargetPosX, backgrounds[i].position.y, backgrounds[i].position.z);

			backgrounds[i].position = Vector3.Lerp(backgrounds[i].position, backgroundTargetPos, smoothing * Time.deltaTime);
		}
		previousCamPos = cam.position;
	}
}
