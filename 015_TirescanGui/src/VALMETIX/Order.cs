using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using LANNELIO;
using Newtonsoft.Json.Linq;

namespace VALMETIX
{
    /// <summary>
    /// Class for handling incoming order files including multilingual (UTF8) order data
    /// </summary>
    public class Order
    {
        private const int MAX_ID_SIZE = 80;

        /// <summary>
        /// Create Order by reading incoming order cmd (and response) json files, create order directory
        /// And store jason cmd file in new order directory 
        /// </summary>
        /// <param name="jsonContent"></param>
        /// <param name="orderDirectory"></param>
        /// <returns></returns>
        /// <exception cref="InvalidOperationException"></exception>
        public static Order CreateOrder( string jsonContent, string orderDirectory = "")
        {
            // create Order with data from jsonContent
            Order order = CreateOrderFromJsonContent(jsonContent);

            // The ID becomes a folder name, so it must be non-blank, at most MAX_ID_SIZE (80)
            // characters, and exactly one path segment. Otherwise the command could land outside
            // its own order folder.
            if (string.IsNullOrWhiteSpace(order.ID))
                throw new InvalidOperationException(Tirescan.Gui.Properties.ErrorStrings.ID_IS_EMPTY);
            if (order.ID.Length > MAX_ID_SIZE)
                throw new InvalidOperationException(Tirescan.Gui.Properties.ErrorStrings.ID_IS_TOO_LONG);
            if (!IsSingleFolderName(order.ID))
                throw new InvalidOperationException("Order ID is not a valid folder name: " + order.ID);

            // The trailing separator is needed because file paths are later built by appending the
            // timestamp directly to this string.
            order.OrderDirectroy = Path.Combine(orderDirectory, order.ID) + Path.DirectorySeparatorChar;

            Directory.CreateDirectory(order.OrderDirectroy);

            // The file name is the local time to the second, e.g. "2023-07-24_08-15-00". A second
            // command for the same order within the same second replaces the first file.
            WriteFile(
                jsonContent,
                order.OrderDirectroy + GetFormatedTimeStamp(DateTime.Now));

            return order;
        }

        /// <summary>
        /// Missing keys leave the defaults in place. The first of "license_plate", "license" and
        /// "lp" that is present wins. Invalid JSON or non-object JSON throws from CreateJsonObject.
        /// </summary>
        private static Order CreateOrderFromJsonContent(string jsonContent)
        {
            Order order = new Order();
            var jObject = CreateJsonObject(jsonContent);
            if (jObject != null)
            {
                var id = jObject.GetValue("id");
                if (id != null)
                {
                    order.ID = id.Value<string>();
                }
                JToken licensePlate = jObject.GetValue("license_plate") ?? jObject.GetValue("license") ?? jObject.GetValue("lp");
                if (licensePlate != null)
                {
                    order.Licenseplate = licensePlate.Value<string>();
                }
                JToken vin = jObject.GetValue("vin");
                if (vin != null)
                {
                    order.Vin = vin.Value<string>();
                }
                JToken custom = jObject.GetValue("custom");
                if (custom != null)
                {
                    // Only an object under "custom" is read. An array or scalar there is ignored.
                    // Values are stored as their JSON text, so nested objects keep their
                    // serialized form.
                    if (custom is JObject customObject)
                    {
                        foreach (var item in customObject)
                        {
                            if (!string.IsNullOrWhiteSpace(item.Key))
                            {
                                order.CustomFields[item.Key] = item.Value?.ToString();
                            }
                        }
                    }
                }
            }

            return order;
        }

        /// <summary>
        /// synchronize order, by copying information of another order
        /// </summary>
        /// <param name="order"></param>
        public void SyncWithOtherOrder(Order order)
        {
            if (order == null)
                return;

            if (!string.IsNullOrWhiteSpace(order.Licenseplate))
            {
                Licenseplate = order.Licenseplate;
            }
            if (!string.IsNullOrEmpty(order.Vin))
            {
                Vin = order.Vin;
            }
            foreach (var item in order.CustomFields)
            {
                if (!string.IsNullOrWhiteSpace(item.Key))
                {
                    CustomFields[item.Key] = item.Value;
                }
            }
        }

