using System;
using System.Collections.Generic;
using System.Reflection;
using Lanbenex;
using UnityEngine;

// Helpers that make scene objects the way the editor would: a child with components, inspector fields set by name.
public static class Build
{
    const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

    public static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (!active) go.SetActive(false);
        if (parent != null) go.transform.parent = parent.transform;
        return go;
    }

    // Adds a component and sets its fields from name/value pairs.
    public static T Add<T>(this GameObject go, params object[] fields) where T : Component
    {
        var c = go.AddComponent<T>();
        Set(c, fields);
        return c;
    }

    // A tween that waits to be played, as the code's tweens are set in the editor.
    public static T Tween<T>(this GameObject go, float duration, params object[] fields) where T : UITweener
    {
        var t = go.Add<T>(fields);
        t.duration = duration;
        t.enabled = false;
        return t;
    }

    public static void Set(object target, params object[] fields)
    {
        for (int i = 0; i + 1 < fields.Length; i += 2)
            SetOne(target, (string)fields[i], fields[i + 1]);
    }

    static void SetOne(object target, string name, object value)
    {
        for (var t = target.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(name, All | BindingFlags.DeclaredOnly);
            if (f != null) { f.SetValue(target, Convert(value, f.FieldType)); return; }
            var p = t.GetProperty(name, All | BindingFlags.DeclaredOnly);
            if (p != null && p.CanWrite) { p.SetValue(target, Convert(value, p.PropertyType)); return; }
        }
        throw new MissingMemberException(target.GetType().Name, name);
    }

    // Lets the builder pass a GameObject where a component is wanted (and the reverse), as the editor's drag and drop does.
    static object Convert(object v, Type type)
    {
        if (v == null || type.IsInstanceOfType(v)) return v;
        if (v is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
        if (v is Component c && type == typeof(GameObject)) return c.gameObject;
        if (v is Component c2 && typeof(Component).IsAssignableFrom(type)) return c2.GetComponent(type);
        if (type.IsArray && v is Array a)
        {
            var r = Array.CreateInstance(type.GetElementType(), a.Length);
            for (int i = 0; i < a.Length; i++) r.SetValue(Convert(a.GetValue(i), type.GetElementType()), i);
            return r;
        }
        if (type.IsEnum) return Enum.ToObject(type, v);
        return System.Convert.ChangeType(v, type);
    }

    // Fills every unset widget field of c with a child named after the field, as the editor's wiring would.
    public static void Fill(Component c, params string[] skip)
    {
        for (var t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                if (f.GetValue(c) == null && Array.IndexOf(skip, f.Name) < 0 && Widget(c.gameObject, f.Name, f.FieldType) is object w)
                    f.SetValue(c, w);
    }

    static object Widget(GameObject parent, string name, Type type)
    {
        if (type == typeof(GameObject)) return Obj(name, parent);
        if (type == typeof(Transform)) return Obj(name, parent).transform;
        if (type == typeof(ValueEditScript)) return Text(parent, name);
        if (type == typeof(UIButton)) return Control<UIButton>(parent, name);
        if (typeof(UITweener).IsAssignableFrom(type)) return Obj(name, parent).Tween<TweenScale>(1f);
        if (type == typeof(UIProgressBar)) type = typeof(UISlider);
        if (type.IsAbstract || !typeof(MonoBehaviour).IsAssignableFrom(type) || type.Assembly != typeof(UILabel).Assembly) return null;
        return Obj(name, parent).AddComponent(type);
    }

    // A label written through ValueEditScript, as the HUD and result screens use.
    public static ValueEditScript Text(GameObject parent, string name)
    {
        var go = Obj(name, parent);
        go.AddComponent<UILabel>();
        return go.Add<ValueEditScript>("ObjectType", ValueEditObjects.Text);
    }

    // One NGUI control per public handler of the screen (a "...Clicked", "...Changed" or base-screen "BaseUI..." method), except those
    // the screen's own widgets call: a button for a parameterless one, a toggle for bool, a slider for float.
    public static Dictionary<string, GameObject> Handlers(UIState screen, params string[] throughWidgets)
    {
        var made = new Dictionary<string, GameObject>();
        foreach (var m in screen.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
        {
            var ps = m.GetParameters();
            if (m.IsSpecialName || m.ReturnType != typeof(void) || made.ContainsKey(m.Name) || !typeof(UIState).IsAssignableFrom(m.GetBaseDefinition().DeclaringType)
                || !(m.Name.EndsWith("Clicked") || m.Name.EndsWith("Changed") || m.Name.EndsWith("Change") || m.Name.StartsWith("BaseUI")) || Array.IndexOf(throughWidgets, m.Name) >= 0
                || ps.Length > 1 || (ps.Length == 1 && ps[0].ParameterType != typeof(bool) && ps[0].ParameterType != typeof(float)))
                continue;
            var call = m;
            if (ps.Length == 0)
                made[m.Name] = Button(screen.gameObject, m.Name, () => call.Invoke(screen, null));
            else if (ps[0].ParameterType == typeof(bool))
            {
                var toggle = Control<UIToggle>(screen.gameObject, m.Name);
                toggle.value = true;
                EventDelegate.Add(toggle.onChange, () => call.Invoke(screen, new object[] { toggle.value }));
                made[m.Name] = toggle.gameObject;
            }
            else
            {
                var slider = Control<UISlider>(screen.gameObject, m.Name);
                EventDelegate.Add(slider.onChange, () => call.Invoke(screen, new object[] { slider.value }));
                made[m.Name] = slider.gameObject;
            }
        }
        return made;
    }

    // A clickable widget T (a button, toggle or slider) with its collider.
    public static T Control<T>(GameObject parent, string name) where T : Component
    {
        var go = Obj(name, parent);
        go.AddComponent<BoxCollider>();
        return go.AddComponent<T>();
    }

    // A button; onClick, when given, runs on a click.
    public static GameObject Button(GameObject parent, string name, EventDelegate.Callback onClick = null)
    {
        var b = Control<UIButton>(parent, name);
        if (onClick != null) EventDelegate.Add(b.onClick, onClick);
        return b.gameObject;
    }

    // A tab button that swaps two panels, as a toggle's toggled objects would, before its handler reads which one is shown.
    public static void Tab(GameObject tab, GameObject first, GameObject second)
    {
        tab.GetComponent<UIButton>().onClick.Insert(0, new EventDelegate(() =>
        {
            first.SetActive(!first.activeSelf);
            second.SetActive(!second.activeSelf);
        }));
    }

    // An object that wakes with its inspector fields already set, as a loaded scene's objects do.
    public static T Loaded<T>(string name, params object[] fields) where T : Component
    {
        var go = Obj(name, null, false);
        var c = go.Add<T>(fields);
        go.SetActive(true);
        return c;
    }

    // A legacy Animation holding the named clips (name, length pairs).
    public static Animation Anim(GameObject go, params object[] clips)
    {
        var a = go.AddComponent<Animation>();
        for (int i = 0; i + 1 < clips.Length; i += 2)
            a.AddClip(new AnimationClip { name = (string)clips[i], length = System.Convert.ToSingle(clips[i + 1]) }, (string)clips[i]);
        return a;
    }

    public static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger)
    {
        var b = go.AddComponent<BoxCollider>();
        b.center = center;
        b.size = size;
        b.isTrigger = trigger;
        return b;
    }
}
