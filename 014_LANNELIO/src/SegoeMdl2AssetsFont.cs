/*
 * Maps readable names to one-character strings whose code points lie in the Unicode Private Use
 * Area (U+E000 to U+F8FF), so icons can be written into text that is drawn with the font family
 * this class names. The class extends SymbolFontBase, adds nothing but the constants and the
 * FontFamily override, and keeps no state of its own. Callers read a constant through the type
 * name, with no instance, and put the string into text whose font is set to FontFamily. The
 * constants are fixed at compile time, so no call order or setup is needed before using them.
 */
using System;

namespace LANNELIO
{
    /// <summary>
    /// Public constants belong to the type, not to an instance, so SegoeMdl2AssetsFont.Add works
    /// without calling the constructor. An instance is needed only where a SymbolFontBase object is
    /// expected, since FontFamily is the one instance member this class declares.
    /// </summary>
    public class SegoeMdl2AssetsFont : SymbolFontBase
    {
        public const string GlobalNavigationButton = "\uE700";

        /// <summary>
        /// Because these are const, the compiler copies the literal into every place that uses it,
        /// including other assemblies. Changing a value here has no effect on an already built
        /// assembly that refers to it until that assembly is compiled again.
        /// </summary>
        public const string WLAN = "\uE701";

        public const string Bluetooth = "\uE702";

        /// <summary>
        /// Only the escape affects the drawn output; the identifier does not. Renaming a constant
        /// changes nothing on screen but breaks every caller that uses the old name. Editing an
        /// escape compiles without error but silently changes which glyph all callers show.
        /// </summary>
        public const string Verbinden = "\uE703";

        public const string InternetSharing = "\uE704";

        public const string VPN = "\uE705";

        public const string Helligkeit = "\uE706";

        public const string MapPin = "\uE707";

        public const string QuietHours = "\uE708";

        public const string Airplane = "\uE709";

        public const string Tablet = "\uE70A";

        public const string QuickNote = "\uE70B";

        public const string RememberedDevice = "\uE70C";

        /// <summary>
        /// ChevronDown (E70D) sits before ChevronUp (E70E), while ChevronLeft and ChevronRight sit
        /// much later at E76B and E76C. So the four base chevrons cannot be reached from one
        /// starting value by a fixed direction offset.
        /// </summary>
        public const string ChevronDown = "\uE70D";

        public const string ChevronUp = "\uE70E";

        public const string Bearbeiten = "\uE70F";

        public const string Add = "\uE710";

        public const string Abbrechen = "\uE711";

        public const string Mehr = "\uE712";

        public const string Einstellung = "\uE713";

        public const string Video = "\uE714";

        public const string Post = "\uE715";

        public const string Personen = "\uE716";

        public const string Telefonnummer = "\uE717";

        public const string Anheften = "\uE718";

        public const string Shop = "\uE719";

        public const string Beenden = "\uE71A";

        /// <summary>
        /// C# allows Unicode letters such as ü, ä, ö and ß in identifiers. The source must stay in
        /// an encoding that keeps them: if the letters are altered, this declaration gets a
        /// different name and callers that spell it with the umlaut no longer resolve.
        /// </summary>
        public const string Verknüpfung = "\uE71B";

        public const string Filter = "\uE71C";

        public const string AllApps = "\uE71D";

        /// <summary>
        /// Zoom and ZoomOut are neighbours at E71E and E71F, but ZoomIn is at E8A3. Code that steps
        /// from ZoomOut by one therefore lands on Zoom, not on ZoomIn.
        /// </summary>
        public const string Zoom = "\uE71E";

        public const string ZoomOut = "\uE71F";

        public const string Mikrofon = "\uE720";

        public const string Suche = "\uE721";

        public const string Kamera = "\uE722";

        public const string Anfügen = "\uE723";

        public const string Send = "\uE724";

        public const string SendFill = "\uE725";

        public const string WalkSolid = "\uE726";

        public const string InPrivate = "\uE727";

        public const string FavoriteList = "\uE728";

        public const string PageSolid = "\uE729";

        public const string Weiterleiten = "\uE72A";

        public const string Zurück = "\uE72B";

        public const string Refresh = "\uE72C";

        public const string Teilen = "\uE72D";

        public const string Sperren = "\uE72E";

        /// <summary>
        /// Declarations run in order of code point, lowest first. Values with no constant leave
        /// gaps: E72F has none between Sperren and ReportHacked, and E732 and E733 have none before
        /// FavoriteStar. A new constant belongs at the position matching its value so the ordering
        /// holds.
        /// </summary>
        public const string ReportHacked = "\uE730";

        public const string EMI = "\uE731";

        public const string FavoriteStar = "\uE734";

        public const string FavoriteStarFill = "\uE735";

        public const string ReadingMode = "\uE736";

        public const string Favicon = "\uE737";

        public const string Remove = "\uE738";

        /// <summary>
        /// The five checkbox constants take E739 through E73D in a row. The separate set ending in
        /// 14 lives at F16B to F16E, so picking a checkbox state by adding to Kontrollkästchen only
        /// reaches this first run.
        /// </summary>
        public const string Kontrollkästchen = "\uE739";

        public const string CheckboxComposite = "\uE73A";

        public const string CheckboxFill = "\uE73B";

        public const string CheckboxIndeterminate = "\uE73C";

        public const string CheckboxCompositeReversed = "\uE73D";

        public const string CheckMark = "\uE73E";

        public const string BackToWindow = "\uE73F";

        public const string FullScreen = "\uE740";

        public const string ResizeTouchLarger = "\uE741";

        public const string ResizeTouchSmaller = "\uE742";

        public const string ResizeMouseSmall = "\uE743";

        public const string ResizeMouseMedium = "\uE744";

        public const string ResizeMouseWide = "\uE745";

        public const string ResizeMouseTall = "\uE746";

        public const string ResizeMouseLarge = "\uE747";

        public const string SwitchUser = "\uE748";

        public const string Drucken = "\uE749";

        public const string NachOben = "\uE74A";

        public const string NachUnten = "\uE74B";

        public const string OEM = "\uE74C";

        public const string Löschen = "\uE74D";

        public const string Speichern = "\uE74E";

        public const string Mute = "\uE74F";

        /// <summary>
        /// The backspace key comes in four sizes that are not adjacent: the base at E750, Sm at
        /// E91C, Md at E91D and Lg at EB96. Choosing a size means choosing the named constant,
        /// since no single offset links them.
        /// </summary>
        public const string BackSpaceQWERTY = "\uE750";

        public const string ReturnKey = "\uE751";

        public const string UpArrowShiftKey = "\uE752";

        public const string Cloud = "\uE753";

        public const string Taschenlampe = "\uE754";

        public const string RotationLock = "\uE755";

        public const string CommandPrompt = "\uE756";

        public const string SIPMove = "\uE759";

        public const string SIPUndock = "\uE75A";

        public const string SIPRedock = "\uE75B";

        public const string EraseTool = "\uE75C";

        public const string UnderscoreSpace = "\uE75D";

        public const string GripperTool = "\uE75E";

        public const string Dialpad = "\uE75F";

        public const string PageLeft = "\uE760";

        public const string PageRight = "\uE761";

        public const string MultiSelect = "\uE762";

        public const string KeyboardLeftHanded = "\uE763";

        public const string KeyboardRightHanded = "\uE764";

        public const string KeyboardClassic = "\uE765";

        public const string KeyboardSplit = "\uE766";

        /// <summary>
        /// Volumen at E767 is not part of the numbered volume run. Volume0 through Volume3 sit at
        /// E992 to E995, and Mute is at E74F, so neither is reachable from Volumen by a small
        /// offset.
        /// </summary>
        public const string Volumen = "\uE767";

        public const string Play = "\uE768";

        public const string Anhalten = "\uE769";

        /// <summary>
        /// ChevronLeft at E76B and ChevronRight at E76C are adjacent to each other, but not to the
        /// up and down chevrons at E70E and E70D. Direction handling needs all four names rather
        /// than one base plus an offset.
        /// </summary>
        public const string ChevronLeft = "\uE76B";

        public const string ChevronRight = "\uE76C";

        public const string InkingTool = "\uE76D";

        public const string Emoji2 = "\uE76E";

        public const string GripperBarHorizontal = "\uE76F";

        /// <summary>
        /// Inside this class body, the simple name System binds to this string constant before it
        /// binds to the System namespace. So System.Something written in here fails to compile.
        /// Code added to this class that needs a framework type by its full name must write
        /// global::System.
        /// </summary>
        public const string System = "\uE770";

        public const string Personalize = "\uE771";

        public const string Geräte = "\uE772";

        public const string SearchAndApps = "\uE773";

        public const string Globe = "\uE774";

        public const string TimeLanguage = "\uE775";

        public const string EaseOfAccess = "\uE776";

        public const string UpdateRestore = "\uE777";

        public const string HangUp = "\uE778";

        public const string ContactInfo = "\uE779";

        public const string Lösen = "\uE77A";

        public const string Contact = "\uE77B";

        public const string Memo = "\uE77C";

        public const string IncomingCall = "\uE77E";

        public const string Einfügen = "\uE77F";

        public const string PhoneBook = "\uE780";

        public const string LEDLight = "\uE781";

        public const string Fehler = "\uE783";

        public const string GripperBarVertical = "\uE784";

        public const string Entsperren = "\uE785";

        public const string Bildschirmpräsentation = "\uE786";

        public const string Calendar = "\uE787";

        public const string GripperResize = "\uE788";

        public const string Megaphone = "\uE789";

        public const string Trim = "\uE78A";

        public const string NewWindow = "\uE78B";

        public const string SaveLocal = "\uE78C";

        public const string Color = "\uE790";

        public const string DataSense = "\uE791";

        public const string SaveAs = "\uE792";

        public const string Hell = "\uE793";

        public const string AspectRatio = "\uE799";

        public const string DataSenseBar = "\uE7A5";

        public const string Wiederholen = "\uE7A6";

        public const string RückgängigMachen = "\uE7A7";

        public const string Zuschneiden = "\uE7A8";

        public const string OpenWith = "\uE7AC";

        public const string Drehen = "\uE7AD";

        public const string RedEye = "\uE7B3";

        public const string SetlockScreen = "\uE7B5";

        public const string MapPin2 = "\uE7B7";

        public const string Paket = "\uE7B8";

        public const string Warnung = "\uE7BA";

        public const string ReadingList = "\uE7BC";

        public const string Education = "\uE7BE";

        public const string ShoppingCart = "\uE7BF";

        public const string Training = "\uE7C0";

        public const string Flag = "\uE7C1";

        public const string Seite = "\uE7C3";

        public const string TaskView = "\uE7C4";

        public const string BrowsePhotos = "\uE7C5";

        /// <summary>
        /// In every left/right star pair here, Right equals Left + 1: E7C6/E7C7, F0CA/F0CB,
        /// F0CC/F0CD, F0E5/F0E6, F0E7/F0E8, F0E9/F0EA and F0F7/F0F8. The pairs themselves sit in
        /// separate blocks, so only the left-to-right step of one is safe to compute.
        /// </summary>
        public const string HalfStarLeft = "\uE7C6";

        public const string HalfStarRight = "\uE7C7";

        public const string Datensatz = "\uE7C8";

        public const string TouchPointer = "\uE7C9";

        public const string LangJPN = "\uE7DE";

        public const string Ferry = "\uE7E3";

        public const string Highlight = "\uE7E6";

        public const string ActionCenterNotification = "\uE7E7";

