/*
 * Declares four internal attribute classes with no logic of their own: two store the Type passed
 * to their constructor, and two are empty markers. Because InstanceInitializerAttribute and
 * KeepNamespaceImportAttribute carry Conditional("DEBUG"), uses of them stay in metadata only when
 * the code applying them is compiled with DEBUG defined.
 */
using System;
using System.Diagnostics;

namespace Foundation.Annotations
{
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class, AllowMultiple = true)]
    internal sealed class ForceAssemblyReferenceAttribute : Attribute
    {
        public ForceAssemblyReferenceAttribute(Type forcedType)
        {
            ForcedType = forcedType;
            // KeepReferenced has an empty body, so this call changes no state and only hands the
            // stored type over.
            KeepReferenced(ForcedType);
        }

        public Type ForcedType { get; }

        #pragma warning disable S1172 // Unused method parameters should be removed.
        internal static void KeepReferenced(Type dummy)
        {
        }
        #pragma warning restore S1172
    }

    [AttributeUsage(AttributeTargets.Method)]
    [Conditional("DEBUG")]
    internal sealed class InstanceInitializerAttribute : Attribute
    {
    }

    [Conditional("DEBUG")]
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = true)]
    internal sealed class KeepNamespaceImportAttribute : Attribute
    {
        public KeepNamespaceImportAttribute(Type namespaceType)
            => NamespaceType = namespaceType;

        public Type NamespaceType { get; }
    }

    [AttributeUsage(AttributeTargets.Parameter)]
    internal sealed class ValidatedNotNullAttribute : Attribute
    {
    }
}
