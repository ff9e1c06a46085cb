/*
 * Grows a distortion ring from scale 0.5 to 20 over LifeTime seconds and weakens _BumpAmt as 50 /
 * size, from 100 down to 2.5, then disables itself. Re-enabling restarts it; the transform and
 * material are cached only once.
 */
using UnityEngine;

public class HeatWaveScript : MonoBehaviour {

	float maxSize = 20;
	float startSize = 0.5f;

	public float LifeTime = 1f;

	Transform myTransform;

	float timer;

	Material mat;

	void OnEnable ()
	{
		timer = 0;

		if (myTransform == null)
			myTransform = transform;

		if (mat == null)
		{
			mat = GetComponent<Renderer>().material;
			mat.SetFloat("_BumpAmt", 10);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		float size = startSize;

		if (timer <= LifeTime)
		{
			timer += Time.deltaTime;
			size = Mathf.Lerp(startSize, maxSize, timer/LifeTime);
		}
		else
		{
			timer = 0;
			gameObject.SetActive(false);
		}

		mat.SetFloat("_BumpAmt", 1f/size * 50);
		myTransform.localScale = new Vector2(size, size);
	}
}