        public const string PowerButton = "\uE7E8";

        public const string ResizeTouchNarrower = "\uE7EA";

        public const string ResizeTouchShorter = "\uE7EB";

        public const string DrivingMode = "\uE7EC";

        public const string RingerSilent = "\uE7ED";

        public const string OtherUser = "\uE7EE";

        public const string Administrator = "\uE7EF";

        public const string CC = "\uE7F0";

        public const string SDCard = "\uE7F1";

        public const string CallForwarding = "\uE7F2";

        public const string SettingsDisplaySound = "\uE7F3";

        public const string TVMonitor = "\uE7F4";

        public const string Sprecher = "\uE7F5";

        public const string Headphone = "\uE7F6";

        public const string DeviceLaptopPic = "\uE7F7";

        public const string DeviceLaptopNoPic = "\uE7F8";

        public const string DeviceMonitorRightPic = "\uE7F9";

        public const string DeviceMonitorLeftPic = "\uE7FA";

        public const string DeviceMonitorNoPic = "\uE7FB";

        public const string Game = "\uE7FC";

        public const string HorizontalTabKey = "\uE7FD";

        public const string StreetsideSplitMinimize = "\uE802";

        public const string StreetsideSplitExpand = "\uE803";

        public const string Auto = "\uE804";

        public const string Gehen = "\uE805";

        public const string Bus = "\uE806";

        public const string TiltUp = "\uE809";

        public const string TiltDown = "\uE80A";

        public const string CallControl = "\uE80B";

        public const string RotateMapRight = "\uE80C";

        public const string RotateMapLeft = "\uE80D";

        public const string Startseite = "\uE80F";

        public const string ParkingLocation = "\uE811";

        public const string MapCompassTop = "\uE812";

        public const string MapCompassBottom = "\uE813";

        public const string IncidentTriangle = "\uE814";

        public const string Toucheingabe = "\uE815";

        public const string MapDirections = "\uE816";

        /// <summary>
        /// StartPoint, StopPoint and EndPoint run E819 to E81B. Their solid forms run EB49 to EB4B
        /// in the same order, each 0x330 higher; for example E81A + 0x330 = EB4A, which is
        /// StopPointSolid. The offset does not carry over to other pairs: Bus is E806 but BusSolid
        /// is EB47.
        /// </summary>
        public const string StartPoint = "\uE819";

        public const string StopPoint = "\uE81A";

        public const string EndPoint = "\uE81B";

        public const string Verlauf = "\uE81C";

        public const string Location = "\uE81D";

        public const string MapLayers = "\uE81E";

        public const string Accident = "\uE81F";

        public const string Arbeit = "\uE821";

        public const string Bauwesen = "\uE822";

        public const string Aktuell = "\uE823";

        public const string Bank = "\uE825";

        public const string DownloadMap = "\uE826";

        public const string InkingToolFill2 = "\uE829";

        public const string HighlightFill2 = "\uE82A";

        public const string EraseToolFill = "\uE82B";

        public const string EraseToolFill2 = "\uE82C";

        public const string Wörterbuch = "\uE82D";

        public const string DictionaryAdd = "\uE82E";

        public const string ToolTip = "\uE82F";

        /// <summary>
        /// ChromeBack has three related constants at unrelated values: ChromeBackMirrored at EA47,
        /// ChromeBackContrast at F0D5 and ChromeBackContrastMirrored at F0D6. Only the two contrast
        /// forms are adjacent.
        /// </summary>
        public const string ChromeBack = "\uE830";

        public const string ProvisioningPackage = "\uE835";

        public const string AddRemoteDevice = "\uE836";

        public const string FolderOpen = "\uE838";

        public const string Ethernet = "\uE839";

        public const string ShareBroadband = "\uE83A";

        public const string DirectAccess = "\uE83B";

        public const string DialUp = "\uE83C";

        public const string DefenderApp = "\uE83D";

        /// <summary>
        /// BatteryCharging9 and Battery10 sit here, below Battery0 at E850, instead of at the ends
        /// of their numbered runs. Any arithmetic that turns a level into a code point has to treat
        /// these two as special cases.
        /// </summary>
        public const string BatteryCharging9 = "\uE83E";

        public const string Battery10 = "\uE83F";

        public const string Pinned = "\uE840";

        public const string PinFill = "\uE841";

        public const string PinnedFill = "\uE842";

        public const string PeriodKey = "\uE843";

        public const string PuncKey = "\uE844";

        public const string RevToggleKey = "\uE845";

        /// <summary>
        /// The RightArrowKeyTime numbers do not follow their values. 1 and 2 are E846 and E847, 3
        /// and 4 are E84E and E84F, and 0 is far away at EBE7. Reaching one from another by adding
        /// the number gives the wrong glyph or an undeclared value.
        /// </summary>
        public const string RightArrowKeyTime1 = "\uE846";

        public const string RightArrowKeyTime2 = "\uE847";

        public const string LeftQuote = "\uE848";

        public const string RightQuote = "\uE849";

        public const string DownShiftKey = "\uE84A";

        public const string UpShiftKey = "\uE84B";

        /// <summary>
        /// PuncKey0 stands alone at E84C, while PuncKey1 and up start at E9B4. So PuncKey0 + n does
        /// not reach PuncKey n for any n of 1 or more.
        /// </summary>
        public const string PuncKey0 = "\uE84C";

        public const string PuncKeyLeftBottom = "\uE84D";

        public const string RightArrowKeyTime3 = "\uE84E";

        public const string RightArrowKeyTime4 = "\uE84F";

        /// <summary>
        /// Battery0 to Battery9 run E850 to E859, so level n from 0 to 9 is 0xE850 + n; for example
        /// 7 gives E857, which is Battery7. Level 10 breaks the run, because Battery10 is E83F,
        /// which is below Battery0.
        /// </summary>
        public const string Battery0 = "\uE850";

        public const string Battery1 = "\uE851";

        public const string Battery2 = "\uE852";

        public const string Battery3 = "\uE853";

        public const string Battery4 = "\uE854";

        public const string Battery5 = "\uE855";

        public const string Battery6 = "\uE856";

        public const string Battery7 = "\uE857";

        public const string Battery8 = "\uE858";

        public const string Battery9 = "\uE859";

        /// <summary>
        /// BatteryCharging0 to BatteryCharging8 are 0xE85A + n, so 5 gives E85F. Level 9 is E83E
        /// and level 10 is EA93. Adding 9 to E85A gives E863, which is BatterySaver0 and not a
        /// charging glyph.
        /// </summary>
        public const string BatteryCharging0 = "\uE85A";

        public const string BatteryCharging1 = "\uE85B";

        public const string BatteryCharging2 = "\uE85C";

        public const string BatteryCharging3 = "\uE85D";

        public const string BatteryCharging4 = "\uE85E";

        public const string BatteryCharging5 = "\uE85F";

        public const string BatteryCharging6 = "\uE860";

        public const string BatteryCharging7 = "\uE861";

        public const string BatteryCharging8 = "\uE862";

        /// <summary>
        /// BatterySaver0 to BatterySaver8 are 0xE863 + n, so 8 gives E86B. BatterySaver9 and
        /// BatterySaver10 are EA94 and EA95. Adding 9 to E863 gives E86C, which is SignalBars1.
        /// </summary>
        public const string BatterySaver0 = "\uE863";

        public const string BatterySaver1 = "\uE864";

        public const string BatterySaver2 = "\uE865";

        public const string BatterySaver3 = "\uE866";

        public const string BatterySaver4 = "\uE867";

        public const string BatterySaver5 = "\uE868";

        public const string BatterySaver6 = "\uE869";

        public const string BatterySaver7 = "\uE86A";

        public const string BatterySaver8 = "\uE86B";

        /// <summary>
        /// SignalBars1 to SignalBars5 are 0xE86B + n, counting from 1, so 3 bars gives E86E. There
        /// is no zero-bar constant in this run. SignalNotConnected follows at E871, so adding 6
        /// lands on it.
        /// </summary>
        public const string SignalBars1 = "\uE86C";

        public const string SignalBars2 = "\uE86D";

        public const string SignalBars3 = "\uE86E";

        public const string SignalBars4 = "\uE86F";

        public const string SignalBars5 = "\uE870";

        public const string SignalNotConnected = "\uE871";

        /// <summary>
        /// Wifi1 to Wifi3 take E872 to E874. There is no Wifi0 or Wifi4 in this run, so a strength
        /// of 0 or 4 has no match here. The WifiError and WifiWarning runs do start at 0.
        /// </summary>
        public const string Wifi1 = "\uE872";

        public const string Wifi2 = "\uE873";

        public const string Wifi3 = "\uE874";

        public const string MobSIMLock = "\uE875";

        public const string MobSIMMissing = "\uE876";

        public const string Vibrieren = "\uE877";

        public const string RoamingInternational = "\uE878";

        public const string RoamingDomestic = "\uE879";

        public const string CallForwardInternational = "\uE87A";

        public const string CallForwardRoaming = "\uE87B";

        public const string JpnRomanji = "\uE87C";

        public const string JpnRomanjiLock = "\uE87D";

        public const string JpnRomanjiShift = "\uE87E";

        public const string JpnRomanjiShiftLock = "\uE87F";

        public const string StatusDataTransfer = "\uE880";

        public const string StatusDataTransferVPN = "\uE881";

        public const string StatusDualSIM2 = "\uE882";

        public const string StatusDualSIM2VPN = "\uE883";

        public const string StatusDualSIM1 = "\uE884";

        public const string StatusDualSIM1VPN = "\uE885";

        public const string StatusSGLTE = "\uE886";

        public const string StatusSGLTECell = "\uE887";

        public const string StatusSGLTEDataVPN = "\uE888";

        public const string StatusVPN = "\uE889";

        public const string WifiHotspot = "\uE88A";

        public const string LanguageKor = "\uE88B";

        public const string LanguageCht = "\uE88C";

        public const string LanguageChs = "\uE88D";

        public const string USB = "\uE88E";

        public const string InkingToolFill = "\uE88F";

        public const string Ansicht = "\uE890";

        public const string HighlightFill = "\uE891";

        public const string Vorherige = "\uE892";

        public const string Nächste = "\uE893";

        public const string Clear = "\uE894";

        public const string Sync = "\uE895";

        public const string Download = "\uE896";

        public const string Hilfe = "\uE897";

        public const string Upload = "\uE898";

        public const string Emoji = "\uE899";

        public const string TwoPage = "\uE89A";

        public const string LeaveChat = "\uE89B";

        public const string MailForward = "\uE89C";

        public const string RotateCamera = "\uE89E";

        public const string ClosePane = "\uE89F";

        public const string OpenPane = "\uE8A0";

        public const string PreviewLink = "\uE8A1";

        public const string AttachCamera = "\uE8A2";

        /// <summary>
        /// ZoomIn at E8A3 is nowhere near ZoomOut at E71F. Anything that pairs the two must name
        /// both constants.
        /// </summary>
        public const string ZoomIn = "\uE8A3";

        public const string Lesezeichen = "\uE8A4";

        public const string Document = "\uE8A5";

        public const string ProtectedDocument = "\uE8A6";

        public const string OpenInNewWindow = "\uE8A7";

        public const string MailFill = "\uE8A8";

        public const string ViewAll = "\uE8A9";

        public const string VideoChat = "\uE8AA";

        public const string Schalter = "\uE8AB";

        public const string Umbenennen = "\uE8AC";

        public const string Go = "\uE8AD";

