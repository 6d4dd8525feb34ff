/*
 * Drives a Live2D body model (ytrl) and a head model (head) from Mainbutton, building tpoint up to
 * maxHealth. Each LateUpdate branches on TekirikaeB.HandJotai: mode 0 runs tickle and bikun, which
 * raise tpoint steadily while the button is held; mode 1 runs tsun and bikun2, which add tsunSpeed
 * once per press. mabataki then sets the blink, and reaching maxHealth starts the fade to the
 * title through FadeTitleLoader. Both models are addressed by fixed parameter indices.
 */
using Live2D.Cubism.Core;
using UnityEngine;
using UnityEngine.UI;
public class ytrkControll : MonoBehaviour
{
    public bool tsunNarasu = true;
    public float health;
    public float maxHealth = 10f;
    public GameObject ytrl;
    public GameObject head;
    public float fingerSpeed = 60f;
    /// <summary>
    /// Four finger phases in 0..20, each 2 ahead of the previous one, written to body parameters 9
    /// to 12 by tickle.
    /// </summary>
    public float[] fingerParam = new float[4];
    public TekirikaeB tekirikae;
    public Mainbutton mainbutton;
    public Slider myslider;
    public Slider StrengthSlider;
    public float tspeed = 1f;
    private bool audioPlay = false;
    private AudioSource audioSource;
    public AudioSource tsunse;
    public AudioSource aegi;
    public float tsunbikutime;

    public float tsunSpeed = 0.01f;
    /// <summary>
    /// tsunV rises toward 5 while the button is released and falls while it is held; a press scores
    /// only once tsunV has reached 0 or below.
    /// </summary>
    public float tsunV = 0;
    /// <summary>
    /// tpoint is the value GaugeController displays; it starts the title fade when it reaches
    /// maxHealth and is capped there at the end of LateUpdate.
    /// </summary>
    public float tpoint = 0;

    /// <summary>
    /// tstack builds up while the button is released and is spent as a bonus rate while it is held;
    /// see tickle.
    /// </summary>
    public float tstack = 0;
    private CubismModel model;
    private CubismModel headModel;

    /// <summary>
    /// jumpCooldown and mabatakiCool are decremented once per frame, so these values count frames,
    /// not seconds.
    /// </summary>
    public float firstJumpCooldown = 500.0f; // 最初のジャンプクールダウンのタイマー
    public float firstbiku = 30.0f;
    private float biku;
    public float jumpCooldown; // ジャンプクールダウンのタイマー


    public float FirstMabatakiCool; //まばたきクール
    private float mabatakiCool; // まばたきクール
    private float mabat = 0f;
    private float mabatinterval = 0.5f;

    /// <summary>
    /// zee is reset to zeezee on every held frame and counts released frames down; it gates the
    /// head writes at the end of bikun and bikun2.
    /// </summary>
    public int zeezee = 500;
    private int zee = 0;

    /// <summary>
    /// Twitch state shared by bikun and bikun2 for each axis: a timer toward the next twitch, the
    /// twitch's remaining time, and its current offset.
    /// </summary>
    private float twitchTimer = 0f;
    private float twitchTimeRemaining = 0f;
    private float currentTwitchValue = 0f;

    private float twitchTimerY = 0f;
    private float twitchTimeRemainingY = 0f;
    private float currentTwitchValueY = 0f;

    public float duration = 3.0f;
     public float a = 0.0f;
    public float twitchFrequency = 0.2f;
    public float minorShakeIntensity = 3.0f;
    public float majorShakeIntensity = 20.0f;
    public float twitchDuration = 0.2f;


    public FadeTitleLoader fadetitleloader;







    // Start is called before the first frame update
    void Start()
    {
        StrengthSlider.value = 1;
        mabatakiCool = FirstMabatakiCool;
        fingerParam[0] = 0.0f;
        model = ytrl.GetComponent<CubismModel>();
        headModel = head.GetComponent<CubismModel>();
        jumpCooldown = firstJumpCooldown;
        biku = firstbiku;
        audioSource = GetComponent<AudioSource>();
    }

