// Stand-in for Odin Inspector's attributes: they only shape the editor, so they only hold their
// arguments.
using System;

namespace Sirenix.OdinInspector
{
    public enum InlineEditorModes
    {
        GUIOnly,
        GUIAndHeader,
        GUIAndPreview,
        SmallPreview,
        LargePreview,
        FullEditor
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class InlineEditorAttribute : Attribute
    {
        public readonly InlineEditorModes InlineEditorMode;

        public InlineEditorAttribute(InlineEditorModes p_inlineEditorMode = InlineEditorModes.GUIOnly) => InlineEditorMode = p_inlineEditorMode;
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class OnValueChangedAttribute : Attribute
    {
        public readonly string Action;

        public OnValueChangedAttribute(string p_action) => Action = p_action;
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class OnInspectorGUIAttribute : Attribute
    {
        public readonly string Action;

        public OnInspectorGUIAttribute(string p_action) => Action = p_action;
    }
}
