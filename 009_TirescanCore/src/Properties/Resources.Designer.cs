namespace Tirescan.Core.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Tirescan.Core.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string ACTIVE_BLUE {
            get {
                return ResourceManager.GetString("ACTIVE_BLUE", resourceCulture);
            }
        }
        
        public static global::System.Drawing.Bitmap Lkw_Axle {
            get {
                object obj = ResourceManager.GetObject("Lkw_Axle", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap SignInfo_32x32 {
            get {
                object obj = ResourceManager.GetObject("SignInfo_32x32", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap SignOk_32x32 {
            get {
                object obj = ResourceManager.GetObject("SignOk_32x32", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap SignRed_32x32 {
            get {
                object obj = ResourceManager.GetObject("SignRed_32x32", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap SignUnknown_32x32 {
            get {
                object obj = ResourceManager.GetObject("SignUnknown_32x32", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap SignYellow_16x16 {
            get {
                object obj = ResourceManager.GetObject("SignYellow_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap SignYellow_32x32 {
            get {
                object obj = ResourceManager.GetObject("SignYellow_32x32", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap SimpleViewBackground {
            get {
                object obj = ResourceManager.GetObject("SimpleViewBackground", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap Tire_Single_16x36 {
            get {
                object obj = ResourceManager.GetObject("Tire_Single_16x36", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap Tire_Single_Critical_16x36 {
            get {
                object obj = ResourceManager.GetObject("Tire_Single_Critical_16x36", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap Tire_Single_Marginal_16x36 {
            get {
                object obj = ResourceManager.GetObject("Tire_Single_Marginal_16x36", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap Tire_Single_Ok_16x36 {
            get {
                object obj = ResourceManager.GetObject("Tire_Single_Ok_16x36", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap Tire_Single_active_16x36 {
            get {
                object obj = ResourceManager.GetObject("Tire_Single_active_16x36", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap Tire_Single_skipped_16x36 {
            get {
                object obj = ResourceManager.GetObject("Tire_Single_skipped_16x36", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap Tire_Single_unknown_16x36 {
            get {
                object obj = ResourceManager.GetObject("Tire_Single_unknown_16x36", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap Tire_Twin_13x36 {
            get {
                object obj = ResourceManager.GetObject("Tire_Twin_13x36", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap Tire_Twin_Critical_13x36 {
            get {
                object obj = ResourceManager.GetObject("Tire_Twin_Critical_13x36", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap Tire_Twin_Marginal_13x36 {
            get {
                object obj = ResourceManager.GetObject("Tire_Twin_Marginal_13x36", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap Tire_Twin_Ok_13x36 {
            get {
                object obj = ResourceManager.GetObject("Tire_Twin_Ok_13x36", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap Tire_Twin_active_13x36 {
            get {
                object obj = ResourceManager.GetObject("Tire_Twin_active_13x36", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap Tire_Twin_skipped_13x36 {
            get {
                object obj = ResourceManager.GetObject("Tire_Twin_skipped_13x36", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap Tire_Twin_unknown_13x36 {
            get {
                object obj = ResourceManager.GetObject("Tire_Twin_unknown_13x36", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap Trailer_FRONT {
            get {
                object obj = ResourceManager.GetObject("Trailer_FRONT", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap Trailer_MID {
            get {
                object obj = ResourceManager.GetObject("Trailer_MID", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap Trailer_REAR {
            get {
                object obj = ResourceManager.GetObject("Trailer_REAR", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap Truck {
            get {
                object obj = ResourceManager.GetObject("Truck", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap Vehicle {
            get {
                object obj = ResourceManager.GetObject("Vehicle", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
            
        public static string ACTIVE_GREEN {
            get {
                return ResourceManager.GetString("ACTIVE_GREEN", resourceCulture);
            }
        }
        
        public static string DORVEZA_BLUE {
            get {
                return ResourceManager.GetString("DORVEZA_BLUE", resourceCulture);
            }
        }
        
        public static string DORVEZA_SIGNATURE_BLUE {
            get {
                return ResourceManager.GetString("DORVEZA_SIGNATURE_BLUE", resourceCulture);
            }
        }
        
        public static global::System.Drawing.Bitmap SignInfo_16x16 {
            get {
                object obj = ResourceManager.GetObject("SignInfo_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap SignInfo_24x24 {
            get {
                object obj = ResourceManager.GetObject("SignInfo_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap SignOk_16x16 {
            get {
                object obj = ResourceManager.GetObject("SignOk_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap SignOk_24x24 {
            get {
                object obj = ResourceManager.GetObject("SignOk_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap SignRed_16x16 {
            get {
                object obj = ResourceManager.GetObject("SignRed_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap SignRed_24x24 {
            get {
                object obj = ResourceManager.GetObject("SignRed_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap SignUnknown_16x16 {
            get {
                object obj = ResourceManager.GetObject("SignUnknown_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap SignYellow_24x24 {
            get {
                object obj = ResourceManager.GetObject("SignYellow_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
}
}