        public const string SurfaceHub = "\uE8AE";

        public const string Remote = "\uE8AF";

        public const string Klicken = "\uE8B0";

        public const string Shuffle = "\uE8B1";

        public const string Movies = "\uE8B2";

        public const string SelectAll = "\uE8B3";

        public const string Ausrichtung = "\uE8B4";

        public const string Importieren = "\uE8B5";

        public const string ImportAll = "\uE8B6";

        public const string Ordner = "\uE8B7";

        public const string Webcam = "\uE8B8";

        public const string Bild = "\uE8B9";

        public const string Caption = "\uE8BA";

        /// <summary>
        /// The window-chrome buttons are spread out: ChromeClose is E8BB, while ChromeMinimize,
        /// ChromeMaximize and ChromeRestore are E918 to E91A. Their Contrast forms are together at
        /// EF2C to EF2F, in the order Close, Minimize, Maximize, Restore.
        /// </summary>
        public const string ChromeClose = "\uE8BB";

        public const string ShowResults = "\uE8BC";

        public const string Blatt = "\uE8BD";

        public const string CalendarDay = "\uE8BE";

        public const string CalendarWeek = "\uE8BF";

        public const string Zeichen = "\uE8C0";

        public const string MailReplyAll = "\uE8C1";

        public const string Lesen = "\uE8C2";

        public const string ShowBcc = "\uE8C3";

        public const string HideBcc = "\uE8C4";

        public const string Ausschneiden = "\uE8C5";

        public const string PaymentCard = "\uE8C6";

        public const string Kopieren = "\uE8C7";

        public const string Wichtig = "\uE8C8";

        public const string MailReply = "\uE8C9";

        public const string Sort = "\uE8CA";

        public const string MobileTablet = "\uE8CB";

        public const string DisconnectDrive = "\uE8CC";

        public const string MapDrive = "\uE8CD";

        public const string ContactPresence = "\uE8CE";

        public const string Priorität = "\uE8CF";

        public const string GotoToday = "\uE8D0";

        public const string Schriftart = "\uE8D1";

        public const string FontColor = "\uE8D2";

        public const string Contact2 = "\uE8D3";

        public const string FolderFill = "\uE8D4";

        public const string Audio = "\uE8D5";

        public const string Berechtigungen = "\uE8D6";

        public const string DisableUpdates = "\uE8D7";

        public const string AusFavoritenEntfernen = "\uE8D8";

        public const string OpenLocal = "\uE8D9";

        public const string Italic = "\uE8DA";

        public const string Unterstrich = "\uE8DB";

        public const string Fett = "\uE8DC";

        public const string MoveToFolder = "\uE8DD";

        public const string LikeDislike = "\uE8DE";

        public const string Abneigung = "\uE8DF";

        public const string Like = "\uE8E0";

        /// <summary>
        /// The three alignment constants run E8E1 to E8E3 in the order Right, Center, Left. So an
        /// index where 0 means left would need reversing before it is added to E8E1.
        /// </summary>
        public const string AlignRight = "\uE8E1";

        public const string AlignCenter = "\uE8E2";

        public const string AlignLeft = "\uE8E3";

        public const string OpenFile = "\uE8E4";

        public const string ClearSelection = "\uE8E5";

        public const string FontDecrease = "\uE8E6";

        public const string FontIncrease = "\uE8E7";

        public const string FontSize = "\uE8E8";

        public const string CellPhone = "\uE8E9";

        public const string ErneutFreigeben = "\uE8EA";

        public const string Tag = "\uE8EB";

        /// <summary>
        /// RepeatOne and RepeatAll are adjacent at E8EC and E8ED, but RepeatOff is at F5E7. A
        /// three-state repeat setting cannot be mapped by offset alone.
        /// </summary>
        public const string RepeatOne = "\uE8EC";

        public const string RepeatAll = "\uE8ED";

        public const string Calculator = "\uE8EE";

        public const string Wegbeschreibungen = "\uE8EF";

        public const string Bibliothek = "\uE8F0";

        public const string ChatBubbles = "\uE8F1";

        public const string PostUpdate = "\uE8F2";

        public const string NewFolder = "\uE8F3";

        public const string CalendarReply = "\uE8F4";

        public const string UnsyncFolder = "\uE8F5";

        public const string SyncFolder = "\uE8F6";

        public const string BlockContact = "\uE8F7";

        public const string SwitchApps = "\uE8F8";

        public const string AddFriend = "\uE8F9";

        public const string Accept = "\uE8FA";

        public const string GoToStart = "\uE8FB";

        public const string BulletedList = "\uE8FC";

        public const string Überprüfen = "\uE8FD";

        public const string Vorschau = "\uE8FE";

        public const string Group = "\uE8FF";

        /// <summary>
        /// ZeroBars to FourBars are 0xE902 + n for n from 0 to 4, so 3 gives E905, which is
        /// ThreeBars. Unlike SignalBars, this run includes zero. E900 and E901 have no constants.
        /// </summary>
        public const string ZeroBars = "\uE902";

        public const string OneBar = "\uE903";

        public const string TwoBars = "\uE904";

        public const string ThreeBars = "\uE905";

        public const string FourBars = "\uE906";

        public const string Welt = "\uE907";

        public const string Kommentar = "\uE908";

        public const string MusicInfo = "\uE909";

        public const string DockLeft = "\uE90A";

        public const string DockRight = "\uE90B";

        public const string DockBottom = "\uE90C";

        public const string Reparatur = "\uE90D";

        public const string Konten = "\uE90E";

        public const string DullSound = "\uE90F";

        public const string Verwalten = "\uE910";

        public const string Straße = "\uE911";

        public const string Printer3D = "\uE912";

        public const string RadioBullet = "\uE913";

        public const string Stopwatch = "\uE914";

        public const string Foto = "\uE915";

        public const string ActionCenter = "\uE916";

        public const string FullCircleMask = "\uE917";

        /// <summary>
        /// The Minimize, Maximize and Restore trio is consecutive here. Close is E8BB, so a
        /// four-button set cannot be built by stepping from ChromeMinimize.
        /// </summary>
        public const string ChromeMinimize = "\uE918";

        public const string ChromeMaximize = "\uE919";

        public const string ChromeRestore = "\uE91A";

        public const string Anmerkung = "\uE91B";

        public const string BackSpaceQWERTYSm = "\uE91C";

        public const string BackSpaceQWERTYMd = "\uE91D";

        public const string Wischen = "\uE91E";

        public const string Fingerprint = "\uE91F";

        public const string Handschrift = "\uE920";

        public const string ChromeBackToWindow = "\uE921";

        public const string ChromeFullScreen = "\uE922";

        public const string KeyboardStandard = "\uE923";

        public const string KeyboardDismiss = "\uE924";

        public const string Abgeschlossen = "\uE925";

        public const string ChromeAnnotate = "\uE926";

        public const string Label = "\uE927";

        public const string IBeam = "\uE928";

        public const string IBeamOutline = "\uE929";

        /// <summary>
        /// The four flick directions run E92A to E92D in the order Down, Up, Left, Right. That
        /// order differs from the small and medium chevrons, which go Up, Down, Left, Right.
        /// </summary>
        public const string FlickDown = "\uE92A";

        public const string FlickUp = "\uE92B";

        public const string FlickLeft = "\uE92C";

        public const string FlickRight = "\uE92D";

        public const string FeedbackApp = "\uE92E";

        public const string MusicAlbum = "\uE92F";

        public const string Streaming = "\uE930";

        public const string Code = "\uE931";

        public const string ReturnToWindow = "\uE932";

        public const string LightningBolt = "\uE933";

        public const string Info = "\uE934";

        /// <summary>
        /// The nine calculator operator constants run E935 to E93D without gaps. Calculator itself
        /// is at E8EE, outside this run.
        /// </summary>
        public const string CalculatorMultiply = "\uE935";

        public const string CalculatorAddition = "\uE936";

        public const string CalculatorSubtract = "\uE937";

        public const string CalculatorDivide = "\uE938";

        public const string CalculatorSquareroot = "\uE939";

        public const string CalculatorPercentage = "\uE93A";

        public const string CalculatorNegate = "\uE93B";

        public const string CalculatorEqualTo = "\uE93C";

        public const string CalculatorBackspace = "\uE93D";

        public const string Komponente = "\uE93E";

        public const string DMC = "\uE93F";

        public const string Andocken = "\uE940";

        public const string MultimediaDMS = "\uE941";

        public const string MultimediaDVR = "\uE942";

        public const string MultimediaPMP = "\uE943";

        public const string PrintfaxPrinterFile = "\uE944";

        public const string Sensor = "\uE945";

        public const string StorageOptical = "\uE946";

        public const string Kommunikation = "\uE947";

        public const string Headset = "\uE948";

        public const string Projector = "\uE949";

        public const string Integrität = "\uE94A";

        public const string Wire = "\uE94B";

        public const string Webcam2 = "\uE94C";

        public const string Eingabe = "\uE94D";

        public const string Maus = "\uE94E";

        public const string Smartcard = "\uE94F";

        /// <summary>
        /// SmartcardVirtual follows Smartcard at E94F, but E950 to E964 have no constants between
        /// them. Stepping past E94F therefore reaches undeclared values.
        /// </summary>
        public const string SmartcardVirtual = "\uE965";

        public const string MediaStorageTower = "\uE966";

        public const string ReturnKeySm = "\uE967";

        public const string GameConsole = "\uE968";

        public const string Network = "\uE969";

        public const string StorageNetworkWireless = "\uE96A";

        public const string StorageTape = "\uE96B";

        /// <summary>
        /// The small chevrons run E96D to E970 and the medium ones E971 to E974, both in the order
        /// Up, Down, Left, Right. So a medium chevron is its small form plus 4; for example
        /// ChevronUpSmall E96D + 4 = E971, which is ChevronUpMed.
        /// </summary>
        public const string ChevronUpSmall = "\uE96D";

        public const string ChevronDownSmall = "\uE96E";

        public const string ChevronLeftSmall = "\uE96F";

        public const string ChevronRightSmall = "\uE970";

        public const string ChevronUpMed = "\uE971";

        public const string ChevronDownMed = "\uE972";

        public const string ChevronLeftMed = "\uE973";

        public const string ChevronRightMed = "\uE974";

        public const string Devices2 = "\uE975";

        public const string ExpandTile = "\uE976";

        public const string PC1 = "\uE977";

        public const string PresenceChicklet = "\uE978";

        public const string PresenceChickletVideo = "\uE979";

        public const string Antworten = "\uE97A";

        public const string SetTile = "\uE97B";

        /// <summary>
        /// Inside this class, the simple name Type binds to this constant rather than to the
        /// framework's Type class. The typeof keyword is not affected, but a declaration such as
        /// Type t here would not compile. Such code must use global::System.Type.
        /// </summary>
        public const string Type = "\uE97C";

        public const string Koreanisch = "\uE97D";

        public const string HalfAlpha = "\uE97E";

        public const string FullAlpha = "\uE97F";

        public const string Key12On = "\uE980";

        public const string ChineseChangjie = "\uE981";

        public const string QWERTYOn = "\uE982";

        public const string QWERTYOff = "\uE983";

        public const string ChineseQuick = "\uE984";

        public const string Japanisch = "\uE985";

        public const string FullHiragana = "\uE986";

        public const string FullKatakana = "\uE987";

        public const string HalfKatakana = "\uE988";

        public const string ChineseBoPoMoFo = "\uE989";

