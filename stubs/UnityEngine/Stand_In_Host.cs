// Stand-in only (not part of Unity): what the host and the tests do as a player would - click a
// control by object name, press keys, move sliders, pick dropdown entries, and print the screen.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Controls;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class Stand_In
    {
        internal static bool pointer_Over_UI;

        #region Input
        /// <summary>Presses or releases a key ("w", "space", "escape", "upArrow", "&lt;Keyboard&gt;/w",
        /// or a mouse button "leftButton"); seen by input from the next frame on. False if unknown.</summary>
        public static bool Key(string name, bool down)
        {
            var c = (InputSystem.InputSystem.FindControl(name.Contains('/') ? name : "<Keyboard>/" + name)
                ?? InputSystem.InputSystem.FindControl("<Mouse>/" + name)) as ButtonControl;
            if (c == null) { Debug.LogWarning("Stand_In.Key: no key named " + name); return false; }
            c.raw = down;
            return true;
        }

        /// <summary>Key down, one frame, key up.</summary>
        public static bool Press(string name)
        {
            if (!Key(name, true)) return false;
            Run_Frame();
            Key(name, false);
            return true;
        }

        /// <summary>Moves the pointer (screen pixels); overUI is what EventSystem.IsPointerOverGameObject answers.</summary>
        public static void Pointer(float x, float y, bool overUI = false)
        {
            Mouse.current.position.value = new Vector2(x, y);
            pointer_Over_UI = overUI;
        }
        #endregion

        #region UI
        /// <summary>Clicks the top-most active object with that name (or "Parent/Name" path suffix):
        /// pointer down, up and click on its handlers; a Button fires onClick only when interactable.
        /// True when a Button fired or another pointer handler ran.</summary>
        public static bool Click(string objectName)
        {
            var go = Top(Object.FindObjectsOfType<MonoBehaviour>()
                .Where(m => m is IEventSystemHandler).Select(m => m.gameObject), objectName);
            if (go == null) return false;
            var data = new PointerEventData(EventSystem.current) { pointerPress = go, pointerEnter = go, clickCount = 1 };
            var handlers = go.GetComponents<MonoBehaviour>().Where(m => m != null && m.enabled).ToList();
            bool done = false;
            foreach (var h in handlers.OfType<IPointerDownHandler>()) done |= Call(() => h.OnPointerDown(data), h);
            foreach (var h in handlers.OfType<IPointerUpHandler>()) done |= Call(() => h.OnPointerUp(data), h);
            foreach (var h in handlers.OfType<IPointerClickHandler>())
            {
                if (h is Button b) done |= b.Press();
                else done |= Call(() => h.OnPointerClick(data), h);
            }
            return done;
        }

        static bool Call(System.Action a, object handler)
        {
            try { a(); } catch (System.Exception e) { Debug.LogException(e); }
            return !(handler is Selectable);
        }

        /// <summary>Sets an interactable Slider's value as a drag would (notifies on change).</summary>
        public static bool Slide(string sliderName, float value)
        {
            var s = Top(Object.FindObjectsOfType<Slider>().Where(x => x.IsInteractable()).Select(x => x.gameObject), sliderName)?.GetComponent<Slider>();
            if (s == null) return false;
            s.value = value;
            return true;
        }

        /// <summary>Picks an entry of an interactable TMP_Dropdown (notifies on change).</summary>
        public static bool Pick(string dropdownName, int index)
        {
            var d = Top(Object.FindObjectsOfType<TMP_Dropdown>().Where(x => x.IsInteractable()).Select(x => x.gameObject), dropdownName)?.GetComponent<TMP_Dropdown>();
            if (d == null) return false;
            d.value = index;
            return true;
        }

        /// <summary>The matching active object drawn last (highest canvas order, then latest in the hierarchy),
        /// skipping objects under a CanvasGroup that blocks no raycasts; "Name#N" picks the N-th match (from 1)
        /// in drawing order instead.</summary>
        static GameObject Top(IEnumerable<GameObject> objects, string name)
        {
            int n = 0, hash = name.LastIndexOf('#');
            if (hash > 0 && int.TryParse(name.Substring(hash + 1), out n)) name = name.Substring(0, hash);
            var found = objects.Distinct()
                .Where(g => g != null && g.activeInHierarchy && (g.name == name || name.Contains('/') && Path(g.transform).EndsWith("/" + name)))
                .Where(g => CanvasGroup.All(g.transform, c => c.blocksRaycasts))
                .OrderBy(g => g, Comparer<GameObject>.Create(Draw_Order)).ToList();
            return n > 0 ? found.ElementAtOrDefault(n - 1) : found.LastOrDefault();
        }

        static string Path(Transform t) => t.parent == null ? "/" + t.name : Path(t.parent) + "/" + t.name;

        static int Draw_Order(GameObject a, GameObject b)
        {
            int ca = a.GetComponentInParent<Canvas>()?.sortingOrder ?? 0, cb = b.GetComponentInParent<Canvas>()?.sortingOrder ?? 0;
            if (ca != cb) return ca.CompareTo(cb);
            var ia = Sibling_Path(a.transform); var ib = Sibling_Path(b.transform);
            for (int i = 0; i < ia.Count && i < ib.Count; i++) if (ia[i] != ib[i]) return ia[i].CompareTo(ib[i]);
            return ia.Count.CompareTo(ib.Count);
        }

        static List<int> Sibling_Path(Transform t)
        {
            var l = new List<int>();
            for (; t.parent != null; t = t.parent)
                for (int i = 0; i < t.parent.childCount; i++) if (t.parent.GetChild(i) == t) { l.Insert(0, i); break; }
            return l;
        }
        #endregion

        #region Show
        /// <summary>The screen as text: active UI (panels in [brackets], texts, buttons with [x] when not
        /// interactable, sliders, dropdowns, filled images) and world objects with a renderer.</summary>
        public static string Show()
        {
            var sb = new StringBuilder("UI:\n");
            var canvases = Object.FindObjectsOfType<Canvas>()
                .Where(c => c.enabled && c.gameObject.activeInHierarchy && (c.transform.parent == null || c.transform.parent.GetComponentInParent<Canvas>() == null))
                .OrderBy(c => c.sortingOrder).Select(c => c.transform).ToList();
            if (canvases.Count == 0)
                canvases = Object.FindObjectsOfType<UIBehaviour>().Where(u => u.gameObject.activeInHierarchy)
                    .Select(u => { var t = u.transform; while (t.parent != null) t = t.parent; return t; }).Distinct().ToList();
            var used = new HashSet<TMP_Text>();
            foreach (var root in canvases)
                for (int i = 0; i < root.childCount; i++)
                    if (root.GetChild(i).gameObject.activeSelf) Show_Node(sb, root.GetChild(i), 1, true, used);
            sb.Append("World:\n");
            foreach (var r in Object.FindObjectsOfType<Renderer>())
                if (r != null && r.enabled && r.gameObject.activeInHierarchy)
                {
                    var p = r.transform.position;
                    sb.Append("  ").Append(r.gameObject.name).Append(" (").Append(F(p.x)).Append(", ").Append(F(p.y)).Append(", ").Append(F(p.z)).Append(")\n");
                }
            return sb.ToString();
        }

        static string F(float v) => v.ToString("0.##", CultureInfo.InvariantCulture);

        static void Show_Node(StringBuilder sb, Transform t, int depth, bool panel, HashSet<TMP_Text> used)
        {
            var go = t.gameObject;
            panel |= go.GetComponents<MonoBehaviour>().Any(m => m != null && Is_Panel(m.GetType()));
            var lines = Describe(go, used);
            int next = depth;
            if (panel)
            {
                var g = go.GetComponent<CanvasGroup>();
                sb.Append(' ', depth * 2).Append('[').Append(go.name).Append(']')
                  .Append(g != null && g.alpha < 1 ? " alpha " + F(g.alpha) : "").Append('\n');
                next = depth + 1;
            }
            foreach (var l in lines) sb.Append(' ', next * 2).Append(l).Append('\n');
            for (int i = 0; i < t.childCount; i++)
                if (t.GetChild(i).gameObject.activeSelf) Show_Node(sb, t.GetChild(i), next, false, used);
        }

        static bool Is_Panel(System.Type type)
        {
            for (; type != null && type != typeof(MonoBehaviour); type = type.BaseType)
                if (type.Name.Contains("Panel")) return true;
            return false;
        }

        static List<string> Describe(GameObject go, HashSet<TMP_Text> used)
        {
            var l = new List<string>();
            string X(Selectable s) => s.IsInteractable() ? "" : " [x]";
            string Q(string s) => "\"" + (s ?? "").Replace("\n", " / ") + "\"";
            var b = go.GetComponent<Button>();
            if (b != null && b.enabled)
            {
                var label = go.GetComponentInChildren<TMP_Text>();
                if (label != null) used.Add(label);
                l.Add("Button " + go.name + (label != null && !string.IsNullOrEmpty(label.text) ? " " + Q(label.text) : "") + X(b));
            }
            var s = go.GetComponent<Slider>();
            if (s != null && s.enabled) l.Add("Slider " + go.name + " = " + F(s.value) + " (" + F(s.minValue) + ".." + F(s.maxValue) + ")" + X(s));
            var d = go.GetComponent<TMP_Dropdown>();
            if (d != null && d.enabled)
            {
                if (d.captionText != null) used.Add(d.captionText);
                var o = d.value >= 0 && d.value < d.options.Count ? d.options[d.value].text : null;
                l.Add("Dropdown " + go.name + " = " + d.value + (o != null ? " " + Q(o) : "") + X(d));
            }
            var txt = go.GetComponent<TMP_Text>();
            if (txt != null && txt.enabled && !used.Contains(txt) && !string.IsNullOrEmpty(txt.text)) l.Add("Text " + go.name + ": " + Q(txt.text));
            var img = go.GetComponent<Image>();
            if (img != null && img.enabled && img.type == Image.Type.Filled) l.Add("Image " + go.name + " fill " + F(img.fillAmount));
            return l;
        }
        #endregion
    }
}
