/*
 * Shows a brief muzzle flash each time NewFlash is called: a random sprite, an optional trail and
 * light, and a slightly randomized vertical scale. Update hides the flash again once FlashTime has
 * counted down. OnEnable caches the components, hides them and records the base scale that each
 * flash varies from. OnDisable hides everything, so a flash never stays on screen while the object
 * is inactive.
 */
using UnityEngine;

public class MuzzleFlashScript : MonoBehaviour {

    public Sprite[] mfs;
    public float FlashTime = 0.02f;

    private float flashTimer;
    private SpriteRenderer myRenderer;
    private Vector3 scale;
    private Transform myTransform;
    private TrailRenderer trail;
    private Light light;

	// Use this for initialization
	void OnEnable ()
    {
        if (myRenderer == null)
        {
            myRenderer = GetComponent<SpriteRenderer>();
        }

        if (myTransform == null)
        {
            myTransform = transform;
        }

        if (trail == null)
        {
            trail = GetComponent<TrailRenderer>();
        }

        if (trail != null)
        {
            trail.enabled = false;
            trail.sortingLayerName = "FX";
        }
        if (light == null)
        {
            light = GetComponent<Light>();
        }

        if (light != null)
        {
            light.enabled = false;
        }
        // Each flash's stretch is computed from this stored value, not from the previous flash's
        // scale, so repeated flashes do not drift.
        scale = myTransform.localScale;
        myRenderer.enabled = false;
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (flashTimer > 0)
        {
            myRenderer.enabled = true;
            flashTimer -= Time.deltaTime;
        }
        else if(myRenderer.enabled)
        {
            myRenderer.enabled = false;
            if (trail != null)
            {
                trail.enabled = false;
            }
            if (light != null)
            {
                light.enabled = false;
            }
        }

        
	}

    public void NewFlash()
    {
        myRenderer.sprite = mfs[Random.Range(0, mfs.Length)];
        // If the previous flash is still showing, color and light toggle between on and off, so
        // rapid fire alternates visible and invisible flashes instead of showing one steady flash.
        if (flashTimer > 0)
        {
            if (myRenderer.color == Color.white)
            {
                myRenderer.color = Color.clear;

                if (light != null)
                {
                    light.enabled = false;
                }
            }
            else
            {
                myRenderer.color = Color.white;

                if (light != null)
                {
                    light.enabled = true;
                }
            }
        }
        else
        {
            myRenderer.color = Color.white;
            if (light != null)
            {
                light.enabled = true;
            }
        }
        if (trail != null)
        {
            trail.enabled = true;
        }
        flashTimer = FlashTime;
        // Only the y scale varies, by up to 0.3 either way from the base; a base y of 1 gives
        // anything from 0.7 to 1.3.
        myTransform.localScale = new Vector3(scale.x, scale.y + Random.Range(-0.3f, 0.3f), scale.z);
    }

    void OnDisable()
    {
        myRenderer.enabled = false;
        if (trail != null)
        {
            trail.enabled = false;
        }
        if (light != null)
        {
            light.enabled = false;

        }
    }
}
