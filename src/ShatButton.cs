/*
 * Slides the shat object between its start height and 5 units above it at 50 units per second. It
 * shows ButtonSprite[1] while pressed and ButtonSprite[0] otherwise. A click toggles shatof, which
 * lowers the object when true, but only once intervalTime has dropped below zero; each toggle
 * restarts a 1 second lockout.
 */
using Live2D.Cubism.Core;
using UnityEngine;

using UnityEngine.UI;

public class ShatButton : MonoBehaviour
{
    public GameObject shat;
    public bool isButtonDown = false;
    public bool shatof = false;
    public float intervalTime = 1.0f;

    Vector3 pos;

    Vector3 startpos;
    Transform myTransform;
    public Sprite[] ButtonSprite;
    public Image Timage;
    
    void Start()
    {
        myTransform = shat.transform;
        startpos = myTransform.position;
        pos = startpos;
        // Timage is replaced here with this object's own Image component, overriding any value set
        // in the Inspector.
        Timage = GetComponent<Image> ();
    }

    void Update()
    {
        if(isButtonDown){
            Timage.sprite = ButtonSprite[1];
        }else{
            Timage.sprite = ButtonSprite[0];
        }
        intervalTime -= Time.deltaTime;
        if(shatof){
            // Each branch moves toward its target and then snaps onto it, so the object rests
            // exactly at the start height or at the start height plus 5.
            if(pos.y > startpos.y){
                pos.y -= Time.deltaTime * 50;
            }else{
                pos.y = startpos.y;
            }
        }else{
            if(pos.y < startpos.y + 5){
                pos.y += Time.deltaTime * 50;
            }else{
                pos.y = startpos.y + 5;
            }
            
        }
        myTransform.position = pos;
        
    }


    public void OnBellButtonDown()
    {
        isButtonDown = true;
    }

    public void OnBellButtonUp()
    {
        isButtonDown = false;

    }

      public void OnBellButtonClick()
    {
        if(intervalTime < 0){
            shatof = !shatof;
            intervalTime = 1.0f;
        }
        
        
    }
}
