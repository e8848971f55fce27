// Stand-in for Unity's inspector/editor attributes (Header, SerializeField, CreateAssetMenu, ContextMenu ...): markers only; ContextMenu keeps its item name for the host's `menu` command.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    public class SerializeField : Attribute { } // no target limit: src also puts it on classes
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class NonReorderableAttribute : Attribute { }
    /// <summary>
    /// Unlike Unity's SpaceAttribute, this stub has no height field and only the parameterless
    /// form, so [Space(10)] does not compile.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
    /// <summary>
    /// Unity also offers a parameterless TextArea; here only the two-number form exists.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class TextAreaAttribute : Attribute { public readonly int minLines, maxLines; public TextAreaAttribute(int minLines, int maxLines) { this.minLines = minLines; this.maxLines = maxLines; } }
    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute { public string fileName { get; set; } public string menuName { get; set; } public int order { get; set; } }
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class ContextMenuAttribute : Attribute { public string menuItem { get; } public ContextMenuAttribute(string itemName) { menuItem = itemName; } }
}