        private const string ORDER_DATE_TIME_FORMAT = "yyyy-MM-dd_HH-mm-ss";
        /// <summary>
        /// Each file name is parsed as a timestamp, and any name that does not match becomes
        /// DateTime.MinValue. Sorting descending and taking the last element yields the smallest
        /// value, which is MinValue when there are no files.
        /// </summary>
        public DateTime TimeStamp
        {
            get
            {
                var files = GetAllFiles();
                var dateTime = new DateTime[files.Length];
                for (int i = 0; i < files.Length; i++)
                {
                    dateTime[i] = GetDateTimeFromFormatedString(files[i].Name);
                }

                return dateTime.OrderByDescending(t => t).LastOrDefault();
            }
        }
        public string Vin { get; set; }
        public string ID { get; set; } = string.Empty;
        public string Licenseplate { get; set; } = string.Empty;
        /// <summary>
        /// Custom key value pairs.
        /// </summary>
        public Dictionary<string, string> CustomFields { get; } = new Dictionary<string, string>();

        /// <summary>
        /// path to directory where order is saved
        /// </summary>
        public string OrderDirectroy { get; set; } = ApplicationPaths.GetAppDataPath(false) + "Orderlist" + @"\";

        private Order()
        {

        }

        /// <summary>
        /// Returns an array of all command files from this order
        /// </summary>
        /// <returns></returns>
        public FileInfo[] GetAllFiles()
        {
            // A missing folder yields an empty array instead of an exception.
            if (new DirectoryInfo(OrderDirectroy).Exists)
            {
                return new DirectoryInfo(OrderDirectroy).GetFiles();
            }
            else
            {
                return new FileInfo[0];
            }
        }

        #region readData

        /// <summary>
        /// write json content to file with given path
        /// </summary>
        /// <param name="jsonContent"></param>
        /// <param name="path"></param>
        public static void WriteFile(string jsonContent, string path)
        {
            File.WriteAllText(path, jsonContent);
        }

        /// <summary>
        /// Returns an array of all order commands from this order
        /// </summary>
        /// <returns></returns>
        public string[] ReadCmds()
        {
            // Directory.GetFiles returns no guaranteed order, and later commands overwrite earlier
            // values in ReadOrder.
            var files = Directory.GetFiles(OrderDirectroy);

            List<string> ret = new List<string>();
            foreach (var item in files)
            {
                ret.Add(ReadOrderCmd(item));
            }

            return ret.ToArray();
        }

        /// <summary>
        /// read order command from file
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private static string ReadOrderCmd(string filePath)
        {
            return File.ReadAllText(filePath);
        }

        /// <summary>
        /// read all data from an order
        /// </summary>
        /// <param name="orderPath"></param>
        /// <returns></returns>
        private static Order ReadOrder(string orderFilePath)
        {
            // The ID comes from the folder name, not from the JSON, because SyncWithOtherOrder
            // never copies ID.
            DirectoryInfo directory = new DirectoryInfo(orderFilePath);
            Order order = new Order();
            order.OrderDirectroy = orderFilePath;
            order.ID = directory.Name;
            foreach (var orderCmdString in order.ReadCmds())
            {
                // A single unreadable or invalid command is logged and skipped, so the rest of the
                // order still loads.
                try
                {
                    Order currentOrder = CreateOrderFromJsonContent(orderCmdString);
                    order.SyncWithOtherOrder(currentOrder);
                }
                catch (Exception e)
                {
                    Logger.Log("Error reading order \"" + directory.Name + "\": " + e.Message, ELogType.Error);
                    continue;
                }
            }
            return order;
        }

