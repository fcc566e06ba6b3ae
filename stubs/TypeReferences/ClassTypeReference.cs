// Stand-in for the TypeReferences package (ClassTypeReference, ClassExtendsAttribute): a
// serializable reference to a class, kept as the class's name and resolved to its Type.
using System;
using UnityEngine;

namespace TypeReferences
{
    [Serializable]
    public sealed class ClassTypeReference
    {
        [SerializeField]
        private string _classRef;

        private Type _type;

        public Type Type
        {
            get
            {
                if (_type == null && !string.IsNullOrEmpty(_classRef))
                {
                    _type = Type.GetType(_classRef) ?? TypeFinder.Find(_classRef);
                }
                return _type;
            }
        }

        public static implicit operator Type(ClassTypeReference reference) => reference?.Type;

        public override string ToString() => Type == null ? "(None)" : Type.FullName;
    }

    /// <summary>Limits the inspector's class picker to subclasses of a type.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ClassExtendsAttribute : PropertyAttribute
    {
        public Type ConstraintType { get; }

        public ClassExtendsAttribute(Type baseType)
        {
            ConstraintType = baseType;
        }
    }
}
