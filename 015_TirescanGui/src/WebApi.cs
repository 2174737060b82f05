/*
 * Runs a small HTTP server that maps the first path segment of each request to a public method
 * marked with WebFunctionAttribute. That method's parameters are filled by position from the query
 * string. Most web functions wrap their argument in a one-key JSON object and hand it to Execute,
 * which raises ApiCommandReceived so a subscriber can act on it and flag an abort. RunServer
 * starts listening on a background task and StopServer ends it. Each request runs on its own task,
 * which writes back plain text for string and value results and an XML status or error element
 * otherwise. On Windows a netsh URL reservation is checked and created first, and helpers manage a
 * firewall rule and build the help page from the same attributes.
 */
using LANNELIO;
using Tirescan.Core;
using Tirescan.Core.Properties;
using Tirescan.Extension;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using IO = System.IO;

namespace Tirescan.Gui
{
    class WebApi
    {
        /// <summary>
        /// Static, so every instance reports the same version, which feeds GetApiVersion and the
        /// help page title.
        /// </summary>
        public static Version Version => TireScanApi.TireScanApiVersion;

        HttpListener listener;
        /// <summary>
        /// Listening prefix with the "+" wildcard, so requests for any host name on this port are
        /// accepted. LocalUrl is used only to open the help page locally.
        /// </summary>
        string url;

        public string LocalUrl { get; }
        public int Port { get; }
        /// <summary>
        /// True from RunServer until StopServer sets listenTask back to null. It does not reflect
        /// whether the task has ended on its own.
        /// </summary>
        public bool IsRunning => listenTask != null;

        Task listenTask;
        /// <summary>
        /// Replaced on every start and set to null on stop, so each run has its own token.
        /// </summary>
        CancellationTokenSource listenTaskCancelation = new CancellationTokenSource();

        public event ApiCommandEventHandler ApiCommandReceived;

        /// <summary>
        /// Since the C# code below makes implicit conversion from strings to float/int, the webApi user might use other languages
        /// to make a function call. It may happen that the language in use do not use the same local floating-point conversion.
        /// To prevent this type of error, the Culture "en-US" is forced here.
        /// </summary>
        System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo("en-US");

        /// <summary>
        /// Only prepares the URLs and the listener. Nothing is bound until RunServer.
        /// </summary>
        public WebApi(int port)
        {
            Port = port;
            url = "http://+:" + Port.ToString() + "/";
            LocalUrl = "http://localhost:" + Port.ToString() + "/";
            listener = new HttpListener();
        }