    void LateUpdate()
    {
        if (tpoint >= maxHealth)
        {
            fadetitleloader.CallCoroutine();

        }

        // The strength slider sets the tickle sound's pitch, with a floor of 0.4.
        audioSource.pitch = StrengthSlider.value;
        if (audioSource.pitch < 0.4)
        {
            audioSource.pitch = 0.4f;
        }
        headModel.Parameters[4].Value = tpoint;
        if(tekirikae.HandJotai == 0)
        {
            tickle();
            bikun();
        }else if(tekirikae.HandJotai == 1)
        {
            // Mode 1 silences the tickle loop and forces strength back to 1, which also fixes
            // bikun2's shake intensities at their full 10 and 30.
            audioSource.Stop();
            StrengthSlider.value = 1;
            tsun();
            bikun2();
        }
        mabataki();
        model.Parameters[6].Value = myslider.value;
        model.Parameters[14].Value = tpoint;

        if(tpoint > 3)
        {
            headModel.Parameters[5].Value = 1;
        }else{
            headModel.Parameters[5].Value = 0;
        }
        // At maxHealth, head parameter 3 is held at 0.6, overwriting what mabataki wrote this
        // frame. Head parameter 2 is stepped down by 1 per frame until it passes -15.
        if(tpoint == maxHealth)
        {
            headModel.Parameters[3].Value = 0.6f;
            if(headModel.Parameters[2].Value >= -15)
            {
                 headModel.Parameters[2].Value -= 1;
            }
           
        }
        
        // The cap runs last, after the branch above has added to tpoint this frame.
        if(tpoint > maxHealth)
        {
            tpoint = maxHealth;
        }
    }
    private void tickle()
    {
        double t = Time.timeAsDouble;
        // Body parameter 0 swings between 0 and 1 with a 2 s period; bikun, called right after
        // tickle, overwrites it in the same frame.
        model.Parameters[0].Value = ((float)System.Math.Sin(System.Math.PI * t))/2 + 0.5f;
        if (mainbutton.isButtonDown)
        {
            // audioPlay keeps Play from restarting the clip on every held frame; it is cleared on
            // release.
            if(audioPlay == false)
            {
                audioSource.Play();
                audioPlay = true;
            }
            tpoint += tspeed * Time.deltaTime;
            
            // Once tstack exceeds 1, the bonus adds tspeed * tstack per second and tstack drains
            // by 1 per second. For example, tstack 3 with tspeed 1 gives 4 points per second at
            // first.
            if(tstack > 1)
            {
                tpoint += tspeed * tstack *  Time.deltaTime;
                tstack -= Time.deltaTime;
            }
            // The phase advances by fingerSpeed * strength per second and wraps to 0 at 20. The
            // other three phases lead by 2, 4 and 6 and wrap by subtracting 20, so phase 15 gives
            // 17, 19 and 1.
            fingerParam[0] += fingerSpeed * StrengthSlider.value * Time.deltaTime;
            if (fingerParam[0] >= 20.0f)
            {
                fingerParam[0] = 0.0f;
            }
            fingerParam[1] = fingerParam[0] + 2.0f;
            if (fingerParam[1] >= 20.0f)
            {
                fingerParam[1] -= 20.0f;
            }
            fingerParam[2] = fingerParam[0] + 4.0f;
            if (fingerParam[2] >= 20.0f)
            {
                fingerParam[2] -= 20.0f;
            }
            fingerParam[3] = fingerParam[0] + 6.0f;
            if (fingerParam[3] >= 20.0f)
            {
                fingerParam[3] -= 20.0f;
            }
        }

        if (mainbutton.isButtonDown == false)
        {
            audioPlay = false;
            audioSource.Stop();
            aegi.Stop();
            tstack += Time.deltaTime;
        }

        model.Parameters[9].Value = fingerParam[0];
        model.Parameters[10].Value = fingerParam[1];
        model.Parameters[11].Value = fingerParam[2];
        model.Parameters[12].Value = fingerParam[3];

    }

    private void tsun()
    {
        if (mainbutton.isButtonDown)
        {

            // A press scores once: tsunNarasu must be set and tsunV must be at or below 0.
            // Clearing tsunNarasu blocks further scoring until a release recharges tsunV and the
            // next press drains it again.
            if(tsunNarasu == true && tsunV <= 0){
                tsunse.Play();
                tsunNarasu = false;
                tpoint += tsunSpeed;
            }

            if (tsunV > 0)
            {
                tsunNarasu = true;
                tsunV -= Time.deltaTime * 150;
                // Every draining frame restarts the 0.2 s window in which bikun2 shakes at full
                // strength.
                tsunbikutime = 0.2f;
            }
        }
        else
        {
            if (tsunV < 5)
            {
                // At 50 per second, a recharge from 0 takes about 0.1 s and may pass 5 by one
                // frame's step.
                tsunV += Time.deltaTime * 50;
            }
        }
        model.Parameters[13].Value = tsunV;
    }

