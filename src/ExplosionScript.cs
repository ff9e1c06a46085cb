/*
 * Pushes away and damages everything within Radius each frame while Damaging is set, then after
 * LifeTime detaches its sound child so the sound can finish, and destroys itself. Start routes the
 * explosion's AudioSource through the mixer group of a scene object named "ExplosionMixerRef", so
 * that object must exist before any explosion starts.
 */
using UnityEngine;

public class ExplosionScript : MonoBehaviour {

    public float LifeTime = (2f);
    public float Radius = 1.7f;
    public float Force = 2500;
    public bool Damaging;
    private AudioSource myAudio, mixerRef;
    private float lifeTimer;
    private Transform myTransform;

    // Use this for initialization
    void Start ()

    {
        myTransform = transform;
        myAudio = GetComponent<AudioSource>();
        
        if (myAudio == null)
        {
            myAudio = GetComponentInChildren<AudioSource>();
        }
        mixerRef = GameObject.Find("ExplosionMixerRef").GetComponent<AudioSource>();
        lifeTimer = LifeTime;
        if (myAudio != null)
        {
            myAudio.outputAudioMixerGroup = mixerRef.outputAudioMixerGroup;
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (Damaging)
        {
            Collider2D[] col = Physics2D.OverlapCircleAll(myTransform.position, Radius);
            for (int i = 0; i < col.Length; i++)
            {
                // Force is applied only to bodies not on the Bullet layer and points from the
                // explosion centre outward; with the default Force, a body one unit to the right
                // gets (2500, 0).
                if (col[i].GetComponent<Rigidbody2D>() != null && col[i].gameObject.layer != LayerMask.NameToLayer("Bullet"))
                {
                    col[i].GetComponent<Rigidbody2D>().AddForce((col[i].transform.position - myTransform.position).normalized * Force);
                }

                HealthScript health = col[i].transform.GetComponent<HealthScript>();
                
                if (health == null)
                {
                    health = col[i].GetComponentInParent<HealthScript>();
                }
                if (health != null)
                {
                    // The damage passed is the target's whole current HP, replaced by 1 for
                    // colliders on the Player layer; since this runs every frame while Damaging, a
                    // player inside the radius takes 1 per frame.
                    int HPHolder = health.HP;

                    if (col[i].gameObject.layer == LayerMask.NameToLayer("Player"))
                    {
                        HPHolder = 1;
                    }

                    health.Damage(HPHolder, myTransform, null);
                }

            }
        }

        if (lifeTimer <= 0)
        {
            // The sound child is unparented and given its own lifetime equal to its clip length,
            // so destroying the explosion does not cut the sound off.
            Transform expSound = myTransform.FindChild("ExplosionSound");
            if (expSound != null)
            {
                expSound.parent = null;
                Destroy(expSound.gameObject, expSound.GetComponent<AudioSource>().clip.length);
            }
            if (GetComponent<AudioSource>() != null)
            {
                GetComponent<AudioSource>().mute = true;
            }
            Destroy(gameObject);
        }
        lifeTimer -= Time.deltaTime;
	}
}
