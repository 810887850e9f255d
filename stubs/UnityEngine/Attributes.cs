// Stand-in for UnityEngine (Unity's engine): plain replacement so the app's code runs outside Unity.
// The attributes the app's scripts carry.
using System;

namespace UnityEngine
{
    /// <summary>AddComponent adds these component types first when missing.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponentAttribute : Attribute
    {
        public RequireComponentAttribute(Type requiredComponent)
        {
            Types = new[] { requiredComponent };
        }

        public RequireComponentAttribute(Type requiredComponent, Type requiredComponent2)
        {
            Types = new[] { requiredComponent, requiredComponent2 };
        }

        public RequireComponentAttribute(Type requiredComponent, Type requiredComponent2, Type requiredComponent3)
        {
            Types = new[] { requiredComponent, requiredComponent2, requiredComponent3 };
        }

        internal Type[] Types { get; private set; }
    }

    /// <summary>A private field Instantiate copies as it does public ones.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
