// Stands in for System.Runtime.Loader (AssemblyLoadContext, AssemblyDependencyResolver), which
// the extension and QR converter loaders use and which .NET Framework 4.8 does not have. It loads
// with Assembly.LoadFrom, whose load context finds a plug-in's dependencies beside it; net48
// cannot unload assemblies, so Unload only lets go of the context.
using System.Reflection;

namespace System.Runtime.Loader
{
    internal class AssemblyLoadContext
    {
        public AssemblyLoadContext(bool isCollectible = false)
        {
        }

        public AssemblyLoadContext(string name, bool isCollectible = false)
        {
        }

        public Assembly LoadFromAssemblyPath(string assemblyPath) => Assembly.LoadFrom(assemblyPath);

        protected virtual Assembly Load(AssemblyName assemblyName) => null;

        protected virtual IntPtr LoadUnmanagedDll(string unmanagedDllName) => IntPtr.Zero;

        protected IntPtr LoadUnmanagedDllFromPath(string unmanagedDllPath) => throw new PlatformNotSupportedException();

        public void Unload()
        {
        }
    }

    internal sealed class AssemblyDependencyResolver
    {
        private readonly string directory;

        public AssemblyDependencyResolver(string componentAssemblyPath)
        {
            directory = Path.GetDirectoryName(Path.GetFullPath(componentAssemblyPath));
        }

        public string ResolveAssemblyToPath(AssemblyName assemblyName) => Existing(assemblyName.Name + ".dll");

        public string ResolveUnmanagedDllToPath(string unmanagedDllName) => Existing(unmanagedDllName);

        private string Existing(string fileName)
        {
            string path = Path.Combine(directory, fileName);
            return File.Exists(path) ? path : null;
        }
    }
}
