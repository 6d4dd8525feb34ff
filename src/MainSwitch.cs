/*
 * Toggles a latched switch that drives Mainbutton.isButtonDown. While the switch is on and
 * TekirikaeB.HandJotai is 0, the button is held down. While HandJotai is 1, the button is pulsed:
 * down for tont seconds, then up for tofft seconds, repeating.
 */
using Live2D.Cubism.Core;
using UnityEngine;

using UnityEngine.UI;
public class MainSwitch : MonoBehaviour
{
    public bool MainSwitchOn = false;
    Vector3 pos;
    Transform myTransform;
    public Mainbutton Mbutton;
    public TekirikaeB tb;
    public bool ton;
    private float timer;
    public float tont = 0.05f;
    public float tofft = 0.1f;
    public Image spriterenderer;
    public Sprite sprite1;
    public Sprite sprite2;

    void Start()
    {
       pos = transform.localScale;
    }

    void Update()
    {
        if(MainSwitchOn == true){
            if(tb.HandJotai == 0){
                Mbutton.isButtonDown = true;
            }
            // The pulse alternates on ton. Each phase adds to timer until it passes its length,
            // then flips ton and resets timer, so with the defaults one cycle lasts about 0.15 s.
            if(tb.HandJotai == 1){
                if(ton == true){
                    Mbutton.isButtonDown = true;
                    timer += Time.deltaTime;
                        if(timer > tont){
                        ton = false;
                        timer = 0;
                        
                    }
                }else{
                    Mbutton.isButtonDown = false;
                    timer += Time.deltaTime;
                    if(timer > tofft){
                        ton = true;
                        timer = 0;
                    }
                }
            }
        }
        
    }

    public void OnBellButtonDown()
    {
        MainSwitchOn = !MainSwitchOn;
        if (MainSwitchOn == true){
            spriterenderer.sprite = sprite2;
        }else{
             spriterenderer.sprite = sprite1;
        }
        // Update writes isButtonDown only while the switch is on, so turning the switch off leaves
        // the button released from this line on.
        Mbutton.isButtonDown = MainSwitchOn;
    }

    public void OnBellButtonUp()
    {
        MainSwitchOn = false;

    }
}
