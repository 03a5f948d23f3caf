// Stand-in for the EasyEditor inspector extension: its attributes only change how the editor draws
// fields and buttons, so here they hold their arguments and do nothing.
using System;

namespace EasyEditor {
    public enum MessageType { None, Info, Warning, Error }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Method | AttributeTargets.Property)]
    public sealed class InspectorAttribute : Attribute {
        public string group;
        public int order;
        public string rendererType;
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Method | AttributeTargets.Property)]
    public sealed class VisibilityAttribute : Attribute {
        public readonly string id;
        public readonly object value;

        public VisibilityAttribute(string id) { this.id = id; }
        public VisibilityAttribute(string id, object value) { this.id = id; this.value = value; }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = true)]
    public sealed class MessageAttribute : Attribute {
        public string text;
        public MessageType messageType;
        public string id;
        public object value;
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class ReadOnlyAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class EnumFlagAttribute : Attribute { }
}
