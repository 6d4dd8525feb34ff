/*
 * Switches the hand mode HandJotai between 0 and 1 with a two-phase Live2D animation, and shows
 * the pressed or released button sprite. A click, accepted only once intervalTime is below zero,
 * sets HisChanging. Each LateUpdate, HandChange then drives handKyori up to 10, flips HandJotai,
 * and drives handKyori back to 0. MainSwitch and ytrkControll read HandJotai to choose their
 * behaviour.
 */
using Live2D.Cubism.Core;
using UnityEngine;

using UnityEngine.UI;

public class TekirikaeB : MonoBehaviour
{

    public bool HisChanging = false;
    public bool Changing2 = false;
    public GameObject ytrl;
    public float intervalTime = 1.5f;
    public Sprite[] ButtonSprite;
    public Image Timage;
    public bool isButtonDown = false;
    public float HandJotai = 1;
    public float handKyori = 0;

    private CubismModel model;

    void Start()
    {
        model = ytrl.GetComponent<CubismModel>();
        Timage = GetComponent<Image>();
    }

    private void LateUpdate()
    {
        intervalTime -= Time.deltaTime;
        HandChange();
        if (isButtonDown)
        {
            Timage.sprite = ButtonSprite[1];
        }
        else
        {
            Timage.sprite = ButtonSprite[0];
        }
    }

    public void OnBellButtonClick()
    { 
        // A click accepted here blocks further clicks for 1 second, not for the initial 1.5.
        if(intervalTime < 0){
            intervalTime = 1;
            HisChanging = true;
        }  
    }
     public void OnBellButtonDown()
    {
        isButtonDown = true;
    }

    public void OnBellButtonUp()
    {
        isButtonDown = false;

    }
    /// <summary>
    /// At 40 units per second, handKyori reaches 10 in about 0.25 s and returns to 0 in another
    /// 0.25 s, with the mode flip at the peak. Changing2 marks the return phase. Model parameters 7
    /// and 8 are written every frame, even when idle.
    /// </summary>
    public void HandChange()
    {
        if(HisChanging == true && Changing2 == false)
        {
            handKyori += Time.deltaTime * 40;
            if(handKyori >= 10)
            {
                Changing2 = true;
                
                if(HandJotai == 0)
                {
                    HandJotai = 1;
                }else{
                    HandJotai = 0;
                }

            }
        }
        if(HisChanging == true && Changing2 == true)
        {
            handKyori -= Time.deltaTime * 40;
            if(handKyori <= 0)
            {
                HisChanging = false;
                Changing2 = false;
            }
        }

        model.Parameters[7].Value = handKyori;
        model.Parameters[8].Value = HandJotai;
    }
}
