using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// What the player sees, as text: the screen (the game's state), the active windows under the canvas with their
// texts, [buttons] and marks (named sprites), and during a run what the runner does and what lies ahead.
public static class ScreenText
{
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    public static string Describe()
    {
        var sb = new StringBuilder();
        string scene = SceneManager.GetActiveScene().name;
        UIManager ui = scene == "Game" ? UIManager.current : null;
        sb.Append('[').Append(ui != null ? ui.GameScreen.ToString() : scene).Append(']');
        if (ui != null && Time.timeScale == 0f) sb.Append(" (paused)");
        var plain = new List<string>();
        var lines = new List<string>();
        foreach (GameObject root in Engine.Objects)
        {
            if (root.transform.parent != null || !root.activeInHierarchy) continue;
            if (root.name == "Canvas")
                foreach (Transform w in root.transform)
                {
                    if (!Visible(w.gameObject)) continue;
                    var tokens = new List<string>();
                    Tokens(w, tokens, true);
                    if (tokens.Count > 0) lines.Add(w.name + " " + Join(tokens));
                    else if (Named(w.gameObject) || w.GetComponent<Image>() != null) plain.Add(w.name);
                }
            if (root.GetComponent<Mysterybox>() != null)
            {
                var boxes = new List<string>();
                foreach (var kv in Scenes.BoxTaps)
                    if (kv.Key && kv.Key.activeInHierarchy)
                        boxes.Add("[" + kv.Key.name + " at " + kv.Value.x.ToString("0", Inv) + " " + kv.Value.y.ToString("0", Inv)
                            + (kv.Key.GetComponent<Collider>().enabled ? "" : " opened") + "]");
                lines.Add(root.name + " " + string.Join(" ", boxes));
            }
        }
        if (plain.Count > 0) sb.Append(' ').Append(string.Join(" ", plain));
        foreach (string line in lines) sb.Append("\n  ").Append(line);
        if (ui != null) Run(sb, ui);
        return sb.ToString();
    }

    internal static bool Visible(GameObject go)
    {
        if (!go.activeSelf) return false;
        RectTransform r = go.transform as RectTransform;
        if (r != null && Scenes.SlideOut.TryGetValue(r, out float hidden))
            return hidden > 0f ? r.anchoredPosition.x < hidden - 0.5f : r.anchoredPosition.x > hidden + 0.5f;
        return true;
    }

    static bool Named(GameObject go) { return go.GetComponent<Button>() != null || go.name.EndsWith("Window"); }

    static void Tokens(Transform t, List<string> tokens, bool top)
    {
        GameObject go = t.gameObject;
        bool named = !top && Named(go);
        Image image = go.GetComponent<Image>();
        string mark = image != null && image.sprite != null && image.sprite.name != "" ? image.sprite.name : null;
        Button button = go.GetComponent<Button>();
        if (named) tokens.Add("[" + go.name + (mark != null ? ":" + mark : "") + (button != null && !button.enabled ? " (off)" : "") + "]");
        else if (mark != null) tokens.Add(mark);
        else if (go.name == "Arrow") tokens.Add(Direction(t));
        if (image != null && Scenes.Filled.Contains(image)) tokens.Add(go.name + " " + Mathf.RoundToInt(image.fillAmount * 100f) + "%");
        Text text = go.GetComponent<Text>();
        if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
            tokens.Add("\"" + Regex.Replace(text.text, "<[^>]*>", "").Replace("\r\n", " ").Replace("\n", " ") + "\"");
        foreach (Transform child in t)
            if (Visible(child.gameObject)) Tokens(child, tokens, false);
    }

    static string Direction(Transform t)
    {
        Vector3 up = t.rotation * Vector3.up;
        if (Mathf.Abs(up.x) > Mathf.Abs(up.y)) return up.x > 0 ? "right" : "left";
        return up.y > 0 ? "up" : "down";
    }

    // marks of one character (levels) are written together: ###---
    static string Join(List<string> tokens)
    {
        var sb = new StringBuilder();
        for (int i = 0; i < tokens.Count; i++)
        {
            if (i > 0 && !(tokens[i].Length == 1 && tokens[i - 1].Length == 1)) sb.Append(' ');
            sb.Append(tokens[i]);
        }
        return sb.ToString();
    }