    /// <summary>
    /// mabat is head parameter 3 and ramps up by 0.05 per frame until it passes 1.
    /// </summary>
    private void mabataki() // 乱数を使ってまばたきするかしないかを決める
    {
        mabatinterval -= Time.deltaTime;
        if (mabat <= 1)
        {
            mabat += 0.05f;
        }

        mabatakiCool--;

        // When the frame countdown ends, 30% of the time mabat drops to 0; otherwise it is set to
        // Lerp(0, 1, deltaTime / 10), a value near 0. Either way, the ramp starts again.
        if (mabatakiCool <= 0.0f)
        { // クールダウンが終わったら

            if (Random.value < 0.3f)
            {
                mabat = 0f;
            }
            else
            {
                mabat = Mathf.Lerp (0,1 , Time.deltaTime/10);
            }

            mabatakiCool = FirstMabatakiCool; // クールダウンをリセット
        }
        // Holding the button keeps mabat at 0 and refills mabatinterval, so mabat stays 0 for 0.5
        // s after release.
        if(mainbutton.isButtonDown == true)
        {
            mabat = 0f;
            mabatinterval = 0.5f;
        }

        if (mabatinterval > 0)
        {
            mabat = 0f;
        }
        headModel.Parameters[3].Value = mabat;
    }

