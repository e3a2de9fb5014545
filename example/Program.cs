// The engine's part, played from a terminal: registers the game's scenes with the stand-in's SceneManager (each built
// from the real scripts, their fields set as the Inspector would), loads Intro, then carries out one command a line.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Drives the game from a terminal. Register maps each scene name to a builder, LoadScene runs the
// Intro builder, and each input line is split into words for Command. Builders and commands share
// only SceneManager's lists, so objects stay findable until a single-mode load drops them, and the
// tests reuse these same builds. The culture is made invariant so that parsed numbers and printed
// floats use a dot on any locale.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Scenes.Register();
SceneManager.LoadScene("Intro");
string line;
// ReadLine gives null at the end of input, which ends the loop. A blank line gives no words, and
// Command ignores it.
while ((line = Console.ReadLine()) != null)
{
    try
    {
        Scenes.Command(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
    }
    catch (Exception e)
    {
        // A missing word, a number that won't parse, an unknown object or an exception thrown by a
        // script's method is printed, and the loop goes on to the next line.
        Console.WriteLine("can't do '" + line + "': " + e.Message);
    }
}

public static class Scenes
{
    public static void Register()
    {
        SceneManager.Register("Intro", () => new GameObject("SceneChangeAfterDelay").AddComponent<SceneChangeAfterDelay>());
        SceneManager.Register("Menu", Menu);
        // Levels 3 to 6 get no builder. Each foreach pass has its own level variable, so each
        // lambda keeps its own number.
        foreach (int level in new[] { 1, 2, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20 })
        {
            SceneManager.Register("Level" + level, () => Level(level));
        }
    }

    // The first object of that name in the loaded scenes, hidden ones too.
    public static GameObject Find(string name) => SceneManager.Objects().FirstOrDefault(o => o.name == name);

    /// <summary>
    /// Every verb but load and wait takes an object name as its second word. That name is looked up
    /// before the switch, so an unknown name fails even for print. With only one word, target stays
    /// null.
    /// </summary>
    public static void Command(string[] words)
    {
        GameObject target = words.Length > 1 && words[0] != "load" && words[0] != "wait"
            ? Find(words[1]) ?? throw new ArgumentException("no object " + words[1]) : null;
        switch (words.FirstOrDefault())
        {
            case null: break;
            case "load": SceneManager.LoadScene(words[1]); break;
            case "wait":
                // "wait 1" runs 50 frames of 0.02 s and "wait 0.05" runs 3. The 1e-6 keeps a
                // quotient left a hair above a whole number from costing an extra frame, and zero
                // or less runs none.
                for (int frames = (int)Math.Ceiling(double.Parse(words[1]) / 0.02 - 1e-6); frames > 0; frames--)
                {
                    FrameLoop.Frame(0.02f);
                }
                break;
            case "click": target.SendMessage(words[2]); break;
            case "hit":
                // Uses the first active object with that tag, or else a new object named and
                // tagged with the word, which stays in the scene. For example, "hit Box Bomb" uses
                // the level's bomb.
                GameObject body = GameObject.FindGameObjectWithTag(words[2]) ?? new GameObject(words[2]) { tag = words[2] };
                target.SendMessage("OnCollisionEnter2D", new Collision2D(body));
                break;
            case "slide": target.GetComponent<Slider>().value = float.Parse(words[2]); break;
            // Sets only the object's own flag, so a child of a hidden panel still prints as
            // hidden.
            case "show": target.SetActive(true); break;
            case "print": SceneManager.Objects().ForEach(o => Console.WriteLine(Describe(o))); break;
            default: throw new ArgumentException("unknown command");
        }
    }

    static string Describe(GameObject o)
    {
        string line = o.name + (o.activeInHierarchy ? " active" : " hidden");
        line += o.GetComponent<Text>() is Text text ? " text=" + text.text : "";
        line += o.GetComponent<Image>() is Image image ? " fill=" + image.fillAmount : "";
        line += o.GetComponent<Button>() is Button button ? " interactable=" + button.interactable : "";
        line += o.GetComponent<Slider>() is Slider slider ? " value=" + slider.value : "";
        line += o.GetComponent<AudioSource>() is AudioSource sound ? " volume=" + sound.volume + " played=" + sound.isPlaying : "";
        return line;
    }

    static void Menu()
    {
        Sounds();
        var slider = new GameObject("SFXslider") { tag = "SFXslider" };
        slider.AddComponent<Slider>();
        slider.AddComponent<SFXSlider>();
        var resume = new GameObject("Continue");
        Add(resume, typeof(ResumeScene), "Continuebutton", resume.AddComponent<Button>());
        new GameObject("RateUs").AddComponent<RateUs>();
        new GameObject("PrivacyPolicyLink").AddComponent<PrivacyPolicyLink>();
        // The empty suffix is level 1's display. Each display's class has the same name as its
        // object, and the image names carry that name so that Find, which takes the first match,
        // can tell the displays apart.
        foreach (string level in new[] { "", "L7", "L8", "L9", "L10", "L11", "L12" })
        {
            var stars = new GameObject("StarInLevelDiaplay" + level);
            Add(stars, Script("StarInLevelDiaplay" + level), "OneStarImage", Image(stars.name + ".OneStarImage", stars),
                "TwoStarImage", Image(stars.name + ".TwoStarImage", stars), "ThreeStarImage", Image(stars.name + ".ThreeStarImage", stars));
        }
    }

    /// <summary>
    /// Only the win panel's script differs between levels: WinStarsScript for level 1, and
    /// WinStarsScriptL7 for Level7.
    /// </summary>
    static void Level(int level)
    {
        Sounds();
        var forceBar = Make("ForceBar", typeof(Image));
        var bomb = Make("Bomb", typeof(Rigidbody2D));
        bomb.tag = "Bomb";
        var shoot = Make("ShootButton", typeof(Button));
        // ShootingForce and Bullet_Spawn share ShootButton, so one SendMessage to it reaches both.
        // The Bomb-tagged bomb is Bullet_Spawn's template.
        Add(shoot, typeof(ShootingForce), "jumpForceBar", forceBar.GetComponent<Image>());
        Add(shoot, typeof(Bullet_Spawn), "Bomb", bomb);
        var bombcounter = Make("Bombcounter", typeof(Text));
        var score = Make("ScoreCounter", typeof(Text), typeof(ScoreCounter));
        var countdown = Make("CountdownTimer", typeof(Text), typeof(CountdownTimer));
        var pause = Make("PauseButton", typeof(Button), typeof(Text), typeof(ChangeScenewithAdditive), typeof(PauseTimerCount));
        var negativeBox = Make("NegativeBoxButton", typeof(Button), typeof(Text), typeof(NegativeBoxCounter));
        var cartPanel = Hidden("CartPanel");
        Add(new GameObject("CartButton"), typeof(ShoppingCartButtonScript), "Panel", cartPanel);
        Add(new GameObject("Shop"), typeof(Purchaser), "CartPanel", cartPanel,
            "PauseButton", pause.GetComponent<Button>(), "NegativeBoxButton", negativeBox.GetComponent<Button>());
        Add(new GameObject("RewardedVideo"), typeof(RewardedVideoAdmob), "ReceivePanel", Hidden("ReceivePanel"));
        var loosePanel = Hidden("YouLoosePanel");
        var winPanel = Hidden("YouWinPanel");
        Add(winPanel, Script(level == 1 ? "WinStarsScript" : "WinStarsScriptL" + level), "oneStar", Image("oneStar", winPanel),
            "twoStar", Image("twoStar", winPanel), "threeStar", Image("threeStar", winPanel));
        var narration = Make("Narration", typeof(Text));
        narration.tag = "Narration";
        // Under the hidden win panel the narration is hidden too, so FindGameObjectWithTag, which
        // skips inactive objects, finds it only while the panel shows.
        narration.transform.parent = winPanel.transform;
        // Name and value pairs for Add, shared by Restart and Exit. Restart adds its level name,
        // and Exit adds the score and countdown objects.
        object[] hud = { "ShootButton", shoot, "ForceBar", forceBar, "YouLoosePanel", loosePanel, "Bombcounter", bombcounter, "YouWinPanel", winPanel };
        Add(new GameObject("Restart"), typeof(RestartLevel), hud.Append("LevelToLoadOnReset").Append("Level" + level).ToArray());
        Add(new GameObject("Exit"), typeof(ResetLevelAfterExit), hud.Concat(new object[] { "scorecounter", score, "countdowntimer", countdown }).ToArray());
        var box = new GameObject("Box");
        Add(box, typeof(PlayAnimationOnCollition), "Box", box.transform, "ObjectOfAnimator", Make("ObjectOfAnimator", typeof(Animator)));
        var shield = Make("Shield", typeof(Text));
        // 300f is boxed as a float, so shieldDestroyPoints must be a float field or SetValue
        // throws.
        Add(shield, typeof(ShieldScript), "Shield", shield, "shieldDestroyPoints", 300f, "text", shield.GetComponent<Text>());
    }

    static void Sounds()
    {
        var manager = new GameObject("SFXmanager");
        AudioSource Sound(string name)
        {
            var sound = new GameObject(name);
            sound.transform.parent = manager.transform;
            return sound.AddComponent<AudioSource>();
        }
        // The sounds array gets the three sources in the order they were made.
        Add(manager, typeof(SFXmanager), "sounds", new[] { Sound("sounds[0]"), Sound("BombShoot"), Sound("Explosionsound") });
    }

    // Adds a script and sets its fields by name, as the Inspector does.
    static void Add(GameObject owner, Type script, params object[] fields)
    {
        Component added = owner.AddComponent(script);
        // Pairs run name, value. GetField finds public fields only, so a wrong or private name
        // gives null and SetValue then throws; a value of the wrong type also throws.
        for (int i = 0; i < fields.Length; i += 2)
        {
            script.GetField((string)fields[i]).SetValue(added, fields[i + 1]);
        }
    }

    /// <summary>
    /// GetType gives null when the assembly holding RateUs has no class of that name.
    /// </summary>
    static Type Script(string name) => typeof(RateUs).Assembly.GetType(name);

    static GameObject Make(string name, params Type[] components)
    {
        var made = new GameObject(name);
        foreach (Type component in components)
        {
            made.AddComponent(component);
        }
        return made;
    }

    static GameObject Hidden(string name)
    {
        var hidden = new GameObject(name);
        hidden.SetActive(false);
        return hidden;
    }

    static Image Image(string name, GameObject parent)
    {
        var image = Make(name, typeof(Image));
        image.transform.parent = parent.transform;
        return image.GetComponent<Image>();
    }
}
