/*
 * Small helpers shared by the GUI, the settings and the lab table: type lookup by name, screen
 * resolutions as text, the exit dialogs, parenting a GUI object, colours from text, shuffling.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Standalone static helpers with no shared state. getType searches the loaded assemblies by name.
/// The resolution methods convert between a Resolution and text of the form "WxH" or "WxH@R". The
/// two exit dialogs share one builder that shows a yes/no question on GUIManager's dialog.
/// StringToColor returns false and leaves white when the text is not a hex or comma colour. Shuffle
/// rebuilds a linked list in random order.
/// </summary>
public static class OtherUtils
{
    /// <summary>
    /// Тип по имени (полному или без пространства имён UnityEngine) среди загруженных сборок.
    /// </summary>
    public static Type getType(string typeName)
    {
        // Assemblies are tried in the order the app domain lists them. Within each assembly the
        // name as given is tried before the UnityEngine-prefixed one, and the first match wins;
        // the result is null when no assembly has either name.
        return AppDomain.CurrentDomain.GetAssemblies()
            .Select(a => a.GetType(typeName) ?? a.GetType("UnityEngine." + typeName))
            .FirstOrDefault(t => t != null);
    }

    /// <summary>
    /// "1280x720", с частотой обновления - "1280x720@60".
    /// </summary>
    public static string ResolutionToString(Resolution resolution, bool withRefreshRate = false)
    {
        string text = resolution.width + "x" + resolution.height;
        return withRefreshRate ? text + "@" + resolution.refreshRate : text;
    }

    public static Resolution StringToResolution(string text)
    {
        // "1280x720@60" splits into 1280, 720 and 60. Without "@" the refreshRate stays 0, and
        // parts beyond the third are ignored.
        string[] parts = text.Split('x', '@');
        Resolution resolution = new Resolution();
        resolution.width = int.Parse(parts[0], CultureInfo.InvariantCulture);
        resolution.height = int.Parse(parts[1], CultureInfo.InvariantCulture);
        if (parts.Length > 2)
            resolution.refreshRate = int.Parse(parts[2], CultureInfo.InvariantCulture);
        return resolution;
    }

    public static void ShowExitToMainMenuDialog()
    {
        ShowExitDialog("Выйти в главное меню?", () => GUIManager.Instance.SceneLoaderGui.LoadLevel("MainScene"));
    }

    public static void ShowExitFromAppDialog()
    {
        ShowExitDialog("Выйти из приложения?", Application.Quit);
    }

    private static void ShowExitDialog(string question, Action exit)
    {
        Dialog dialog = GUIManager.Instance.Dialog;
        Dialog.Param param = new Dialog.Param();
        param.visible = true;
        param.content = question;
        param.hint = string.Empty;
        param.lifeTime = 0;
        param.closeButtonVisible = true;
        param.buttons = new List<Dialog.Button>
        {
            new Dialog.Button { name = "Да", click = () => { dialog.Hide(); exit(); } },
            new Dialog.Button { name = "Нет", click = dialog.Hide }
        };
        dialog.SetParams(param);
    }

    /// <summary>
    /// Кладёт объект в родителя, сохраняя его собственный масштаб.
    /// </summary>
    public static void AddObjectToParentWithNormalScale(GameObject obj, GameObject parent)
    {
        obj.transform.parent = parent.transform;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localRotation = Quaternion.identity;
        obj.transform.localScale = Vector3.one;
        // Only this object takes the parent's layer; setting layer does not change its children.
        obj.layer = parent.layer;
    }

    public static bool ArraysEqual(string[] first, string[] second)
    {
        // Two nulls are equal and a single null is not. Otherwise the arrays are compared element
        // by element, in order, with ordinary string equality.
        if (first == null || second == null)
            return first == second;
        return first.SequenceEqual(second);
    }

    /// <summary>
    /// Цвет из "#RRGGBB", "#RRGGBBAA" или "r,g,b[,a]" (от 0 до 1).
    /// </summary>
    public static bool StringToColor(string text, out Color color)
    {
        // Every false return leaves color white.
        color = Color.white;
        if (string.IsNullOrEmpty(text))
            return false;
        text = text.Trim();
        if (text.StartsWith("#"))
        {
            uint rgba;
            string hex = text.Substring(1);
            if ((hex.Length != 6 && hex.Length != 8) || !uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out rgba))
                return false;
            // For "#FF8080", 0x00FF8080 shifts to 0xFF808000, and OR 0xFF gives 0xFF8080FF. The
            // bytes below then give r=255, g=128, b=128, and a=255 (fully opaque).
            if (hex.Length == 6)
                rgba = (rgba << 8) | 0xFF;
            color = new Color32((byte)(rgba >> 24), (byte)(rgba >> 16), (byte)(rgba >> 8), (byte)rgba);
            return true;
        }
        string[] parts = text.Split(',');
        float[] values = new float[parts.Length];
        // Select is lazy and All stops at the first failed parse, so the later values stay
        // unparsed on failure. For "1,0.5,0" the alpha defaults to 1.
        if ((parts.Length != 3 && parts.Length != 4)
            || !parts.Select((p, i) => float.TryParse(p, NumberStyles.Float, CultureInfo.InvariantCulture, out values[i])).All(ok => ok))
            return false;
        color = new Color(values[0], values[1], values[2], parts.Length == 4 ? values[3] : 1f);
        return true;
    }

    public static void Shuffle<T>(LinkedList<T> list)
    {
        List<T> items = list.ToList();
        list.Clear();
        // Each pass moves one randomly chosen remaining item to the end of the list. The int Range
        // excludes its maximum, so the index is always valid, and an empty list stays empty.
        while (items.Count > 0)
        {
            int index = UnityEngine.Random.Range(0, items.Count);
            list.AddLast(items[index]);
            items.RemoveAt(index);
        }
    }
}