        /// <summary>
        /// read all orders from all dierectories in given order directory
        /// </summary>
        /// <param name="orderDirectory"></param>
        /// <returns></returns>
        public static Order[] ReadAllOrders(string orderDirectory)
        {
            if (!Directory.Exists(orderDirectory))
            {
                //return empty array
                return Array.Empty<Order>();
            }
            string[] pathList = Directory.GetDirectories(orderDirectory);
            Order[] orders = new Order[pathList.Length];

            // - Limit the degree of parallelism to avoid oversubscribing the ThreadPool,
            //   particularly on CI/small runners while allowing more concurrency where available.
            // - Use fewer threads on lower core counts to minimize contention overhead
            int maxDegreeOfParallelism;
            // With fewer than 8 folders, loading runs sequentially. Otherwise it uses half the
            // cores, with at least one, e.g. 16 cores gives 8.
            if (pathList.Length < 8) // minimum amount of tasks
            {
                maxDegreeOfParallelism = 1;
            }
            else
            {
                // default case
                maxDegreeOfParallelism = Math.Max(Environment.ProcessorCount / 2, 1);
            }
            var options = new ParallelOptions { MaxDegreeOfParallelism = maxDegreeOfParallelism };

            // Each iteration writes only its own index, so the shared array needs no lock. The
            // result keeps the order of pathList.
            Parallel.For(0, pathList.Length, options, (i) =>
            {
                var importedOrder = ReadOrder(pathList[i]);
                orders[i] = importedOrder;
            });

            return orders;
        }

        #endregion

        /// <summary>
        /// Create a Json Object from a json string. If json string not usable throw an exception.
        /// </summary>
        /// <param name="jsonString"></param>
        /// <returns></returns>
        private static JObject CreateJsonObject(string jsonString)
        {
            // parse order file
            JObject jsonObject = null;
            bool success = false;
            Exception exception = null;
            try
            {
                var settings = new Newtonsoft.Json.JsonSerializerSettings();
                // Decimal float handling keeps numbers such as 0.1 exact instead of rounding them
                // through double.
                settings.Culture = new System.Globalization.CultureInfo("en-US");
                settings.FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal;
                // parse order without type handling
                jsonObject = Newtonsoft.Json.JsonConvert.DeserializeObject(jsonString, settings) as JObject;
                // JSON that parses to something other than an object, such as an array, is treated
                // as invalid syntax.
                success = jsonObject != null;
            }
            catch (Exception e)
            {
                exception = e;
            }

            // throw exception if json is not supported
            if (!success)
                throw new Exception(Tirescan.Gui.Properties.ErrorStrings.INVALID_SYNTAX + (exception != null ? "\n" + Tirescan.Gui.Properties.Strings.ErrorMessage + ": " + exception.Message : ""));

            return jsonObject;
        }

        #region Helper methods
        // an order ID names exactly one folder directly below the order directory
        private static bool IsSingleFolderName(string name)
        {
            // Names made only of spaces and dots, such as "." or "..", are rejected because they
            // do not name a new folder.
            if (name.Trim(' ', '.').Length == 0)
                return false;
            // Both separators are checked explicitly, because the invalid-character set depends on
            // the platform and may not contain '\\'.
            return name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0
                && name.IndexOf('\\') < 0
                && name.IndexOf('/') < 0;
        }

        public void Delete()
        {
            Directory.Delete(OrderDirectroy, true);
        }

        // get formatted date string. e.g. "2023-07-24_08-15-00"
        private static string GetFormatedTimeStamp(DateTime dateTime)
        {
            return dateTime.ToString(ORDER_DATE_TIME_FORMAT);
        }

        private static DateTime GetDateTimeFromFormatedString(string formattedString)
        {
            // The parse is exact and culture-invariant. A name with any extra characters, such as
            // an extension, does not parse.
            var success = DateTime.TryParseExact(
                formattedString,
                ORDER_DATE_TIME_FORMAT,
                System.Globalization.CultureInfo.InvariantCulture,
                System.Globalization.DateTimeStyles.None,
                out DateTime dateTime);

            if (success)
                return dateTime;
            else
                return DateTime.MinValue;
        }

        #endregion

        /// <summary>
        /// Return a string representation of this Order.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return $"Order {ID} | License Plate: {Licenseplate} | VIN: {Vin}";
        }
    }
}