        public const string ChinesePinyin = "\uE98A";

        public const string ConstructionCone = "\uE98F";

        public const string XboxOneConsole = "\uE990";

        /// <summary>
        /// Volume0 to Volume3 are 0xE992 + n, so level 2 gives E994, which is Volume2. Level 4
        /// would be E996, which is BatteryUnknown.
        /// </summary>
        public const string Volume0 = "\uE992";

        public const string Volume1 = "\uE993";

        public const string Volume2 = "\uE994";

        public const string Volume3 = "\uE995";

        public const string BatteryUnknown = "\uE996";

        public const string WifiAttentionOverlay = "\uE998";

        public const string Roboter = "\uE99A";

        public const string TapAndSend = "\uE9A1";

        public const string FitPage = "\uE9A6";

        /// <summary>
        /// PasswordKeyShow and PasswordKeyHide are adjacent at E9A8 and E9A9, so toggling between
        /// them is a one-step change. RevealPasswordMedium at F78D is a separate value.
        /// </summary>
        public const string PasswordKeyShow = "\uE9A8";

        public const string PasswordKeyHide = "\uE9A9";

        public const string BidiLtr = "\uE9AA";

        public const string BidiRtl = "\uE9AB";

        public const string ForwardSm = "\uE9AC";

        public const string CommaKey = "\uE9AD";

        public const string DashKey = "\uE9AE";

        public const string DullSoundKey = "\uE9AF";

        public const string HalfDullSound = "\uE9B0";

        public const string RightDoubleQuote = "\uE9B1";

        public const string LeftDoubleQuote = "\uE9B2";

        public const string PuncKeyRightBottom = "\uE9B3";

        public const string PuncKey1 = "\uE9B4";

        public const string PuncKey2 = "\uE9B5";

        public const string PuncKey3 = "\uE9B6";

        public const string PuncKey4 = "\uE9B7";

        public const string PuncKey5 = "\uE9B8";

        public const string PuncKey6 = "\uE9B9";

        /// <summary>
        /// PuncKey9 sits between PuncKey6 and PuncKey7. The rule 0xE9B3 + n holds only for 1 to 6;
        /// for example 4 gives E9B7. For 7 the same rule gives E9BA, which is PuncKey9, while
        /// PuncKey7 and PuncKey8 are E9BB and E9BC.
        /// </summary>
        public const string PuncKey9 = "\uE9BA";

        public const string PuncKey7 = "\uE9BB";

        public const string PuncKey8 = "\uE9BC";

        public const string Frigid = "\uE9CA";

        public const string Unbekannt = "\uE9CE";

        public const string AreaChart = "\uE9D2";

        public const string CheckList = "\uE9D5";

        public const string Diagnose = "\uE9D9";

        public const string Equalizer = "\uE9E9";

        public const string Prozess = "\uE9F3";

        public const string Processing = "\uE9F5";

        public const string ReportDocument = "\uE9F9";

        public const string VideoSolid = "\uEA0C";

        public const string MixedMediaBadge = "\uEA0D";

        public const string DisconnectDisplay = "\uEA14";

        public const string Shield = "\uEA18";

        public const string Info2 = "\uEA1F";

        public const string ActionCenterAsterisk = "\uEA21";

        public const string Beta = "\uEA24";

        public const string SaveCopy = "\uEA35";

        public const string Liste = "\uEA37";

        public const string Asterisk = "\uEA38";

        /// <summary>
        /// ErrorBadge at EA39 is separate from ErrorBadge12 at EDAE. The two are not adjacent and
        /// must be chosen by name.
        /// </summary>
        public const string ErrorBadge = "\uEA39";

        public const string CircleRing = "\uEA3A";

        public const string CircleFill = "\uEA3B";

        public const string MergeCall = "\uEA3C";

        public const string PrivateCall = "\uEA3D";

        public const string Record2 = "\uEA3F";

        /// <summary>
        /// A mirrored constant cannot be derived from its unmirrored one. AllApps is E71D but
        /// AllAppsMirrored is EA40; Send is E724 but SendMirrored is EA63. Code that chooses by
        /// layout direction needs both names, and several names here have no Mirrored partner at
        /// all.
        /// </summary>
        public const string AllAppsMirrored = "\uEA40";

        public const string BookmarksMirrored = "\uEA41";

        public const string BulletedListMirrored = "\uEA42";

        public const string CallForwardInternationalMirrored = "\uEA43";

        public const string CallForwardRoamingMirrored = "\uEA44";

        public const string ChromeBackMirrored = "\uEA47";

        public const string ClearSelectionMirrored = "\uEA48";

        public const string ClosePaneMirrored = "\uEA49";

        public const string ContactInfoMirrored = "\uEA4A";

        public const string DockRightMirrored = "\uEA4B";

        public const string DockLeftMirrored = "\uEA4C";

        public const string ExpandTileMirrored = "\uEA4E";

        public const string GoMirrored = "\uEA4F";

        public const string GripperResizeMirrored = "\uEA50";

        public const string HelpMirrored = "\uEA51";

        public const string ImportMirrored = "\uEA52";

        public const string ImportAllMirrored = "\uEA53";

        public const string LeaveChatMirrored = "\uEA54";

        public const string ListMirrored = "\uEA55";

        public const string MailForwardMirrored = "\uEA56";

        public const string MailReplyMirrored = "\uEA57";

        public const string MailReplyAllMirrored = "\uEA58";

        public const string OpenPaneMirrored = "\uEA5B";

        public const string OpenWithMirrored = "\uEA5C";

        public const string ParkingLocationMirrored = "\uEA5E";

        public const string ResizeMouseMediumMirrored = "\uEA5F";

        public const string ResizeMouseSmallMirrored = "\uEA60";

        public const string ResizeMouseTallMirrored = "\uEA61";

        public const string ResizeTouchNarrowerMirrored = "\uEA62";

        public const string SendMirrored = "\uEA63";

        public const string SendFillMirrored = "\uEA64";

        public const string ShowResultsMirrored = "\uEA65";

        public const string Medien = "\uEA69";

        public const string SyncError = "\uEA6A";

        public const string Devices3 = "\uEA6C";

        public const string SlowMotionOn = "\uEA79";

        public const string Lightbulb = "\uEA80";

        /// <summary>
        /// StatusCircle, StatusTriangle, StatusError and StatusWarning run EA81 to EA84. Their Left
        /// forms run EBFD to EC00 in the same order, each 0x17C higher; for example EA83 + 0x17C =
        /// EBFF, which is StatusErrorLeft.
        /// </summary>
        public const string StatusCircle = "\uEA81";

        public const string StatusTriangle = "\uEA82";

        public const string StatusError = "\uEA83";

        public const string StatusWarning = "\uEA84";

        public const string Puzzle = "\uEA86";

        public const string CalendarSolid = "\uEA89";

        public const string HomeSolid = "\uEA8A";

        public const string ParkingLocationSolid = "\uEA8B";

        public const string ContactSolid = "\uEA8C";

        public const string ConstructionSolid = "\uEA8D";

        public const string AccidentSolid = "\uEA8E";

        public const string Ringer = "\uEA8F";

        public const string PDF = "\uEA90";

        public const string ThoughtBubble = "\uEA91";

        public const string HeartBroken = "\uEA92";

        /// <summary>
        /// BatteryCharging10, BatterySaver9 and BatterySaver10 sit here, apart from the runs that
        /// start at E85A and E863. These are the values that level arithmetic on those runs misses.
        /// </summary>
        public const string BatteryCharging10 = "\uEA93";

        public const string BatterySaver9 = "\uEA94";

        public const string BatterySaver10 = "\uEA95";

        public const string CallForwardingMirrored = "\uEA97";

        public const string MultiSelectMirrored = "\uEA98";

        public const string Besen = "\uEA99";

        public const string ForwardCall = "\uEAC2";

        public const string Tracker = "\uEADF";

        public const string Markt = "\uEAFC";

        public const string PieSingle = "\uEB05";

        public const string StockDown = "\uEB0F";

        public const string StockUp = "\uEB11";

        public const string Design = "\uEB3C";

        public const string Website = "\uEB41";

        public const string Drop = "\uEB42";

        public const string Netz = "\uEB44";

        /// <summary>
        /// The solid transport and work constants run EB47 to EB4E. Their outline forms, such as
        /// Bus at E806 and Airplane at E709, are at unrelated values, so each solid form must be
        /// named.
        /// </summary>
        public const string BusSolid = "\uEB47";

        public const string FerrySolid = "\uEB48";

        public const string StartPointSolid = "\uEB49";

        public const string StopPointSolid = "\uEB4A";

        public const string EndPointSolid = "\uEB4B";

        public const string AirplaneSolid = "\uEB4C";

        public const string TrainSolid = "\uEB4D";

        public const string WorkSolid = "\uEB4E";

        public const string ReminderFill = "\uEB4F";

        public const string Erinnerung = "\uEB50";

        /// <summary>
        /// HeartFill is Heart + 1 (EB51 to EB52). HeartBroken is at EA92, so it cannot be reached
        /// by that step.
        /// </summary>
        public const string Heart = "\uEB51";

        public const string HeartFill = "\uEB52";

        public const string EthernetError = "\uEB55";

        public const string EthernetWarning = "\uEB56";

        public const string StatusConnecting1 = "\uEB57";

        public const string StatusConnecting2 = "\uEB58";

        public const string StatusUnsecure = "\uEB59";

        /// <summary>
        /// WifiError0 to WifiError4 are 0xEB5A + n, and WifiWarning0 to WifiWarning4 are 0xEB5F +
        /// n. So at the same level a warning is its error + 5; for example WifiError3 EB5D + 5 =
        /// EB62, which is WifiWarning3.
        /// </summary>
        public const string WifiError0 = "\uEB5A";

        public const string WifiError1 = "\uEB5B";

        public const string WifiError2 = "\uEB5C";

        public const string WifiError3 = "\uEB5D";

        public const string WifiError4 = "\uEB5E";

        public const string WifiWarning0 = "\uEB5F";

        public const string WifiWarning1 = "\uEB60";

        public const string WifiWarning2 = "\uEB61";

        public const string WifiWarning3 = "\uEB62";

        public const string WifiWarning4 = "\uEB63";

        public const string Devices4 = "\uEB66";

        public const string NUIIris = "\uEB67";

        public const string NUIFace = "\uEB68";

        public const string EditMirrored = "\uEB7E";

        /// <summary>
        /// The twelve constants from EB82 to EB8D alternate Hand then Action, so each Action value
        /// is its Hand value + 1. The names are not uniform, for example RollRightHandAction
        /// against RollLeftAction, so they must be spelled exactly as declared.
        /// </summary>
        public const string NUIFPStartSlideHand = "\uEB82";

        public const string NUIFPStartSlideAction = "\uEB83";

        public const string NUIFPContinueSlideHand = "\uEB84";

        public const string NUIFPContinueSlideAction = "\uEB85";

        public const string NUIFPRollRightHand = "\uEB86";

        public const string NUIFPRollRightHandAction = "\uEB87";

        public const string NUIFPRollLeftHand = "\uEB88";

        public const string NUIFPRollLeftAction = "\uEB89";

        public const string NUIFPPressHand = "\uEB8A";

        public const string NUIFPPressAction = "\uEB8B";

        public const string NUIFPPressRepeatHand = "\uEB8C";

        public const string NUIFPPressRepeatAction = "\uEB8D";

        public const string StatusErrorFull = "\uEB90";

        public const string TaskViewExpanded = "\uEB91";

