// Helpers that make scene objects as the editor would: a GameObject under its parent, and UI
// pieces with the fields an inspector would hold.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

static class Build
{
    // Objects under a Canvas get a RectTransform, as UI objects do.
    public static GameObject Obj(string name, GameObject parent = null, bool active = true, string tag = "Untagged", float x = 0, float y = 0, float z = 0)
    {
        bool ui = name == "Canvas" || (parent != null && parent.transform is RectTransform);
        var go = new GameObject(name, ui ? new[] { typeof(RectTransform) } : new Type[0]) { tag = tag };
        if (parent != null)
        {
            go.transform.parent = parent.transform;
        }
        go.transform.localPosition = new Vector3(x, y, z);
        go.SetActive(active);
        return go;
    }

    public static Text Label(string name, GameObject parent, string text, bool active = true)
    {
        Text label = Obj(name, parent, active).AddComponent<Text>();
        label.text = text;
        return label;
    }

    public static Image Img(string name, GameObject parent, bool active = true)
    {
        return Obj(name, parent, active).AddComponent<Image>();
    }

    // A button wired to the method its scene's OnClick list would call.
    public static Button Btn(string name, GameObject parent, Action onClick, string text = null)
    {
        GameObject go = Img(name, parent).gameObject;
        if (text != null)
        {
            Label(name + "Label", go, text);
        }
        Button button = go.AddComponent<Button>();
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }

    // Sets a private [SerializeField] field, as the inspector does.
    public static void Serialized(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
    }
}
