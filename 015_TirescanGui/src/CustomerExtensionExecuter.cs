/*
 * Hosts one customer extension loaded from a DLL in its own CustomerExtensionContext and forwards
 * host events, properties and callback delegates to it by reflection. LoadExtension first unloads
 * any previous extension, then scans a directory for the first assembly with a concrete extension
 * type, creates an instance, and stores the context, type and instance that all other members
 * share. Most forwarding overrides pass their own MethodInfo through InvokeMethod to FindMethod,
 * which matches the extension's public method by name, return type and parameter type names.
 * Arguments whose type exists in both load contexts are converted through JSON before the call and
 * back after it. Until an extension is loaded, forwarded calls and property setters do nothing,
 * and getters return null or defaults. UnloadAssembly and Dispose drop the instance and unload the
 * context, forcing garbage collections so the assembly can be released.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Threading;
using System.Threading.Tasks;
using Tirescan.Data;
using Tirescan.Extension;
using Tirescan.Gui;
using Tirescan.Ocr;

namespace Tirescan.Gui
{
    /// <summary>
    /// Sealed class for executing customer extensions using reflection and serialization. Implements <see cref="CustomerExtensionBase"/>. Implements <see cref="IDisposable"/>.
    /// </summary>
    /// <remarks>
    /// With this class all methods and properties which are implemented from the customer extension can be invoked by the <see cref="CustomerExtensionHandler"/>.
    /// </remarks>
    public sealed class CustomerExtensionExecuter : CustomerExtensionBase, IDisposable
    {
        #region CustomerExtensionApiMethods

        /// <summary>
        /// Hides the base property and reads or writes the extension instance's property of the
        /// same name by reflection; it yields null when no extension is loaded, when the property
        /// is absent, or when the value is not a Version.
        /// </summary>
        [ExtensionProperty]
        public new Version TireScanVersion
        {
            get => customerExtensionType?.GetProperty(nameof(TireScanVersion))?.GetValue(instance) as Version;
            set => customerExtensionType?.GetProperty(nameof(TireScanVersion))?.SetValue(instance, value);
        }

        [ExtensionProperty]
        public new Version TireScanApiVersion
        {
            get => customerExtensionType?.GetProperty(nameof(TireScanApiVersion))?.GetValue(instance) as Version;
            set => customerExtensionType?.GetProperty(nameof(TireScanApiVersion))?.SetValue(instance, value);
        }

        /// <summary>
        /// This read-only override asks the loaded extension for its minimum version and returns
        /// null when there is no extension or no such property.
        /// </summary>
        [ExtensionProperty]
        public override Version MinimumTireScanVersion
            => customerExtensionType?.GetProperty(nameof(MinimumTireScanVersion))?.GetValue(instance) as Version;

        [ExtensionProperty]
        public override Version MinimumTireScanApiVersion
            => customerExtensionType?.GetProperty(nameof(MinimumTireScanApiVersion))?.GetValue(instance) as Version;

        /// <summary>
        /// The host assigns callbacks through these delegate properties, and the extension later
        /// calls them. A setter does nothing while customerExtensionType is null, so the delegates
        /// must be assigned after LoadExtension and assigned again after each reload.
        /// </summary>
        [ExtensionDelegate]
        public Action<string> SetIdDelegate
        {
            get => customerExtensionType?.GetProperty(nameof(SetIdDelegate))?.GetValue(instance) as Action<string>;
            set => customerExtensionType?.GetProperty(nameof(SetIdDelegate))?.SetValue(instance, value);
        }

        [ExtensionDelegate]
        public Func<string> ProjectInfoDelegate
        {
            get => customerExtensionType?.GetProperty(nameof(ProjectInfoDelegate))?.GetValue(instance) as Func<string>;
            set => customerExtensionType?.GetProperty(nameof(ProjectInfoDelegate))?.SetValue(instance, value);
        }

        [ExtensionDelegate]
        public Func<string> TiresInfoDelegate
        {
            get => customerExtensionType?.GetProperty(nameof(TiresInfoDelegate))?.GetValue(instance) as Func<string>;
            set => customerExtensionType?.GetProperty(nameof(TiresInfoDelegate))?.SetValue(instance, value);
        }

        [ExtensionDelegate]
        public Func<string> DeviceInfoDelegate
        {
            get => customerExtensionType?.GetProperty(nameof(DeviceInfoDelegate))?.GetValue(instance) as Func<string>;
            set => customerExtensionType?.GetProperty(nameof(DeviceInfoDelegate))?.SetValue(instance, value);
        }

        [ExtensionDelegate]
        public Func<bool> IsProjectCompletedDelegate
        {
            get => customerExtensionType?.GetProperty(nameof(IsProjectCompletedDelegate))?.GetValue(instance) as Func<bool>;
            set => customerExtensionType?.GetProperty(nameof(IsProjectCompletedDelegate))?.SetValue(instance, value);
        }

        [ExtensionDelegate]
        public Func<string, bool> ApiCommandDelegate
        {
            get => customerExtensionType?.GetProperty(nameof(ApiCommandDelegate))?.GetValue(instance) as Func<string, bool>;
            set => customerExtensionType?.GetProperty(nameof(ApiCommandDelegate))?.SetValue(instance, value);
        }

        [ExtensionDelegate]
        public Action<string> LogDelegate
        {
            get => customerExtensionType?.GetProperty(nameof(LogDelegate))?.GetValue(instance) as Action<string>;
            set => customerExtensionType?.GetProperty(nameof(LogDelegate))?.SetValue(instance, value);
        }

        [ExtensionDelegate]
        public Action<string, int> Log2Delegate
        {
            get => customerExtensionType?.GetProperty(nameof(Log2Delegate))?.GetValue(instance) as Action<string, int>;
            set => customerExtensionType?.GetProperty(nameof(Log2Delegate))?.SetValue(instance, value);
        }

        [ExtensionDelegate]
        public Action<Exception> ErrorDelegate
        {
            get => customerExtensionType?.GetProperty(nameof(ErrorDelegate))?.GetValue(instance) as Action<Exception>;
            set => customerExtensionType?.GetProperty(nameof(ErrorDelegate))?.SetValue(instance, value);
        }

        [ExtensionDelegate]
        public Func<Exception, string, int, int, int> ErrorExtendedDelegate
        {
            get => customerExtensionType?.GetProperty(nameof(ErrorExtendedDelegate))?.GetValue(instance) as Func<Exception, string, int, int, int>;
            set => customerExtensionType?.GetProperty(nameof(ErrorExtendedDelegate))?.SetValue(instance, value);
        }

        [ExtensionDelegate]
        public Action<Action> InvokeOnGuiThreadDelegate
        {
            get => customerExtensionType?.GetProperty(nameof(InvokeOnGuiThreadDelegate))?.GetValue(instance) as Action<Action>;
            set => customerExtensionType?.GetProperty(nameof(InvokeOnGuiThreadDelegate))?.SetValue(instance, value);
        }

        [ExtensionDelegate]
        public Action OpenTireScanSettingsExtensionTapPageDelegate
        {
            get => customerExtensionType?.GetProperty(nameof(OpenTireScanSettingsExtensionTapPageDelegate))?.GetValue(instance) as Action;
            set => customerExtensionType?.GetProperty(nameof(OpenTireScanSettingsExtensionTapPageDelegate))?.SetValue(instance, value);
        }

        [ExtensionDelegate]
        public Func<string, string, int, int, int> ShowMessageBoxDelegate
        {
            get => customerExtensionType?.GetProperty(nameof(ShowMessageBoxDelegate))?.GetValue(instance) as Func<string, string, int, int, int>;
            set => customerExtensionType?.GetProperty(nameof(ShowMessageBoxDelegate))?.SetValue(instance, value);
        }

        [ExtensionDelegate]
        public Func<string, Action<CancellationToken>, Task> ShowProgressDialogDelegate
        {
            get => customerExtensionType?.GetProperty(nameof(ShowProgressDialogDelegate))?.GetValue(instance) as Func<string, Action<CancellationToken>, Task>;
            set => customerExtensionType?.GetProperty(nameof(ShowProgressDialogDelegate))?.SetValue(instance, value);
        }

        [ExtensionDelegate]
        public Func<string, Func<CancellationToken, Task>, Task> ShowAwaitableProgressDialogDelegate
        {
            get => customerExtensionType?.GetProperty(nameof(ShowAwaitableProgressDialogDelegate))?.GetValue(instance) as Func<string, Func<CancellationToken, Task>, Task>;
            set => customerExtensionType?.GetProperty(nameof(ShowAwaitableProgressDialogDelegate))?.SetValue(instance, value);
        }
        #endregion


        /// <summary>
        /// This holds the collectible context that owns the extension assembly; a non-null value is
        /// what ContextLoaded reports.
        /// </summary>
        private CustomerExtensionContext assemblyContext;
        /// <summary>
        /// This is the extension object that every reflected property and method call targets; a
        /// non-null value means ExtensionLoaded.
        /// </summary>
        private object instance;
        /// <summary>
        /// This is the concrete type chosen from the extension assembly; properties and methods are
        /// looked up on it by name.
        /// </summary>
        private Type customerExtensionType;
        /// <summary>
        /// Dispose sets this once; afterwards LoadExtension throws ObjectDisposedException.
        /// </summary>
        private bool isDisposed;

        /// <summary>
        /// Gets the name of the customer extension. Can be empty or null. The customer extension should have a default name if not set by the customer extension.
        /// </summary>
        public override string ExtensionName => customerExtensionType?.GetProperty(nameof(ExtensionName))?.GetValue(instance) as string ?? string.Empty;

        /// <summary>
        /// Gets the description of the customer extension. Can be empty or null.
        /// </summary>
        public override string ExtensionDescription => customerExtensionType?.GetProperty(nameof(ExtensionDescription))?.GetValue(instance) as string ?? string.Empty;

        /// <summary>
        /// Gets the version of the customer extension.
        /// </summary>
        public override Version ExtensionVersion => customerExtensionType?.GetProperty(nameof(ExtensionVersion))?.GetValue(instance) as Version ?? new Version(0, 0, 0, 0);

        /// <summary>
        /// Gets true if the customer extension has a settings page accessible from the Setting-page in the web ui.
        /// </summary>
        public override bool HasSettingsPage => (bool?)customerExtensionType?.GetProperty(nameof(HasSettingsPage))?.GetValue(instance) ?? false;

        /// <summary>
        /// Gets true if the customer extension was already loaded.
        /// </summary>
        public bool ExtensionLoaded => instance != null;

        /// <summary>
        /// Gets true if the assemblyContext was already loaded.
        /// </summary>
        public bool ContextLoaded => assemblyContext != null;


        /// <summary>
        /// Initializes a new instance of the <see cref="CustomerExtensionExecuter"/> class.
        /// </summary>
        /// <param name="args">The arguments passed to the <see cref="CustomerExtensionBase"/> instance.</param>
        public CustomerExtensionExecuter(string[] args) : base(args)
        {
        }

        /// <summary>
        /// The finalizer routes to Dispose, which returns at once if Dispose already ran.
        /// </summary>
        ~CustomerExtensionExecuter()
        {
            Dispose();
        }

        /// <summary>
        /// Initializes the customer extension and calls the <see cref="CustomerExtensionBase.OnExtensionInitialized"/> method.
        /// </summary>
        public void InitExtension()
        {
            // This goes through the forwarding override, so it does nothing until LoadExtension
            // has created an instance.
            OnExtensionInitialized();
        }

        [ExtensionMethod]
        public override void OnExtensionInitialized()
        {
            // GetCurrentMethod returns this override's MethodInfo, and FindMethod uses its name,
            // return type and parameter type names to find the extension's counterpart. The result
            // is discarded because the method is void.
            _ = InvokeMethod(MethodInfo.GetCurrentMethod() as MethodInfo);
        }

        [ExtensionMethod]
        public override void OnProjectChanging(string newProjectType, string newProjectUid, string newProjectId)
        {
            // Arguments are passed in declaration order. Strings share one type across load
            // contexts, so they reach the extension unchanged.
            _ = InvokeMethod(MethodInfo.GetCurrentMethod() as MethodInfo, newProjectType, newProjectUid, newProjectId);
        }

        [ExtensionMethod]
        public override void OnProjectCreated(string projectType, string projectUid)
        {
            _ = InvokeMethod(MethodInfo.GetCurrentMethod() as MethodInfo, projectType, projectUid);
        }

        [ExtensionMethod]
        public override void OnIDChanged(string id)
        {
            _ = InvokeMethod(MethodInfo.GetCurrentMethod() as MethodInfo, id);
        }

        [ExtensionMethod]
        public override void OnMeasurementStarting(string[] tirePositions)
        {
            // The current overload is forwarded first.
            _ = InvokeMethod(MethodInfo.GetCurrentMethod() as MethodInfo, tirePositions);

            // The legacy parameterless overload is then also forwarded, so an extension that
            // implements only the old signature is still notified. An extension that implements
            // both receives both calls.
            OnMeasurementStarting();
        }

        [Obsolete("Use OnMeasurementStarting(string[] tirePositions) instead.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [ExtensionMethod]
        public override void OnMeasurementStarting()
        {
            _ = InvokeMethod(MethodInfo.GetCurrentMethod() as MethodInfo);
        }

        [ExtensionMethod]
        public override void OnMeasurementFinished(string[] tirePositions)
        {
            _ = InvokeMethod(MethodInfo.GetCurrentMethod() as MethodInfo, tirePositions);

            OnMeasurementFinished();
        }

        [Obsolete("Use OnMeasurementFinished(string[] tirePositions) instead.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [ExtensionMethod]
        public override void OnMeasurementFinished()
        {
            _ = InvokeMethod(MethodInfo.GetCurrentMethod() as MethodInfo);
        }

        [ExtensionMethod]
        public override bool OnQrBarcodeScanned(string inputText, out string convertedText)
        {
            // This does not use InvokeMethod, because the out parameter has to be read back from
            // the exact array passed to Invoke. Exceptions thrown by Invoke here propagate without
            // being logged.
            var method = FindMethod(MethodInfo.GetCurrentMethod() as MethodInfo);
            if (method != null)
            {
                // The array is [inputText, ""], and MethodBase.Invoke writes the extension's out
                // value back into its second slot.
                var parameters = CreateArgumentArray(inputText, string.Empty);
                // Only a true return from the extension counts. If it returns true and sets the
                // out value to "ABC", the caller gets true and "ABC". A false return, a missing
                // method or no loaded extension all end with an empty text and false.
                if (method.Invoke(instance, parameters) is bool result && result)
                {
                    if (parameters != null && parameters.Length > 1)
                    {
                        convertedText = parameters[1] as string ?? string.Empty;
                        return true;
                    }
                }
            }
            
            convertedText = string.Empty;
            return false;
        }

        [ExtensionMethod]
        public override void OnProjectExporting(ProjectExportingEventArgs eventArgs)
        {
            // The legacy string overload is notified first, receiving an empty string when
            // ExportPath is null.
            OnProjectExporting(eventArgs.ExportPath ?? string.Empty);

            // The argument sits in an array passed by ref, so that a JSON-converted copy that the
            // extension changed can be written back into slot 0.
            object[] parameters = new object[] { eventArgs };
            _ = InvokeMethodWithChangableParameter(MethodInfo.GetCurrentMethod() as MethodInfo, ref parameters);
            // After the call, slot 0 holds either the original object, if the types were identical
            // or no extension ran, or a new host-typed object rebuilt from the extension's copy.
            var args = (ProjectExportingEventArgs)(parameters[0] ?? throw new IndexOutOfRangeException());
            // ExportPath and Cancel are copied into the caller's object so that its own instance
            // reflects what the extension decided, even when a converted copy was passed. Other
            // properties are not copied back.
            eventArgs.ExportPath = args.ExportPath;
            eventArgs.Cancel = args.Cancel;
        }

        [Obsolete("OnProjectExporting(ProjectExportingEventArgs eventArgs) verwenden.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [ExtensionMethod]
        public override void OnProjectExporting(string exportPath)
        {
            _ = InvokeMethod(MethodInfo.GetCurrentMethod() as MethodInfo, exportPath);
        }

        [ExtensionMethod]
        public override void OnProjectExported(ProjectExportedEventArgs eventArgs)
        {
            // The null check comes before ExportPath is read for the legacy call.
            ArgumentNullException.ThrowIfNull(eventArgs);

            // The legacy string overload runs before the current one, as in OnProjectExporting.
            OnProjectExported(eventArgs.ExportPath ?? string.Empty);
            // The by-ref write-back lands in a temporary params array, so changes the extension
            // makes to a converted copy do not reach the caller's eventArgs.
            _ = InvokeMethod(MethodInfo.GetCurrentMethod() as MethodInfo, eventArgs);
        }

        [Obsolete("OnProjectExported(ProjectExportedEventArgs eventArgs) verwenden.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [ExtensionMethod]
        public override void OnProjectExported(string exportPath)
        {
            _ = InvokeMethod(MethodInfo.GetCurrentMethod() as MethodInfo, exportPath);
        }

        [ExtensionMethod]
        public override void OnProjectDiscarded()
        {
            _ = InvokeMethod(MethodInfo.GetCurrentMethod() as MethodInfo);
        }

        [ExtensionMethod]
        public override void OnTireAdded(string position)
        {
            _ = InvokeMethod(MethodInfo.GetCurrentMethod() as MethodInfo, position);
        }

        [ExtensionMethod]
        public override void OnOpenExtensionSettingsPage(nint? ownerHandle)
        {
            // A null handle is passed as a null argument, which the conversion step leaves
            // untouched.
            _ = InvokeMethod(MethodInfo.GetCurrentMethod() as MethodInfo, ownerHandle);
        }

        /// <summary>
        /// This host-side overload is not an override; it reduces an OCR result to a tire position
        /// string before forwarding.
        /// </summary>
        [ExtensionMethod]
        public void OnOcrFinished(Tirescan.Core.TireMapOcrResult tireMapOcrResult)
        {
            // It returns early when no extension is loaded.
            if (!ExtensionLoaded)
            {
                return;
            }

            // It also returns early when the result is not a TireOcrResult.
            if (tireMapOcrResult.Result is not TireOcrResult tireOcrResult)
            {
                return;
            }

            var labels = new Dictionary<string, string>();

            foreach (var feature in tireOcrResult.Features ?? new OcrLabel[0])
            {
                if (!string.IsNullOrEmpty(feature.Name))
                {
                    labels.Add(feature.Name, feature.Text);
                }
            }

            // The forwarded position is the source tire's location string, or null when SourceTire
            // is null.
            OnOcrFinished(tireMapOcrResult.SourceTire?.GetLocationString(true));
        }

        [ExtensionMethod]
        public override void OnOcrFinished(string tirePosition)
        {
            _ = InvokeMethod(MethodInfo.GetCurrentMethod() as MethodInfo, tirePosition);
        }

        /// <summary>
        /// This loads the extension found in the given directory, replacing any extension loaded
        /// before.
        /// </summary>
        public void LoadExtension(string directory)
        {
            if (isDisposed)
            {
                throw new ObjectDisposedException(nameof(CustomerExtensionExecuter));
            }
            // The previous extension is unloaded first, so at most one context is held at a time.
            if (ContextLoaded)
            {
                UnloadAssembly();
            }
            // Files are tried in the order Directory.GetFiles returns them, and the first one with
            // a matching type wins. A missing directory makes GetFiles throw.
            foreach (var extensionFile in Directory.GetFiles(directory, "*.dll"))
            {
                CustomerExtensionContext loadContext = null;
                try
                {
                    // Each file gets a fresh context whose resolver reads that file's dependency
                    // information.
                    loadContext = new CustomerExtensionContext(extensionFile);
                    var assembly = loadContext.LoadFromAssemblyPath(extensionFile);

                    // GetTypes throws when a type in the assembly cannot load; the catch below
                    // then unloads this context and rethrows, which ends the scan.
                    var types = assembly.GetTypes();
                    // A candidate must be concrete and pass both name-based checks, one for
                    // ITireScanExtension and one for CustomerExtensionBase; see
                    // TypeInheritsFromTypeByName for how those checks behave.
                    var type = types.FirstOrDefault(type => !type.IsInterface && !type.IsAbstract && TypeInheritsFromTypeByName(type, typeof(ITireScanExtension), true) && TypeInheritsFromTypeByName(type, typeof(CustomerExtensionBase), true));

                    if (type != null)
                    {
                        // The fields are set before the instance is created, so if construction
                        // throws, the catch clears them and releases this context.
                        assemblyContext = loadContext;
                        customerExtensionType = type;

                        // A constructor taking string[] receives InitArgs from the base class;
                        // otherwise the parameterless constructor is used, and a type without one
                        // makes Activator throw into the catch.
                        if (type.GetConstructor(new[] { typeof(string[]) }) != null)
                        {
                            instance = Activator.CreateInstance(type, new object[] { InitArgs });
                        }
                        else
                        {
                            instance = Activator.CreateInstance(type);
                        }
                        break;
                    }
                    else
                    {
                        // A DLL without a candidate type has its context unloaded immediately
                        // before the next file is tried. If no file matches, ExtensionLoaded stays
                        // false and forwarded calls do nothing.
                        UnloadAssembly(ref loadContext);
                    }
                }
                catch (Exception)
                {
                    // The context of the failing file is released before rethrowing, and the fields
                    // that took it are cleared; an extension already loaded earlier was unloaded
                    // at the start of this method.
                    assemblyContext = null;
                    customerExtensionType = null;
                    UnloadAssembly(ref loadContext);
                    throw;
                }
            }
        }

        /// <summary>
        /// This releases the current extension; calling it when no context is loaded does nothing.
        /// </summary>
        public void UnloadAssembly()
        {
            if (ContextLoaded)
            {
                // The instance and type references are dropped before unloading so that this
                // object no longer keeps the extension's types alive.
                instance = null;
                customerExtensionType = null;

                // The field is passed by ref so that the helper sets it to null, which makes
                // ContextLoaded false.
                UnloadAssembly(ref assemblyContext);
            }
        }

        /// <summary>
        /// This unloads a context and sets the caller's reference to null, then waits a bounded
        /// time for the context to be collected.
        /// </summary>
        private static void UnloadAssembly(ref CustomerExtensionContext loadContext)
        {
            if (loadContext == null)
            {
                return;
            }

            // The weak reference, which also tracks resurrection, observes whether the context
            // object has been collected without keeping it alive.
            var weakRef = new WeakReference(loadContext, true);
            // Unload only starts unloading a collectible context; the assembly is actually freed
            // once nothing references its types or objects.
            loadContext?.Unload();
            loadContext = null;
            // It runs at most four rounds of collecting and waiting for finalizers, stopping early
            // once the context is gone. If delegates or objects from the extension are still
            // referenced, all four rounds run and the method returns anyway.
            for (int i = 0; weakRef.IsAlive && (i < 4); i++)
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// Dispose can be called more than once; only the first call unloads the extension.
        /// </summary>
        public void Dispose()
        {
            if (isDisposed) return;
            isDisposed = true;
            UnloadAssembly();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The params array is passed by ref to the worker, so any write-back goes into that array,
        /// which callers of this overload discard.
        /// </summary>
        private object InvokeMethod(MethodInfo targetMethod, params object[] parameters)
        {
            return InvokeMethodWithChangableParameter(targetMethod, ref parameters);
        }

        /// <summary>
        /// This finds the extension's matching method, converts arguments across load contexts,
        /// invokes it, and converts changed arguments back into the caller's array. It returns the
        /// raw result, or null when no method matched.
        /// </summary>
        private object InvokeMethodWithChangableParameter(MethodInfo targetMethod, [NotNullIfNotNull("referenceParameter")] ref object[] referenceParameter)
        {
            var method = FindMethod(targetMethod);
            if (method != null)
            {
                try
                {
                    var methodInfoParameters = method.GetParameters();
                    var newParameters = new List<KeyValuePair<object, bool>>();
                    // Conversion happens only when the argument count equals the parameter count.
                    // Otherwise no arguments are passed, and Invoke fails for a method that takes
                    // parameters; that failure is logged and rethrown below.
                    if (referenceParameter != null && referenceParameter.Length == methodInfoParameters.Length)
                    {
                        for (int i = 0; i < referenceParameter.Length; i++)
                        {
                            // An argument is converted when its runtime type has the same FullName
                            // as the parameter type but is a different Type object, that is, the
                            // same type loaded in another context. Null and identically typed
                            // arguments, such as strings, are passed as they are.
                            if (referenceParameter[i] != null && referenceParameter[i]?.GetType().FullName == methodInfoParameters[i].ParameterType.FullName && referenceParameter[i]?.GetType() != methodInfoParameters[i].ParameterType)
                            {
                                // The value is serialized to JSON and deserialized as the
                                // extension's parameter type, and the pair is flagged true so that
                                // it is converted back after the call.
                                var serialized = SerializeObjectToJsonString(referenceParameter[i]);
                                var converted = DeserializeObjectFromJsonString(serialized, methodInfoParameters[i].ParameterType);
                                newParameters.Add(new KeyValuePair<object, bool>(converted, true));
                            }
                            else
                            {
                                newParameters.Add(new KeyValuePair<object, bool>(referenceParameter[i], false));
                            }
                        }
                    }

                    var parameters = newParameters.Select<KeyValuePair<object, bool>, object>(parameter => parameter.Key).ToArray();
                    // Invoke wraps exceptions thrown inside the extension in a
                    // TargetInvocationException, which is why the log below reports the innermost
                    // exception's message.
                    var result = method.Invoke(instance, CreateArgumentArray(parameters));
                    if (referenceParameter != null)
                    {
                        for (int i = 0; i < newParameters.Count; i++)
                        {
                            var newParameter = newParameters[i];
                            // Only converted arguments are written back. Each is serialized after
                            // the call and deserialized into the type of the caller's original
                            // argument, which replaces the caller's object with a new one.
                            if (newParameter.Value)
                            {
                                newParameter = newParameters[i];
                                var serializedParameter = SerializeObjectToJsonString(newParameter.Key);
                                var convertedParameter = DeserializeObjectFromJsonString(serializedParameter, referenceParameter[i]?.GetType() ?? typeof(object));
                                referenceParameter[i] = convertedParameter;
                            }
                        }
                    }
                    return result;
                }
                catch (Exception ex)
                {
                    // The failure is logged with the extension method's name and then rethrown to
                    // the caller unchanged.
                    LANNELIO.Logger.Log($"Error thrown from customer extension method \"{method.Name}\": {LANNELIO.ExceptionExtensions.GetInnerstException(ex)?.Message}", LANNELIO.ELogType.Error);
                    throw;
                }
            }
            // This path is reached when no extension is loaded or the extension has no matching
            // method, so such calls fail silently.
            return null;
        }

        private T InvokeMethod<T>(MethodInfo targetMethod, params object[] parameters)
        {
            var method = FindMethod(targetMethod);
            if (method != null)
            {
                try
                {
                    return (T)InvokeMethod(targetMethod, CreateArgumentArray(parameters));
                }
                catch (Exception ex)
                {
                    LANNELIO.Logger.Log("Error thrown from customer extension method \"" + method.Name + "\": " + ex.Message, LANNELIO.ELogType.Error);
                    throw;
                }
            }
            return default;
        }

        /// <summary>
        /// This returns the first public method of the extension type that matches targetMethod, or
        /// null when no extension instance exists.
        /// </summary>
        private MethodInfo FindMethod(MethodInfo targetMethod)
        {
            if (!ExtensionLoaded)
            {
                return null;
            }

            // GetMethods also returns inherited public methods, so a base-class implementation can
            // match when the extension does not declare its own.
            var methods = customerExtensionType?.GetMethods();
            if (methods == null)
            {
                return null;
            }

            return methods.FirstOrDefault(m => AreMethodsEqual(m, targetMethod));
        }

        /// <summary>
        /// Two methods are equal here when their names match, their return types are the same Type,
        /// and their parameter types match in count and FullName, in order.
        /// </summary>
        private static bool AreMethodsEqual(MethodInfo method1, MethodInfo method2)
        {
            if (method1 == null || method2 == null)
            {
                return false;
            }

            // Check if the method names are the same
            if (method1.Name != method2.Name)
            {
                return false;
            }

            // Check if the method return types are the same
            if (method1.ReturnType != method2.ReturnType)
            {
                // Return types are compared by Type identity, while parameters are compared by
                // name, so that parameter types loaded in separate contexts can still match.
                return false;
            }

            // Check if the number of parameters and their types are the same
            var parameters1 = method1.GetParameters();
            var parameters2 = method2.GetParameters();

            if (parameters1.Length != parameters2.Length)
            {
                return false;
            }

            for (int i = 0; i < parameters1.Length; i++)
            {
                // For example, OnIDChanged(string) matches an extension's OnIDChanged(string), but
                // not an overload OnIDChanged(int).
                if (parameters1[i].ParameterType.FullName != parameters2[i].ParameterType.FullName)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The array is returned as it is. A single object[] argument is passed through without
        /// being wrapped, so callers can hand over an existing array.
        /// </summary>
        private static object[] CreateArgumentArray(params object[] arguments)
        {
            return arguments;
        }

        /// <summary>
        /// This uses three name-based tests in order: the type's own name containing the search
        /// name, an implemented interface with that name, or a base class with exactly that name.
        /// The comparisons use the current culture, with case ignored when ignoreCase is set.
        /// </summary>
        private bool TypeInheritsFromTypeByName(Type type, Type searchType, bool ignoreCase)
        {
            if (type == null || searchType == null)
            {
                return false;
            }
            // This is a substring test, so a type whose own name contains "CustomerExtensionBase"
            // passes even without inheriting from it.
            if (type.Name.Contains(searchType.Name, ignoreCase ? StringComparison.CurrentCultureIgnoreCase : StringComparison.CurrentCulture))
            {
                return true;
            }
            // For ITireScanExtension, a class MyExtension fails the name test but passes here if
            // it or any of its base classes implements an interface with that name.
            if (searchType.IsInterface && type.GetInterface(searchType.Name, ignoreCase: ignoreCase) != null)
            {
                return true;
            }
            // For CustomerExtensionBase, a class MyExtension deriving from it passes when the walk
            // up the base-type chain reaches a type with exactly that name.
            for (var tmp = type?.BaseType; tmp != null; tmp = tmp.BaseType)
            {
                string name = tmp.Name;
                if (name.Equals(searchType.Name, ignoreCase ? StringComparison.CurrentCultureIgnoreCase : StringComparison.CurrentCulture))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