        public const string Zertifikat = "\uEB95";

        /// <summary>
        /// BackSpaceQWERTYLg and ReturnKeyLg are adjacent at EB96 and EB97. Their Sm forms, E91C
        /// and E967, are not, so the pairing does not hold across sizes.
        /// </summary>
        public const string BackSpaceQWERTYLg = "\uEB96";

        public const string ReturnKeyLg = "\uEB97";

        public const string FastForward = "\uEB9D";

        public const string Rewind = "\uEB9E";

        public const string Photo2 = "\uEB9F";

        /// <summary>
        /// The three MobBattery runs are contiguous with 11 values each: plain from EBA0, charging
        /// from EBAB, saver from EBB6. So a glyph is 0xEBA0 + 11 × state + level, with level 0 to
        /// 10; for example saver 4 is EBA0 + 22 + 4 = EBBA, which is MobBatterySaver4.
        /// </summary>
        public const string MobBattery0 = "\uEBA0";

        public const string MobBattery1 = "\uEBA1";

        public const string MobBattery2 = "\uEBA2";

        public const string MobBattery3 = "\uEBA3";

        public const string MobBattery4 = "\uEBA4";

        public const string MobBattery5 = "\uEBA5";

        public const string MobBattery6 = "\uEBA6";

        public const string MobBattery7 = "\uEBA7";

        public const string MobBattery8 = "\uEBA8";

        public const string MobBattery9 = "\uEBA9";

        /// <summary>
        /// MobBattery10 at EBAA is followed directly by MobBatteryCharging0 at EBAB. A level one
        /// past 10 does not fail; it shows a charging glyph. MobBatteryUnknown is outside the runs,
        /// at EC02.
        /// </summary>
        public const string MobBattery10 = "\uEBAA";

        public const string MobBatteryCharging0 = "\uEBAB";

        public const string MobBatteryCharging1 = "\uEBAC";

        public const string MobBatteryCharging2 = "\uEBAD";

        public const string MobBatteryCharging3 = "\uEBAE";

        public const string MobBatteryCharging4 = "\uEBAF";

        public const string MobBatteryCharging5 = "\uEBB0";

        public const string MobBatteryCharging6 = "\uEBB1";

        public const string MobBatteryCharging7 = "\uEBB2";

        public const string MobBatteryCharging8 = "\uEBB3";

        public const string MobBatteryCharging9 = "\uEBB4";

        public const string MobBatteryCharging10 = "\uEBB5";

        public const string MobBatterySaver0 = "\uEBB6";

        public const string MobBatterySaver1 = "\uEBB7";

        public const string MobBatterySaver2 = "\uEBB8";

        public const string MobBatterySaver3 = "\uEBB9";

        public const string MobBatterySaver4 = "\uEBBA";

        public const string MobBatterySaver5 = "\uEBBB";

        public const string MobBatterySaver6 = "\uEBBC";

        public const string MobBatterySaver7 = "\uEBBD";

        public const string MobBatterySaver8 = "\uEBBE";

        public const string MobBatterySaver9 = "\uEBBF";

        public const string MobBatterySaver10 = "\uEBC0";

        public const string DictionaryCloud = "\uEBC3";

        public const string ResetDrive = "\uEBC4";

        public const string VolumeBars = "\uEBC5";

        public const string Projekt = "\uEBC6";

        public const string AdjustHologram = "\uEBD2";

        /// <summary>
        /// WifiCall0 to WifiCall4 are 0xEBD5 + n. WifiCallBars sits just below them at EBD4, so a
        /// level of -1 would land on it instead of failing.
        /// </summary>
        public const string WifiCallBars = "\uEBD4";

        public const string WifiCall0 = "\uEBD5";

        public const string WifiCall1 = "\uEBD6";

        public const string WifiCall2 = "\uEBD7";

        public const string WifiCall3 = "\uEBD8";

        public const string WifiCall4 = "\uEBD9";

        public const string Familie = "\uEBDA";

        public const string LockFeedback = "\uEBDB";

        public const string DeviceDiscovery = "\uEBDE";

        public const string WindDirection = "\uEBE6";

        /// <summary>
        /// RightArrowKeyTime0 appears here in code-point order, far from its siblings at E846 to
        /// E84F.
        /// </summary>
        public const string RightArrowKeyTime0 = "\uEBE7";

        public const string Bug = "\uEBE8";

        public const string TabletMode = "\uEBFC";

        /// <summary>
        /// These four Left forms mirror the order of StatusCircle to StatusWarning.
        /// StatusWarningLeft reaches EC00, which is why this run crosses into the EC block.
        /// </summary>
        public const string StatusCircleLeft = "\uEBFD";

        public const string StatusTriangleLeft = "\uEBFE";

        public const string StatusErrorLeft = "\uEBFF";

        public const string StatusWarningLeft = "\uEC00";

        public const string MobBatteryUnknown = "\uEC02";

        public const string NetworkTower = "\uEC05";

        public const string CityNext = "\uEC06";

        public const string CityNext2 = "\uEC07";

        public const string Courthouse = "\uEC08";

        public const string Lebensmittel = "\uEC09";

        public const string Sustainable = "\uEC0A";

        public const string BuildingEnergy = "\uEC0B";

        public const string ToggleFilled = "\uEC11";

        public const string ToggleBorder = "\uEC12";

        public const string SliderThumb = "\uEC13";

        public const string ToggleThumb = "\uEC14";

        public const string MiracastLogoSmall = "\uEC15";

        public const string MiracastLogoLarge = "\uEC16";

        public const string PLAP = "\uEC19";

        public const string Badge = "\uEC1B";

        public const string SignalRoaming = "\uEC1E";

        public const string MobileLocked = "\uEC20";

        public const string InsiderHubApp = "\uEC24";

        public const string PersonalFolder = "\uEC25";

        public const string Heimnetzgruppe = "\uEC26";

        public const string MyNetwork = "\uEC27";

        public const string KeyboardFull = "\uEC31";

        public const string Cafe = "\uEC32";

        /// <summary>
        /// MobSignal1 to MobSignal5 are 0xEC36 + n, and MobWifi1 to MobWifi4 follow at EC3C to
        /// EC3F. A signal level of 6 therefore gives MobWifi1, not an error. Each MobWifiWarning n
        /// is MobWifi n + 0x837; for example EC3C + 0x837 = F473.
        /// </summary>
        public const string MobSignal1 = "\uEC37";

        public const string MobSignal2 = "\uEC38";

        public const string MobSignal3 = "\uEC39";

        public const string MobSignal4 = "\uEC3A";

        public const string MobSignal5 = "\uEC3B";

        public const string MobWifi1 = "\uEC3C";

        public const string MobWifi2 = "\uEC3D";

        public const string MobWifi3 = "\uEC3E";

        public const string MobWifi4 = "\uEC3F";

        public const string MobAirplane = "\uEC40";

        public const string MobBluetooth = "\uEC41";

        public const string MobActionCenter = "\uEC42";

        public const string MobLocation = "\uEC43";

        public const string MobWifiHotspot = "\uEC44";

        public const string LanguageJpn = "\uEC45";

        public const string MobQuietHours = "\uEC46";

        public const string MobDrivingMode = "\uEC47";

        public const string SpeedOff = "\uEC48";

        public const string SpeedMedium = "\uEC49";

        public const string SpeedHigh = "\uEC4A";

        public const string ThisPC = "\uEC4E";

        public const string MusicNote = "\uEC4F";

        public const string FileExplorer = "\uEC50";

        public const string FileExplorerApp = "\uEC51";

        public const string LeftArrowKeyTime0 = "\uEC52";

        /// <summary>
        /// MicOff, MicSleep and MicError are E C54 to EC56, while MicOn and MicClipping are EC71
        /// and EC72, and MicOff2 is F781. An on/off toggle therefore needs two named constants, not
        /// one value plus a step.
        /// </summary>
        public const string MicOff = "\uEC54";

        public const string MicSleep = "\uEC55";

        public const string MicError = "\uEC56";

        public const string PlaybackRate1x = "\uEC57";

        public const string PlaybackRateOther = "\uEC58";

        public const string CashDrawer = "\uEC59";

        public const string BarcodeScanner = "\uEC5A";

        public const string ReceiptPrinter = "\uEC5B";

        public const string MagStripeReader = "\uEC5C";

        public const string CompletedSolid = "\uEC61";

        public const string CompanionApp = "\uEC64";

        public const string Favicon2 = "\uEC6C";

        public const string SwipeRevealArt = "\uEC6D";

        public const string MicOn = "\uEC71";

        public const string MicClipping = "\uEC72";

        public const string TabletSelected = "\uEC74";

        public const string MobileSelected = "\uEC75";

        public const string LaptopSelected = "\uEC76";

        public const string TVMonitorSelected = "\uEC77";

        public const string DeveloperTools = "\uEC7A";

        public const string MobCallForwarding = "\uEC7E";

        public const string MobCallForwardingMirrored = "\uEC7F";

        public const string BodyCam = "\uEC80";

        public const string PoliceCar = "\uEC81";

        public const string Draw = "\uEC87";

        public const string DrawSolid = "\uEC88";

        public const string LowerBrightness = "\uEC8A";

        public const string ScrollUpDown = "\uEC8F";

        /// <summary>
        /// Inside this class, the simple name DateTime binds to this string constant. DateTime.Now
        /// written in here would look for a member of string and fail to compile. Such code must
        /// use global::System.DateTime.
        /// </summary>
        public const string DateTime = "\uEC92";

        public const string Kacheln = "\uECA5";

        public const string PartyLeader = "\uECA7";

        public const string AppIconDefault = "\uECAA";

        public const string Calories = "\uECAD";

        /// <summary>
        /// BandBattery0 to BandBattery6 are 0xECB9 + n, which gives only seven levels against
        /// eleven for the MobBattery runs. A 0 to 10 level cannot index this run directly: 0xECB9 +
        /// 7 = ECC0, which has no constant.
        /// </summary>
        public const string BandBattery0 = "\uECB9";

        public const string BandBattery1 = "\uECBA";

        public const string BandBattery2 = "\uECBB";

        public const string BandBattery3 = "\uECBC";

        public const string BandBattery4 = "\uECBD";

        public const string BandBattery5 = "\uECBE";

        public const string BandBattery6 = "\uECBF";

        public const string AddSurfaceHub = "\uECC4";

        public const string DevUpdate = "\uECC5";

        public const string Einheit = "\uECC6";

        public const string AddTo = "\uECC8";

        public const string RemoveFrom = "\uECC9";

        public const string RadioBtnOff = "\uECCA";

        public const string RadioBtnOn = "\uECCB";

        public const string RadioBullet2 = "\uECCC";

        public const string ExploreContent = "\uECCD";

        public const string Blocked2 = "\uECE4";

        public const string ScrollMode = "\uECE7";

        public const string ZoomMode = "\uECE8";

        public const string PanMode = "\uECE9";

        public const string VerkabeltUSB = "\uECF0";

        public const string WirelessUSB = "\uECF1";

        public const string USBSafeConnect = "\uECF3";

        public const string ActionCenterNotificationMirrored = "\uED0C";

        public const string ActionCenterMirrored = "\uED0D";

        public const string SubscriptionAdd = "\uED0E";

        public const string ResetDevice = "\uED10";

        public const string SubscriptionAddMirrored = "\uED11";

        public const string QRCode = "\uED14";

        public const string Feedback = "\uED15";

        public const string Untertitel = "\uED1E";

