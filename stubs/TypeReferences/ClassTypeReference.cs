// Stand-in for the TypeReferences package: ClassTypeReference keeps a class by its name (the
// serialized field "_classRef", a full or assembly-qualified type name, as a prefab stores it)
// and gives the Type back; ClassExtends only limits the editor's type picker.
using System;
using UnityEngine;

namespace TypeReferences
{
    [Serializable]
    public sealed class ClassTypeReference
    {
        [SerializeField] string _classRef;

        /// <summary>The named class, or null when no name is set or no loaded class has it.</summary>
        public Type Type => string.IsNullOrEmpty(_classRef) ? null : Type.GetType(_classRef) ?? TypeFinder.Find(_classRef);

        public static implicit operator Type(ClassTypeReference reference) => reference?.Type;

        public override string ToString() => _classRef ?? "(None)";
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ClassExtendsAttribute : PropertyAttribute
    {
        public ClassExtendsAttribute(Type baseType) { }
    }
}