    private void bikun()
    {
        var kakudo = new float[5];

        var e = 0.0f;

        var x = 1f;

        // x scales the head noise speed and the body shake: 1 while the button is held, 0.1 while
        // released, when biku also drops to a third of firstbiku.
        if (mainbutton.isButtonDown == true)
        {
            zee = zeezee;
            x = 1f;
            biku = firstbiku;
        }
        else
        {
            x = 0.1f;
            biku = firstbiku / 3;
        }
        

        jumpCooldown--;
        // e is a local set to 0 on each call. It is nonzero only on a frame where the cooldown
        // ends and the 30% roll succeeds, giving a one-frame head offset of up to biku / 5, scaled
        // by x.
        if (jumpCooldown <= 0.0f)
        { // クールダウンが終わったら

            if (Random.value < 0.3f)
            {
                e = Random.Range(-biku,biku);
            }
            else
            {
                e = Mathf.Lerp(e, 0, Time.deltaTime);
            }

            jumpCooldown = firstJumpCooldown; // クールダウンをリセット
        }
        // Below tpoint 5, head parameter 4 is raised to 5, replacing the tpoint value LateUpdate
        // wrote before the branch.
        if (tpoint < 5)
        {   
             headModel.Parameters[4].Value = 5; 
        }
        var ocastime = Time.time;

        
        // Subtracting 0.5 centres the noise, so kakudo[2] and kakudo[3] stay roughly within -5..5
        // for head parameters 0 and 1.
        kakudo[0] = (Mathf.PerlinNoise(ocastime * 2 * x, 0) - 0.5f) * 60;
        kakudo[1] = (Mathf.PerlinNoise((ocastime + 1) * 2 * x, 0) - 0.5f) * 60;
        kakudo[2] = (Mathf.PerlinNoise((ocastime + 3) * 2 * x, 0) - 0.5f) * 10;
        kakudo[3] = (Mathf.PerlinNoise((ocastime + 4) * 2 * x, 0) - 0.5f) * 10;
        headModel.Parameters[0].Value = kakudo[2] + e/5 * x;
        headModel.Parameters[1].Value = kakudo[3] + e/5 * x;

        float bodyHorizontalShake = 0.5f + Mathf.Sin(Time.time * 6) * 0.3f;
        bodyHorizontalShake = Mathf.Clamp01(bodyHorizontalShake);

       
       


       // Below 1, the intensities follow the slider: 0.5 gives 5 and 15. At 1 or above they are
       // fixed at 10 and 30, replacing the Inspector values each frame.
       if(StrengthSlider.value < 1){
            minorShakeIntensity = StrengthSlider.value * 10;
            majorShakeIntensity = StrengthSlider.value * 30;

        }else{
            minorShakeIntensity = 10;
            majorShakeIntensity = 30;
        }
        // 滑らかに変化するパーリンノイズ値
        float bodyHorizontalMinorRange = Mathf.PerlinNoise(Time.time * 10, 0.0f) * 2 - 1;
        float bodyVerticalMinorRange = Mathf.PerlinNoise(0, Time.time * 10) * 2 - 1;
        
        // 小さい揺れの範囲を適用
        bodyHorizontalMinorRange *= minorShakeIntensity;
        bodyVerticalMinorRange *= minorShakeIntensity;
        

        // ビクッと震える値の更新
        twitchTimer += Time.deltaTime;
        // With twitchFrequency 0.2, a horizontal twitch of plus or minus majorShakeIntensity
        // starts every 5 s and lasts twitchDuration. The vertical twitch uses a 5.5 s period, so
        // the two drift apart.
        if (twitchTimer >= 1.0f / twitchFrequency)
        {
            twitchTimer = 0.0f;
            twitchTimeRemaining = twitchDuration;
            currentTwitchValue = (Random.value > 0.5f ? 1 : -1) * majorShakeIntensity;
        }

        if (twitchTimeRemaining > 0.0f)
        {
            twitchTimeRemaining -= Time.deltaTime;
        }
        else
        {
            currentTwitchValue = 0.0f;
        }

         // ビクッと震える値の更新
        twitchTimerY += Time.deltaTime;
        if (twitchTimerY >= 1.0f / twitchFrequency + 0.5f)
        {
            twitchTimerY = 0.0f;
            twitchTimeRemainingY = twitchDuration;
            currentTwitchValueY = (Random.value > 0.5f ? 1 : -1) * majorShakeIntensity;
        }

        if (twitchTimeRemainingY > 0.0f)
        {
            twitchTimeRemainingY -= Time.deltaTime;
        }
        else
        {
            currentTwitchValueY = 0.0f;
        }

        // 小さい揺れとビクッと震える値の合成
        float bodyHorizontalValue = bodyHorizontalMinorRange + currentTwitchValue;
        // The small shake plus the twitch is clamped to -30..30 before x scales it.
        bodyHorizontalValue = Mathf.Clamp(bodyHorizontalValue, -30, 30);

        // 小さい揺れとビクッと震える値の合成
        float bodyVerticalValue = bodyVerticalMinorRange + currentTwitchValueY;
        bodyVerticalValue = Mathf.Clamp(bodyVerticalValue, -30, 30);


        

        model.Parameters[0].Value = bodyHorizontalShake;
        model.Parameters[2].Value = bodyHorizontalValue * x;
        model.Parameters[3].Value = bodyVerticalValue * x;

        // Parameters 4 and 5 follow the vertical shake at a third of its size, with opposite
        // signs.
        model.Parameters[4].Value = -model.Parameters[3].Value / 3;
        model.Parameters[5].Value = model.Parameters[3].Value / 3;

        // mabataki and the tpoint check in LateUpdate run after this method and also write head
        // parameters 3 and 5 in the same frame.
        if (mainbutton.isButtonDown == false)
        {   
            zee--;
            if( zee > 0)
            {
                if(zee >= 100)
                {
                headModel.Parameters[3].Value = 0f;
                }else if(zee < 100){
                    headModel.Parameters[3].Value = Mathf.Lerp (0,1 , Time.deltaTime/10);
                }
                if (tpoint < 5)
                {   
                    headModel.Parameters[4].Value = 5; 
                }
            
                headModel.Parameters[5].Value = 1;
            }
        }

        
    }

