using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;

// CustomerExtensionContext stands twice; the copy built is the collectible one in
// CustomerExtensionController.cs, which CustomerExtensionExecuter unloads.
#if CUSTOMER_EXTENSION_CONTEXT_STANDALONE
namespace Tirescan.Gui
{
    /// <summary>
    /// Class for custom assembly loading. The host gets loaded and can load its own additional assemblies.
    /// </summary>
    public class CustomerExtensionContext : AssemblyLoadContext
    {
        private AssemblyDependencyResolver _resolver;

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomerExtensionContext"/> class.
        /// </summary>
        /// <param name="pluginPath">The path to the plugin DLL file.</param>
        public CustomerExtensionContext(string pluginPath)
        {
            // The resolver reads the plug-in's dependency file next to pluginPath to locate its
            // private assemblies.
            _resolver = new AssemblyDependencyResolver(pluginPath);
        }

        /// <summary>
        /// Loads an unmanaged DLL file from the specified path.
        /// </summary>
        /// <param name="unmanagedDllPath">The path to the unmanaged DLL file.</param>
        /// <returns>The loaded unmanaged DLL.</returns>
        protected override nint LoadUnmanagedDll(string unmanagedDllPath)
        {
            return base.LoadUnmanagedDll(unmanagedDllPath);
        }

        /// <summary>
        /// Loads an assembly from the specified assembly name.
        /// </summary>
        /// <param name="assemblyName">The name of the assembly to load.</param>
        /// <returns>The loaded assembly.</returns>
        protected override Assembly Load(AssemblyName assemblyName)
        {
            // System assemblies and the shared TireScan.Extension contract are always taken from
            // the default context, so host and extension share those types.
            if (assemblyName.Name?.StartsWith("System.", StringComparison.Ordinal) ?? false)
            {
                return AssemblyLoadContext.Default.LoadFromAssemblyName(assemblyName);
            }
            else if (assemblyName.Name?.Equals("TireScan.Extension", StringComparison.Ordinal) ?? false)
            {
                return AssemblyLoadContext.Default.LoadFromAssemblyName(assemblyName);
            }
            // Any other assembly already loaded by the host is reused only if its version matches
            // exactly; otherwise the plug-in's own copy is resolved from its dependency file.
            var loadedAssemblies = from item in AssemblyLoadContext.Default.Assemblies where item.GetName().Name == assemblyName.Name select item;
            var assembly = loadedAssemblies.FirstOrDefault();
            if (assembly != null && assembly.GetName().Version == assemblyName.Version)
            {
                return assembly;
            }

            var assemblyPath = _resolver.ResolveAssemblyToPath(assemblyName);
            if (assemblyPath != null)
            {
                return LoadFromAssemblyPath(assemblyPath);
            }
            // Returning null lets the runtime fall back to the default context.
            return null;
        }

        /// <summary>
        /// Loads the DLL from the specified assemblyPath.
        /// </summary>
        /// <param name="assemblyPath">The path of the DLL file to load.</param>
        /// <returns>The loaded assembly.</returns>
        public new Assembly LoadFromAssemblyPath(string assemblyPath)
        {
            return base.LoadFromAssemblyPath(assemblyPath);
        }
    }
}
#endif
