// The start: builds the Title and SampleScene scenes from the game's scripts as the Unity scenes hold them,
// runs frames and takes button and slider input as typed commands (see README).
using System;
using System.Globalization;
using System.Linq;
using Live2D.Cubism.Core;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene builders: each one fills the object list that Engine.Load has just cleared, then wires the
/// new components' fields to one another.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // Engine.Load looks scene names up in this table, and so does the load at the end of
        // Engine.Step, so a name with no entry throws KeyNotFoundException.
        Engine.Scenes["Title"] = Title;
        Engine.Scenes["SampleScene"] = SampleScene;
    }

    static void Title()
    {
        var koma = Object("TitleKoma").AddComponent<TitleKoma>();
        // Five panels placed at (2i, i): Koma3, for example, starts at (6, 3).
        koma.komas = Enumerable.Range(0, 5).Select(i => Object("Koma" + i, i * 2, i)).ToArray();
        // There are four timer values for five panels, and the intro test expects panel 1 to
        // appear at 0.5 s or later and panel 4 at 2 s or later.
        koma.timer = new[] { 0.5f, 1f, 1.5f, 2f };
        koma.fadeSceneLoader = Object("FadeSceneLoader").AddComponent<FadeSceneLoader>();
        koma.fadeSceneLoader.fadePanel = FadePanel();
    }

    static void SampleScene()
    {
        // Body gets 15 parameters, all starting at 0; Print shows every one, and the tests read
        // indices 6 to 12.
        var body = Model("Body", 15);
        var ytrk = Object("ytrkControll").AddComponent<ytrkControll>();
        // This AudioSource sits on the ytrkControll object itself, so GetComponent<AudioSource> on
        // ytrk finds it as the tickle sound, apart from tsunse and aegi.
        ytrk.gameObject.AddComponent<AudioSource>();
        ytrk.ytrl = body.gameObject;
        ytrk.head = Model("Head", 6).gameObject;
        ytrk.tsunse = Object("Tsun").AddComponent<AudioSource>();
        ytrk.aegi = Object("Aegi").AddComponent<AudioSource>();
        ytrk.myslider = Object("PoseSlider").AddComponent<Slider>();
        ytrk.StrengthSlider = Object("StrengthSlider").AddComponent<Slider>();
        ytrk.FirstMabatakiCool = 120;
        ytrk.tekirikae = Object("HandButton").AddComponent<TekirikaeB>();
        ytrk.tekirikae.ButtonSprite = ButtonImage(ytrk.tekirikae, "Hand");
        // The hand button and ytrk point at the same Body object, so their writes land in one
        // parameter array.
        ytrk.tekirikae.ytrl = body.gameObject;
        // The main button starts at y -20, and the tests expect it 7 lower while held.
        ytrk.mainbutton = Object("Mainbutton", 0, -20).AddComponent<Mainbutton>();
        ytrk.fadetitleloader = Object("FadeTitleLoader").AddComponent<FadeTitleLoader>();
        ytrk.fadetitleloader.fadePanel = FadePanel();

        // The shirt is built at y 0; after the tests' 1.6 s warm-up it is at y 5.
        var shirtButton = Object("ShirtButton").AddComponent<ShatButton>();
        shirtButton.ButtonSprite = ButtonImage(shirtButton, "Shirt");
        shirtButton.shat = Object("Shirt");

        var mainSwitch = Object("MainSwitch").AddComponent<MainSwitch>();
        mainSwitch.spriterenderer = mainSwitch.gameObject.AddComponent<Image>();
        mainSwitch.sprite1 = new Sprite { name = "SwitchOff" };
        mainSwitch.sprite2 = new Sprite { name = "SwitchOn" };
        // The switch starts on its off sprite; the tests see the first switch press swap in
        // sprite2.
        mainSwitch.spriterenderer.sprite = mainSwitch.sprite1;
        mainSwitch.Mbutton = ytrk.mainbutton;
        mainSwitch.tb = ytrk.tekirikae;

        var gauge = Object("Gauge").AddComponent<GaugeController>();
        gauge.GuageBase = Object("GuageBase");
        // GuageBase is 4 tall, and the gauge test expects Guage's y scale to equal 4 × tpoint /
        // maxHealth, so tpoint at half of maxHealth gives 2.
        gauge.GuageBase.transform.localScale = new Vector3(1, 4, 1);
        gauge.Guage = Object("Guage");
        gauge.ytrk = ytrk;
    }

    /// <summary>
    /// The GameObject constructor adds itself to Engine.objects, so every object made here joins
    /// the scene being built; z is always 0.
    /// </summary>
    static GameObject Object(string name, float x = 0, float y = 0)
    {
        var gameObject = new GameObject(name);
        gameObject.transform.position = new Vector3(x, y, 0);
        return gameObject;
    }

    static CubismModel Model(string name, int parameters)
    {
        var model = Object(name).AddComponent<CubismModel>();
        model.Parameters = Enumerable.Range(0, parameters).Select(_ => new CubismParameter()).ToArray();
        return model;
    }

    static Image FadePanel()
    {
        var panel = Object("FadePanel").AddComponent<Image>();
        // The fade panel starts disabled and black at alpha 0, so Print shows fade alpha 0.00
        // until a fade begins.
        panel.enabled = false;
        panel.color = new Color(0, 0, 0, 0);
        return panel;
    }

    // The Image beside a button script, and the button's up and down sprites.
    static Sprite[] ButtonImage(MonoBehaviour button, string name)
    {
        button.gameObject.AddComponent<Image>();
        return new[] { new Sprite { name = name + "Up" }, new Sprite { name = name + "Down" } };
    }
}