        public void RunServer()
        {
            // A second start without StopServer in between throws instead of creating a second
            // listening loop.
            if (IsRunning)
                throw new Exception("API server is already running");

            // URL reservations (netsh http urlacl) belong to Windows' http.sys; elsewhere HttpListener needs none.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT && !IsUrlReserved())
                ReserveUrl();

            // The check keeps a restart of the same instance from adding the prefix a second time.
            if (!listener.Prefixes.Contains(url))
                listener.Prefixes.Add(url);

            // A fresh source is needed because StopServer cancels the previous one and clears the
            // field.
            listenTaskCancelation = new CancellationTokenSource();
            listener.Start();

            var cancelToken = listenTaskCancelation.Token;
            listenTask = Task.Run(() =>
            {
                Thread.CurrentThread.SetNameIfEmpty("WebAPI");
                // The token is checked only between requests. GetContext blocks, so StopServer
                // stops the listener first to make the pending call throw, and the loop then comes
                // back here and sees the cancellation.
                while (!cancelToken.IsCancellationRequested)
                {
                    HttpListenerContext ctx = null;
                    try
                    {
                        // Blocks until a request arrives or the listener is stopped.
                        ctx = listener.GetContext();
                    }
                    catch (HttpListenerException ex)
                    {
                        if (ex.ErrorCode == 995)
                            continue;//This exception is thrown when the state changes from active to shutdown -> no problem
                        
                        Console.WriteLine(ex.Message);
                        continue;
                    }
                    catch(Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                        continue;
                    }

                    try
                    {
                        // The per-request task is not awaited, so requests are served concurrently
                        // and the loop returns at once to accept the next one. Failures inside it
                        // are handled by its own catches, not by the catch around it.
                        Task.Run(() =>
                        {
                            object functionReturn;

                            // For "/SetVin?vin=X1" the segments are "/" and "SetVin", so index 1
                            // is the function name. The root "/" has a single segment and is
                            // answered with Help. Removing "/" turns a segment such as "SetVin/"
                            // into "SetVin".
                            if(ctx.Request.Url.Segments.Length > 1)
                            {
                                string fcnCall = ctx.Request.Url.Segments[1].Replace("/", "");
                                // Requests for the browser icon return here before any response is
                                // written.
                                if(fcnCall == "favicon.ico")
                                    return;

                                try
                                {                                   
                                    var urlParameters = HttpUtility.ParseQueryString(ctx.Request.Url.Query);

                                    // Only public instance methods carrying WebFunctionAttribute
                                    // can be called. A private helper such as Execute, or a public
                                    // method without the attribute such as RunServer, is rejected
                                    // as not found. Name matching is case-sensitive.
                                    var method = GetType().GetMethod(fcnCall, BindingFlags.Instance | BindingFlags.Public);                                    
                                    if (method == null || method.GetCustomAttributes(typeof(WebFunctionAttribute), false).Length == 0)
                                        throw new Exception("Function not found");

                                    // Arguments are taken by position, not by key: the i-th query
                                    // value feeds the i-th parameter whatever its name. For
                                    // example, "/SetMileage?x=1200" converts "1200" to an int
                                    // using the en-US culture. A value that cannot be converted
                                    // throws here and lands in the outer catch.
                                    var args = method.GetParameters().Select((p, i) => Convert.ChangeType(urlParameters[i], p.ParameterType, culture)).ToArray();
                                    
                                    try
                                    {
                                        // Reflection wraps an exception thrown by the invoked
                                        // method, so the inner exception is unwrapped below. That
                                        // lets an AbortException or the test message from
                                        // TestThrowError reach the response logic as itself.
                                        functionReturn = method.Invoke(this, args);
                                    }
                                    catch (Exception ex)
                                    {
                                        //Throw exception thrown in invoked function
                                        functionReturn = ex.InnerException ?? ex;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    GuiController.Log(ex);                                    
                                    // Returned rather than thrown, so the formatting below turns
                                    // it into an error element like any other failure.
                                    functionReturn = new Exception("Invalid function call for " + ctx.Request.Url.PathAndQuery + ": " + ex.Message);
                                }
                            }
                            else
                                functionReturn = Help();

                            HttpListenerRequest request = ctx.Request;
                            HttpListenerResponse response = ctx.Response;

                            string responseMsg = "";
                            // Value types and strings are sent as plain text, including the help
                            // HTML. AbortException is tested before Exception because it derives
                            // from it. Anything else, including the null returned by void methods,
                            // is reported as OK. The content type is set only for the XML answers.
                            if (functionReturn is ValueType)
                                responseMsg = functionReturn.ToString(); //ValueTypes being thrown directly from HttpResponse was caused problems
                            else if (functionReturn is string)
                                responseMsg = (string)functionReturn;
                            else if (functionReturn is AbortException)
                            {
                                responseMsg = "<status>Aborted</status>";
                                response.ContentType = "application/xml";
                            }
                            else if (functionReturn is Exception)
                            {
                                // The message is HTML-encoded so characters such as "<" in it
                                // cannot break the error element.
                                responseMsg = string.Format("<error>{0}</error>", HttpUtility.HtmlEncode(((Exception)functionReturn).Message));
                                response.ContentType = "application/xml";
                            }
                            else
                            {
                                responseMsg = "<status>OK</status>";
                                response.ContentType = "application/xml";
                            }

                            // The length header is the UTF-8 byte count, not the character count,
                            // and it is set before writing. Closing the stream completes the
                            // response.
                            byte[] responseBuffer = System.Text.Encoding.UTF8.GetBytes(responseMsg);
                            response.ContentLength64 = responseBuffer.Length;
                            Stream output = response.OutputStream;
                            output.Write(responseBuffer, 0, responseBuffer.Length);
                            output.Close();
                        });
                    }
                    catch (Exception ex)
                    {
                        // Catches only a failure to schedule the request task, not errors while
                        // serving it.
                        GuiController.HandleErrors(ex, "Error on WebApi command");
                    }
                }
            }, listenTaskCancelation.Token);
        }

        /// <summary>
        /// The listener is stopped first to unblock GetContext, then cancellation lets the loop
        /// exit, and the method waits up to 3 seconds for the loop to end. Both fields are reset
        /// even after an error, so RunServer can be called again.
        /// </summary>
        public void StopServer()
        {
            try
            {
                listener.Stop();
                listenTaskCancelation?.Cancel();
                if (listenTask != null && !listenTask.Wait(3000))
                    GuiController.Log("Failed to stop listenTask", LANNELIO.ELogType.Error);
            }
            catch (Exception ex)
            {
                GuiController.Log(ex);
            }
            listenTask = null;
            listenTaskCancelation = null;
        }

        public void ShowHelpPage()
        {
            // The "Help" segment is routed to the Help web function, so this opens the function
            // table in the default browser.
            Process.Start(new ProcessStartInfo(this.LocalUrl + "Help") { UseShellExecute = true });
        }

        public void AddFirewallEntry()
        {           
            // Throws unless the firewall is on for all profiles, so no rule is added while the
            // firewall is off.
            if(!FirewallPermission.Firewall.IsFirewallOn(FirewallPermission.EFirewallProfiles.All))
            {
                throw new Exception(ErrorStrings.NO_FIREWALL_ACTIVE);
            }

            FirewallPermission.Firewall.AddRule(CreateFirewallRule());
        }

        public void RemoveFirewallEntry()
        {
            FirewallPermission.Firewall.RemoveRule(CreateFirewallRule());
        }        

        public bool IsFirewallEntryAvailable()
        {
            // True only when the firewall is on and a rule matching the one built by
            // CreateFirewallRule exists.
            return FirewallPermission.Firewall.IsFirewallOn(FirewallPermission.EFirewallProfiles.All) && FirewallPermission.Firewall.RuleAvailable(CreateFirewallRule());
        }

        /// <summary>
        /// Add, remove and lookup all build the rule here, so they always describe the same name,
        /// port and protocol. The name is the entry assembly's name plus " WebApi".
        /// </summary>
        private FirewallPermission.Rule CreateFirewallRule()
        {
            return new FirewallPermission.Rule()
            {
                Enabled = true,
                RuleName = Assembly.GetEntryAssembly().GetName().Name + " WebApi",
                Profiles = FirewallPermission.EFirewallProfiles.All,
                Description = "Allows to communicate over the network with the TireScan API.",
                LocalPorts = this.Port.ToString(),
                Protocol = FirewallPermission.FWProtocol.TCP
            };
        }


        #region Web functions

        [WebFunction("Executes a TireScan command.")]
        [Parameter("cmd", "JSON-formatted TireScan command.")]
        public void ExecuteCommand(string cmd)
        {
            // The argument is already a complete JSON command, so it is only HTML-decoded and
            // skips CreateRequestString.
            Execute(HttpUtility.HtmlDecode(cmd));
        }

        [WebFunction("Sets the ID of the current vehicle.")]
        [Parameter("id", "A unique identifier")]
        public void SetId(string id)
        {
            // Uses the dictionary overload directly, so the value is not HTML-decoded. An id of
            // "A7" becomes {"id":"A7"}.
            var req = CreateRequestString(new Dictionary<string, string>() { { "id", id } });

            Execute(req);
        }

        [WebFunction("Sets the VIN of the current vehicle.")]
        [Parameter("vin", "The Vehicle Identification Number")]
        public void SetVin(string vin)
        {
            var req = CreateRequestString(new Dictionary<string, string>() { { "vin", vin } });

            Execute(req);
        }

        [WebFunction("Sets the license plate of the current vehicle.")]
        [Parameter("licensePlate", "The license plate")]
        public void SetLicensePlate(string licensePlate)
        {
            var req = CreateRequestString(new Dictionary<string, string>() { { "license_plate", licensePlate } });

            Execute(req);
        }

        [WebFunction("Sets the mileage of the current vehicle.")]
        [Parameter("mileage", "Mileage in kilometers")]
        public void SetMileage(int mileage)
        {
            // The number is sent as a quoted string: 1200 becomes {"mileage":"1200"}.
            var req = CreateRequestString("mileage", mileage.ToString());
            Execute(req);
        }

        [WebFunction("Fills the comment field of the current vehicle.")]
        [Parameter("comment", "Comment to the vehicle")]

        public void SetComment(string comment)
        {
            var req = CreateRequestString("comment", comment);
            Execute(req);
        }

        [WebFunction("Add a custom string to the vehicle.")]
        [Parameter("name", "A unique name for later identification of the data set")]
        [Parameter("value", "Value of the data set")]
        public void AddCustomInfo(string name, string value)
        {
            // The inner object starts with "{", so CreateRequestString embeds it without quotes.
            // Name "color" and value "red" give {"custom":{"color":"red"}}.
            var json = string.Format("{{\"{0}\":\"{1}\"}}", name, value);
            var req = CreateRequestString("custom", json);
            Execute(req);
        }

        [WebFunction("Throws an Exception for testing.")]
        public void TestThrowError()
        {
            throw new Exception("This is a test error message");
        }

        [WebFunction("Starts the next measurement.")]
        public void StartMeasurement()
        {
            // With a null value the command goes out as {"start":""}, because empty values are
            // written as an empty string.
            var req = CreateRequestString("start", null);
            Execute(req);
        }

        [WebFunction("Creates a new vehicle.")]
        public void NewVehicle()
        {            
            var req = CreateRequestString("create_new", null);
            Execute(req);
        }

        [WebFunction("Creates a new vehicle only when all measurements have been made for the current vehicle.")]
        public void NewVehicleIfCompleted()
        {
            var req = CreateRequestString("create_new_if_completed", null);
            Execute(req);
        }

        [WebFunction("Saves the vehicle.")]
        public void Save()
        {
            // Save and SaveTo share the "export" key. Save sends an empty value, while SaveTo
            // sends the directory.
            var req = CreateRequestString("export", null);
            Execute(req);
        }

        [WebFunction("Exports the project under the specified directory.")]
        [Parameter("directoryPath", "Saves the vehicle under the specified Windows or UNC directory.")]
        public void SaveTo(string directory)
        {
            var req = CreateRequestString("export", directory);
            Execute(req);
        }

        [WebFunction("Saves the project file under the specified file path.")]
        [Parameter("path", "Windows or UNC file path with filename and extension .tisc(z) or .hdp")]
        public void SaveProjectFileTo(string path)
        {
            var req = CreateRequestString("save_project_to", path);
            Execute(req);
        }

        [WebFunction("Open a project file from the specified path.")]
        [Parameter("path", "Windows or UNC file path with filename and extension .tisc(z) or .hdp")]
        public void OpenProject(string path)
        {
            var req = CreateRequestString("open_project", path);
            Execute(req);
        }

        [WebFunction("Saves the XML file under the specified file path")]
        [Parameter("path", "Windows or UNC file path with filename and extension .xml")]
        public void SaveXmlFileTo(string path)
        {
            var req = CreateRequestString("save_xml_to", path);
            Execute(req);
        }

        [WebFunction("Saves the vehicle protocol under the specified file path")]
        [Parameter("path", "Windows or UNC file path with filename and extension .pdf")]
        public void SaveProtocol(string path)
        {
            var req = CreateRequestString("save_protocol_to", path);
            Execute(req);
        }

        [WebFunction("Sets the auto export directory to the desired location.")]
        [Parameter("directoryPath", "Path of the auto export directory.")]
        public void SetDefaultSaveDir(string directoryPath)
        {
            var req = CreateRequestString("SetDefaultSaveDir", directoryPath);
            Execute(req);
        }

        [WebFunction("Sets the marginal tread depth to the desired value.")]
        [Parameter("depth", "Tread depth in millimeter.")]
        [Visible(false)]
        public void SetMarginalDepth(float depth)
        {
            var req = CreateRequestString("SetMarginalDepth", depth.ToString());
            Execute(req);
        }

        [WebFunction("Sets the minimum tread depth to the desired value.")]
        [Parameter("depth", "Tread depth in millimeter.")]
        [Visible(false)]
        public void SetCriticalDepth(float depth)
        {
            var req = CreateRequestString("SetCriticalDepth", depth.ToString());
            Execute(req);
        }

        [WebFunction("Sets the marginal shoulder tread depth to the desired value.")]
        [Parameter("depth", "Tread depth in millimeter.")]
        [Visible(false)]
        public void SetMarginalShoulderDepth(float depth)
        {
            var req = CreateRequestString("SetMarginalShoulderDepth", depth.ToString());
            Execute(req);
        }

        [WebFunction("Sets the minimum shoulder tread depth to the desired value.")]
        [Parameter("depth", "Tread depth in millimeter.")]
        [Visible(false)]
        public void SetCriticalShoulderDepth(float depth)
        {
            var req = CreateRequestString("SetCriticalShoulderDepth", depth.ToString());
            Execute(req);
        }

        [WebFunction("Loads the specified parameter set.")]
        [Parameter("name","Name of the existing parameter set to be loaded.")]
        public void LoadParameterSet(string name)
        {
            var req = CreateRequestString("load_parameterset", name);
            Execute(req);
        }

        [WebFunction("Sets the text in the address area of the protocol.")]
        [Parameter("addressText", "Address text.")]
        public void SetProtocolAddress(string addressText)
        {
            var req = CreateRequestString("set_protocol_address", addressText);
            Execute(req);
        }

        [WebFunction("Sets the logo in the address area of the protocol.")]
        [Parameter("logoPath", "Windows or UNC path of the image file. To not display a logo, pass an empty string")]
        public void SetProtocolLogo(string logoPath)
        {
            var req = CreateRequestString("set_protocol_logo", logoPath);
            Execute(req);
        }

        [WebFunction("Closes the app.")]
        [Parameter("force_close","If true, all windows are closed without saving. If false, the operator may see messages that prevent closing.")]
        public void CloseApp(bool force_close)
        {
            // A bool prints as "True" or "False", so the command is {"close_app":"True"} or
            // {"close_app":"False"}.
            var req = CreateRequestString("close_app", force_close.ToString());
            Execute(req);
        }

        [WebFunction("Shows a help table of all available functions.")]
        public string Help()
        {
            string help = "";
            help += "<html><title>TireScan WebAPI v" + GetApiVersion() + "</title><head><style>body { font-family: Arial; }table, td, th { border: 1px solid grey; text-align: left; border-collapse: collapse; padding: 2px 20px; }</style></head><body><h1>How to use the TireScan WebAPI v" + GetApiVersion() + "</h1>";
            
            help += "<p>Enter the desired function string after the url to execute it.</p>";
                        
            help += "<p>Following states can be returned for functions without a return value:</p>";
            help += "<table>";
            help += "<tr><td style='font-family:Courier New;'>&lt;status&gt;OK&lt;/status&gt;</td><td>If the function was executed without errors.</td></tr>";
            help += "<tr><td style='font-family:Courier New;'>&lt;status&gt;Aborted&lt;/status&gt;</td><td>If the function was aborted.</td></tr>";
            help += "<tr><td style='font-family:Courier New;'>&lt;error&gt;[Error Message]&lt;/error&gt;</td><td>If an error occurred while executing the function.</td></tr>";
            help += "</table>";
            help += "<br />";

            help += "<h2>Available functions:</h2>";
            help += "<table>";
            help += "<tr><th>Return type</th><th>Function</th><th>Description</th></tr>";
            var webMethods = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                                            .Where(m => m.GetCustomAttributes(typeof(WebFunctionAttribute), false).Length > 0)
                                            .OrderBy(m => m.Name).ToArray();

            foreach (var m in webMethods)
            {
                VisibleAttribute visAttribute = Attribute.GetCustomAttribute(m, typeof(VisibleAttribute), false) as VisibleAttribute;

                //When there isn't a Visible Attribute, always visible
                if(visAttribute == null || visAttribute.Visible)
                {
                    help += "<tr>";
                    // Void functions show an empty return-type cell.
                    help += "<td>" + (m.ReturnType != typeof(void) ? m.ReturnType.Name : "") + "</td>";

                    help += "<td>";
                    help += "<i>/" + m.Name.ToString() + "</i>";
                    var parameters = m.GetParameters();
                    if (parameters.Length > 0)
                    {
                        // Produces a pattern such as "?<b>cmd</b>=STRING". The trailing "&" after
                        // the last parameter is trimmed below.
                        help += "?";
                        for (int i = 0; i < parameters.Length; i++)
                            help += String.Format("<b>{0}</b>={1}&", parameters[i].Name, parameters[i].ParameterType.Name.ToUpper());
                    }
                    help = help.TrimEnd('&');
                    help += "</td>";

                    help += "<td>";
                    var fcnAttr = m.GetCustomAttributes(typeof(WebFunctionAttribute), false).FirstOrDefault();
                    if (fcnAttr != null)
                        help += ((WebFunctionAttribute)fcnAttr).Description;

                    // The described names and texts come from ParameterAttribute entries, not from
                    // the method's own parameter names.
                    var parameterAttrs = m.GetCustomAttributes(typeof(ParameterAttribute), false).ToArray();
                    foreach (ParameterAttribute paraAttr in parameterAttrs)
                    {
                        help += "</br>";
                        help += String.Format("<b>{0}</b>: {1}", paraAttr.ParameterName, paraAttr.ParamterDescription);
                    }
                    help += "</td>";

                    help += "<td>";
                    // A Test button appears only for functions without ParameterAttribute, since a
                    // plain link cannot supply arguments.
                    if (parameterAttrs.Length == 0)
                        help += "<button onclick=\"location.href='/" + m.Name + "'\" type=\"button\">Test</button>";
                    help += "</td>";

                    help += "</tr>";
                }                
            }
            help += "</table>";
            help += "</body>";
            help += "</html>";
            return help;
        }

        [WebFunction("Returns the version of the API.")]
        public string GetApiVersion()
        {
            return GuiController.GetFormattedVersion(Version);
        }

        #endregion

        #region helper functions

        /// <summary>
        /// Runs netsh through cmd, filters the reservation list with findstr for the URL, and
        /// searches the captured output for it.
        /// </summary>
        bool IsUrlReserved()
        {
            var p = Process.Start(new ProcessStartInfo("cmd.exe", "/C netsh http show urlacl | findstr /c:" + url)
            {
                RedirectStandardOutput = true,
                UseShellExecute = false,
                CreateNoWindow = true
            });

            var output = p.StandardOutput.ReadToEnd();
            return output != null && output.IndexOf(url) > 0;
        }

        /// <summary>
        /// Translates a fixed security identifier into the account name that netsh expects. It then
        /// launches the add command through PowerShell Start-Process with runas, which asks for
        /// elevation. Because the elevated process is not observed directly, success is decided
        /// only by checking the reservation again. PowerShell's error output is attached as the
        /// inner exception.
        /// </summary>
        void ReserveUrl()
        {
            var user = new System.Security.Principal.SecurityIdentifier("S-1-1-0").Translate(typeof(System.Security.Principal.NTAccount)).ToString();
            var cmd = "netsh http add urlacl url=" + url + " user=" + user + " listen=yes";

            var p = Process.Start(new ProcessStartInfo(@"powershell", "-Command \"Start-Process cmd.exe -Verb runas -ArgumentList '/C " + cmd + "'\"")
            {                
                UseShellExecute = false,
                CreateNoWindow = true,
                RedirectStandardOutput = false,
                RedirectStandardError = true
            });

            // Error output is read to the end before WaitForExit, so a full pipe cannot hold the
            // child process up.
            string error = p.StandardError.ReadToEnd();
            p.WaitForExit();

            if (!IsUrlReserved())
                throw new Exception(string.Format(ErrorStrings.WEBAPI_RESERVATION_FAILED_INFO, cmd), new Exception(error));
        }

        /// <summary>
        /// Subscribers run synchronously on the request task. If one sets IsAborted, the
        /// AbortException thrown here is answered as "&lt;status&gt;Aborted&lt;/status&gt;". An
        /// exception from a subscriber travels back through Invoke and becomes an error element.
        /// </summary>
        void Execute(string cmd)
        {
            var eventArgs = new ApiCommandEventArgs(cmd);
            ApiCommandReceived(this, eventArgs);

            if (eventArgs.IsAborted)
                throw new AbortException();
        }

        string CreateRequestString(string cmdKey, string cmdHttpValue)
        {
            var dict = new Dictionary<string, string>()
            {
                { cmdKey, HttpUtility.HtmlDecode(cmdHttpValue) }
            };

            return CreateRequestString(dict);
        }

        /// <summary>
        /// Builds a flat JSON object. Non-empty values that do not start with "{" are quoted,
        /// values starting with "{" are embedded as they are, and null or empty values become "".
        /// An empty or null dictionary yields "{}".
        /// </summary>
        string CreateRequestString(Dictionary<string, string> inlineCmds)
        {
            string json = "{";

            if (inlineCmds != null)
            {
                foreach (var pair in inlineCmds)
                {
                    string value = null;
                    if (!string.IsNullOrEmpty(pair.Value))
                    {
                        value = pair.Value;
                        if (!pair.Value.StartsWith("{"))
                            value = "\"" + value + "\"";
                    }

                    json += $"\"{ pair.Key }\":{ value ?? "\"\""},";
                }
            }

            // Removes the comma left after the last pair.
            json = json.TrimEnd(',');
            json += "}";

            if (!string.IsNullOrEmpty(json))
                json = json.Replace("\\", "\\\\");

            return json;
        }

