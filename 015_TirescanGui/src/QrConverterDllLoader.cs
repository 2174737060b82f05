/*
 * Loads an assembly from a file path into its own collectible AssemblyLoadContext, searches its
 * types for a public method TranslateInput(string, ref or out string) that returns bool, and calls
 * it through reflection. LoadAssembly first unloads any context already held, so at most one
 * converter is active. UnloadAssembly clears the method and instance references before unloading
 * the context, because live references would keep it from being collected. Once Dispose has run,
 * whether called directly or from the finalizer, LoadAssembly and TranslateInput throw
 * ObjectDisposedException.
 */
using System;
using System.Reflection;
using System.Runtime.Loader;

namespace Tirescan.Gui
{
    internal class QrConverterDllLoader : AssemblyLoadContext, IDisposable
    {
        private AssemblyLoadContext? assemblyContext;

        private MethodInfo? customQrConverterMethod;

        private object? customQrConverterInstance;

        private bool isDisposed;

        public bool ConverterLoaded => customQrConverterMethod != null;

        public bool ContextLoaded => assemblyContext != null;

        public QrConverterDllLoader()
            : base(isCollectible: true)
        {
        }

        ~QrConverterDllLoader()
        {
            Dispose();
        }

        /// <summary>
        /// Returning null sends every resolution request on this object's own context to the
        /// default context; the converter assemblies themselves go into the separate context built
        /// in LoadAssembly.
        /// </summary>
        protected override Assembly? Load(AssemblyName assemblyName)
        {
            return null;
        }

        public void LoadAssembly(string filePath)
        {
            if (isDisposed)
            {
                throw new ObjectDisposedException("QrConverterDllLoader");
            }
            if (ContextLoaded)
            {
                UnloadAssembly();
            }
            AssemblyLoadContext context = new AssemblyLoadContext("CustomQrConverterContext", true);
            Assembly customConverterAssembly = context.LoadFromAssemblyPath(filePath);
            // The resolver uses the dependency data beside the file; each direct reference it can
            // locate is loaded into the same context, and any reference it cannot locate is left
            // to normal resolution.
            AssemblyDependencyResolver resolver = new AssemblyDependencyResolver(filePath);
            AssemblyName[] referencedAssemblies = customConverterAssembly.GetReferencedAssemblies();
            for (int i = 0; i < referencedAssemblies.Length; i++)
            {
                AssemblyName referencedName = referencedAssemblies[i];
                string depPath = resolver.ResolveAssemblyToPath(referencedName);
                if (!string.IsNullOrEmpty(depPath))
                {
                    context.LoadFromAssemblyPath(depPath);
                }
            }
            Type[] types = customConverterAssembly.GetTypes();
            for (int i = 0; i < types.Length; i++)
            {
                MethodInfo method = types[i].GetMethod("TranslateInput");
                if (!(method == null))
                {
                    ParameterInfo[] parameters = method.GetParameters();
                    // The second parameter has to be a by-ref string, which matches both ref and
                    // out, for example bool TranslateInput(string s, out string r).
                    if (method.ReturnType == typeof(bool) && parameters.Length == 2 && parameters[0].ParameterType == typeof(string) && parameters[1].ParameterType.GetElementType() == typeof(string) && parameters[1].ParameterType.IsByRef)
                    {
                        customQrConverterMethod = method;
                        if (method.IsStatic)
                        {
                            break;
                        }
                        // An instance method needs an object created through the type's
                        // parameterless constructor; the first matching type ends the search in
                        // either case.
                        customQrConverterInstance = Activator.CreateInstance(types[i]);
                        break;
                    }
                }
            }
            // The context is kept even if no matching method was found, so ContextLoaded can be
            // true while ConverterLoaded is false.
            assemblyContext = context;
        }

        public bool TranslateInput(string inputString, out string? outputString)
        {
            if (isDisposed)
            {
                throw new ObjectDisposedException("QrConverterDllLoader");
            }
            if (customQrConverterMethod != null)
            {
                // Invoke writes the by-ref result back into args[1], which is read only when the
                // call returns true.
                object?[] args = new object[2] { inputString, "" };
                if ((bool)customQrConverterMethod.Invoke(customQrConverterInstance, args))
                {
                    outputString = (string)args[1];
                    return true;
                }
            }
            outputString = null;
            return false;
        }

        public void UnloadAssembly()
        {
            if (ContextLoaded)
            {
                customQrConverterMethod = null;
                customQrConverterInstance = null;
                // The field is cleared before Unload so that ContextLoaded is already false; the
                // forced collection and finalizer wait give the runtime a chance to release the
                // assembly's memory.
                AssemblyLoadContext tempctx = assemblyContext;
                assemblyContext = null;
                tempctx?.Unload();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        public void Dispose()
        {
            if (!isDisposed)
            {
                // The flag is set before unloading so any later call throws rather than using the
                // cleared state.
                isDisposed = true;
                UnloadAssembly();
                GC.SuppressFinalize(this);
            }
        }
    }
}
