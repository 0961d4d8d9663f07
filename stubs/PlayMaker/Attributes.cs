// Stand-ins for the attributes that PlayMaker actions carry (PlayMaker reads them in its editor only).
using System;

namespace HutongGames.PlayMaker
{
    /// <summary>
    /// Only two of PlayMaker's many action categories.
    /// </summary>
    public enum ActionCategory { Animation, Math }

    /// <summary>
    /// Only two of PlayMaker's many hints.
    /// </summary>
    public enum UIHint { Animation, Variable }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActionCategoryAttribute : Attribute
    {
        public readonly string Category;
        public ActionCategoryAttribute(string category) { Category = category; }
        public ActionCategoryAttribute(ActionCategory category) : this(category.ToString()) { }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class TooltipAttribute : Attribute
    {
        public readonly string Text;
        public TooltipAttribute(string text) { Text = text; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RequiredFieldAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class UIHintAttribute : Attribute
    {
        public readonly UIHint Hint;
        public UIHintAttribute(UIHint hint) { Hint = hint; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class CheckForComponentAttribute : Attribute
    {
        public readonly Type Type0;
        public CheckForComponentAttribute(Type type) { Type0 = type; }
    }
}