        public const string SubtitlesAudio = "\uED1F";

        public const string OpenFolderHorizontal = "\uED25";

        public const string CalendarMirrored = "\uED28";

        /// <summary>
        /// MobeSIM, MobeSIMNoProfile, MobeSIMLocked and MobeSIMBusy run ED2A to ED2D. The eSIM
        /// forms at F61B to F61E keep the same order, each 0x8F1 higher; for example ED2C + 0x8F1 =
        /// F61D, which is eSIMLocked.
        /// </summary>
        public const string MobeSIM = "\uED2A";

        public const string MobeSIMNoProfile = "\uED2B";

        public const string MobeSIMLocked = "\uED2C";

        public const string MobeSIMBusy = "\uED2D";

        public const string SignalError = "\uED2E";

        public const string StreamingEnterprise = "\uED2F";

        /// <summary>
        /// Headphone0 to Headphone3 are 0xED30 + n. Plain Headphone is at E7F6 and is not level 0
        /// of this run.
        /// </summary>
        public const string Headphone0 = "\uED30";

        public const string Headphone1 = "\uED31";

        public const string Headphone2 = "\uED32";

        public const string Headphone3 = "\uED33";

        public const string Apps = "\uED35";

        public const string KeyboardBrightness = "\uED39";

        public const string KeyboardLowerBrightness = "\uED3A";

        public const string SkipBack10 = "\uED3C";

        public const string SkipForward30 = "\uED3D";

        public const string TreeFolderFolder = "\uED41";

        public const string TreeFolderFolderFill = "\uED42";

        public const string TreeFolderFolderOpen = "\uED43";

        public const string TreeFolderFolderOpenFill = "\uED44";

        public const string MultimediaDMP = "\uED47";

        public const string KeyboardOneHanded = "\uED4C";

        public const string Narrator = "\uED4D";

        /// <summary>
        /// The eight emoji tab constants run ED53 to ED5A. EmojiTabMoreSymbols is at F6BA, so a tab
        /// list built by stepping up from ED53 will leave it out.
        /// </summary>
        public const string EmojiTabPeople = "\uED53";

        public const string EmojiTabSmilesAnimals = "\uED54";

        public const string EmojiTabCelebrationObjects = "\uED55";

        public const string EmojiTabFoodPlants = "\uED56";

        public const string EmojiTabTransitPlaces = "\uED57";

        public const string EmojiTabSymbols = "\uED58";

        public const string EmojiTabTextSmiles = "\uED59";

        public const string EmojiTabFavorites = "\uED5A";

        public const string EmojiSwatch = "\uED5B";

        public const string ConnectApp = "\uED5C";

        public const string CompanionDeviceFramework = "\uED5D";

        public const string Lineal = "\uED5E";

        public const string FingerInking = "\uED5F";

        /// <summary>
        /// StrokeErase, PointErase and ClearAllInk run ED60 to ED62. Their Mirrored forms run EF17
        /// to EF19 in the same order, each 0x1B7 higher. PenWorkspace and PenPalette do not share
        /// that offset: EDC6 maps to EF15.
        /// </summary>
        public const string StrokeErase = "\uED60";

        public const string PointErase = "\uED61";

        public const string ClearAllInk = "\uED62";

        public const string Pencil = "\uED63";

        public const string Marker = "\uED64";

        public const string InkingCaret = "\uED65";

        public const string InkingColorOutline = "\uED66";

        public const string InkingColorFill = "\uED67";

        public const string HardDrive = "\uEDA2";

        public const string NetworkAdapter = "\uEDA3";

        public const string Touchscreen = "\uEDA4";

        public const string NetworkPrinter = "\uEDA5";

        public const string CloudPrinter = "\uEDA6";

        public const string KeyboardShortcut = "\uEDA7";

        public const string BrushSize = "\uEDA8";

        public const string NarratorForward = "\uEDA9";

        public const string NarratorForwardMirrored = "\uEDAA";

        /// <summary>
        /// The Badge12 run covers EDAB to EDB5, but EDB2 has no constant, so MailBadge12 is
        /// ErrorBadge12 + 5, not + 4. QuietHoursBadge12 and DefenderBadge12 are outside this run,
        /// at F0CE and F0FB.
        /// </summary>
        public const string SyncBadge12 = "\uEDAB";

        public const string RingerBadge12 = "\uEDAC";

        public const string AsteriskBadge12 = "\uEDAD";

        public const string ErrorBadge12 = "\uEDAE";

        public const string CircleRingBadge12 = "\uEDAF";

        public const string CircleFillBadge12 = "\uEDB0";

        public const string ImportantBadge12 = "\uEDB1";

        public const string MailBadge12 = "\uEDB3";

        public const string PauseBadge12 = "\uEDB4";

        public const string PlayBadge12 = "\uEDB5";

        public const string PenWorkspace = "\uEDC6";

        public const string CaretRight8 = "\uEDD6";

        /// <summary>
        /// The solid 8 carets run EDD9 to EDDC in the order Left, Right, Up, Down. CaretRight8
        /// alone sits at EDD6, with EDD7 and EDD8 undeclared.
        /// </summary>
        public const string CaretLeftSolid8 = "\uEDD9";

        public const string CaretRightSolid8 = "\uEDDA";

        public const string CaretUpSolid8 = "\uEDDB";

        public const string CaretDownSolid8 = "\uEDDC";

        public const string Durchgestrichen = "\uEDE0";

        public const string Exportieren = "\uEDE1";

        public const string ExportMirrored = "\uEDE2";

        public const string ButtonMenu = "\uEDE3";

        public const string CloudSearch = "\uEDE4";

        public const string PinyinIMELogo = "\uEDE5";

        public const string CalligraphyPen = "\uEDFB";

        public const string ReplyMirrored = "\uEE35";

        public const string LockscreenDesktop = "\uEE3F";

        public const string TaskViewSettings = "\uEE40";

        public const string MiniExpand2Mirrored = "\uEE47";

        public const string MiniContract2Mirrored = "\uEE49";

        public const string Play36 = "\uEE4A";

        public const string PenPalette = "\uEE56";

        public const string GuestUser = "\uEE57";

        public const string SettingsBattery = "\uEE63";

        public const string TaskbarPhone = "\uEE64";

        public const string LockScreenGlance = "\uEE65";

        public const string GenericScan = "\uEE6F";

        public const string ImageExport = "\uEE71";

        public const string WifiEthernet = "\uEE77";

        public const string ActionCenterQuiet = "\uEE79";

        public const string ActionCenterQuietNotification = "\uEE7A";

        public const string TrackersMirrored = "\uEE92";

        public const string DateTimeMirrored = "\uEE93";

        public const string Wheel = "\uEE94";

        public const string VirtualMachineGroup = "\uEEA3";

        public const string ButtonView2 = "\uEECA";

        /// <summary>
        /// PenWorkspaceMirrored and PenPaletteMirrored are adjacent here, although their unmirrored
        /// forms, EDC6 and EE56, are far apart.
        /// </summary>
        public const string PenWorkspaceMirrored = "\uEF15";

        public const string PenPaletteMirrored = "\uEF16";

        public const string StrokeEraseMirrored = "\uEF17";

        public const string PointEraseMirrored = "\uEF18";

        public const string ClearAllInkMirrored = "\uEF19";

        public const string BackgroundToggle = "\uEF1F";

        public const string Marquee = "\uEF20";

        /// <summary>
        /// The contrast chrome buttons go Close, Minimize, Maximize, Restore at EF2C to EF2F, so
        /// Restore is Close + 3. Contrast forms of Back, BackToWindow, FullScreen and Annotate are
        /// in the F0D5 to F0F9 range instead.
        /// </summary>
        public const string ChromeCloseContrast = "\uEF2C";

        public const string ChromeMinimizeContrast = "\uEF2D";

        public const string ChromeMaximizeContrast = "\uEF2E";

        public const string ChromeRestoreContrast = "\uEF2F";

        public const string TrafficLight = "\uEF31";

        public const string Wiedergabe = "\uEF3B";

        public const string Eyedropper = "\uEF3C";

        public const string LineDisplay = "\uEF3D";

        public const string PINPad = "\uEF3E";

        public const string SignatureCapture = "\uEF3F";

        public const string ChipCardCreditCardReader = "\uEF40";

        public const string PlayerSettings = "\uEF58";

        public const string LandscapeOrientation = "\uEF6B";

        public const string Ablauf = "\uEF90";

        public const string Touchpad = "\uEFA5";

        public const string Speech = "\uEFA9";

        public const string KnowledgeArticle = "\uF000";

        public const string Beziehung = "\uF003";

        public const string DefaultAPN = "\uF080";

        public const string UserAPN = "\uF081";

        public const string DoublePinyin = "\uF085";

        public const string BlueLight = "\uF08C";

        /// <summary>
        /// The face buttons run F093 to F096 in the order A, B, Y, X. Turning a letter into a glyph
        /// by its alphabet position would swap X and Y: 0xF093 + 2 is ButtonY.
        /// </summary>
        public const string ButtonA = "\uF093";

        public const string ButtonB = "\uF094";

        public const string ButtonY = "\uF095";

        public const string ButtonX = "\uF096";

        /// <summary>
        /// The 8 arrows go Up, Down, Right, Left from F0AD to F0B0. This is a third direction
        /// order, alongside the solid carets (Left, Right, Up, Down) and the chevrons (Up, Down,
        /// Left, Right), so direction tables cannot be shared between these sets.
        /// </summary>
        public const string ArrowUp8 = "\uF0AD";

        public const string ArrowDown8 = "\uF0AE";

        public const string ArrowRight8 = "\uF0AF";

        public const string ArrowLeft8 = "\uF0B0";

        public const string QuarentinedItems = "\uF0B2";

        public const string QuarentinedItemsMirrored = "\uF0B3";

        public const string Protractor = "\uF0B4";

        public const string ChecklistMirrored = "\uF0B5";

        public const string StatusCircle7 = "\uF0B6";

        public const string StatusCheckmark7 = "\uF0B7";

        public const string StatusErrorCircle7 = "\uF0B8";

        public const string Verbunden = "\uF0B9";

        public const string PencilFill = "\uF0C6";

        public const string CalligraphyFill = "\uF0C7";

        public const string QuarterStarLeft = "\uF0CA";

        public const string QuarterStarRight = "\uF0CB";

        public const string ThreeQuarterStarLeft = "\uF0CC";

        public const string ThreeQuarterStarRight = "\uF0CD";

        public const string QuietHoursBadge12 = "\uF0CE";

        public const string BackMirrored = "\uF0D2";

        public const string ForwardMirrored = "\uF0D3";

        public const string ChromeBackContrast = "\uF0D5";

        public const string ChromeBackContrastMirrored = "\uF0D6";

        public const string ChromeBackToWindowContrast = "\uF0D7";

        public const string ChromeFullScreenContrast = "\uF0D8";

        public const string GridView = "\uF0E2";

        public const string ClipboardList = "\uF0E3";

        public const string ClipboardListMirrored = "\uF0E4";

        public const string OutlineQuarterStarLeft = "\uF0E5";

        public const string OutlineQuarterStarRight = "\uF0E6";

        public const string OutlineHalfStarLeft = "\uF0E7";

        public const string OutlineHalfStarRight = "\uF0E8";

        public const string OutlineThreeQuarterStarLeft = "\uF0E9";

        public const string OutlineThreeQuarterStarRight = "\uF0EA";