    /// <summary>
    /// Runs the same motion as bikun for the poke mode, except that x is 1 only while tsunbikutime
    /// is running and 0.1 otherwise. The body therefore shakes at full strength for about 0.2 s
    /// after each press drains tsunV.
    /// </summary>
    private void bikun2()
    {
        var kakudo = new float[5];

        var e = 0.0f;

        var x = 1f;

        if (mainbutton.isButtonDown == true)
        {
            zee = zeezee;
           
            biku = firstbiku;
        }
        else
        {   
            biku = firstbiku / 3;
        }
        
        if(tsunbikutime > 0)
        {
            // tsunbikutime counts down here in seconds; tsun sets it back to 0.2 on each draining
            // frame.
            tsunbikutime -= Time.deltaTime;
            x = 1f;
        }else{
            x = 0.1f;
        }

        jumpCooldown--;
        if (jumpCooldown <= 0.0f)
        { // クールダウンが終わったら

            if (Random.value < 0.3f)
            {
                e = Random.Range(-biku,biku);
            }
            else
            {
                e = Mathf.Lerp(e, 0, Time.deltaTime);
            }

            jumpCooldown = firstJumpCooldown; // クールダウンをリセット
        }
        if (tpoint < 5)
        {   
             headModel.Parameters[4].Value = 5; 
        }
        var ocastime = Time.time;

        
        kakudo[0] = (Mathf.PerlinNoise(ocastime * 2 * x, 0) - 0.5f) * 60;
        kakudo[1] = (Mathf.PerlinNoise((ocastime + 1) * 2 * x, 0) - 0.5f) * 60;
        kakudo[2] = (Mathf.PerlinNoise((ocastime + 3) * 2 * x, 0) - 0.5f) * 10;
        kakudo[3] = (Mathf.PerlinNoise((ocastime + 4) * 2 * x, 0) - 0.5f) * 10;
        headModel.Parameters[0].Value = kakudo[2] + e/5 * x;
        headModel.Parameters[1].Value = kakudo[3] + e/5 * x;

        float bodyHorizontalShake = 0.5f + Mathf.Sin(Time.time * 6) * 0.3f;
        bodyHorizontalShake = Mathf.Clamp01(bodyHorizontalShake);

       
       


       // LateUpdate resets the slider to 1 before calling this method, so this always takes the
       // branch that sets 10 and 30.
       if(StrengthSlider.value < 1){
            minorShakeIntensity = StrengthSlider.value * 10;
            majorShakeIntensity = StrengthSlider.value * 30;

        }else{
            minorShakeIntensity = 10;
            majorShakeIntensity = 30;
        }
        // 滑らかに変化するパーリンノイズ値
        float bodyHorizontalMinorRange = Mathf.PerlinNoise(Time.time * 10, 0.0f) * 2 - 1;
        float bodyVerticalMinorRange = Mathf.PerlinNoise(0, Time.time * 10) * 2 - 1;
        
        // 小さい揺れの範囲を適用
        bodyHorizontalMinorRange *= minorShakeIntensity;
        bodyVerticalMinorRange *= minorShakeIntensity;
        

        // ビクッと震える値の更新
        twitchTimer += Time.deltaTime;
        if (twitchTimer >= 1.0f / twitchFrequency)
        {
            twitchTimer = 0.0f;
            twitchTimeRemaining = twitchDuration;
            currentTwitchValue = (Random.value > 0.5f ? 1 : -1) * majorShakeIntensity;
        }

        if (twitchTimeRemaining > 0.0f)
        {
            twitchTimeRemaining -= Time.deltaTime;
        }
        else
        {
            currentTwitchValue = 0.0f;
        }

         // ビクッと震える値の更新
        twitchTimerY += Time.deltaTime;
        if (twitchTimerY >= 1.0f / twitchFrequency + 0.5f)
        {
            twitchTimerY = 0.0f;
            twitchTimeRemainingY = twitchDuration;
            currentTwitchValueY = (Random.value > 0.5f ? 1 : -1) * majorShakeIntensity;
        }

        if (twitchTimeRemainingY > 0.0f)
        {
            twitchTimeRemainingY -= Time.deltaTime;
        }
        else
        {
            currentTwitchValueY = 0.0f;
        }

        // 小さい揺れとビクッと震える値の合成
        float bodyHorizontalValue = bodyHorizontalMinorRange + currentTwitchValue;
        bodyHorizontalValue = Mathf.Clamp(bodyHorizontalValue, -30, 30);

        // 小さい揺れとビクッと震える値の合成
        float bodyVerticalValue = bodyVerticalMinorRange + currentTwitchValueY;
        bodyVerticalValue = Mathf.Clamp(bodyVerticalValue, -30, 30);


        

        model.Parameters[0].Value = bodyHorizontalShake;
        model.Parameters[2].Value = bodyHorizontalValue * x;
        model.Parameters[3].Value = bodyVerticalValue * x;

        // Parameters 4 and 5 mirror the vertical shake at one third, as in bikun.
        model.Parameters[4].Value = -model.Parameters[3].Value / 3;
        model.Parameters[5].Value = model.Parameters[3].Value / 3;

        if (mainbutton.isButtonDown == false)
        {   
            zee--;
            if( zee > 0)
            {
                if(zee >= 100)
                {
                headModel.Parameters[3].Value = 0f;
                }else if(zee < 100){
                    headModel.Parameters[3].Value = Mathf.Lerp (0,1 , Time.deltaTime/10);
                }
                if (tpoint < 5)
                {   
                    headModel.Parameters[4].Value = 5; 
                }
            
                headModel.Parameters[5].Value = 1;
            }
        }

        
    }
}