public static class Program
{
    static readonly string[] ButtonNames = { "main", "switch", "hand", "shirt" };
    /// <summary>
    /// Parallel to ButtonNames: the index that Array.IndexOf finds picks the finder here, so the
    /// two arrays must keep one order. Each finder runs at command time and gives null for a button
    /// the loaded scene lacks.
    /// </summary>
    static readonly Func<MonoBehaviour>[] Buttons =
        { () => Engine.Find<Mainbutton>(), () => Engine.Find<MainSwitch>(), () => Engine.Find<TekirikaeB>(), () => Engine.Find<ShatButton>() };

    public static void Main()
    {
        // Invariant culture makes float.TryParse accept 0.5 and makes Print write a decimal point
        // whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        Engine.Load("Title");
        Print();
        string line;
        // ReadLine gives null at the end of input, which ends the loop.
        while ((line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Skipping blank lines and lines starting with # also guarantees that Run gets at
            // least one word.
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            var error = Run(words);
            // A failed command prints only its error, not the state.
            if (error != null) Console.WriteLine("error: " + error);
            else Print();
        }
    }

    static string Run(string[] words)
    {
        // slider takes two arguments and every other command one: "slider pose 0.5" is three words
        // and "wait 1" two, while "wait" alone fails here.
        if (words.Length != (words[0] == "slider" ? 3 : 2)) return "not a command: " + string.Join(' ', words);
        float value;
        switch (words[0])
        {
            case "wait":
                if (!float.TryParse(words[1], out value)) return "not a number: " + words[1];
                // Engine.Run steps Math.Round(seconds × 60) frames, so "wait 0.5" gives 30 frames.
                Engine.Run(value);
                return null;
            case "down":
            case "up":
            case "click":
                int index = Array.IndexOf(ButtonNames, words[1]);
                if (index < 0) return "no button named " + words[1];
                var button = Buttons[index]();
                if (button == null) return "no " + words[1] + " button in " + Engine.Scene;
                // The verb is capitalised into the handler name: click gives OnBellButtonClick.
                // GetMethod with only a name finds public methods alone.
                var method = button.GetType().GetMethod("OnBellButton" + char.ToUpper(words[0][0]) + words[0].Substring(1));
                if (method == null) return "the " + words[1] + " button has no " + words[0];
                method.Invoke(button, null);
                return null;
            case "slider":
                var ytrk = Engine.Find<ytrkControll>();
                if (ytrk == null) return "no sliders in " + Engine.Scene;
                if (!float.TryParse(words[2], out value)) return "not a number: " + words[2];
                // This only stores the value; no frame runs until the next wait.
                if (words[1] == "strength") ytrk.StrengthSlider.value = value;
                else if (words[1] == "pose") ytrk.myslider.value = value;
                else return "no slider named " + words[1];
                return null;
        }
        return "unknown command: " + words[0];
    }

    static void Print()
    {
        if (Engine.Scene == "Title")
        {
            var koma = Engine.Find<TitleKoma>();
            Console.WriteLine($"[Title] time {koma.time:0.00}  fade alpha {koma.fadeSceneLoader.fadePanel.color.a:0.00}");
            // Panel 0 reports its y scale and the others their positions; each entry starts with
            // on or off from activeSelf.
            Console.WriteLine("  panels " + string.Join("  ", koma.komas.Select((k, i) => (k.activeSelf ? "on " : "off ")
                + (i == 0 ? $"scale y {k.transform.localScale.y:0.00}" : $"({k.transform.position.x:0.00}, {k.transform.position.y:0.00})"))));
            return;
        }
        var ytrk = Engine.Find<ytrkControll>();
        var mainSwitch = Engine.Find<MainSwitch>();
        var shirt = Engine.Find<ShatButton>();
        var tickleSound = ytrk.GetComponent<AudioSource>();
        // The ?. chain prints an empty name while Timage or its sprite is null.
        Console.WriteLine($"[SampleScene] time {Time.time:0.00}  HandJotai {ytrk.tekirikae.HandJotai}  handKyori {ytrk.tekirikae.handKyori:0.00}  hand sprite {ytrk.tekirikae.Timage?.sprite?.name}");
        Console.WriteLine($"  tpoint {ytrk.tpoint:0.000}  tstack {ytrk.tstack:0.00}  gauge y scale {Engine.Find<GaugeController>().Guage.transform.localScale.y:0.000}");
        Console.WriteLine($"  main button down {ytrk.mainbutton.isButtonDown}  y {ytrk.mainbutton.transform.position.y:0.00}  switch on {mainSwitch.MainSwitchOn}  sprite {mainSwitch.spriterenderer.sprite.name}");
        Console.WriteLine($"  shirt button sprite {shirt.Timage?.sprite?.name}  shirt y {shirt.shat.transform.position.y:0.00}");
        Console.WriteLine($"  tickle sound {(tickleSound.isPlaying ? "plays" : "off")}  pitch {tickleSound.pitch:0.00}  poke sound {(ytrk.tsunse.isPlaying ? "plays" : "off")}  fade alpha {ytrk.fadetitleloader.fadePanel.color.a:0.00}");
        Console.WriteLine("  body " + string.Join(" ", ytrk.ytrl.GetComponent<CubismModel>().Parameters.Select(p => p.Value.ToString("0.00"))));
        Console.WriteLine("  head " + string.Join(" ", ytrk.head.GetComponent<CubismModel>().Parameters.Select(p => p.Value.ToString("0.00"))));
    }
}