    static void Run(StringBuilder sb, UIManager ui)
    {
        Rhinbo r = Rhinbo.current;
        if (r == null || (ui.GameScreen != UIManager.GameScreens.Game && ui.GameScreen != UIManager.GameScreens.SaveMe && ui.GameScreen != UIManager.GameScreens.Pause)) return;
        sb.Append("\n  run: ").Append(Mathf.FloorToInt(r.Distance)).Append("m score ").Append(Mathf.FloorToInt(SessionManager.current.GameScore))
          .Append(" x").Append(ui.GetScoreMultiplayerLevel()).Append(" coins ").Append(SessionManager.current.SessionCoins)
          .Append(" speed ").Append(r.speed.ToString("0.0", Inv)).Append(" lane ").Append(LaneName(r.GetCurrentLane()));
        var state = new List<string>();
        if (r.IsDead()) state.Add("dead");
        if (r.IsJumping()) state.Add("jumping");
        if (r.IsSliding()) state.Add("sliding");
        if (r.IsCharging()) state.Add("charging");
        if (r._isTurning) state.Add("turning");
        if (r.IsRageMode()) state.Add("rage " + r.RageModeActiveTime.ToString("0.0", Inv) + "s");
        if (r.IsInvisible()) state.Add("invincible");
        if (RhinboAutoPilot.current != null && RhinboAutoPilot.current.IsActive) state.Add("head start");
        if (r.IsMagnetActive()) state.Add("magnet");
        if (ui.GetRageModeChargeAmount() >= 1f && !r.IsRageMode()) state.Add("rage ready");
        if (state.Count > 0) sb.Append(" (").Append(string.Join(", ", state)).Append(')');
        if (!r.IsDead()) Ahead(sb, r);
    }

    static string LaneName(int lane) { return lane < 0 ? "left" : lane > 0 ? "right" : "middle"; }

    // what lies ahead on the road within 100 m, nearest first (the 3D view, in words)
    static void Ahead(StringBuilder sb, Rhinbo r)
    {
        if (GameManager.current == null) return;
        Transform me = r.myTransform;
        var seen = new List<(float z, string what)>();
        int[] coins = new int[3];
        foreach (GameObject track in GameManager.current.Tracks)
        {
            if (!track.activeInHierarchy) continue;
            foreach (Collider c in track.GetComponentsInChildren<Collider>())
            {
                // an object once, by its first box (the ramp is built of many)
                if (!c.enabled || c != c.GetComponent<Collider>()) continue;
                Bounds b = c.bounds;
                Vector3 local = me.InverseTransformPoint(b.center);
                float depth = Mathf.Abs(me.forward.x) * b.size.x + Mathf.Abs(me.forward.z) * b.size.z;
                float ahead = local.z - depth / 2f;
                // on the runner's road: not beside it (the next piece after a junction lies across the way);
                // the side distance from the middle of the road, which lies a lane's width to the side in an outer lane
                float across = Mathf.Abs(me.forward.z) * b.size.x + Mathf.Abs(me.forward.x) * b.size.z;
                if (local.z + depth / 2f < 0f || ahead > 100f || Mathf.Abs(local.x + r.GetCurrentLane() * Scenes.Lane) - across / 2f > 5f) continue;
                string at = ahead <= 0f ? " here" : " " + Mathf.RoundToInt(ahead) + "m";
                // lanes of the road the thing is on (pieces run along their forward)
                int lane = Mathf.Clamp(Mathf.RoundToInt(track.transform.InverseTransformPoint(b.center).x / Scenes.Lane), -1, 1);
                string where = across >= 8f ? "" : " " + LaneName(lane);
                string tag = c.gameObject.tag;
                if (tag == "Coin") { coins[lane + 1]++; continue; }
                if (tag == "Wall" || tag == "BigCar" || tag == "Blockade" || tag == "Car" || tag == "Van" || tag == "Ramp" || tag == "VehicleRoof")
                {
                    CarMove car = c.GetComponent<CarMove>();
                    seen.Add((ahead, c.name + (car != null && car.Destroyed ? " (wrecked)" : "") + where + at));
                }
                else if (tag == "Pickups") seen.Add((ahead, c.name + where + at));
                else if (tag == "Turn") seen.Add((ahead, "junction (" + (c.name.Contains("L") ? "turn left" : "turn right") + ")" + at));
            }
        }
        seen.Sort((a, b) => a.z.CompareTo(b.z));
        var parts = new List<string>();
        for (int i = 0; i < seen.Count && i < 5; i++) parts.Add(seen[i].what);
        if (coins[0] + coins[1] + coins[2] > 0)
            parts.Add("coins left " + coins[0] + " middle " + coins[1] + " right " + coins[2]);
        if (parts.Count > 0) sb.Append("\n  ahead: ").Append(string.Join("; ", parts));
    }
}
