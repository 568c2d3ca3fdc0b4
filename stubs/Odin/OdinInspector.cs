// Stand-in for Sirenix Odin Inspector (not available here): the base class and inspector-only attributes src uses.
using System;
using UnityEngine;

namespace Sirenix.OdinInspector
{
    public abstract class SerializedMonoBehaviour : MonoBehaviour
    {
    }

    public enum ButtonSizes
    {
        Small, Medium, Large, Gigantic
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ButtonAttribute : Attribute
    {
        public ButtonSizes size;

        public ButtonAttribute()
        {
        }

        public ButtonAttribute(ButtonSizes size)
        {
            this.size = size;
        }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class FoldoutGroupAttribute : Attribute
    {
        public string groupName;
        public float order;

        public FoldoutGroupAttribute(string groupName, float order = 0)
        {
            this.groupName = groupName;
            this.order = order;
        }
    }
}

namespace Sirenix.Serialization
{
    /// Placeholder so `using Sirenix.Serialization;` resolves; src uses no type from it.
    internal static class SerializationPlaceholder
    {
    }
}
