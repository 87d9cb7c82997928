/*
 * Turns one typed line into an action on the simulated engine and returns the text to print, or ""
 * when there is nothing to show. Run splits off the command word and hands the rest to a helper.
 * Most input commands (swipe, tap, tilt, click, background) raise their input and then step one
 * frame, so the game has reacted before the next line is read. Show reads the current screen,
 * menus, coins and run state from the game's singletons. Any exception is caught in Run and
 * returned as text, so the read loop keeps going; Quitted tells the caller to stop.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Lanbenex;
using UnityEngine;

// The typed commands of the start: each line drives the frame loop or feeds input, as a player would.
public class Commands
{
    public bool Quitted { get; private set; }

    public string Run(string line)
    {
        // Empty entries are dropped, so "click  btnPlay" gives two parts. A blank line or one
        // starting with # does nothing and returns "".
        var parts = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0 || parts[0].StartsWith("#")) return "";
        // arg is everything after the command word with its inner spacing kept. For example, "gift
        // Some  Name" gives "Some  Name". Gift, key, wait and the click fallback use it whole.
        var arg = parts.Length > 1 ? line.Trim().Substring(parts[0].Length).Trim() : "";
        try
        {
            switch (parts[0])
            {
                case "frames": EngineLoop.Step(int.Parse(arg)); return "";
                // Num parses with the invariant culture, so "1.5" means the same in any locale;
                // frames takes a plain integer.
                case "wait": EngineLoop.RunSeconds(Num(arg)); return "";
                case "click": return Click(parts, arg);
                case "swipe": return Swipe(arg);
                case "tap": FingerGestures.RaiseTap(Vector2.zero); return Frame();
                case "tilt": Input.simulatedAcceleration = new Vector3(Num(arg), 0, 0); return Frame();
                case "key": return Key(arg);
                // The pause and the resume are each followed by a step, so the game handles both
                // before the command returns.
                case "background": EngineLoop.SendApplicationPause(true); EngineLoop.Step(1); EngineLoop.SendApplicationPause(false); return Frame();
                case "gift": return Gift(arg);
                case "show": return Show();
                case "quit": Quit(); return "bye";
                default: return "unknown command: " + parts[0];
            }
        }
        catch (Exception e)
        {
            // GetBaseException gives the innermost exception, so an error thrown inside a
            // reflected handler shows its own message rather than the invocation wrapper's.
            return "error: " + e.GetBaseException().Message;
        }
    }

    public void Quit()
    {
        // Program calls Quit again after its loop, so this guard makes a "quit" command reach
        // EngineLoop.Quit only once.
        if (Quitted) return;
        Quitted = true;
        EngineLoop.Quit();
    }

    static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static string Frame() { EngineLoop.Step(1); return ""; }

    string Swipe(string dir)
    {
        // The direction name is matched case-insensitively, for example "left". An unknown name
        // throws, and Run reports it.
        var d = (FingerGestures.SwipeDirection)Enum.Parse(typeof(FingerGestures.SwipeDirection), dir, true);
        FingerGestures.RaiseSwipe(Vector2.zero, d, 1000f);
        return Frame();
    }

    string Key(string name)
    {
        // The key is down for exactly one step. Its release is only applied after that step, so
        // the next command that steps frames is the one that sees it.
        var k = (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
        Input.SimulateKey(k, true);
        EngineLoop.Step(1);
        Input.SimulateKey(k, false);
        return "";
    }

    // A friend of the Facebook stand-in (name or id) sends the player one gift, a request as the game's SendGiftToMyFriend builds it.
    static string Gift(string friend)
    {
        var gifts = new Dictionary<FBGifts, int> { { FBGifts.gift, 1 } };
        var message = string.Format(Localization.Localize("FB-giftGift-Message"), string.Format(Localization.Localize("FB-Gifts-1"), 1));
        return FB.FriendRequest(friend, message, Facebook.FBExtensions.ToFBGiftData(gifts)) ? "" : "no such friend: " + friend;
    }

    // Active clickable objects named NAME, the current screen's first.
    static GameObject Find(string name)
    {
        // Candidates must be active in the hierarchy and carry a clickable NGUI component or any
        // collider.
        var all = UnityEngine.Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>()
            .Where(t => t.name == name && t.gameObject.activeInHierarchy
                && (t.GetComponent<UIButton>() || t.GetComponent<UIToggle>() || t.GetComponent<UISlider>() || t.GetComponent<UIEventListener>() || t.GetComponent<Collider>()))
            .ToList();
        var screen = UIManager.Instance != null && UIManager.Instance.currentState != null ? UIManager.Instance.currentState.transform : null;
        // A match under the current screen wins, so a name shared by several screens resolves to
        // the one in use; otherwise the first match found is taken.
        var t0 = all.FirstOrDefault(t => screen != null && t.IsChildOf(screen)) ?? all.FirstOrDefault();
        return t0 == null ? null : t0.gameObject;
    }

    string Click(string[] parts, string arg)
    {
        // Only the first word is taken as the object name. If nothing matches, the whole argument,
        // with a literal \n turned into a newline, is queued as an IMGUI click.
        var go = Find(parts.Length > 1 ? parts[1] : "");
        if (go == null)
        {
            GUI.QueueClick(arg.Replace("\\n", "\n"));
            return Frame();
        }
        var slider = go.GetComponent<UISlider>();
        var button = go.GetComponent<UIButton>();
        // For a slider, the third word is the value: "click Volume 0.5" sets 0.5. A missing value
        // throws, and Run reports it. A disabled button is refused without stepping a frame.
        if (slider != null) slider.value = Num(parts[2]);
        else if (button != null && !button.isEnabled) return go.name + " is disabled";
        else go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        return Frame();
    }

    public static string Show()
    {
        var sb = new StringBuilder();
        var ui = UIManager.Instance;
        var screen = ui != null ? ui.currentState : null;
        sb.AppendLine("screen: " + (screen != null ? screen.GetType().Name : "(none)"));
        if (screen != null) Labels(sb, screen);
        // The old menus shown, and their popup.
        foreach (var m in UnityEngine.Object.FindObjectsOfType<Menu>().Concat<Component>(UnityEngine.Object.FindObjectsOfType<PopUpMenuScript>()))
        {
            sb.AppendLine("menu: " + m.name);
            Labels(sb, m);
        }
        var gm = GameManager.Instance;
        var dm = DataManager.Instance;
        if (dm != null) sb.AppendLine("coins: " + dm.GetTotalCoins());
        if (gm != null)
        {
            sb.AppendLine("run coins: " + gm.CoinsCollected);
            sb.AppendLine("score: " + gm.LevelScore);
            if (gm.PlayerController != null) sb.AppendLine("distance: " + (int)gm.PlayerController.DistanceTravelled);
            if (gm.Player != null && gm.Player.currentState != null)
            {
                var p = gm.Player.transform.position;
                var pm = PowerUpsManager.Instance;
                // Active power-ups are appended as words, e.g. "... at (12.0, 0.0, 3.5) turbo
                // magnet".
                sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "player: {0} at ({1:F1}, {2:F1}, {3:F1}){4}{5}{6}{7}", gm.Player.currentState.Name, p.x, p.y, p.z,
                    pm.IsBoostActivated ? " turbo" : "", pm.IsInvisibilityActivated ? " invisible" : "", pm.IsRessurectionActivated ? " resurrection" : "", pm.IsMagnetActivated ? " magnet" : ""));
            }
            // This is the last line, so it uses Append; TrimEnd drops the trailing newline when
            // there is no game manager.
            sb.Append("game: " + (gm.currentState != null ? gm.currentState.Name : "-"));
        }
        return sb.ToString().TrimEnd();
    }

    // The text of the active labels under c.
    static void Labels(StringBuilder sb, Component c)
    {
        // Only active labels are read. Empty labels are skipped, and newlines become spaces so
        // that each label stays on one output line.
        foreach (var l in c.GetComponentsInChildren<UILabel>())
            if (!string.IsNullOrEmpty(l.text)) sb.AppendLine("  " + l.name + ": " + l.text.Replace("\n", " "));
    }
}