        #endregion //helper functions


    }

    /// <summary>
    /// Command carries the JSON string. A subscriber sets IsAborted to make Execute report an
    /// abort.
    /// </summary>
    public class ApiCommandEventArgs : EventArgs
    {
        public string Command { get; }
        public bool IsAborted { get; set; } = false;
        public ApiCommandEventArgs(string command)
        {
            this.Command = command;
        }
    }

    public class WebFunctionAttribute : Attribute
    {
        public string Description { get; set; }             //Storing the description in an attribute makes unnecessary to
                                                            //copy the description to the web client after a code change for the API

        public WebFunctionAttribute() { }

        public WebFunctionAttribute(string description) : this()
        {
            Description = description;
        }
    }

    /// <summary>
    /// AllowMultiple lets a method carry one attribute per argument, as AddCustomInfo does with
    /// two.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class ParameterAttribute : Attribute
    {
        public string ParameterName { get; }
        public string ParamterDescription { get; }
        public ParameterAttribute(string parameterName, string parameterDescription)
        {
            ParameterName = parameterName;
            ParamterDescription = parameterDescription;
        }
    }

    /// <summary>
    /// Specifies if a web function is visible or not. Used to Hide specific functions from public (e.g. because not supported anymore)
    /// while not having to delete the function itself
    /// </summary>
    public class VisibleAttribute : Attribute
    {
        public bool Visible { get; }
        public VisibleAttribute(bool visible)
        {
            Visible = visible;
        }
    }

    /// <summary>
    /// Answered as an Aborted status rather than as an error, because the response logic tests for
    /// it before the general Exception case.
    /// </summary>
    public class AbortException : Exception
    {
        public AbortException() : base()
        {
        }
        public AbortException(string message) : base(message) { }
    }
}