        /// <summary>
        /// SpatialVolume0 to SpatialVolume3 mirror Volume0 to Volume3, each 0x759 higher; for
        /// example E994 + 0x759 = F0ED, which is SpatialVolume2.
        /// </summary>
        public const string SpatialVolume0 = "\uF0EB";

        public const string SpatialVolume1 = "\uF0EC";

        public const string SpatialVolume2 = "\uF0ED";

        public const string SpatialVolume3 = "\uF0EE";

        public const string ApplicationGuard = "\uF0EF";

        public const string OutlineStarLeftHalf = "\uF0F7";

        public const string OutlineStarRightHalf = "\uF0F8";

        public const string ChromeAnnotateContrast = "\uF0F9";

        public const string DefenderBadge12 = "\uF0FB";

        public const string DetachablePC = "\uF103";

        public const string LeftStick = "\uF108";

        public const string RightStick = "\uF109";

        public const string TriggerLeft = "\uF10A";

        public const string TriggerRight = "\uF10B";

        public const string BumperLeft = "\uF10C";

        public const string BumperRight = "\uF10D";

        public const string Dpad = "\uF10E";

        public const string EnglishPunctuation = "\uF110";

        public const string ChinesePunctuation = "\uF111";

        public const string HMD = "\uF119";

        public const string CtrlSpatialRight = "\uF11B";

        public const string PaginationDotOutline10 = "\uF126";

        public const string PaginationDotSolid10 = "\uF127";

        public const string StrokeErase2 = "\uF128";

        public const string SmallErase = "\uF129";

        public const string LargeErase = "\uF12A";

        public const string FolderHorizontal = "\uF12B";

        public const string MicrophoneListening = "\uF12E";

        public const string StatusExclamationCircle7 = "\uF12F";

        public const string Video360 = "\uF131";

        public const string GiftboxOpen = "\uF133";

        /// <summary>
        /// The layered status parts from F136 to F143 are consecutive constants. They are separate
        /// characters, so combining them means drawing several strings, not choosing one.
        /// </summary>
        public const string StatusCircleOuter = "\uF136";

        public const string StatusCircleInner = "\uF137";

        public const string StatusCircleRing = "\uF138";

        public const string StatusTriangleOuter = "\uF139";

        public const string StatusTriangleInner = "\uF13A";

        public const string StatusTriangleExclamation = "\uF13B";

        public const string StatusCircleExclamation = "\uF13C";

        public const string StatusCircleErrorX = "\uF13D";

        public const string StatusCircleCheckmark = "\uF13E";

        public const string StatusCircleInfo = "\uF13F";

        public const string StatusCircleBlock = "\uF140";

        public const string StatusCircleBlock2 = "\uF141";

        public const string StatusCircleQuestionMark = "\uF142";

        public const string StatusCircleSync = "\uF143";

        /// <summary>
        /// Dial1 to Dial16 are 0xF145 + n; for example 16 gives F155. DialShape1 follows directly
        /// at F156, so n = 17 gives a DialShape rather than an error.
        /// </summary>
        public const string Dial1 = "\uF146";

        public const string Dial2 = "\uF147";

        public const string Dial3 = "\uF148";

        public const string Dial4 = "\uF149";

        public const string Dial5 = "\uF14A";

        public const string Dial6 = "\uF14B";

        public const string Dial7 = "\uF14C";

        public const string Dial8 = "\uF14D";

        public const string Dial9 = "\uF14E";

        public const string Dial10 = "\uF14F";

        public const string Dial11 = "\uF150";

        public const string Dial12 = "\uF151";

        public const string Dial13 = "\uF152";

        public const string Dial14 = "\uF153";

        public const string Dial15 = "\uF154";

        public const string Dial16 = "\uF155";

        public const string DialShape1 = "\uF156";

        public const string DialShape2 = "\uF157";

        public const string DialShape3 = "\uF158";

        public const string DialShape4 = "\uF159";

        public const string TollSolid = "\uF161";

        public const string TrafficCongestionSolid = "\uF163";

        public const string ExploreContentSingle = "\uF164";

        public const string CollapseContent = "\uF165";

        public const string CollapseContentSingle = "\uF166";

        public const string InfoSolid = "\uF167";

        public const string GroupList = "\uF168";

        public const string CaretBottomRightSolidCenter8 = "\uF169";

        public const string ProgressRingDots = "\uF16A";

        /// <summary>
        /// The size-14 checkbox constants run F16B to F16E, apart from the unsized checkbox run at
        /// E739 to E73D.
        /// </summary>
        public const string Checkbox14 = "\uF16B";

        public const string CheckboxComposite14 = "\uF16C";

        public const string CheckboxIndeterminateCombo14 = "\uF16D";

        public const string CheckboxIndeterminateCombo = "\uF16E";

        public const string StatusPause7 = "\uF175";

        public const string CharacterAppearance = "\uF17F";

        public const string Lexikon = "\uF180";

        public const string ScreenTime = "\uF182";

        public const string HeadlessDevice = "\uF191";

        public const string NetworkSharing = "\uF193";

        public const string EyeGaze = "\uF19D";

        public const string ToggleLeft = "\uF19E";

        public const string ToggleRight = "\uF19F";

        public const string WindowsInsider = "\uF1AD";

        public const string ChromeSwitch = "\uF1CB";

        public const string ChromeSwitchContast = "\uF1CC";

        /// <summary>
        /// StatusCheckmarkLeft is StatusCheckmark + 1, and the same holds for StatusInfo and
        /// StatusInfoLeft at F3CC and F3CD. This differs from the 0x17C gap between StatusCircle
        /// and StatusCircleLeft.
        /// </summary>
        public const string StatusCheckmark = "\uF1D8";

        public const string StatusCheckmarkLeft = "\uF1D9";

        public const string KeyboardLeftAligned = "\uF20C";

        public const string KeyboardRightAligned = "\uF20D";

        public const string KeyboardSettings = "\uF210";

        public const string NetworkPhysical = "\uF211";

        public const string IoT = "\uF22C";

        public const string UnknownMirrored = "\uF22C";

        public const string ViewDashboard = "\uF246";

        public const string ExploitProtectionSettings = "\uF259";

        public const string KeyboardNarrow = "\uF260";

        public const string Keyboard12Key = "\uF261";

        public const string KeyboardDock = "\uF26B";

        public const string KeyboardUndock = "\uF26C";

        public const string KeyboardLeftDock = "\uF26D";

        public const string KeyboardRightDock = "\uF26E";

        public const string Ear = "\uF270";

        public const string PointerHand = "\uF271";

        public const string Bullseye = "\uF272";

        public const string LocaleLanguage = "\uF2B7";

        public const string PassiveAuthentication = "\uF32A";

        public const string ColorSolid = "\uF354";

        /// <summary>
        /// NetworkOffline, NetworkConnected and NetworkConnectedCheckmark are consecutive at F384
        /// to F386. A three-state connection value can therefore be added to F384.
        /// </summary>
        public const string NetworkOffline = "\uF384";

        public const string NetworkConnected = "\uF385";

        public const string NetworkConnectedCheckmark = "\uF386";

        public const string SignOut = "\uF3B1";

        public const string StatusInfo = "\uF3CC";

        public const string StatusInfoLeft = "\uF3CD";

        public const string NearbySharing = "\uF3E2";

        public const string CtrlSpatialLeft = "\uF3E7";

        public const string InteractiveDashboard = "\uF404";

        public const string ClippingTool = "\uF406";

        public const string RechteckigerClipping = "\uF407";

        public const string FreeFormClipping = "\uF408";

        public const string CopyTo = "\uF413";

        public const string DynamicLock = "\uF439";

        public const string PenTips = "\uF45E";

        public const string PenTipsMirrored = "\uF45F";

        public const string HWPJoin = "\uF460";

        public const string HWPInsert = "\uF461";

        public const string HWPStrikeThrough = "\uF462";

        public const string HWPScratchOut = "\uF463";

        public const string HWPSplit = "\uF464";

        public const string HWPNewLine = "\uF465";

        public const string HWPOverwrite = "\uF466";

        public const string MobWifiWarning1 = "\uF473";

        public const string MobWifiWarning2 = "\uF474";

        public const string MobWifiWarning3 = "\uF475";

        public const string MobWifiWarning4 = "\uF476";

        public const string Globe2 = "\uF49A";

        public const string SpecialEffectSize = "\uF4A5";

        public const string GIF = "\uF4A9";

        public const string Sticker2 = "\uF4AA";

        public const string SurfaceHubSelected = "\uF4BE";

        public const string HoloLensSelected = "\uF4BF";

        public const string Earbud = "\uF4C0";

        public const string MixVolumes = "\uF4C3";

        public const string Safe = "\uF540";

        public const string LaptopSecure = "\uF552";

        public const string PrintDefault = "\uF56D";

        public const string PageMirrored = "\uF56E";

        public const string LandscapeOrientationMirrored = "\uF56F";

        public const string ColorOff = "\uF570";

        public const string PrintAllPages = "\uF571";

        public const string PrintCustomRange = "\uF572";

        /// <summary>
        /// The margins go Narrow, Normal, Moderate, Wide, first for portrait at F573 to F576 and
        /// then for landscape at F577 to F57A. So a landscape margin is its portrait form + 4; for
        /// example F575 + 4 = F579, which is PageMarginLandscapeModerate.
        /// </summary>
        public const string PageMarginPortraitNarrow = "\uF573";

        public const string PageMarginPortraitNormal = "\uF574";

        public const string PageMarginPortraitModerate = "\uF575";

        public const string PageMarginPortraitWide = "\uF576";

        public const string PageMarginLandscapeNarrow = "\uF577";

        public const string PageMarginLandscapeNormal = "\uF578";

        public const string PageMarginLandscapeModerate = "\uF579";

        public const string PageMarginLandscapeWide = "\uF57A";

        public const string CollateLandscape = "\uF57B";

        public const string CollatePortrait = "\uF57C";

        public const string CollatePortraitSeparated = "\uF57D";

        /// <summary>
        /// Each duplex glyph is followed by its Mirrored form at + 1, and the portrait block
        /// repeats the landscape block 6 higher. For example DuplexLandscapeTwoSidedLongEdge F580 +
        /// 6 = F586, which is DuplexPortraitTwoSidedLongEdge.
        /// </summary>
        public const string DuplexLandscapeOneSided = "\uF57E";

        public const string DuplexLandscapeOneSidedMirrored = "\uF57F";

        public const string DuplexLandscapeTwoSidedLongEdge = "\uF580";

        public const string DuplexLandscapeTwoSidedLongEdgeMirrored = "\uF581";

        public const string DuplexLandscapeTwoSidedShortEdge = "\uF582";

        public const string DuplexLandscapeTwoSidedShortEdgeMirrored = "\uF583";

        public const string DuplexPortraitOneSided = "\uF584";

        public const string DuplexPortraitOneSidedMirrored = "\uF585";

        public const string DuplexPortraitTwoSidedLongEdge = "\uF586";

        public const string DuplexPortraitTwoSidedLongEdgeMirrored = "\uF587";

        public const string DuplexPortraitTwoSidedShortEdge = "\uF588";

        public const string DuplexPortraitTwoSidedShortEdgeMirrored = "\uF589";

        /// <summary>
        /// The five PPS constants here mix orientations (One Landscape, Two Landscape, Two
        /// Portrait, Four Landscape, Four Portrait). PPSOnePortrait is apart at F5AD, so this run
        /// is not a full orientation grid.
        /// </summary>
        public const string PPSOneLandscape = "\uF58A";

