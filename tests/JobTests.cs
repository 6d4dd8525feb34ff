/*
 * Exercises the scripts end to end with xUnit. Each fact builds a scene through Scenes.Register
 * and Engine.Load, calls the buttons' OnBellButton methods directly and advances Engine by 1/60 s
 * frames. It then asserts on positions, scales, sprites, audio flags, Body parameter values or the
 * loaded scene name. The helpers chain: SampleScene loads and warms up the scene, ToTickle clicks
 * the hand button on top of that, and HoldTickle then holds the main button. Engine's lists and
 * Time are static, so every fact loads its own scene and none reads the clock's absolute value.
 */
using System.Linq;
using Live2D.Cubism.Core;
using UnityEngine;
using Xunit;

// Each test builds its scene with the start's builders and plays it frame by frame, as a player would.
public class JobTests
{
    /// <summary>
    /// Load clears objects and coroutines, but Time keeps counting from earlier tests.
    /// </summary>
    static ytrkControll SampleScene()
    {
        Scenes.Register();
        Engine.Load("SampleScene");
        Engine.Run(1.6f); // past the hand button's first interval
        return Engine.Find<ytrkControll>();
    }

    /// <summary>
    /// One click on the hand button, then 36 frames before the caller presses anything.
    /// </summary>
    static void ToTickle(ytrkControll ytrk)
    {
        ytrk.tekirikae.OnBellButtonClick();
        Engine.Run(0.6f);
    }

    // In tickle mode, the main button held for that long.
    static ytrkControll HoldTickle(float seconds)
    {
        var ytrk = SampleScene();
        ToTickle(ytrk);
        ytrk.mainbutton.OnBellButtonDown();
        Engine.Run(seconds);
        return ytrk;
    }

    static float Body(ytrkControll ytrk, int index) => ytrk.ytrl.GetComponent<CubismModel>().Parameters[index].Value;

    [Fact]
    public void TitleIntroShowsPanelsInTimerOrderThenLoadsSampleScene()
    {
        Scenes.Register();
        Engine.Load("Title");
        var koma = Engine.Find<TitleKoma>();
        var starts = koma.komas.Select(k => k.transform.position).ToArray();
        var shown = new float[5];
        // The loop runs 150 frames, 2.5 s; a panel's time is taken on the first frame it is
        // active, with 0 marking one not yet seen.
        for (int frame = 0; frame < 150; frame++)
        {
            Engine.Step();
            for (int i = 0; i < 5; i++)
                if (koma.komas[i].activeSelf && shown[i] == 0) shown[i] = koma.time;
        }
        // Being equal to its sorted copy means the recorded times never go down from panel 0 to
        // panel 4.
        Assert.Equal(shown.OrderBy(t => t), shown);
        Assert.True(shown[1] >= 0.5f && shown[4] >= 2f);
        for (int i = 1; i < 5; i++) Assert.Equal(starts[i], koma.komas[i].transform.position);
        Engine.Run(2);
        Assert.True(koma.fadeSceneLoader.fadePanel.enabled && koma.fadeSceneLoader.fadePanel.color.a > 0);
        Assert.Equal("Title", Engine.Scene);
        // Engine.Scene changes only when a Step ends with a scene to load, which is why the scene
        // is still Title after the first 2 s.
        Engine.Run(0.6f);
        Assert.Equal("SampleScene", Engine.Scene);
    }

    [Fact]
    public void TickleRaisesTpointMovesFingersAndPlaysAtStrengthPitch()
    {
        var ytrk = SampleScene();
        ToTickle(ytrk);
        var tickleSound = ytrk.GetComponent<AudioSource>();
        ytrk.StrengthSlider.value = 0.7f;
        ytrk.mainbutton.OnBellButtonDown();
        Engine.Run(0.3f);
        Assert.True(ytrk.tpoint > 0.25f);
        // Enumerable.Range(9, 4) covers indices 9 to 12, and at least one of them must be above 0.
        Assert.Contains(Enumerable.Range(9, 4), i => Body(ytrk, i) > 0);
        Assert.True(tickleSound.isPlaying);
        Assert.Equal(0.7f, tickleSound.pitch);
        ytrk.mainbutton.OnBellButtonUp();
        Engine.Step();
        Assert.False(tickleSound.isPlaying);
    }

    [Fact]
    public void EachPressPokesOnce()
    {
        var ytrk = SampleScene();
        ytrk.mainbutton.OnBellButtonDown();
        Engine.Run(0.5f);
        // Checked to 5 places: after 0.5 s held, tpoint is exactly one tsunSpeed, so one hold
        // counts once.
        Assert.Equal(ytrk.tsunSpeed, ytrk.tpoint, 5);
        Assert.True(ytrk.tsunse.isPlaying);
        ytrk.mainbutton.OnBellButtonUp();
        Engine.Run(0.2f);
        ytrk.mainbutton.OnBellButtonDown();
        Engine.Run(0.2f);
        Assert.Equal(2 * ytrk.tsunSpeed, ytrk.tpoint, 5);
    }

