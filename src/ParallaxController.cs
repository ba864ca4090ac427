/*
 * Scrolls every child of each parallax group downward on each physics step, and once a child
 * reaches the limit height it moves back up to the origin height with its x and z kept.
 */
using UnityEngine;

public class ParallaxController : MonoBehaviour
{
    public Transform transformLimitVector3, transformOriginVector3;
    public float floatGeneralSpeed;
    [Header("")]
    public float[] floatParallaxSpeed;
    [Header("")]
    public GameObject[] ParallaxItems;

    void FixedUpdate()
    {
        for(int i = 0; i < ParallaxItems.Length; i++)
        {
            for(int j = 0; j < ParallaxItems[i].gameObject.transform.childCount; j++)
            {
                // The step is floatParallaxSpeed[i] * floatGeneralSpeed * Time.deltaTime, for
                // example 2 * 3 * 0.02 = 0.12 units, so floatParallaxSpeed needs an entry for
                // every group.
                ParallaxItems[i].gameObject.transform.GetChild(j).gameObject.transform.position -= new Vector3(0.0f, floatParallaxSpeed[i] * floatGeneralSpeed * Time.deltaTime, 0.0f);
                if(ParallaxItems[i].gameObject.transform.GetChild(j).gameObject.transform.position.y <= transformLimitVector3.position.y)
                {
                    ParallaxItems[i].gameObject.transform.GetChild(j).gameObject.transform.position = new Vector3(ParallaxItems[i].gameObject.transform.GetChild(j).gameObject.transform.position.x, transformOriginVector3.position.y, ParallaxItems[i].gameObject.transform.GetChild(j).gameObject.transform.position.z);
                }
            }
        }
    }
}
