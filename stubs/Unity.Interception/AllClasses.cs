// Stand-in for the unserved Unity packages with the Microsoft.Practices.Unity names, written from
// this program's callers: only the members that it calls.
namespace Microsoft.Practices.Unity
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

    public static class AllClasses
    {
        /// <summary>
        /// The classes of the assemblies loaded in the current AppDomain; an assembly whose types
        /// can't all be loaded gives those that can.
        /// </summary>
        public static IEnumerable<Type> FromLoadedAssemblies()
        {
            return AppDomain.CurrentDomain.GetAssemblies().SelectMany(LoadableTypes).Where(t => t.IsClass);
        }

        private static IEnumerable<Type> LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }
    }
}
