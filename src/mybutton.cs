using Live2D.Cubism.Core;
using UnityEngine;



/// <summary>
/// Moves this object down while isButtonDown is true. Other scripts may read the flag as the press
/// state.
/// </summary>
public class mybutton : MonoBehaviour
{
    public bool isButtonDown = false;

    Vector3 pos;
    Transform myTransform;
    void Start()
    {
        myTransform = transform;
        pos = transform.position;
    }

    void Update()
    {
        var Apos = pos;
        if (isButtonDown)
        {
            // The drop is measured from the position captured in Start, so it stays a fixed 7
            // units and never accumulates.
            Apos.y = pos.y - 7;
        }
        else
        {
            Apos.y = pos.y;
        }
        myTransform.position = Apos;
    }


    public void OnBellButtonDown()
    {
        isButtonDown = true;
    }

    public void OnBellButtonUp()
    {
        isButtonDown = false;

    }
}
