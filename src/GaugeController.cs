/*
 * Scales the Guage object's Y size to the fraction tpoint / maxHealth of GuageBase's Y scale.
 * maxHealth is copied once in Start and tpoint is read every frame, so tpoint 5 of 10 gives half
 * the base height.
 */
using Live2D.Cubism.Core;
using UnityEngine;



public class GaugeController : MonoBehaviour
{
    public GameObject GuageBase;
    public GameObject Guage;
    
    Vector2 gLength;
    Vector2 baseLength;

    public ytrkControll ytrk;
    
    private float maxHealth = 10.0f;
    void Start()
    {
        baseLength = GuageBase.transform.localScale;
        gLength = baseLength;
        maxHealth = ytrk.maxHealth;
    }

    void Update()
    {
        gLength.y = baseLength.y * ytrk.tpoint / maxHealth;
        Guage.transform.localScale = gLength;
    }
}