    [Fact]
    public void HandSwitchFlipsHandJotaiWithHandAnimation()
    {
        var ytrk = SampleScene();
        var hand = ytrk.tekirikae;
        hand.OnBellButtonDown();
        hand.OnBellButtonClick();
        // Down and click land in the same frame, followed by 12 frames.
        Engine.Run(0.2f);
        Assert.Equal(1, hand.HandJotai);
        Assert.True(hand.handKyori > 5);
        Assert.Equal(hand.handKyori, Body(ytrk, 7));
        Assert.Same(hand.ButtonSprite[1], hand.Timage.sprite);
        Engine.Run(0.1f);
        Assert.Equal(0, hand.HandJotai);
        Assert.Equal(0, Body(ytrk, 8));
        hand.OnBellButtonUp();
        Engine.Run(0.3f);
        Assert.True(hand.handKyori <= 0 && !hand.HisChanging);
        Assert.Same(hand.ButtonSprite[0], hand.Timage.sprite);
    }

    [Fact]
    public void AutoSwitchHoldsMainButtonAndPulsesItInPokeMode()
    {
        var ytrk = SampleScene();
        var mainSwitch = Engine.Find<MainSwitch>();
        mainSwitch.OnBellButtonDown();
        Assert.True(ytrk.mainbutton.isButtonDown);
        Assert.Same(mainSwitch.sprite2, mainSwitch.spriterenderer.sprite);
        Engine.Run(1);
        // One second with the switch on yields at least four pokes' worth of tpoint.
        Assert.True(ytrk.tpoint >= 4 * ytrk.tsunSpeed);
        mainSwitch.OnBellButtonDown();
        Engine.Step();
        Assert.False(ytrk.mainbutton.isButtonDown);
        Assert.Same(mainSwitch.sprite1, mainSwitch.spriterenderer.sprite);
    }

    [Fact]
    public void ShirtButtonMovesShirtDownAndUpByFive()
    {
        SampleScene();
        var shirtButton = Engine.Find<ShatButton>();
        // The shirt was built at y 0 and is at 5 after the warm-up.
        Assert.Equal(5, shirtButton.shat.transform.position.y);
        shirtButton.OnBellButtonClick();
        Engine.Run(0.2f);
        Assert.Equal(0, shirtButton.shat.transform.position.y);
        // A full second passes so that the next click falls outside the interval.
        Engine.Run(1);
        shirtButton.OnBellButtonClick();
        Engine.Run(0.2f);
        Assert.Equal(5, shirtButton.shat.transform.position.y);
    }

    [Fact]
    public void ClicksInsideTheIntervalAreIgnored()
    {
        var ytrk = SampleScene();
        var shirtButton = Engine.Find<ShatButton>();
        ytrk.tekirikae.OnBellButtonClick();
        shirtButton.OnBellButtonClick();
        // This is only 0.6 s after the first clicks, so the second pair changes nothing and the
        // state matches one click of each.
        Engine.Run(0.6f);
        ytrk.tekirikae.OnBellButtonClick();
        shirtButton.OnBellButtonClick();
        Engine.Run(0.6f);
        Assert.Equal(0, ytrk.tekirikae.HandJotai);
        Assert.Equal(0, shirtButton.shat.transform.position.y);
    }

    [Fact]
    public void MainButtonSinksBySevenWhileDown()
    {
        var button = SampleScene().mainbutton;
        float y = button.transform.position.y;
        button.OnBellButtonDown();
        Engine.Step();
        Assert.Equal(y - 7, button.transform.position.y);
        button.OnBellButtonUp();
        Engine.Step();
        Assert.Equal(y, button.transform.position.y);
    }

    [Fact]
    public void GaugeHeightFollowsTpoint()
    {
        var ytrk = HoldTickle(1);
        ytrk.mainbutton.OnBellButtonUp();
        Engine.Run(0.1f);
        var gauge = Engine.Find<GaugeController>();
        // Guage's y scale must equal GuageBase's 4 times tpoint / maxHealth, after 0.1 s without
        // input.
        Assert.Equal(gauge.GuageBase.transform.localScale.y * ytrk.tpoint / ytrk.maxHealth, gauge.Guage.transform.localScale.y, 5);
    }

    [Fact]
    public void SlidersDrivePoseAndPitchAtLeastPointFour()
    {
        var ytrk = SampleScene();
        ToTickle(ytrk);
        ytrk.myslider.value = 0.7f;
        ytrk.StrengthSlider.value = 0.2f;
        Engine.Step();
        // After one frame, parameter 6 is the pose slider's 0.7, while a strength of 0.2 gives
        // pitch 0.4, not 0.2.
        Assert.Equal(0.7f, Body(ytrk, 6));
        Assert.Equal(0.4f, ytrk.GetComponent<AudioSource>().pitch);
    }

    [Fact]
    public void TicklingAfterARestRaisesTpointFaster()
    {
        var ytrk = HoldTickle(0.5f);
        float withoutRest = ytrk.tpoint;
        ytrk.mainbutton.OnBellButtonUp();
        Engine.Run(2);
        ytrk.mainbutton.OnBellButtonDown();
        Engine.Run(0.5f);
        // The gain in the 0.5 s after a 2 s rest must exceed 1.5 times the first 0.5 s gain.
        Assert.True(ytrk.tpoint - withoutRest > 1.5f * withoutRest);
    }

    [Fact]
    public void FullGaugeFadesBackToTitle()
    {
        // A 10.5 s hold caps tpoint at maxHealth and starts the fade while SampleScene is still
        // loaded.
        var ytrk = HoldTickle(10.5f);
        Assert.Equal(ytrk.maxHealth, ytrk.tpoint);
        Assert.True(ytrk.fadetitleloader.fadePanel.color.a > 0);
        Assert.Equal("SampleScene", Engine.Scene);
        Engine.Run(1);
        Assert.Equal("Title", Engine.Scene);
    }
}
