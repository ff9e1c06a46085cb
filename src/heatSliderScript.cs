/*
 * Draws a heat gauge under a parent gun that carries a QuinMGunScript, with child 0 as the back
 * bar and child 1 as the front bar. Each frame both bars follow the gun sprite's visibility, and
 * the front bar's height and colour scale with OverheatTimer over OverheatTime. LateUpdate keeps
 * both bars just behind the gun sprite's sorting order.
 */
using UnityEngine;

public class heatSliderScript : MonoBehaviour
{
    private Transform myTransform;
    private Transform back;
    private Transform front;

    private SpriteRenderer backRenderer;
    private SpriteRenderer frontRenderer;
    private SpriteRenderer gunRenderer;

    private QuinMGunScript gunScript;

    void Start()
    {
        myTransform = transform;
        back = myTransform.GetChild(0);
        front = myTransform.GetChild(1);

        backRenderer = back.GetComponent<SpriteRenderer>();
        frontRenderer = front.GetComponent<SpriteRenderer>();

        Transform parent = myTransform.parent;
        gunRenderer = parent.GetComponent<SpriteRenderer>();
        gunScript = parent.GetComponent<QuinMGunScript>();
    }

    void Update()
    {
        if(gunRenderer != null && gunScript != null)
        {
            backRenderer.enabled = gunRenderer.enabled;
            frontRenderer.enabled = gunRenderer.enabled;

            if(gunScript.OverheatTimer() > 0)
            {
                // A timer at half of OverheatTime gives a height of 0.3 and a colour halfway from
                // yellow to red.
                front.localScale = new Vector3(front.localScale.x, (gunScript.OverheatTimer() / gunScript.OverheatTime) * 0.6f, front.localScale.z);
                frontRenderer.color = Color.Lerp(Color.yellow, Color.red, gunScript.OverheatTimer() / gunScript.OverheatTime);
            }
            else
            {
                front.localScale = new Vector3(front.localScale.x, 0, front.localScale.z);
            }
            
        }
    }

    void LateUpdate()
    {
        backRenderer.sortingOrder = gunRenderer.sortingOrder - 2;
        frontRenderer.sortingOrder = gunRenderer.sortingOrder - 1;
    }
}