        public const string PPSTwoLandscape = "\uF58B";

        public const string PPSTwoPortrait = "\uF58C";

        public const string PPSFourLandscape = "\uF58D";

        public const string PPSFourPortrait = "\uF58E";

        /// <summary>
        /// After HolePunchOff, the portrait sides run Left, Right, Top, Bottom at F590 to F593, and
        /// landscape repeats them 4 higher. For example HolePunchPortraitTop F592 + 4 = F596.
        /// </summary>
        public const string HolePunchOff = "\uF58F";

        public const string HolePunchPortraitLeft = "\uF590";

        public const string HolePunchPortraitRight = "\uF591";

        public const string HolePunchPortraitTop = "\uF592";

        public const string HolePunchPortraitBottom = "\uF593";

        public const string HolePunchLandscapeLeft = "\uF594";

        public const string HolePunchLandscapeRight = "\uF595";

        public const string HolePunchLandscapeTop = "\uF596";

        public const string HolePunchLandscapeBottom = "\uF597";

        /// <summary>
        /// The stapling corners are not ordered the same way in both orientations. Portrait lists
        /// TopLeft, TopRight, BottomRight, with BottomLeft apart at F5AE. Landscape lists TopLeft,
        /// TopRight, BottomLeft, BottomRight at F5A1 to F5A4. So no single offset maps portrait to
        /// landscape.
        /// </summary>
        public const string StaplingOff = "\uF598";

        public const string StaplingPortraitTopLeft = "\uF599";

        public const string StaplingPortraitTopRight = "\uF59A";

        public const string StaplingPortraitBottomRight = "\uF59B";

        public const string StaplingPortraitTwoLeft = "\uF59C";

        public const string StaplingPortraitTwoRight = "\uF59D";

        public const string StaplingPortraitTwoTop = "\uF59E";

        public const string StaplingPortraitTwoBottom = "\uF59F";

        public const string StaplingPortraitBookBinding = "\uF5A0";

        public const string StaplingLandscapeTopLeft = "\uF5A1";

        public const string StaplingLandscapeTopRight = "\uF5A2";

        public const string StaplingLandscapeBottomLeft = "\uF5A3";

        public const string StaplingLandscapeBottomRight = "\uF5A4";

        public const string StaplingLandscapeTwoLeft = "\uF5A5";

        public const string StaplingLandscapeTwoRight = "\uF5A6";

        public const string StaplingLandscapeTwoTop = "\uF5A7";

        public const string StaplingLandscapeTwoBottom = "\uF5A8";

        public const string StaplingLandscapeBookBinding = "\uF5A9";

        public const string StatusDataTransferRoaming = "\uF5AA";

        public const string MobSIMError = "\uF5AB";

        /// <summary>
        /// CollateLandscapeSeparated at F5AC is apart from CollateLandscape, CollatePortrait and
        /// CollatePortraitSeparated at F57B to F57D. The separated forms of the two orientations
        /// are therefore not adjacent.
        /// </summary>
        public const string CollateLandscapeSeparated = "\uF5AC";

        public const string PPSOnePortrait = "\uF5AD";

        /// <summary>
        /// This is the portrait bottom-left corner, declared here because of its value and not
        /// beside the other portrait corners at F599 to F59B.
        /// </summary>
        public const string StaplingPortraitBottomLeft = "\uF5AE";

        public const string PlaySolid = "\uF5B0";

        public const string RepeatOff = "\uF5E7";

        public const string Set = "\uF5ED";

        public const string SetSolid = "\uF5EE";

        public const string FuzzyReading = "\uF5EF";

        /// <summary>
        /// VerticalBattery0 to VerticalBattery10 are 0xF5F2 + n, and the charging run follows at
        /// 0xF5FD + n, 11 higher. For example charging 4 is F5FD + 4 = F601.
        /// </summary>
        public const string VerticalBattery0 = "\uF5F2";

        public const string VerticalBattery1 = "\uF5F3";

        public const string VerticalBattery2 = "\uF5F4";

        public const string VerticalBattery3 = "\uF5F5";

        public const string VerticalBattery4 = "\uF5F6";

        public const string VerticalBattery5 = "\uF5F7";

        public const string VerticalBattery6 = "\uF5F8";

        public const string VerticalBattery7 = "\uF5F9";

        public const string VerticalBattery8 = "\uF5FA";

        public const string VerticalBattery9 = "\uF5FB";

        public const string VerticalBattery10 = "\uF5FC";

        public const string VerticalBatteryCharging0 = "\uF5FD";

        public const string VerticalBatteryCharging1 = "\uF5FE";

        public const string VerticalBatteryCharging2 = "\uF5FF";

        public const string VerticalBatteryCharging3 = "\uF600";

        public const string VerticalBatteryCharging4 = "\uF601";

        public const string VerticalBatteryCharging5 = "\uF602";

        public const string VerticalBatteryCharging6 = "\uF603";

        public const string VerticalBatteryCharging7 = "\uF604";

        public const string VerticalBatteryCharging8 = "\uF605";

        public const string VerticalBatteryCharging9 = "\uF606";

        public const string VerticalBatteryCharging10 = "\uF607";

        /// <summary>
        /// VerticalBatteryUnknown directly follows VerticalBatteryCharging10. A charging level of
        /// 11 computed as 0xF5FD + 11 gives F608, the unknown glyph, and not an error.
        /// </summary>
        public const string VerticalBatteryUnknown = "\uF608";

        public const string DoublePortrait = "\uF614";

        public const string DoubleLandscape = "\uF615";

        public const string SinglePortrait = "\uF616";

        public const string SingleLandscape = "\uF617";

        public const string SIMError = "\uF618";

        public const string SIMMissing = "\uF619";

        public const string SIMLock = "\uF61A";

        /// <summary>
        /// eSIM, eSIMNoProfile, eSIMLocked and eSIMBusy follow SIMError, SIMMissing and SIMLock
        /// (F618 to F61A). Their lowercase-first names are what callers must write.
        /// </summary>
        public const string eSIM = "\uF61B";

        public const string eSIMNoProfile = "\uF61C";

        public const string eSIMLocked = "\uF61D";

        public const string eSIMBusy = "\uF61E";

        /// <summary>
        /// Each Off constant is its base + 1: NoiseCancelation F61F to F620, and MusicSharing F623
        /// to F624. F621 and F622 have no constants.
        /// </summary>
        public const string NoiseCancelation = "\uF61F";

        public const string NoiseCancelationOff = "\uF620";

        public const string MusicSharing = "\uF623";

        public const string MusicSharingOff = "\uF624";

        public const string CircleShapeSolid = "\uF63C";

        public const string CHTLanguageBar = "\uF69E";

        public const string ComposeMode = "\uF6A9";

        public const string ExpressiveInputEntry = "\uF6B8";

        public const string EmojiTabMoreSymbols = "\uF6BA";

        public const string WebSearch = "\uF6FA";

        public const string Kiosk = "\uF712";

        public const string RTTLogo = "\uF714";

        public const string VoiceCall = "\uF715";

        public const string GoToMessage = "\uF716";

        public const string ReturnToCall = "\uF71A";

        public const string StartPresenting = "\uF71C";

        public const string StopPresenting = "\uF71D";

        public const string ProductivityMode = "\uF71E";

        public const string SetHistoryStatus = "\uF738";

        public const string SetHistoryStatus2 = "\uF739";

        public const string Keyboardsettings20 = "\uF73D";

        public const string OneHandedRight20 = "\uF73E";

        public const string OneHandedLeft20 = "\uF73F";

        public const string Split20 = "\uF740";

        public const string Full20 = "\uF741";

        public const string Handwriting20 = "\uF742";

        /// <summary>
        /// Left20, Left32, Right20 and Right32 run F743 to F746, so the 32 form is the 20 form + 1.
        /// The names are spelled Cheveron here, unlike the Chevron constants, and must be written
        /// as declared.
        /// </summary>
        public const string CheveronLeft20 = "\uF743";

        public const string CheveronLeft32 = "\uF744";

        public const string CheveronRight20 = "\uF745";

        public const string CheveronRight32 = "\uF746";

        public const string MicOff2 = "\uF781";

        public const string DeliveryOptimization = "\uF785";

        public const string CancelMedium = "\uF78A";

        public const string SearchMedium = "\uF78B";

        public const string AcceptMedium = "\uF78C";

        public const string RevealPasswordMedium = "\uF78D";

        /// <summary>
        /// The seven word-editing pairs from F7AD to F7BA each put the Fill form at base + 1. The
        /// last pair orders its name words differently (OverwriteWordsFillKorean), and InstertWords
        /// is spelled as declared.
        /// </summary>
        public const string DeleteWord = "\uF7AD";

        public const string DeleteWordFill = "\uF7AE";

        public const string DeleteLines = "\uF7AF";

        public const string DeleteLinesFill = "\uF7B0";

        public const string InstertWords = "\uF7B1";

        public const string InstertWordsFill = "\uF7B2";

        public const string JoinWords = "\uF7B3";

        public const string JoinWordsFill = "\uF7B4";

        public const string OverwriteWords = "\uF7B5";

        public const string OverwriteWordsFill = "\uF7B6";

        public const string AddNewLine = "\uF7B7";

        public const string AddNewLineFill = "\uF7B8";

        public const string OverwriteWordsKorean = "\uF7B9";

        public const string OverwriteWordsFillKorean = "\uF7BA";

        public const string EducationIcon = "\uF7BB";

        public const string WindowSnipping = "\uF7ED";

        public const string VideoCapture = "\uF7EE";

        public const string StatusSecured = "\uF809";

        public const string NarratorApp = "\uF83B";

        public const string PowerButtonUpdate = "\uF83D";

        public const string RestartUpdate = "\uF83E";

        public const string UpdateStatusDot = "\uF83F";

        public const string Eject = "\uF847";

        public const string Rechtschreibung = "\uF87B";

        public const string SpellingKorean = "\uF87C";

        public const string SpellingSerbian = "\uF87D";

        public const string SpellingChinese = "\uF87E";

        public const string FolderSelect = "\uF89A";

        public const string SmartScreen = "\uF8A5";

        public const string ExploitProtection = "\uF8A6";

        public const string AddBold = "\uF8AA";

        public const string SubtractBold = "\uF8AB";

        public const string BackSolidBold = "\uF8AC";

        public const string ForwardSolidBold = "\uF8AD";

        public const string PauseBold = "\uF8AE";

        public const string ClickSolid = "\uF8AF";

        public const string SettingsSolid = "\uF8B0";

        public const string MicrophoneSolidBold = "\uF8B1";

        public const string SpeechSolidBold = "\uF8B2";

        /// <summary>
        /// This is the highest value in the list, F8B3. It is still below U+F8FF, the end of the
        /// Private Use Area, so every constant here stays inside that range.
        /// </summary>
        public const string ClickedOutLoudSolidBold = "\uF8B3";

        /// <summary>
        /// Returns the same literal on every read and has no backing field. Private Use Area code
        /// points have no standard glyphs, so the constants show these icons only in text whose
        /// font is this family. Another or misspelled family name leaves the platform to fall back
        /// to a font that generally has nothing at these code points.
        /// </summary>
        public override string FontFamily => "Segoe MDL2 Assets";

        /// <summary>
        /// The constructor sets nothing. The accessible parameterless constructor of SymbolFontBase
        /// still runs before this empty body, so any setup in the base class happens on every
        /// construction.
        /// </summary>
        public SegoeMdl2AssetsFont()
        {
        }
    }
}
