// Stands in for Avalonia.PropertyGrid.Services of the property grid package (not served here): where
// the grid finds its cell-edit factories.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Avalonia.PropertyGrid.Controls.Factories;

namespace Avalonia.PropertyGrid.Services
{
    public static class CellEditFactoryService
    {
        private static List<AbstractCellEditFactory> factories;

        /// <summary>
        /// Every factory of the grid's own assembly and of the assemblies that use the grid (the
        /// loaded ones and those they reference), highest ImportPriority first.
        /// </summary>
        public static IReadOnlyList<AbstractCellEditFactory> Factories
        {
            get
            {
                if (factories == null)
                {
                    factories = GridAssemblies()
                        .SelectMany(LoadableTypes)
                        .Where(t => typeof(AbstractCellEditFactory).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
                        .Select(t => (AbstractCellEditFactory)Activator.CreateInstance(t))
                        .OrderByDescending(f => f.ImportPriority)
                        .ToList();
                }
                return factories;
            }
        }

        private static IEnumerable<Assembly> GridAssemblies()
        {
            var grid = typeof(AbstractCellEditFactory).Assembly;
            var gridName = grid.GetName().Name;
            var seen = new HashSet<string>();
            var queue = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            queue.Enqueue(grid);
            while (queue.Count > 0)
            {
                var assembly = queue.Dequeue();
                if (assembly.IsDynamic || !seen.Add(assembly.FullName))
                {
                    continue;
                }
                if (assembly == grid)
                {
                    yield return assembly;
                    continue;
                }
                var references = assembly.GetReferencedAssemblies();
                if (!references.Any(r => r.Name == gridName))
                {
                    continue;
                }
                yield return assembly;
                // a library of editors (AvaloniaPropertyGrid) may not be loaded yet when its user builds a grid
                foreach (var reference in references)
                {
                    try { queue.Enqueue(Assembly.Load(reference)); }
                    catch { }
                }
            }
        }

        private static IEnumerable<Type> LoadableTypes(Assembly assembly)
        {
            try { return assembly.GetTypes(); }
            catch (ReflectionTypeLoadException ex) { return ex.Types.Where(t => t != null); }
        }
    }
}
