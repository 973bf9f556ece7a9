// The host's part: loads MainMenu, then takes one typed command a line and runs frames of 0.02 s.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    public const float FRAME = 0.02f;
    /// <summary>
    /// Whether a touch is held on the pad. The first touch after a release is sent as OnPointerDown
    /// and each later one as OnDrag, until release clears it. It is static, so it outlives scene
    /// loads.
    /// </summary>
    static bool touching;

    public static void Main(string[] args)
    {
        // With no argument there is no seed. An argument that is not an integer makes int.Parse
        // throw before any scene loads.
        Start(args.Length > 0 ? int.Parse(args[0]) : (int?)null);
        for (string line; (line = Console.ReadLine()) != null;) Run(line, Console.Out);
    }

    /// <summary>Registers the scenes and loads MainMenu; a seed makes a run repeatable.</summary>
    public static void Start(int? seed)
    {
        if (seed.HasValue) UnityEngine.Random.InitState(seed.Value);
        // A scale above 0 is what lets the engine run FixedUpdate and the physics step each frame.
        Time.timeScale = 1;
        Scenes.Register();
        SceneManager.LoadScene("MainMenu");
        // The first frame loads MainMenu, the second starts it.
        Engine.Frame(FRAME);
        Engine.Frame(FRAME);
    }

    public static void Run(string line, TextWriter output)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        // Words after the command become numbers, or NaN where they don't parse with the invariant
        // culture: "0.5" gives 0.5 but "0,5" gives NaN.
        float[] numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : float.NaN).ToArray();
        int needed = words[0] switch { "wait" => 1, "key" => 2, "touch" => 2, _ => 0 };
        // Only the first needed numbers are checked, so extra words are ignored: "wait 1 x" still
        // waits.
        if (numbers.Length < needed || numbers.Take(needed).Any(float.IsNaN))
        {
            output.WriteLine(needed == 0 ? "unknown command: " + words[0] : words[0] + " needs " + needed + " number(s)");
            return;
        }
        // Looked up again for each command. It is null wherever no TouchPad exists, as in
        // MainMenu, which sends touch and release to the fallback case below.
        TouchPad pad = UnityEngine.Object.FindObjectOfType<TouchPad>();
        switch (words[0])
        {
            case "wait":
                // The time is rounded to whole frames of 0.02 s: "wait 1" runs 50 frames, "wait
                // 0.1" runs 5, and "wait 0.005" (0.25 frames) runs none.
                for (int i = (int)Math.Round(numbers[0] / FRAME); i > 0; i--) Engine.Frame(FRAME);
                break;
            case "key":
                // No frame runs here, so the axis values take effect from the next command that
                // runs frames.
                Input.SetAxisRaw("Horizontal", numbers[0]);
                Input.SetAxisRaw("Vertical", numbers[1]);
                break;
            case "touch" when pad != null:
                PointerEventData data = new PointerEventData { position = new Vector2(numbers[0], numbers[1]) };
                if (touching) pad.OnDrag(data);
                else pad.OnPointerDown(data);
                touching = true;
                break;
            case "release" when pad != null:
                pad.OnPointerUp(new PointerEventData());
                touching = false;
                break;
            case "attack":
            case "special":
                AttackButton button = GameObject.Find(words[0] == "attack" ? "AttackButton" : "SpecialButton")?.GetComponent<AttackButton>();
                if (button == null)
                {
                    output.WriteLine("no " + words[0] + " button here");
                    break;
                }
                // One frame runs between the press and the release, so the button is down for
                // exactly that frame.
                button.OnPointerDown(new PointerEventData());
                Engine.Frame(FRAME);
                button.OnPointerUp(new PointerEventData());
                break;
            case "click":
                // The rest of the line, rejoined with single spaces, is the name, so a name with a
                // space such as "Attribute Button" can be found.
                Button target = words.Length > 1 ? GameObject.Find(string.Join(" ", words.Skip(1)))?.GetComponent<Button>() : null;
                if (target == null) output.WriteLine("no button named " + string.Join(" ", words.Skip(1)));
                else
                {
                    // The listeners run directly, in the order they were added, and one frame
                    // follows so the next command sees their effects.
                    target.onClick.Invoke();
                    Engine.Frame(FRAME);
                }
                break;
            case "show":
                Show(output);
                break;
            case "touch":
            case "release":
                output.WriteLine("no touch pad here");
                break;
            default:
                output.WriteLine("unknown command: " + words[0]);
                break;
        }
    }

    /// <summary>The screen as text: where the main camera looks, then each active object that draws, with what it shows.</summary>
    public static void Show(TextWriter output)
    {
        Camera camera = Camera.main;
        if (camera) output.WriteLine(camera.gameObject.name + " " + (Vector2)camera.transform.position);
        foreach (Component c in UnityEngine.Object.FindObjectsOfType<Component>())
        {
            string line = c.gameObject.name + " " + (Vector2)c.transform.position;
            float alpha;
            if (c is SpriteRenderer s && s.enabled)
                (line, alpha) = (line + (s.sprite ? " sprite " + s.sprite.name : "") + Tint(s.color) + Turn(s.transform.rotation), s.color.a);
            else if (c is Graphic g && g.enabled && g.GetComponentInParent<Canvas>().enabled)
            {
                alpha = g.color.a * g.canvasRenderer.GetAlpha() * (g.GetComponentInParent<CanvasGroup>()?.alpha ?? 1f);
                // A Text with no characters prints no line at all.
                if (g is Text t && t.text == "") continue;
                line += g is Text text ? " \"" + text.text.Replace("\n", " ") + "\"" : "";
                line += g is Image i && i.sprite ? " sprite " + i.sprite.name : "";
                line += g is Image f && f.fillAmount < 1 ? " fill " + f.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) : "";
            }
            else continue;
            // Anything fully transparent is left out, and an alpha of 1 adds no alpha suffix.
            if (alpha <= 0) continue;
            output.WriteLine(line + (alpha < 1 ? " alpha " + alpha.ToString("0.00", CultureInfo.InvariantCulture) : ""));
        }
    }

    /// <summary>A sprite's colour where it isn't white; alpha is shown apart.</summary>
    static string Tint(Color c) => c.r == 1 && c.g == 1 && c.b == 1 ? ""
        : string.Format(CultureInfo.InvariantCulture, " color ({0:0.00}, {1:0.00}, {2:0.00})", c.r, c.g, c.b);

    /// <summary>The z rotation in degrees, 0 to 360, where it isn't 0: the scripts turn sprites about z alone.</summary>
    static string Turn(Quaternion q) => Math.Abs(q.z) < 1e-4f ? ""
        : " rotation " + ((2 * Math.Atan2(q.z, q.w) * Mathf.Rad2Deg + 360) % 360).ToString("0.0", CultureInfo.InvariantCulture);
}
