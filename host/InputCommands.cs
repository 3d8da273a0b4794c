// The start's input and screen commands: click, tap, drag, pinch, key, dump.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Interprets the typed input verbs. Tap, drag, pinch and key are scheduled through InputFeed,
    /// and frames are stepped until the input is delivered. Click checks that an object could take
    /// a click, then calls its pointer-click handlers directly. Dump prints the active object tree
    /// with texts, sprites, toggles and similar state. Objects are found by slash paths from
    /// Engine.Roots, where "Name[i]" picks among same-named siblings. Every known verb returns true
    /// even when its arguments are bad, after printing usage, so the caller reports only verbs it
    /// does not know.
    /// </summary>
    public static class InputCommands
    {
        /// <summary>Runs the command if it is one of these; false when the verb is not known here.</summary>
        public static bool TryRun(string verb, string rest)
        {
            switch (verb)
            {
                case "click": Click(rest); return true;
                case "tap":
                    // Numbers returns null after printing usage, so the pattern fails and nothing
                    // is fed.
                    if (Numbers(rest, 2, "tap X Y") is float[] t) Feed(() => InputFeed.Tap(new Vector2(t[0], t[1])));
                    return true;
                case "drag":
                    if (Numbers(rest, 4, "drag X1 Y1 X2 Y2") is float[] d)
                        Feed(() => InputFeed.Drag(new Vector2(d[0], d[1]), new Vector2(d[2], d[3])));
                    return true;
                case "pinch":
                    if (Numbers(rest, 4, "pinch X Y FROM TO") is float[] p) Feed(() => InputFeed.Pinch(new Vector2(p[0], p[1]), p[2], p[3]));
                    return true;
                case "key":
                    // Enum.TryParse also accepts numeric strings, such as "32" or "999". IsDefined
                    // rejects values outside KeyCode, and the int.TryParse check rejects any plain
                    // number, so only key names pass.
                    if (Enum.TryParse(rest, true, out KeyCode key) && Enum.IsDefined(typeof(KeyCode), key) && !int.TryParse(rest, out _))
                        Feed(() => InputFeed.PressKey(key));
                    else
                        Console.WriteLine($"key: unknown key name '{rest}' (a KeyCode name, e.g. Escape, Space, Return, A)");
                    return true;
                case "dump": Dump(rest); return true;
                default: return false;
            }
        }

        static float[] Numbers(string rest, int count, string usage)
        {
            string[] words = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var values = new float[count];
            // The count check short-circuits first, so "drag 1 2 3" never parses. Otherwise
            // TryParse fills values[i] as a side effect, and Any stops at the first bad word, such
            // as the "x" in "tap 1.5 x".
            if (words.Length != count || words.Where((w, i) => !float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out values[i])).Any())
            {
                Console.WriteLine("usage: " + usage);
                return null;
            }
            return values;
        }

        /// <summary>Schedules the input, then runs frames until it has all been delivered (at least one).</summary>
        static void Feed(Action schedule)
        {
            schedule();
            // The do-while runs at least one frame even if nothing is pending. The HasQuit check
            // ends the loop if the game quits mid-delivery.
            do Engine.Step(); while (InputFeed.FramesPending > 0 && !Engine.HasQuit);
        }

        static void Click(string path)
        {
            if (path.Length == 0) { Console.WriteLine("usage: click PATH"); return; }
            GameObject go = Find(path);
            // The first failing check gives the reason, and the null test guards the later ones.
            string problem =
                go == null ? "no object at that path"
                : !go.activeInHierarchy ? "the object is inactive"
                : go.GetComponentsInParent<Canvas>().Any(c => !c.enabled) ? "the object is on a disabled Canvas"
                : null;
            // Only the object's own components are used, not those of children. The list is empty
            // when there is no object, so later lines need no null check.
            var handlers = go == null ? new List<IPointerClickHandler>() : go.GetComponents<IPointerClickHandler>().ToList();
            if (problem == null && handlers.Count == 0) problem = "it has no Button or Toggle";
            // Button and Toggle are Selectables that implement IPointerClickHandler, so they turn
            // up among the handlers.
            Selectable sel = handlers.OfType<Selectable>().FirstOrDefault();
            if (problem == null && sel != null && !sel.IsActive()) problem = $"its {sel.GetType().Name} is disabled";
            if (problem == null && sel != null && !sel.IsInteractable()) problem = $"its {sel.GetType().Name} is not interactable";
            if (problem != null) { Console.WriteLine($"click {path}: {problem}"); return; }
            var data = new PointerEventData(EventSystem.current);
            // As in the player, an exception in a click handler is logged and the game goes on.
            foreach (IPointerClickHandler h in handlers)
                try { h.OnPointerClick(data); }
                catch (Exception e) { Debug.LogException(e); }
            // One frame runs so that the handlers' effects are processed before the next command.
            Engine.Step();
        }

        /// <summary>The object at "Root/Child/..." in the loaded scenes: an active one if any matches, else an inactive one.
        /// "Name[i]" picks the i-th (from 0) of the siblings with that name.</summary>
        static GameObject Find(string path)
        {
            // Leading and trailing slashes are ignored, so "/Canvas/Button/" and "Canvas/Button"
            // are the same path.
            string[] names = path.Trim('/').Split('/');
            IEnumerable<GameObject> level = Pick(Engine.Roots(), names[0]);
            foreach (string name in names.Skip(1))
                level = level.SelectMany(p => Pick(Children(p), name)).ToList();
            // An active match is preferred: with two "Panel" matches where the first is inactive,
            // the second is returned.
            return level.FirstOrDefault(g => g.activeInHierarchy) ?? level.FirstOrDefault();
        }

        static IEnumerable<GameObject> Pick(IEnumerable<GameObject> objects, string name)
        {
            int open = name.LastIndexOf('[');
            // open > 0 requires a name before the bracket. For "Item[2]" the index text is "2" and
            // the name is "Item", so Skip(2).Take(1) yields the third "Item". A non-numeric index
            // falls through to an exact match on the whole name.
            if (open > 0 && name.EndsWith("]") && int.TryParse(name.Substring(open + 1, name.Length - open - 2), out int index))
                return objects.Where(o => o.name == name.Substring(0, open)).Skip(index).Take(1);
            return objects.Where(o => o.name == name);
        }

        static IEnumerable<GameObject> Children(GameObject go)
        {
            for (int i = 0; i < go.transform.childCount; i++) yield return go.transform.GetChild(i).gameObject;
        }

        static void Dump(string path)
        {
            var sb = new StringBuilder();
            if (path.Length > 0)
            {
                GameObject go = Find(path);
                // Unlike Find, which falls back to inactive objects, dump refuses them.
                if (go == null || !go.activeInHierarchy) { Console.WriteLine($"dump {path}: {(go == null ? "no object at that path" : "the object is inactive")}"); return; }
                Write(sb, go, 0);
            }
            else
            {
                string scene = null;
                // A scene header is written whenever a root's scene differs from the previous
                // root's. Roots are therefore grouped only as far as Engine.Roots lists them
                // together.
                foreach (GameObject root in Engine.Roots().Where(r => (r.hideFlags & HideFlags.HideInHierarchy) == 0))
                {
                    if (root.scene.name != scene) sb.AppendLine($"scene {scene = root.scene.name}:");
                    Write(sb, root, 1);
                }
            }
            Console.Write(sb.ToString());
        }

        static void Write(StringBuilder sb, GameObject go, int depth)
        {
            // Objects inactive themselves are left out together with their whole subtree.
            if (!go.activeSelf) return;
            sb.Append(' ', depth * 2).Append(go.name);
            // Where a world object (a root, or the dumped one) stands.
            Vector2 at = go.transform.position;
            // The position is shown only for the dumped object or a root, never for UI
            // RectTransforms, and not when it is at the origin. The z coordinate is dropped.
            if ((depth == 0 || go.transform.parent == null) && !(go.transform is RectTransform) && at != Vector2.zero)
                sb.Append(string.Format(CultureInfo.InvariantCulture, " at ({0:0.##}, {1:0.##})", at.x, at.y));
            Canvas canvas = go.GetComponent<Canvas>();
            // Under a disabled Canvas nothing more is written, and its children are skipped.
            if (canvas != null && !canvas.enabled) { sb.AppendLine(" [Canvas off]"); return; }
            foreach (Component c in go.GetComponents<Component>())
            {
                switch (c)
                {
                    // Attributes follow component order. Newlines are escaped so each object stays
                    // on one line.
                    case Text t when t.enabled: sb.Append(" text=\"").Append(t.text.Replace("\n", "\\n")).Append('"'); break;
                    case Image i when i.enabled && i.sprite != null: sb.Append(" sprite=").Append(i.sprite.name); break;
                    case SpriteRenderer r when r.enabled && r.sprite != null: sb.Append(" sprite=").Append(r.sprite.name); break;
                    case Toggle t: sb.Append(" isOn=").Append(t.isOn ? "true" : "false"); break;
                    case Slider s: sb.Append(" value=").Append(s.value.ToString(CultureInfo.InvariantCulture)); break;
                    case Button b when !b.IsInteractable(): sb.Append(" interactable=false"); break;
                    case Camera cam when cam.enabled && cam.orthographic: sb.Append(" size=").Append(cam.orthographicSize.ToString("0.##", CultureInfo.InvariantCulture)); break;
                    case Spine.Unity.SkeletonGraphic g when g.enabled && g.skeletonDataAsset != null:
                        // With no entry on track 0, "animation=" is followed by nothing.
                        sb.Append(" skeleton=").Append(g.skeletonDataAsset.name).Append(" animation=").Append(g.AnimationState.GetCurrent(0)?.Animation.Name); break;
                }
            }
            sb.AppendLine();
            foreach (GameObject child in Children(go)) Write(sb, child, depth + 1);
        }
    }
}
