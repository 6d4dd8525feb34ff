/*
 * Plays a title intro of five objects. komas[0] grows in Y scale from zero to its original size.
 * komas[1] to komas[4] appear at times timer[0] to timer[3] and slide into their original
 * positions, the first from y = 10 and the rest from x = -10. Two seconds after timer[3], the
 * intro calls FadeSceneLoader to fade out and load the next scene.
 */
using Live2D.Cubism.Core;
using UnityEngine;



public class TitleKoma : MonoBehaviour
{
    public GameObject[] komas;
    public Vector3[] startkomapos = new Vector3[5];
    public Vector3[] komapos = new Vector3[5];
    public bool[] komaOn = new bool[5]; 

    public float time = 0f;

    public float[] timer = new float[4];
    public FadeSceneLoader fadeSceneLoader;


    void Start()
    {
        // komapos holds the current animated values and startkomapos holds the targets; index 0
        // tracks a scale rather than a position.
        komapos[0] = komas[0].transform.localScale;
        komapos[1] = komas[1].transform.position;
        komapos[2] = komas[2].transform.position;
        komapos[3] = komas[3].transform.position;
        komapos[4] = komas[4].transform.position;

        startkomapos[0] = komas[0].transform.localScale;
        startkomapos[1] = komas[1].transform.position;
        startkomapos[2] = komas[2].transform.position;
        startkomapos[3] = komas[3].transform.position;
        startkomapos[4] = komas[4].transform.position;

        // All five objects start hidden; komas[0] is shown on the first Update and grows over 0.2
        // s, because Lerp clamps time * 5 at 1.
        for(int i = 0; i <= 4; i++)
        {
            komaOn[i] = false;
            komas[i].SetActive(false);
        }
        komapos[1].y = 10;
        komapos[2].x = -10;
        komapos[3].x = -10;
        komapos[4].x = -10;
        komas[1].transform.position = komapos[1];
        komas[2].transform.position = komapos[2];
        komas[3].transform.position = komapos[3];
        komas[4].transform.position = komapos[4];
    }

    void Update()
    {
        komas[0].SetActive(true);
        time += Time.deltaTime;

        komapos[0].y = Mathf.Lerp(0f,startkomapos[0].y, time * 5);
        

        if (komaOn[1] == true)
        {
            // Lerp clamps its factor to 0..1, so a factor of (time - timer[0]) * 5 finishes the
            // slide 0.2 s after the timer; komas[3] uses 10 and finishes in 0.1 s.
            komapos[1].y = Mathf.Lerp(10f,startkomapos[1].y, (time-timer[0]) * 5);
        }
        if (komaOn[2] == true)
        {
            komapos[2].x = Mathf.Lerp(-10, startkomapos[2].x, (time - timer[1]) * 5);
        }
        if (komaOn[3] == true)
        {
            komapos[3].x = Mathf.Lerp(-10, startkomapos[3].x, (time - timer[2]) * 10);
        }
        if (komaOn[4] == true)
        {
            komapos[4].x = Mathf.Lerp(-10, startkomapos[4].x, (time - timer[3]) * 5);
        }

        komas[0].transform.localScale = komapos[0];
        komas[1].transform.position = komapos[1];
        komas[2].transform.position = komapos[2];
        komas[3].transform.position = komapos[3];
        komas[4].transform.position = komapos[4];


        // An object is switched on once time passes its timer entry. komaOn is set after the lerp
        // block above, so its slide starts on the following frame.
        if (time >= timer[0])
        {
            komaOn[1] = true;
            komas[1].SetActive(true);
        }
        if (time >= timer[1])
        {
            komaOn[2] = true;
            komas[2].SetActive(true);
        }
        if (time >= timer[2])
        {
            komaOn[3] = true;
            komas[3].SetActive(true);
        }
        if (time >= timer[3])
        {
            komaOn[4] = true;
            komas[4].SetActive(true);
        }

        if (time >= timer[3]+2)
        {
            fadeSceneLoader.CallCoroutine(); 
            
            
        }

    }
}
