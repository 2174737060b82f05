namespace Tirescan.Gui
{
    partial class SettingsForm
    {
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsForm));
            tabPrint = new System.Windows.Forms.TabPage();
            linkGotoCustomInfoFields = new System.Windows.Forms.LinkLabel();
            groupBoxAsa = new System.Windows.Forms.GroupBox();
            checkAcceptIdFromMilanix = new System.Windows.Forms.CheckBox();
            label26 = new System.Windows.Forms.Label();
            txtMilanixDloc = new System.Windows.Forms.TextBox();
            pictureBox1 = new System.Windows.Forms.PictureBox();
            groupBox10 = new System.Windows.Forms.GroupBox();
            checkAsaExportVehicleImageToXml = new System.Windows.Forms.CheckBox();
            checkAsaExportPdf = new System.Windows.Forms.CheckBox();
            checkAsaExportRimImageToXml = new System.Windows.Forms.CheckBox();
            checkMilanixEnabled = new System.Windows.Forms.CheckBox();
            groupRentelioDeviceName = new System.Windows.Forms.GroupBox();
            tableLayoutPanel15 = new System.Windows.Forms.TableLayoutPanel();
            radioRentelioMachineName = new System.Windows.Forms.RadioButton();
            radioChooseOwnMachineName = new System.Windows.Forms.RadioButton();
            lbActualMachineName = new System.Windows.Forms.Label();
            tbOwnMachineName = new System.Windows.Forms.TextBox();
            tabMeasurement = new System.Windows.Forms.TabPage();
            gbVisualInspections = new System.Windows.Forms.GroupBox();
            visualInspectionsSettingsCtl = new VisualInspectionsSettingsCtl();
            groupBox20 = new System.Windows.Forms.GroupBox();
            tableLayoutPanel6 = new System.Windows.Forms.TableLayoutPanel();
            flowLayoutPanel26 = new System.Windows.Forms.FlowLayoutPanel();
            groupBox7 = new System.Windows.Forms.GroupBox();
            flowLayoutPanel12 = new System.Windows.Forms.FlowLayoutPanel();
            radioTreadTakeHighestDepth = new System.Windows.Forms.RadioButton();
            label79 = new System.Windows.Forms.Label();
            radioTreadTakeAvgDepth = new System.Windows.Forms.RadioButton();
            label24 = new System.Windows.Forms.Label();
            label55 = new System.Windows.Forms.Label();
            numTreadOffset = new System.Windows.Forms.NumericUpDown();
            label53 = new System.Windows.Forms.Label();
            checkEnablePlausibilityTreadCheck = new System.Windows.Forms.CheckBox();
            checkGroupBox1 = new System.Windows.Forms.GroupBox();
            flowLayoutPanel11 = new System.Windows.Forms.FlowLayoutPanel();
            radioShoulderTakeHighestDepth = new System.Windows.Forms.RadioButton();
            radioShoulderTakeAvgDepth = new System.Windows.Forms.RadioButton();
            label22 = new System.Windows.Forms.Label();
            numShoulderOffset = new System.Windows.Forms.NumericUpDown();
            label52 = new System.Windows.Forms.Label();
            checkEnablePlausibilityShoulderCheck = new System.Windows.Forms.CheckBox();
            checkEnableShoulderAreaLimiting = new System.Windows.Forms.CheckBox();
            numSectorBegin = new System.Windows.Forms.NumericUpDown();
            label60 = new System.Windows.Forms.Label();
            numSectorEnd = new System.Windows.Forms.NumericUpDown();
            label61 = new System.Windows.Forms.Label();
            helpLimitShoulderArea = new Forms.HelpButton();
            groupBox14 = new System.Windows.Forms.GroupBox();
            flowLayoutPanel24 = new System.Windows.Forms.FlowLayoutPanel();
            radioUnplausibleValuesNoNotify = new System.Windows.Forms.RadioButton();
            radioUnplausibleValuesOnlyNotify = new System.Windows.Forms.RadioButton();
            radioUnplausibleValuesVerify = new System.Windows.Forms.RadioButton();
            flowOverlayPanel1 = new Forms.FlowOverlayPanel();
            label44 = new System.Windows.Forms.Label();
            radioRoundNormal = new System.Windows.Forms.RadioButton();
            radioRoundHalfSteps = new System.Windows.Forms.RadioButton();
            checkAllowVehicleRecommendations = new System.Windows.Forms.CheckBox();
            checkAllowDisableSectors = new System.Windows.Forms.CheckBox();
            checkDotAgeCheckEnabled = new Forms.CheckGroupBox();
            flowLayoutPanel25 = new System.Windows.Forms.FlowLayoutPanel();
            lblDotAgeMarginal = new System.Windows.Forms.Label();
            numDotAgeMarginal = new Forms.NumericTextBox();
            label80 = new System.Windows.Forms.Label();
            lblDotAgeCritical = new System.Windows.Forms.Label();
            numDotAgeCritical = new Forms.NumericTextBox();
            label82 = new System.Windows.Forms.Label();
            checkShowMixedTireSetup = new Forms.CheckGroupBox();
            flowLayoutPanel30 = new System.Windows.Forms.FlowLayoutPanel();
            label81 = new System.Windows.Forms.Label();
            checkMixedTireSetupByTireSizes = new System.Windows.Forms.CheckBox();
            checkMixedTireSetupBySeasons = new System.Windows.Forms.CheckBox();
            checkMixedTireSetupByCalcTireWidth = new System.Windows.Forms.CheckBox();
            label83 = new System.Windows.Forms.Label();
            numMixedTireSetupTireWidthDeviation = new Forms.UpDownNumericTextBox();
            label84 = new System.Windows.Forms.Label();
            checkShowTreadWidths = new System.Windows.Forms.CheckBox();
            flowLayoutPanel13 = new System.Windows.Forms.FlowLayoutPanel();
            btnEditParametersets = new System.Windows.Forms.Button();
            groupOcr = new System.Windows.Forms.GroupBox();
            groupBox4 = new System.Windows.Forms.GroupBox();
            flowLayoutPanel10 = new System.Windows.Forms.FlowLayoutPanel();
            radioOcrNotShowResult = new System.Windows.Forms.RadioButton();
            radioOcrShowResultByLowPlausi = new System.Windows.Forms.RadioButton();
            radioOcrAlwaysShowResult = new System.Windows.Forms.RadioButton();
            radioOcrVerifyResult = new System.Windows.Forms.RadioButton();
            flowLayoutPanel20 = new System.Windows.Forms.FlowLayoutPanel();
            label35 = new System.Windows.Forms.Label();
            numMinPlausibility = new Forms.NumericTextBox();
            label73 = new System.Windows.Forms.Label();
            flowLayoutPanel8 = new System.Windows.Forms.FlowLayoutPanel();
            label23 = new System.Windows.Forms.Label();
            lblQcrUseCounter = new System.Windows.Forms.Label();
            label75 = new System.Windows.Forms.Label();
            btnSaveOcrLabelList = new System.Windows.Forms.Button();
            checkConfirmEveryOcrPicture = new System.Windows.Forms.CheckBox();
            checkDelayMeasureByOcr = new System.Windows.Forms.CheckBox();
            helpDelayMeasureByOcr = new Forms.HelpButton();
            checkOcrAllowApplyAxlewise = new System.Windows.Forms.CheckBox();
            checkOcrAllowApplyToAll = new System.Windows.Forms.CheckBox();
            lblFlowBreakBug = new System.Windows.Forms.Label();
            checkAutoOcrEnabled = new System.Windows.Forms.CheckBox();
            radioAutoOcrAxlewise = new System.Windows.Forms.RadioButton();
            radioAutoOcrOnlyOneTire = new System.Windows.Forms.RadioButton();
            radioAutoOcrEveryTire = new System.Windows.Forms.RadioButton();
            checkSetWinterSuitableToWinter = new System.Windows.Forms.CheckBox();
            label31 = new System.Windows.Forms.Label();
            btnAccept = new System.Windows.Forms.Button();
            panel1 = new System.Windows.Forms.Panel();
            btnResetDefault = new System.Windows.Forms.Button();
            btnOk = new System.Windows.Forms.Button();
            btnCancel = new System.Windows.Forms.Button();
            tabControl = new System.Windows.Forms.TabControl();
            tabView = new System.Windows.Forms.TabPage();
            panel10 = new System.Windows.Forms.Panel();
            groupOrders = new System.Windows.Forms.GroupBox();
            checkAutoShowUpOrderList = new System.Windows.Forms.CheckBox();
            groupStartButtonBehavior = new System.Windows.Forms.GroupBox();
            radioStartBtnFinishCreateProjectMeasure = new System.Windows.Forms.RadioButton();
            radioStartBtnFinishProject = new System.Windows.Forms.RadioButton();
            radioStartBtnFinishCreateProject = new System.Windows.Forms.RadioButton();
            groupApplication = new System.Windows.Forms.GroupBox();
            groupCustomerLogo = new System.Windows.Forms.GroupBox();
            label46 = new System.Windows.Forms.Label();
            checkShowAppHeaderLogo = new System.Windows.Forms.CheckBox();
            pbAppCustomerLogo = new System.Windows.Forms.PictureBox();
            btnBrowseAppCustomerLogo = new System.Windows.Forms.Button();
            btnRemoveAppCustomerLogo = new System.Windows.Forms.Button();
            groupOperatorPassword = new System.Windows.Forms.GroupBox();
            flowLayoutPanel7 = new System.Windows.Forms.FlowLayoutPanel();
            label28 = new System.Windows.Forms.Label();
            txtAppPassword = new System.Windows.Forms.TextBox();
            btnChangePassword = new System.Windows.Forms.Button();
            checkForbidMeasureMode = new System.Windows.Forms.CheckBox();
            checkLoginToDeleteOrder = new System.Windows.Forms.CheckBox();
            checkLoginToUpdateSoftware = new System.Windows.Forms.CheckBox();
            flowLayoutPanel9 = new System.Windows.Forms.FlowLayoutPanel();
            label34 = new System.Windows.Forms.Label();
            cboAirPressureUnit = new System.Windows.Forms.ComboBox();
            checkFullScreen = new System.Windows.Forms.CheckBox();
            checkAutoStart = new System.Windows.Forms.CheckBox();
            checkAutoUpdateSearchEnabled = new System.Windows.Forms.CheckBox();
            groupBox19 = new System.Windows.Forms.GroupBox();
            flowLayoutPanel23 = new System.Windows.Forms.FlowLayoutPanel();
            lblLanguageIcon = new System.Windows.Forms.Label();
            cboDisplayLanguage = new System.Windows.Forms.ComboBox();
            helpDisplayLanguage = new Forms.HelpButton();
            checkOutLanguageSameDisplayLanguage = new System.Windows.Forms.CheckBox();
            iconOutputLanguage = new System.Windows.Forms.Label();
            lblOutputLanguage = new System.Windows.Forms.Label();
            cboOutputLanguage = new System.Windows.Forms.ComboBox();
            helpOutputLanguage = new Forms.HelpButton();
            btnOpenTranslationTable = new System.Windows.Forms.Button();
            panel3 = new System.Windows.Forms.Panel();
            groupModules = new System.Windows.Forms.GroupBox();
            groupAdditionalModules = new System.Windows.Forms.GroupBox();
            tableLayoutPanel12 = new System.Windows.Forms.TableLayoutPanel();
            lblOcrModuleLicensed = new System.Windows.Forms.Label();
            pbAnalysisModule = new System.Windows.Forms.PictureBox();
            pbTbrModule = new System.Windows.Forms.PictureBox();
            pbMobileModule = new System.Windows.Forms.PictureBox();
            lblExtendedModule = new System.Windows.Forms.Label();
            lblAnalyseModuleLicensed = new System.Windows.Forms.Label();
            lblTbrModule = new System.Windows.Forms.Label();
            lblMobileModule = new System.Windows.Forms.Label();
            pbExtendedModule = new System.Windows.Forms.PictureBox();
            pbOcrModule = new System.Windows.Forms.PictureBox();
            flowLayoutPanel6 = new System.Windows.Forms.FlowLayoutPanel();
            label43 = new System.Windows.Forms.Label();
            lblLicenseState = new System.Windows.Forms.Label();
            linkCheckLicenseStatus = new System.Windows.Forms.LinkLabel();
            flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            btnAddLicense = new System.Windows.Forms.Button();
            btnDeactivateLicense = new System.Windows.Forms.Button();
            btnDeactivateLicenseOffline = new System.Windows.Forms.LinkLabel();
            tabExports = new System.Windows.Forms.TabPage();
            checkgbAutoExport = new Forms.CheckGroupBox();
            groupBox8 = new System.Windows.Forms.GroupBox();
            tableLayoutPanel11 = new System.Windows.Forms.TableLayoutPanel();
            label76 = new System.Windows.Forms.Label();
            txtPostProcessingDirectory = new System.Windows.Forms.TextBox();
            btnBrowsePostProcessingDir = new System.Windows.Forms.Button();
            linkOpenPostProcessingDir = new System.Windows.Forms.LinkLabel();
            checkPostProcessingEnabled = new System.Windows.Forms.CheckBox();
            groupTemporaryExport = new System.Windows.Forms.GroupBox();
            tableLayoutPanel19 = new System.Windows.Forms.TableLayoutPanel();
            groupBox9 = new System.Windows.Forms.GroupBox();
            flowLayoutPanel4 = new System.Windows.Forms.FlowLayoutPanel();
            checkTempDirCleanUpEnabled = new System.Windows.Forms.CheckBox();
            btnTempDirCleanUp = new System.Windows.Forms.Button();
            label69 = new System.Windows.Forms.Label();
            numTempDirCleanUpDuration = new Forms.NumericTextBox();
            label49 = new System.Windows.Forms.Label();
            label48 = new System.Windows.Forms.Label();
            radioTempDirDeleteWayRecycleBin = new System.Windows.Forms.RadioButton();
            radioTempDirDeleteWayFinally = new System.Windows.Forms.RadioButton();
            label56 = new System.Windows.Forms.Label();
            linkOpenExportTempDirectory = new System.Windows.Forms.LinkLabel();
            btnBrowseTempExportPath = new System.Windows.Forms.Button();
            txtExportTempDirectory = new System.Windows.Forms.TextBox();
            groupExportDirectory = new System.Windows.Forms.GroupBox();
            tableLayoutPanel8 = new System.Windows.Forms.TableLayoutPanel();
            label42 = new System.Windows.Forms.Label();
            lblExportPassword = new System.Windows.Forms.Label();
            lblExportUsername = new System.Windows.Forms.Label();
            label32 = new System.Windows.Forms.Label();
            btnBrowseExportPath = new System.Windows.Forms.Button();
            txtDefaultSavePath = new System.Windows.Forms.TextBox();
            txtExportPassword = new System.Windows.Forms.TextBox();
            txtExportUsername = new System.Windows.Forms.TextBox();
            cboExportDestType = new System.Windows.Forms.ComboBox();
            linkOpenExportDirectory = new System.Windows.Forms.LinkLabel();
            btnTestFtpConnection = new System.Windows.Forms.Button();
            checkCloseConnectionAfterExport = new System.Windows.Forms.CheckBox();
            tableLayoutPanel18 = new System.Windows.Forms.TableLayoutPanel();
            checkExportXml = new System.Windows.Forms.CheckBox();
            checkExportTreadDepthImage = new System.Windows.Forms.CheckBox();
            checkExportFalsecolor = new System.Windows.Forms.CheckBox();
            label62 = new System.Windows.Forms.Label();
            label59 = new System.Windows.Forms.Label();
            checkExportTempProjectFile = new System.Windows.Forms.CheckBox();
            checkExportProjectFile = new System.Windows.Forms.CheckBox();
            label57 = new System.Windows.Forms.Label();
            label58 = new System.Windows.Forms.Label();
            checkExportTempFalsecolor = new System.Windows.Forms.CheckBox();
            label63 = new System.Windows.Forms.Label();
            checkExportTempTreadDepthImage = new System.Windows.Forms.CheckBox();
            label64 = new System.Windows.Forms.Label();
            checkExportTempXml = new System.Windows.Forms.CheckBox();
            label65 = new System.Windows.Forms.Label();
            label66 = new System.Windows.Forms.Label();
            label67 = new System.Windows.Forms.Label();
            checkExportVehiclePhotoes = new System.Windows.Forms.CheckBox();
            checkExportTempVehiclePhotoes = new System.Windows.Forms.CheckBox();
            label68 = new System.Windows.Forms.Label();
            checkExportTirePhotoes = new System.Windows.Forms.CheckBox();
            checkExportTempTirePhotoes = new System.Windows.Forms.CheckBox();
            btnOpenXmlSettings = new System.Windows.Forms.Button();
            checkExportProtocol = new System.Windows.Forms.CheckBox();
            checkExportTempProtocol = new System.Windows.Forms.CheckBox();
            panel12 = new System.Windows.Forms.Panel();
            checkCheckFilesAfterExport = new System.Windows.Forms.CheckBox();
            checkInsertTimestampForMissingID = new System.Windows.Forms.CheckBox();
            checkExportAfterAllMeasured = new System.Windows.Forms.CheckBox();
            checkAutoPrintPrintout = new System.Windows.Forms.CheckBox();
            linkMilanixSettings = new System.Windows.Forms.LinkLabel();
            checkAsaExport = new System.Windows.Forms.CheckBox();
            groupBox6 = new System.Windows.Forms.GroupBox();
            panel11 = new System.Windows.Forms.Panel();
            checkUseCompressedGuf = new System.Windows.Forms.CheckBox();
            tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
            label11 = new System.Windows.Forms.Label();
            cboExportVersion = new System.Windows.Forms.ComboBox();
            label21 = new System.Windows.Forms.Label();
            tabInputs = new System.Windows.Forms.TabPage();
            groupDefaultCustomInfos = new System.Windows.Forms.GroupBox();
            flowLayoutPanel21 = new System.Windows.Forms.FlowLayoutPanel();
            groupCustomPropertiesProject = new System.Windows.Forms.GroupBox();
            gridCustomProjectInfos = new System.Windows.Forms.DataGridView();
            colCustomProjectInfoName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            colCustomProjectInfoType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            colCustomProjectInfoRequired = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            btnEditDefaultProjectCustomField = new System.Windows.Forms.Button();
            btnDeleteDefaultProjectCustomField = new System.Windows.Forms.Button();
            btnAddDefaultProjectCustomField = new System.Windows.Forms.Button();
            btnMoveUpDefaultProjectCustomField = new System.Windows.Forms.Button();
            btnMoveDownDefaultProjectCustomField = new System.Windows.Forms.Button();
            groupCustomPropertiesTire = new System.Windows.Forms.GroupBox();
            gridCustomTireInfos = new System.Windows.Forms.DataGridView();
            colTireCustomPropertyName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            colTireCustomPropertyType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            colTireCustomPropertyMandatoryInput = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            btnEditDefaultTireCustomField = new System.Windows.Forms.Button();
            btnDeleteDefaultTireCustomField = new System.Windows.Forms.Button();
            btnAddDefaultTireCustomField = new System.Windows.Forms.Button();
            btnMoveUpDefaultTireCustomField = new System.Windows.Forms.Button();
            btnMoveDownDefaultTireCustomField = new System.Windows.Forms.Button();
            groupTireAutocompleteList = new System.Windows.Forms.GroupBox();
            flowLayoutPanel17 = new System.Windows.Forms.FlowLayoutPanel();
            label47 = new System.Windows.Forms.Label();
            cboAutocompleteSource = new System.Windows.Forms.ComboBox();
            btnOpenAutocompleteSourceFile = new System.Windows.Forms.Button();
            btnReloadTireAutocomplete = new System.Windows.Forms.Button();
            lblTireArticleListStatus = new System.Windows.Forms.Label();
            checkAutoUpdateAutocompleteList = new System.Windows.Forms.CheckBox();
            helpAutocompleteAllowUpdate = new Forms.HelpButton();
            groupBox5 = new System.Windows.Forms.GroupBox();
            flowLayoutPanel14 = new System.Windows.Forms.FlowLayoutPanel();
            groupBox13 = new System.Windows.Forms.GroupBox();
            flowLayoutPanel15 = new System.Windows.Forms.FlowLayoutPanel();
            checkReqTireArticle = new System.Windows.Forms.CheckBox();
            linkGoToTireArticleList = new System.Windows.Forms.LinkLabel();
            checkReqTireManufacturer = new System.Windows.Forms.CheckBox();
            checkReqTireModel = new System.Windows.Forms.CheckBox();
            checkReqTireSize = new System.Windows.Forms.CheckBox();
            checkReqSpeedIndex = new System.Windows.Forms.CheckBox();
            checkReqTireLoadIndex = new System.Windows.Forms.CheckBox();
            checkReqTireDot = new System.Windows.Forms.CheckBox();
            checkReqTirePressure = new System.Windows.Forms.CheckBox();
            checkReqTireRdks = new System.Windows.Forms.CheckBox();
            checkReqTireRimType = new System.Windows.Forms.CheckBox();
            checkReqTireRimDesignation = new System.Windows.Forms.CheckBox();
            checkReqTireSeason = new System.Windows.Forms.CheckBox();
            groupBox15 = new System.Windows.Forms.GroupBox();
            flowLayoutPanel16 = new System.Windows.Forms.FlowLayoutPanel();
            checkReqVehicleId = new System.Windows.Forms.CheckBox();
            checkReqVin = new System.Windows.Forms.CheckBox();
            checkReqVehicleManufacturer = new System.Windows.Forms.CheckBox();
            checkReqVehicleModel = new System.Windows.Forms.CheckBox();
            checkReqVehicleLicensePlate = new System.Windows.Forms.CheckBox();
            checkReqVehicleMileage = new System.Windows.Forms.CheckBox();
            lblInfoImageMandatoryFields = new System.Windows.Forms.Label();
            label17 = new System.Windows.Forms.Label();
            linkGotoOperatorPassword = new System.Windows.Forms.LinkLabel();
            groupBox17 = new System.Windows.Forms.GroupBox();
            checkVerifyDot = new System.Windows.Forms.CheckBox();
            checkAllowTireSizeInputHelper = new System.Windows.Forms.CheckBox();
            checkDotOnlyAllowNumbers = new System.Windows.Forms.CheckBox();
            checkForgottenTireInputs = new System.Windows.Forms.CheckBox();
            checkShowIdChangeWarning = new System.Windows.Forms.CheckBox();
            tabOcr = new System.Windows.Forms.TabPage();
            tabPhotoes = new System.Windows.Forms.TabPage();
            groupBox16 = new System.Windows.Forms.GroupBox();
            flowLayoutPanel27 = new System.Windows.Forms.FlowLayoutPanel();
            checkTcLightingEnabled = new System.Windows.Forms.CheckBox();
            helpLightingEnabled = new Forms.HelpButton();
            btnOpenTCLightingSettings = new System.Windows.Forms.Button();
            groupCameras = new System.Windows.Forms.GroupBox();
            groupTireCamera = new System.Windows.Forms.GroupBox();
            tableLayoutPanel14 = new System.Windows.Forms.TableLayoutPanel();
            checkEnableTireCam = new System.Windows.Forms.CheckBox();
            radioUseTireIntegratedCam = new System.Windows.Forms.RadioButton();
            radioUseTireWebcam = new System.Windows.Forms.RadioButton();
            txtTireCameraName = new System.Windows.Forms.TextBox();
            btnChangeTireCam = new System.Windows.Forms.Button();
            bt_view_integrated_tire_camera = new System.Windows.Forms.Button();
            groupVehicleCamera = new System.Windows.Forms.GroupBox();
            tableLayoutPanel13 = new System.Windows.Forms.TableLayoutPanel();
            checkEnableVehicleCam = new System.Windows.Forms.CheckBox();
            radioUseVehicleIntegratedCam = new System.Windows.Forms.RadioButton();
            btnChangeVehicleCam = new System.Windows.Forms.Button();
            txtVehicleCameraName = new System.Windows.Forms.TextBox();
            radioUseVehicleWebcam = new System.Windows.Forms.RadioButton();
            bt_view_integrated_vehicle_camera = new System.Windows.Forms.Button();
            panelPhotoesAddsPosition = new System.Windows.Forms.FlowLayoutPanel();
            lblAddPhotoPosition = new System.Windows.Forms.Label();
            radioAddPhotoAtFront = new System.Windows.Forms.RadioButton();
            radioAddPhotoAtBack = new System.Windows.Forms.RadioButton();
            groupTirePhotoes = new System.Windows.Forms.GroupBox();
            flowLayoutPanel28 = new System.Windows.Forms.FlowLayoutPanel();
            checkTirePhotoesCropWheel = new System.Windows.Forms.CheckBox();
            lblCropTireInPhotoPercentage = new System.Windows.Forms.Label();
            numCropTireInPhotoPercentage = new Forms.UpDownNumericTextBox();
            lblPercentageCropTireInPhotoPercentage = new System.Windows.Forms.Label();
            checkTirePhotoesBlurBackground = new System.Windows.Forms.CheckBox();
            lblBackgroundColorOpacityPercentage = new System.Windows.Forms.Label();
            numBackgroundColorOpacityPercentage = new Forms.UpDownNumericTextBox();
            lblPercentageBackgroundColorOpacityPercentage = new System.Windows.Forms.Label();
            tabQrCode = new System.Windows.Forms.TabPage();
            groupQrCodeReader = new System.Windows.Forms.GroupBox();
            groupCustomQrConverter = new System.Windows.Forms.GroupBox();
            flowLayoutPanel5 = new System.Windows.Forms.FlowLayoutPanel();
            btnImportCustomConverter = new System.Windows.Forms.Button();
            lblQrConverterNotLoaded = new System.Windows.Forms.Label();
            lblQrConverterLoaded = new System.Windows.Forms.Label();
            lblQrConverterLoadedIcon = new System.Windows.Forms.Label();
            labelFlowBrake1 = new System.Windows.Forms.Label();
            btnOpenDirectory = new System.Windows.Forms.Button();
            lblQrConverterLocation = new System.Windows.Forms.Label();
            tableLayoutPanel9 = new System.Windows.Forms.TableLayoutPanel();
            groupBox1 = new System.Windows.Forms.GroupBox();
            flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
            label36 = new System.Windows.Forms.Label();
            label40 = new System.Windows.Forms.Label();
            checkBarcodeUseCreate = new System.Windows.Forms.CheckBox();
            label70 = new System.Windows.Forms.Label();
            checkBarcodeUseId = new System.Windows.Forms.CheckBox();
            label71 = new System.Windows.Forms.Label();
            checkBarcodeUseStart = new System.Windows.Forms.CheckBox();
            label72 = new System.Windows.Forms.Label();
            checkBarcodeUseExport = new System.Windows.Forms.CheckBox();
            checkQrAlwaysFormatted = new System.Windows.Forms.CheckBox();
            tabPageInterface = new System.Windows.Forms.TabPage();
            groupBox3 = new System.Windows.Forms.GroupBox();
            linkGotoQrSettings = new System.Windows.Forms.LinkLabel();
            groupApi = new System.Windows.Forms.GroupBox();
            tableLayoutPanel17 = new System.Windows.Forms.TableLayoutPanel();
            flowLayoutPanel22 = new System.Windows.Forms.FlowLayoutPanel();
            lblWebApiPort = new System.Windows.Forms.Label();
            numWebApiPort = new Forms.NumericTextBox();
            panel2 = new System.Windows.Forms.Panel();
            checkWebApiEnabled = new System.Windows.Forms.CheckBox();
            checkWebApiAllowNetworkAccess = new System.Windows.Forms.CheckBox();
            btnWebApiOpenHelpPage = new System.Windows.Forms.Button();
            groupTireScanMobile = new System.Windows.Forms.GroupBox();
            groupExtensions = new System.Windows.Forms.GroupBox();
            flowLayoutPanel18 = new System.Windows.Forms.FlowLayoutPanel();
            flowLayoutPanel19 = new System.Windows.Forms.FlowLayoutPanel();
            tableLayoutPanel7 = new System.Windows.Forms.TableLayoutPanel();
            btnExtensionOpenSettingsPage = new System.Windows.Forms.Button();
            lblExtensionDescription = new System.Windows.Forms.Label();
            label39 = new System.Windows.Forms.Label();
            lblExtensionVersion = new System.Windows.Forms.Label();
            label41 = new System.Windows.Forms.Label();
            lblExtensionName = new System.Windows.Forms.Label();
            label38 = new System.Windows.Forms.Label();
            lblExtensionLoaded = new System.Windows.Forms.Label();
            label30 = new System.Windows.Forms.Label();
            tabParameter = new System.Windows.Forms.TabPage();
            groupBox11 = new System.Windows.Forms.GroupBox();
            groupBox12 = new System.Windows.Forms.GroupBox();
            tableLayoutPanel10 = new System.Windows.Forms.TableLayoutPanel();
            label14 = new System.Windows.Forms.Label();
            numPlausibilityMaxTreadDelta = new System.Windows.Forms.NumericUpDown();
            label74 = new System.Windows.Forms.Label();
            numPlausibilityMaxShoulderToTreadDelta = new System.Windows.Forms.NumericUpDown();
            label77 = new System.Windows.Forms.Label();
            label78 = new System.Windows.Forms.Label();
            groupMeasuringProcess = new System.Windows.Forms.GroupBox();
            groupTireSeparation = new System.Windows.Forms.GroupBox();
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            numSeparationMinTireWidth = new System.Windows.Forms.NumericUpDown();
            label50 = new System.Windows.Forms.Label();
            label15 = new System.Windows.Forms.Label();
            numSeparationMinGabLength = new System.Windows.Forms.NumericUpDown();
            label51 = new System.Windows.Forms.Label();
            label29 = new System.Windows.Forms.Label();
            groupEnvelope = new System.Windows.Forms.GroupBox();
            tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            label19 = new System.Windows.Forms.Label();
            numStepWidthEnvelopeRadial = new System.Windows.Forms.NumericUpDown();
            label20 = new System.Windows.Forms.Label();
            numStepWidthEnvelopeAxial = new System.Windows.Forms.NumericUpDown();
            label8 = new System.Windows.Forms.Label();
            label9 = new System.Windows.Forms.Label();
            groupFilter = new System.Windows.Forms.GroupBox();
            tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            label5 = new System.Windows.Forms.Label();
            numStepWidthMedianRadial = new System.Windows.Forms.NumericUpDown();
            label6 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            numStepWidthMedianAxial = new System.Windows.Forms.NumericUpDown();
            label4 = new System.Windows.Forms.Label();
            checkAutoCutTire = new System.Windows.Forms.CheckBox();
            groupBox2 = new System.Windows.Forms.GroupBox();
            tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            label7 = new System.Windows.Forms.Label();
            numShoulderWidth = new System.Windows.Forms.NumericUpDown();
            label33 = new System.Windows.Forms.Label();
            numFlankAngle = new System.Windows.Forms.NumericUpDown();
            label2 = new System.Windows.Forms.Label();
            label10 = new System.Windows.Forms.Label();
            tabService = new System.Windows.Forms.TabPage();
            panelAdminContent = new System.Windows.Forms.Panel();
            tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            txtHardwareIdOlder = new System.Windows.Forms.TextBox();
            btnShowLicenseKey = new System.Windows.Forms.Button();
            label45 = new System.Windows.Forms.Label();
            label25 = new System.Windows.Forms.Label();
            label54 = new System.Windows.Forms.Label();
            checkEnableSequentialStackedTires = new System.Windows.Forms.CheckBox();
            txtHardwareIdOldest = new System.Windows.Forms.TextBox();
            label27 = new System.Windows.Forms.Label();
            txtLicenseKey = new System.Windows.Forms.TextBox();
            label1 = new System.Windows.Forms.Label();
            checkShowAppHeader = new System.Windows.Forms.CheckBox();
            label12 = new System.Windows.Forms.Label();
            txtHardwareId = new System.Windows.Forms.TextBox();
            label16 = new System.Windows.Forms.Label();
            checkDebugOutputEnabled = new System.Windows.Forms.CheckBox();
            label18 = new System.Windows.Forms.Label();
            cboToolbarPosition = new System.Windows.Forms.ComboBox();
            label13 = new System.Windows.Forms.Label();
            txtHardwareIdHighest = new System.Windows.Forms.TextBox();
            lblLicenseCheckTime = new System.Windows.Forms.Label();
            flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            txtLicenseCheckTime = new System.Windows.Forms.MaskedTextBox();
            btnSetLicenseCheckTime = new System.Windows.Forms.Button();
            label37 = new System.Windows.Forms.Label();
            checkEnableTestLicenseDb = new System.Windows.Forms.CheckBox();
            toolTip1 = new System.Windows.Forms.ToolTip(components);
            checkBox1 = new System.Windows.Forms.CheckBox();
            timerHighlighter = new System.Windows.Forms.Timer(components);
            tabPrint.SuspendLayout();
            groupBoxAsa.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBox1).BeginInit();
            groupBox10.SuspendLayout();
            groupRentelioDeviceName.SuspendLayout();
            tableLayoutPanel15.SuspendLayout();
            tabMeasurement.SuspendLayout();
            gbVisualInspections.SuspendLayout();
            groupBox20.SuspendLayout();
            tableLayoutPanel6.SuspendLayout();
            flowLayoutPanel26.SuspendLayout();
            groupBox7.SuspendLayout();
            flowLayoutPanel12.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)numTreadOffset).BeginInit();
            checkGroupBox1.SuspendLayout();
            flowLayoutPanel11.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)numShoulderOffset).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numSectorBegin).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numSectorEnd).BeginInit();
            groupBox14.SuspendLayout();
            flowLayoutPanel24.SuspendLayout();
            flowOverlayPanel1.SuspendLayout();
            checkDotAgeCheckEnabled.SuspendLayout();
            flowLayoutPanel25.SuspendLayout();
            checkShowMixedTireSetup.SuspendLayout();
            flowLayoutPanel30.SuspendLayout();
            flowLayoutPanel13.SuspendLayout();
            groupOcr.SuspendLayout();
            groupBox4.SuspendLayout();
            flowLayoutPanel10.SuspendLayout();
            flowLayoutPanel20.SuspendLayout();
            flowLayoutPanel8.SuspendLayout();
            panel1.SuspendLayout();
            tabControl.SuspendLayout();
            tabView.SuspendLayout();
            panel10.SuspendLayout();
            groupOrders.SuspendLayout();
            groupStartButtonBehavior.SuspendLayout();
            groupApplication.SuspendLayout();
            groupCustomerLogo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pbAppCustomerLogo).BeginInit();
            groupOperatorPassword.SuspendLayout();
            flowLayoutPanel7.SuspendLayout();
            flowLayoutPanel9.SuspendLayout();
            groupBox19.SuspendLayout();
            flowLayoutPanel23.SuspendLayout();
            panel3.SuspendLayout();
            groupModules.SuspendLayout();
            groupAdditionalModules.SuspendLayout();
            tableLayoutPanel12.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pbAnalysisModule).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pbTbrModule).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pbMobileModule).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pbExtendedModule).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pbOcrModule).BeginInit();
            flowLayoutPanel6.SuspendLayout();
            flowLayoutPanel2.SuspendLayout();
            tabExports.SuspendLayout();
            checkgbAutoExport.SuspendLayout();
            groupBox8.SuspendLayout();
            tableLayoutPanel11.SuspendLayout();
            groupTemporaryExport.SuspendLayout();
            tableLayoutPanel19.SuspendLayout();
            groupBox9.SuspendLayout();
            flowLayoutPanel4.SuspendLayout();
            groupExportDirectory.SuspendLayout();
            tableLayoutPanel8.SuspendLayout();
            tableLayoutPanel18.SuspendLayout();
            panel12.SuspendLayout();
            groupBox6.SuspendLayout();
            panel11.SuspendLayout();
            tableLayoutPanel5.SuspendLayout();
            tabInputs.SuspendLayout();
            groupDefaultCustomInfos.SuspendLayout();
            flowLayoutPanel21.SuspendLayout();
            groupCustomPropertiesProject.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)gridCustomProjectInfos).BeginInit();
            groupCustomPropertiesTire.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)gridCustomTireInfos).BeginInit();
            groupTireAutocompleteList.SuspendLayout();
            flowLayoutPanel17.SuspendLayout();
            groupBox5.SuspendLayout();
            flowLayoutPanel14.SuspendLayout();
            groupBox13.SuspendLayout();
            flowLayoutPanel15.SuspendLayout();
            groupBox15.SuspendLayout();
            flowLayoutPanel16.SuspendLayout();
            groupBox17.SuspendLayout();
            tabOcr.SuspendLayout();
            tabPhotoes.SuspendLayout();
            groupBox16.SuspendLayout();
            flowLayoutPanel27.SuspendLayout();
            groupCameras.SuspendLayout();
            groupTireCamera.SuspendLayout();
            tableLayoutPanel14.SuspendLayout();
            groupVehicleCamera.SuspendLayout();
            tableLayoutPanel13.SuspendLayout();
            panelPhotoesAddsPosition.SuspendLayout();
            groupTirePhotoes.SuspendLayout();
            flowLayoutPanel28.SuspendLayout();
            tabQrCode.SuspendLayout();
            groupQrCodeReader.SuspendLayout();
            groupCustomQrConverter.SuspendLayout();
            flowLayoutPanel5.SuspendLayout();
            groupBox1.SuspendLayout();
            flowLayoutPanel3.SuspendLayout();
            tabPageInterface.SuspendLayout();
            groupBox3.SuspendLayout();
            groupApi.SuspendLayout();
            tableLayoutPanel17.SuspendLayout();
            flowLayoutPanel22.SuspendLayout();
            panel2.SuspendLayout();
            groupTireScanMobile.SuspendLayout();
            groupExtensions.SuspendLayout();
            flowLayoutPanel18.SuspendLayout();
            tableLayoutPanel7.SuspendLayout();
            tabParameter.SuspendLayout();
            groupBox11.SuspendLayout();
            groupBox12.SuspendLayout();
            tableLayoutPanel10.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)numPlausibilityMaxTreadDelta).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numPlausibilityMaxShoulderToTreadDelta).BeginInit();
            groupMeasuringProcess.SuspendLayout();
            groupTireSeparation.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)numSeparationMinTireWidth).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numSeparationMinGabLength).BeginInit();
            groupEnvelope.SuspendLayout();
            tableLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)numStepWidthEnvelopeRadial).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numStepWidthEnvelopeAxial).BeginInit();
            groupFilter.SuspendLayout();
            tableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)numStepWidthMedianRadial).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numStepWidthMedianAxial).BeginInit();
            groupBox2.SuspendLayout();
            tableLayoutPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)numShoulderWidth).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numFlankAngle).BeginInit();
            tabService.SuspendLayout();
            panelAdminContent.SuspendLayout();
            tableLayoutPanel4.SuspendLayout();
            flowLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // tabPrint
            // 
            resources.ApplyResources(tabPrint, "tabPrint");
            tabPrint.Controls.Add(linkGotoCustomInfoFields);
            tabPrint.Name = "tabPrint";
            tabPrint.UseVisualStyleBackColor = true;
            // 
            // linkGotoCustomInfoFields
            // 
            resources.ApplyResources(linkGotoCustomInfoFields, "linkGotoCustomInfoFields");
            linkGotoCustomInfoFields.Name = "linkGotoCustomInfoFields";
            linkGotoCustomInfoFields.TabStop = true;
            linkGotoCustomInfoFields.VisitedLinkColor = System.Drawing.Color.Blue;
            linkGotoCustomInfoFields.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(linkGotoCustomInfoFields_LinkClicked);
            // 
            // groupBoxAsa
            // 
            resources.ApplyResources(groupBoxAsa, "groupBoxAsa");
            groupBoxAsa.Controls.Add(checkAcceptIdFromMilanix);
            groupBoxAsa.Controls.Add(label26);
            groupBoxAsa.Controls.Add(txtMilanixDloc);
            groupBoxAsa.Controls.Add(pictureBox1);
            groupBoxAsa.Controls.Add(groupBox10);
            groupBoxAsa.Controls.Add(checkMilanixEnabled);
            groupBoxAsa.Name = "groupBoxAsa";
            groupBoxAsa.TabStop = false;
            // 
            // checkAcceptIdFromMilanix
            // 
            resources.ApplyResources(checkAcceptIdFromMilanix, "checkAcceptIdFromMilanix");
            checkAcceptIdFromMilanix.Name = "checkAcceptIdFromMilanix";
            toolTip1.SetToolTip(checkAcceptIdFromMilanix, resources.GetString("checkAcceptIdFromMilanix.ToolTip"));
            checkAcceptIdFromMilanix.UseVisualStyleBackColor = true;
            // 
            // label26
            // 
            resources.ApplyResources(label26, "label26");
            label26.Name = "label26";
            // 
            // txtMilanixDloc
            // 
            resources.ApplyResources(txtMilanixDloc, "txtMilanixDloc");
            txtMilanixDloc.Name = "txtMilanixDloc";
            toolTip1.SetToolTip(txtMilanixDloc, resources.GetString("txtMilanixDloc.ToolTip"));
            // 
            // pictureBox1
            // 
            resources.ApplyResources(pictureBox1, "pictureBox1");
            pictureBox1.Image = Properties.Resources.MilaNix_blau;
            pictureBox1.Name = "pictureBox1";
            pictureBox1.TabStop = false;
            // 
            // groupBox10
            // 
            resources.ApplyResources(groupBox10, "groupBox10");
            groupBox10.Controls.Add(checkAsaExportVehicleImageToXml);
            groupBox10.Controls.Add(checkAsaExportPdf);
            groupBox10.Controls.Add(checkAsaExportRimImageToXml);
            groupBox10.Name = "groupBox10";
            groupBox10.TabStop = false;
            // 
            // checkAsaExportVehicleImageToXml
            // 
            resources.ApplyResources(checkAsaExportVehicleImageToXml, "checkAsaExportVehicleImageToXml");
            checkAsaExportVehicleImageToXml.Name = "checkAsaExportVehicleImageToXml";
            checkAsaExportVehicleImageToXml.UseVisualStyleBackColor = true;
            // 
            // checkAsaExportPdf
            // 
            resources.ApplyResources(checkAsaExportPdf, "checkAsaExportPdf");
            checkAsaExportPdf.Name = "checkAsaExportPdf";
            checkAsaExportPdf.UseVisualStyleBackColor = true;
            // 
            // checkAsaExportRimImageToXml
            // 
            resources.ApplyResources(checkAsaExportRimImageToXml, "checkAsaExportRimImageToXml");
            checkAsaExportRimImageToXml.Name = "checkAsaExportRimImageToXml";
            checkAsaExportRimImageToXml.UseVisualStyleBackColor = true;
            // 
            // checkMilanixEnabled
            // 
            resources.ApplyResources(checkMilanixEnabled, "checkMilanixEnabled");
            checkMilanixEnabled.Name = "checkMilanixEnabled";
            checkMilanixEnabled.UseVisualStyleBackColor = true;
            checkMilanixEnabled.CheckedChanged += checkMilanixEnabled_CheckedChanged;
            // 
            // groupRentelioDeviceName
            // 
            resources.ApplyResources(groupRentelioDeviceName, "groupRentelioDeviceName");
            groupRentelioDeviceName.Controls.Add(tableLayoutPanel15);
            groupRentelioDeviceName.Name = "groupRentelioDeviceName";
            groupRentelioDeviceName.TabStop = false;
            // 
            // tableLayoutPanel15
            // 
            resources.ApplyResources(tableLayoutPanel15, "tableLayoutPanel15");
            tableLayoutPanel15.Controls.Add(radioRentelioMachineName, 0, 0);
            tableLayoutPanel15.Controls.Add(radioChooseOwnMachineName, 0, 1);
            tableLayoutPanel15.Controls.Add(lbActualMachineName, 1, 0);
            tableLayoutPanel15.Controls.Add(tbOwnMachineName, 1, 1);
            tableLayoutPanel15.Name = "tableLayoutPanel15";
            // 
            // radioRentelioMachineName
            // 
            resources.ApplyResources(radioRentelioMachineName, "radioRentelioMachineName");
            radioRentelioMachineName.Checked = true;
            radioRentelioMachineName.Name = "radioRentelioMachineName";
            radioRentelioMachineName.TabStop = true;
            radioRentelioMachineName.UseVisualStyleBackColor = true;
            // 
            // radioChooseOwnMachineName
            // 
            resources.ApplyResources(radioChooseOwnMachineName, "radioChooseOwnMachineName");
            radioChooseOwnMachineName.Name = "radioChooseOwnMachineName";
            radioChooseOwnMachineName.UseVisualStyleBackColor = true;
            // 
            // lbActualMachineName
            // 
            resources.ApplyResources(lbActualMachineName, "lbActualMachineName");
            lbActualMachineName.ForeColor = System.Drawing.Color.FromArgb(80, 80, 80);
            lbActualMachineName.Name = "lbActualMachineName";
            // 
            // tbOwnMachineName
            // 
            resources.ApplyResources(tbOwnMachineName, "tbOwnMachineName");
            tbOwnMachineName.Name = "tbOwnMachineName";
            // 
            // tabMeasurement
            // 
            resources.ApplyResources(tabMeasurement, "tabMeasurement");
            tabMeasurement.Controls.Add(gbVisualInspections);
            tabMeasurement.Controls.Add(groupBox20);
            tabMeasurement.Name = "tabMeasurement";
            tabMeasurement.UseVisualStyleBackColor = true;
            // 
            // gbVisualInspections
            // 
            gbVisualInspections.Controls.Add(visualInspectionsSettingsCtl);
            resources.ApplyResources(gbVisualInspections, "gbVisualInspections");
            gbVisualInspections.Name = "gbVisualInspections";
            gbVisualInspections.TabStop = false;
            // 
            // visualInspectionsSettingsCtl
            // 
            resources.ApplyResources(visualInspectionsSettingsCtl, "visualInspectionsSettingsCtl");
            visualInspectionsSettingsCtl.Name = "visualInspectionsSettingsCtl";
            // 
            // groupBox20
            // 
            resources.ApplyResources(groupBox20, "groupBox20");
            groupBox20.Controls.Add(tableLayoutPanel6);
            groupBox20.Controls.Add(flowLayoutPanel13);
            groupBox20.Name = "groupBox20";
            groupBox20.TabStop = false;
            // 
            // tableLayoutPanel6
            // 
            resources.ApplyResources(tableLayoutPanel6, "tableLayoutPanel6");
            tableLayoutPanel6.Controls.Add(flowLayoutPanel26, 0, 3);
            tableLayoutPanel6.Controls.Add(groupBox14, 0, 5);
            tableLayoutPanel6.Controls.Add(flowOverlayPanel1, 0, 2);
            tableLayoutPanel6.Controls.Add(checkAllowVehicleRecommendations, 0, 0);
            tableLayoutPanel6.Controls.Add(checkAllowDisableSectors, 0, 1);
            tableLayoutPanel6.Controls.Add(checkDotAgeCheckEnabled, 0, 6);
            tableLayoutPanel6.Controls.Add(checkShowMixedTireSetup, 0, 7);
            tableLayoutPanel6.Name = "tableLayoutPanel6";
            // 
            // flowLayoutPanel26
            // 
            resources.ApplyResources(flowLayoutPanel26, "flowLayoutPanel26");
            flowLayoutPanel26.Controls.Add(groupBox7);
            flowLayoutPanel26.Controls.Add(checkGroupBox1);
            flowLayoutPanel26.Name = "flowLayoutPanel26";
            // 
            // groupBox7
            // 
            resources.ApplyResources(groupBox7, "groupBox7");
            groupBox7.Controls.Add(flowLayoutPanel12);
            groupBox7.Name = "groupBox7";
            groupBox7.TabStop = false;
            // 
            // flowLayoutPanel12
            // 
            resources.ApplyResources(flowLayoutPanel12, "flowLayoutPanel12");
            flowLayoutPanel12.Controls.Add(radioTreadTakeHighestDepth);
            flowLayoutPanel12.Controls.Add(label79);
            flowLayoutPanel12.Controls.Add(radioTreadTakeAvgDepth);
            flowLayoutPanel12.Controls.Add(label24);
            flowLayoutPanel12.Controls.Add(label55);
            flowLayoutPanel12.Controls.Add(numTreadOffset);
            flowLayoutPanel12.Controls.Add(label53);
            flowLayoutPanel12.Controls.Add(checkEnablePlausibilityTreadCheck);
            flowLayoutPanel12.Name = "flowLayoutPanel12";
            // 
            // radioTreadTakeHighestDepth
            // 
            resources.ApplyResources(radioTreadTakeHighestDepth, "radioTreadTakeHighestDepth");
            radioTreadTakeHighestDepth.Name = "radioTreadTakeHighestDepth";
            radioTreadTakeHighestDepth.TabStop = true;
            radioTreadTakeHighestDepth.UseVisualStyleBackColor = true;
            radioTreadTakeHighestDepth.CheckedChanged += radioTreadDepthTaker_CheckedChanged;
            // 
            // label79
            // 
            resources.ApplyResources(label79, "label79");
            flowLayoutPanel12.SetFlowBreak(label79, true);
            label79.ForeColor = System.Drawing.Color.Gray;
            label79.Name = "label79";
            // 
            // radioTreadTakeAvgDepth
            // 
            resources.ApplyResources(radioTreadTakeAvgDepth, "radioTreadTakeAvgDepth");
            radioTreadTakeAvgDepth.Name = "radioTreadTakeAvgDepth";
            radioTreadTakeAvgDepth.TabStop = true;
            radioTreadTakeAvgDepth.UseVisualStyleBackColor = true;
            radioTreadTakeAvgDepth.CheckedChanged += radioTreadDepthTaker_CheckedChanged;
            // 
            // label24
            // 
            resources.ApplyResources(label24, "label24");
            flowLayoutPanel12.SetFlowBreak(label24, true);
            label24.ForeColor = System.Drawing.Color.Gray;
            label24.Name = "label24";
            // 
            // label55
            // 
            resources.ApplyResources(label55, "label55");
            label55.Name = "label55";
            toolTip1.SetToolTip(label55, resources.GetString("label55.ToolTip"));
            // 
            // numTreadOffset
            // 
            resources.ApplyResources(numTreadOffset, "numTreadOffset");
            numTreadOffset.DecimalPlaces = 1;
            numTreadOffset.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            numTreadOffset.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            numTreadOffset.Minimum = new decimal(new int[] { 10, 0, 0, int.MinValue });
            numTreadOffset.Name = "numTreadOffset";
            numTreadOffset.Tag = "";
            toolTip1.SetToolTip(numTreadOffset, resources.GetString("numTreadOffset.ToolTip"));
            // 
            // label53
            // 
            resources.ApplyResources(label53, "label53");
            flowLayoutPanel12.SetFlowBreak(label53, true);
            label53.Name = "label53";
            // 
            // checkEnablePlausibilityTreadCheck
            // 
            resources.ApplyResources(checkEnablePlausibilityTreadCheck, "checkEnablePlausibilityTreadCheck");
            checkEnablePlausibilityTreadCheck.Name = "checkEnablePlausibilityTreadCheck";
            checkEnablePlausibilityTreadCheck.UseVisualStyleBackColor = true;
            // 
            // checkGroupBox1
            // 
            resources.ApplyResources(checkGroupBox1, "checkGroupBox1");
            checkGroupBox1.Controls.Add(flowLayoutPanel11);
            checkGroupBox1.Name = "checkGroupBox1";
            checkGroupBox1.TabStop = false;
            // 
            // flowLayoutPanel11
            // 
            resources.ApplyResources(flowLayoutPanel11, "flowLayoutPanel11");
            flowLayoutPanel11.Controls.Add(radioShoulderTakeHighestDepth);
            flowLayoutPanel11.Controls.Add(radioShoulderTakeAvgDepth);
            flowLayoutPanel11.Controls.Add(label22);
            flowLayoutPanel11.Controls.Add(numShoulderOffset);
            flowLayoutPanel11.Controls.Add(label52);
            flowLayoutPanel11.Controls.Add(checkEnablePlausibilityShoulderCheck);
            flowLayoutPanel11.Controls.Add(checkEnableShoulderAreaLimiting);
            flowLayoutPanel11.Controls.Add(numSectorBegin);
            flowLayoutPanel11.Controls.Add(label60);
            flowLayoutPanel11.Controls.Add(numSectorEnd);
            flowLayoutPanel11.Controls.Add(label61);
            flowLayoutPanel11.Controls.Add(helpLimitShoulderArea);
            flowLayoutPanel11.Name = "flowLayoutPanel11";
            // 
            // radioShoulderTakeHighestDepth
            // 
            resources.ApplyResources(radioShoulderTakeHighestDepth, "radioShoulderTakeHighestDepth");
            flowLayoutPanel11.SetFlowBreak(radioShoulderTakeHighestDepth, true);
            radioShoulderTakeHighestDepth.Name = "radioShoulderTakeHighestDepth";
            radioShoulderTakeHighestDepth.TabStop = true;
            radioShoulderTakeHighestDepth.UseVisualStyleBackColor = true;
            radioShoulderTakeHighestDepth.CheckedChanged += radioShoulderDepthTaker_CheckedChanged;
            // 
            // radioShoulderTakeAvgDepth
            // 
            resources.ApplyResources(radioShoulderTakeAvgDepth, "radioShoulderTakeAvgDepth");
            flowLayoutPanel11.SetFlowBreak(radioShoulderTakeAvgDepth, true);
            radioShoulderTakeAvgDepth.Name = "radioShoulderTakeAvgDepth";
            radioShoulderTakeAvgDepth.TabStop = true;
            radioShoulderTakeAvgDepth.UseVisualStyleBackColor = true;
            radioShoulderTakeAvgDepth.CheckedChanged += radioShoulderDepthTaker_CheckedChanged;
            InitializeComponentPart2();
            InitializeComponentPart3();
            InitializeComponentPart4();
            InitializeComponentPart5();
        }
    }
}
