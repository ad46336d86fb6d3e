/*
 * Turns one typed line into a command and runs it against the engine loop, Input and the game's
 * managers, returning text to print or null. Execute dispatches on the first word. Each command
 * that changes input or game state then advances the loop one frame with EngineLoop.Step, so the
 * game has reacted before the next line runs. Tap picks its target from EngineLoop.Objects and
 * refuses it when an open popup lies in front, then fires the pointer handlers and the button or
 * toggle. Show writes a text snapshot of panels, popup, visible texts and saved values.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The typed commands: tap NAME [N], press, release, key KEYCODE, wait SECONDS, show, pause, resume, quit.
/// </summary>
public static class Commands
{
    /// <summary>
    /// Runs one command line; returns what it prints, or null.
    /// </summary>
    public static string Execute(string line)
    {
        // Empty entries are dropped, so extra spaces between words do no harm: "tap  Start  2"
        // still gives three words.
        string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines, and lines whose first word starts with #, print nothing and do not touch
        // the loop.
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return null;
        }
        string argument = words.Length > 1 ? words[1] : string.Empty;
        switch (words[0])
        {
            case "tap":
                // The optional third word picks which match, counting from 1. int.Parse throws on
                // a non-number rather than returning a message.
                return Tap(argument, words.Length > 2 ? int.Parse(words[2]) : 1);
            case "press":
            case "release":
                // press holds the mouse button and release lets it go; the Step gives the game one
                // frame to see the change.
                Input.SetMouseButton(words[0] == "press");
                EngineLoop.Step();
                return null;
            case "key":
                KeyCode key;
                // Case is ignored, so "key escape" and "key Escape" name the same KeyCode.
                if (!Enum.TryParse(argument, true, out key))
                {
                    return "no key " + argument;
                }
                Input.PressKey(key);
                EngineLoop.Step();
                return null;
            case "wait":
                // Invariant culture makes "0.5" mean half a second whatever the machine's locale.
                EngineLoop.Run(float.Parse(argument, CultureInfo.InvariantCulture));
                return null;
            case "show":
                return Show();
            case "pause":
            case "resume":
                // pause and resume share one call, passing true only for pause.
                EngineLoop.Pause(words[0] == "pause");
                EngineLoop.Step();
                return null;
            case "quit":
                Application.Quit();
                return null;
        }
        return "unknown command: " + words[0];
    }

    /// <summary>
    /// Touches the n-th UI object of that name that is on screen: pointer down and up, then its button or toggle.
    /// While a popup is open, only what is inside it can be touched.
    /// </summary>
    static string Tap(string name, int n)
    {
        // Only active, enabled, interactable Selectables with exactly that name count, in
        // EngineLoop.Objects order. Skip(n - 1) takes the n-th: with n = 2 and three matches, the
        // second is taken. An n beyond the count gives null, and n of 0 or less skips nothing.
        GameObject target = EngineLoop.Objects.Where(go => go.name == name && go.activeInHierarchy && Touchable(go)).Skip(n - 1).FirstOrDefault();
        if (target == null)
        {
            return "nothing named " + name + " is on screen";
        }
        GameObject popup = UIManager.Instance.currentPopup;
        // A target with no Popup above it gives null here, which differs from the open popup, so
        // it counts as behind it.
        if (popup != null && target.GetComponentInParent<Popup>()?.gameObject != popup)
        {
            // The open popup's background covers the screen and takes every other touch.
            return name + " is behind the open " + popup.name.Replace("(Clone)", "");
        }
        // Each handler gets fresh, empty event data, with down before up as in a real touch.
        foreach (IPointerDownHandler handler in target.GetComponents<IPointerDownHandler>())
        {
            handler.OnPointerDown(new PointerEventData());
        }
        foreach (IPointerUpHandler handler in target.GetComponents<IPointerUpHandler>())
        {
            handler.OnPointerUp(new PointerEventData());
        }
        Button button = target.GetComponent<Button>();
        if (button != null)
        {
            button.onClick.Invoke();
        }
        else
        {
            // Any touchable object that has no Button is treated as a Toggle and flipped.
            target.GetComponent<Toggle>().isOn = !target.GetComponent<Toggle>().isOn;
        }
        // One frame lets listeners' effects show before the next command.
        EngineLoop.Step();
        return null;
    }

    static bool Touchable(GameObject go)
    {
        Selectable selectable = go.GetComponent<Selectable>();
        return selectable != null && selectable.enabled && selectable.interactable;
    }

    /// <summary>
    /// The screen: panel state, active panels, the open popup, every active text, and the wallet.
    /// </summary>
    public static string Show()
    {
        UIManager ui = UIManager.Instance;
        StringBuilder screen = new StringBuilder();
        screen.AppendLine("panel: " + UIManager.currentPanelState + "  state: " + GamePlayManager.currentPlayState);
        // Panels are found by reflection: every public GameObject field of UIManager whose name
        // ends in Panel, plus tutorialBoost, is listed while active.
        screen.AppendLine("on: " + string.Join(", ", typeof(UIManager).GetFields()
            .Where(f => f.FieldType == typeof(GameObject) && (f.Name.EndsWith("Panel") || f.Name == "tutorialBoost") && ((GameObject)f.GetValue(ui)).activeInHierarchy)
            .Select(f => f.Name)) + (EffectManager.Instance.purchaseBloker.activeInHierarchy ? ", purchase blocker" : ""));
        screen.AppendLine("popup: " + (ui.currentPopup == null ? "none" : ui.currentPopup.name.Replace("(Clone)", "")));
        // Each active object shows at most one text, a UI Text before a TextMesh. Empty texts are
        // skipped, and line breaks become " | " so each object keeps to one line.
        foreach (GameObject go in EngineLoop.Objects.Where(o => o.activeInHierarchy))
        {
            Text text = go.GetComponent<Text>();
            TextMesh mesh = go.GetComponent<TextMesh>();
            string value = text != null ? text.text : mesh != null ? mesh.text : null;
            if (!string.IsNullOrEmpty(value))
            {
                screen.AppendLine("  " + go.name + ": " + value.Replace("\n", " | "));
            }
        }
        // Best distance is stored in world units and printed in feet, truncated: 12.7 units at 10
        // feet per unit prints 127.
        screen.Append(string.Format(CultureInfo.InvariantCulture, "wallet: coin {0}, ticket {1}, best {2} ft, levels {3}, gum {4}, sound {5}",
            GameDataManager.coin, GameDataManager.ticket,
            (int)(GameDataManager.highDistance * DataManager.Instance.DBDatas.header.ConstantFeetPerUnity),
            string.Join("/", GameDataManager.upgradeLevels), GameDataManager.gumEquipIndex, GameDataManager.isSoundOn ? "on" : "off"));
        return screen.ToString();
    }
}
