// Replacement for StrangeIoC: the per-type cache of injection points ([Inject] properties and [PostConstruct] methods).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace strange.extensions.reflector.impl
{
    public static class Reflector
    {
        internal sealed class Info
        {
            public (PropertyInfo Property, object Name)[] Points;
            public MethodInfo[] PostConstructs;
            public bool IsEmpty => Points.Length == 0 && PostConstructs.Length == 0;
        }

        private static readonly Dictionary<Type, Info> _cache = new Dictionary<Type, Info>();

        internal static Info Get(Type type)
        {
            if (_cache.TryGetValue(type, out var info))
            {
                return info;
            }
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;
            var points = new List<(PropertyInfo, object)>();
            foreach (var property in type.GetProperties(flags))
            {
                var inject = (InjectAttribute)Attribute.GetCustomAttribute(property, typeof(InjectAttribute), true);
                if (inject != null && property.GetIndexParameters().Length == 0)
                {
                    points.Add((property, inject.Name));
                }
            }
            // Base-class methods first, then declaration order.
            var postConstructs = type.GetMethods(flags)
                .Where(m => m.GetParameters().Length == 0 && Attribute.IsDefined(m, typeof(PostConstructAttribute), true))
                .OrderBy(m => Depth(m.DeclaringType))
                .ThenBy(m => m.MetadataToken)
                .ToArray();
            info = new Info { Points = points.ToArray(), PostConstructs = postConstructs };
            _cache[type] = info;
            return info;
        }

        private static int Depth(Type type)
        {
            var depth = 0;
            for (; type != null; type = type.BaseType)
            {
                depth++;
            }
            return depth;
        }
    }
}
