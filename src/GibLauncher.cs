/*
 * Flings a debris piece on enable with a random off-centre force, so it also spins, then fades its
 * colour to grey over its first second.
 */
using UnityEngine;

public class GibLauncher : MonoBehaviour {

	public int range = 150;

	Renderer myRender;
	float timer = 1;

	void OnEnable () {
		GetComponent<Rigidbody2D>().AddForceAtPosition(new Vector2(Random.Range(-range, range), Random.Range(range/2, range)), new Vector2(transform.position.x + Random.Range(-1f, 1f), transform.position.y + Random.Range(-1f, 1f)));
		myRender = GetComponent<Renderer>();
	}

	void Update ()
	{
		if (timer > 0)
		{
			// Each frame moves the colour 80% of the remaining way to grey.
			myRender.material.color = Color.Lerp(myRender.material.color, new Color(180f/255f, 180f/255f, 180f/255f), 0.8f);
			timer -= Time.deltaTime;
		}
	}
}
