using System;
using System.Reflection;
using DWORD = System.UInt32;

namespace LANNELIO.Devices
{
    /// <summary>
    /// Wraps a 32-bit packet type code and converts implicitly to and from DWORD, so the constants
    /// below can be used directly as PacketType values.
    /// </summary>
    public class PacketType
    {
        // Some global
        public const DWORD UNKNOWN                           = 0;
        /// <summary>
        /// Queries are answered with a reply of the same type whose payload is text such as "SN_"
        /// followed by the value; commands change device state.
        /// </summary>
        public const DWORD SN                                = 1;                       // Query: Returns SN_[Seriennummer]

        // Query
        
        [Obsolete("Wurde durch GET_SENSOR_AOI ersetzt.")]
        public const DWORD GET_CAMERA_WIDTH                  = 2;                       // Query: Returns CAMERA_WIDTH_[x]
        /// <summary>
        /// Kept so existing callers still compile; GET_SENSOR_AOI returns width and height
        /// together.
        /// </summary>
        [Obsolete("Wurde durch GET_SENSOR_AOI ersetzt.")]
        public const DWORD GET_CAMERA_HEIGHT                 = 3;                       // Query: Returns CAMERA_HEIGHT_[x]
        public const DWORD GET_EXPOSURE_TIME                 = 4;                       // Query: Returns EXPOSURE_TIME_[x]
        
        /// <summary>
        /// After a FINISHED reply a further data frame follows, so the reader must expect one more
        /// packet.
        /// </summary>
        public const DWORD MEASURE                           = 5;                       // Query: Returns MEASURE_[x] if x == FINISHED then an additional xls frame follows
        /// <summary>
        /// Code 6 is not assigned here; values are sparse and must not be renumbered since they are
        /// sent on the wire.
        /// </summary>
        public const DWORD GET_MDATA                         = 7;                       // Query: Return MDATA

        public const DWORD GOTO_HOME                         = 10;                      // Command: Go to home position
        public const DWORD GOTO_END                          = 11;                      // Command: Go to end position

        /// <summary>
        /// Homing runs asynchronously; the reply only confirms the start, and IS_REFERENCED reports
        /// the result.
        /// </summary>
        public const DWORD START_REFERENCE                   = 12;                      // Command: Start homing, return STARTED_REFERENCE 
        public const DWORD IS_REFERENCED                     = 13;                      // Query: Return IS_REFERENCED_[x]  
        public const DWORD GET_MOTOR_IDLE_CURRENT            = 14;                      // Query: Returns MOTOR_IDLE_CURRENT_[x]
        /// <summary>
        /// The payload is the single character '0' or '1'.
        /// </summary>
        public const DWORD SET_LASER                         = 15;                      // Command: Switch laser on or off  - payload at command is '0' or '1'
        public const DWORD GET_LASER                         = 16;                      // Query: Returns LASER_['1' | '0' ]
        public const DWORD STOP_MEASURE                      = 17;                      // Command: Stop measuring
        /// <summary>
        /// Cancelling is required even after homing has succeeded, or the procedure stays open.
        /// </summary>
        public const DWORD STOP_REFERENCE                    = 18;                      // Command: Stop homing - cancels the homing procedure. If homing is successful still the whole procedure has to be canceled
        public const DWORD SET_MOTOR_IDLE_CURRENT            = 19;                      // Command: 
        public const DWORD GET_MOTOR_DRIVE_CURRENT           = 20;                      // Query: Returns MOTOR_DRIVE_CURRENT_[x]
        public const DWORD SET_MOTOR_DRIVE_CURRENT           = 21;                      // Command: 
        public const DWORD SET_EXPOSURE_TIME                 = 22;                      // Command: Set the exposure time
        public const DWORD REBOOT                            = 23;                      // Command: Reboot the camera
        public const DWORD SET_VERTICAL_MOUNTED              = 24;                      // Command: Mark the system as to be mounted vertically
        public const DWORD GET_VERTICAL_MOUNTED              = 25;                      // Query: Returns VERTICAL_MOUNTED
        public const DWORD ABORT_MEASURE                     = 26;                      // Command: Abort measure countdown
        public const DWORD START_CALIBRATION                 = 27;                      // Command: Start calibration
        public const DWORD STOP_CALIBRATION                  = 28;                      // Command: Abort calibration
        public const DWORD START_GRAB                        = 29;                      // Command: grab image
        public const DWORD STOP_GRAB                         = 30;                      // Command: 
        public const DWORD IS_GRABBING                       = 31;                      // Query:
        /// <summary>
        /// Points to GET_IMAGE being a two-step exchange: after IMAGE_STARTED the image data
        /// arrives in following packets.
        /// </summary>
        public const DWORD GET_IMAGE                         = 32;                      // Query Returns [IMAGE_STARTED|NO_IMAGE_DATA|IMAGE_FINISHED_[0|1]] . Request image data. If IMAGE_STARTED has been returned the image will be send next.
        /// <summary>
        /// Same two-step exchange as GET_IMAGE, for laser line data.
        /// </summary>
        public const DWORD GET_LASERLINE                     = 33;                      // Query Returns [LASERLINE_STARTED|NO_LASERLINE_DATA|LASERLINE_FINISHED_[0|1]]. Request laserline data. If LASERLINE_STARTED has been returend the laser line will be send next
        public const DWORD SHUTDOWN                          = 34;
        public const DWORD IMAGE_GRABBED                     = 35;                      // Query: Return if an image has been grabbed or if this namespace has been aborted
        public const DWORD LASERLINE_GRABBED                 = 36;                      // Query: 
        /// <summary>
        /// Unlike START_GRAB, replies once when the grab finishes, with IMAGE_GRABBED_TRUE or
        /// ERROR.
        /// </summary>
        public const DWORD TRIGGER_GRAB                      = 37;                      // Command: Same as START_GRAB but returns IMAGE_GRABBED_[TRUE]| ERROR once if finished. Settings: grab image only once. Reply: if successful [TRUE]
        public const DWORD DRIVE_ABS                         = 38;
        public const DWORD DRIVE_REL                         = 39;
        public const DWORD DRIVE_DIRECTION                   = 40;
        public const DWORD GET_MAX_TRAVELLENGTH              = 41;
        public const DWORD SET_HOMEPOS                       = 42;
        public const DWORD SET_ENDPOS                        = 43;
        public const DWORD GET_CURRENT_POS                   = 44;
        public const DWORD GET_VELOCITY                      = 45;
        public const DWORD SET_VELOCITY                      = 46;
        public const DWORD GET_MIN_VELOCITY                  = 47;
        public const DWORD GET_MAX_VELOCITY                  = 48;
        public const DWORD STOP_MOTOR                        = 49;
        public const DWORD GET_DEVICE_TYPE                   = 50;
        public const DWORD GET_VERSION                       = 51;
        public const DWORD GET_AUTO_STOP_GUARD               = 52;
        public const DWORD SET_AUTO_STOP_GUARD               = 53;
        public const DWORD GET_AUTO_STOP_GUARD_DISTANCE      = 54;                      // Query:
        public const DWORD SET_AUTO_STOP_GUARD_DISTANCE      = 55;                      // Query:
        public const DWORD IS_MEASURING                      = 56;                      // Query: 
        public const DWORD MEASURE_DATA_AVAILABLE            = 57;                      // Query: 
        /// <summary>
        /// Events are sent by the device without a request and may arrive between a query and its
        /// reply.
        /// </summary>
        public const DWORD EMERGENCY_STOP_PUSHED             = 58;                      // Event if push button has been pushed: [EMERGENCY_STOP_PUSHED]
        public const DWORD EMERGENCY_STOP_RELEASED           = 59;                      // Event if push button has been released: [EMERGENCY_STOP_RELEASED]
        /// <summary>
        /// The named axis motor stays still during a measurement.
        /// </summary>
        public const DWORD GET_FIXED_AXIS                    = 60;                      // Query: Returns FIXED_AXIS_[X_MOTOR|Y_MOTOR] - which axis motor should not be moved while measuring
        public const DWORD SET_FIXED_AXIS                    = 61;                      // Command: Sets the axis the setting that the axis should not move while measuring
        public const DWORD GET_FIXED_AXIS_POS                = 62;                      // Query: Returns FIXED_AXIS_POS_[X|Y]
        public const DWORD SET_FIXED_AXIS_POS                = 63;                      // Command: Sets the fixed axis position
        public const DWORD GET_CALIBRATION_TIMESTAMP         = 64;                      // Query: Returns CALIBRATION_TIMESTAMP
        public const DWORD START_BUTTON_PRESSED              = 65;                      // Event if the start button B2 has been pressed: [START_BUTTON_PRESSED]
        public const DWORD SET_MEASURE_POS                   = 66;                      // Command: Moves the axis to the measure position (eg be carfull with flat switch)
        public const DWORD GET_MEASURE_POS                   = 67;                      // Query: Returns MEASURE_POS_X_[x]_Y_[y]
        public const DWORD GET_MEASURE_COUNT                 = 68;                      // Query: Returns MEASURE_COUNT_[x]
        public const DWORD SET_MEASURE_MODE                  = 69;                      // Command: Sets the measure mode or returns an error if it is invalid for the corresponding system
        /// <summary>
        /// The mode arrives as name and number; numbers run from 0 to 7.
        /// </summary>
        public const DWORD GET_MEASURE_MODE                  = 70;                      // Query: Returns MEASURE_MODE_[NOT_AVAILABLE:0|CONVENTIONAL:1|MANUFACTURING:2|TIRECAM:3|AUTOMATIC:4|EPILOG:5|EPILOG3:6|CALIB_MODE:7]
        public const DWORD IS_TIRECAM_INSTALLED              = 71;                      // Query: Returns TIRECAM_INSTALLED_[TRUE|FALSE]
        public const DWORD IS_TIRECAM_READY                  = 72;                      // Query: Returns TIRECAM_READY_[TRUE|FALSE]
        /// <summary>
        /// A FALSE reply means the current measurement data is no longer valid.
        /// </summary>
        public const DWORD TIRECAM_TAKE_PHOTO                = 73;                      // Command: Takes a picture of the sensor with the tirecam and returns TIRECAM_TAKE_PHOTO[TRUE|FALSE|NOT_INSTALLED] - if NOT_INSTALLED has been returned the tirecam is not installed - if FALSE  has been returned the measure data is not valid anymore
        /// <summary>
        /// The reply header gives width, height and frame number as text; the grayscale image is in
        /// the payload.
        /// </summary>
        public const DWORD TIRECAM_GET_PHOTO                 = 74;                      // Query: Returns DeviceStatus(TIRECAM_PHOTO_HEADER_[W=int,H=int,frameNum=int]) with PAYLOAD containg grayscale image of height = width of tirecam   
        
        // OBSOLETE
        [Obsolete("Verwende TIRECAM_SET_ZOOM stattdessen. TIRECAM_MOVE_LENSE ist vertauscht -> 0% Zoom == 100% Zoom")]
        public const DWORD TIRECAM_MOVE_LENSE                = 75;                      // Command: Moves the lense of the tirecam by percentage: optically: 0% -> minZoom | 100% -> maxZoom
        /// <summary>
        /// Saves the whole tirecam calibration including the lens position.
        /// </summary>
        public const DWORD TIRECAM_SAVE_CALIB                = 76;                      // Command: Saves the whole tirecam calibration (including lense) 
        public const DWORD TIRECAM_ZOOM_TO_LAST_OBJ          = 77;                      // Command: Tells the tirecam to focus onto the last detected object
        public const DWORD SIGNAL_TONE                       = 78;                      // Command: Tells SMS to play its acknowledement tone
        public const DWORD SIGNAL_ERROR                      = 79;                      // Command: Tells SMS to play its error tone
        public const DWORD GET_LAST_OBJ_POS                  = 80;                      // Query: Returns LAST_OBJ_POS[X|Y] the last objects width and height (the more square the better)
        public const DWORD TIRECAM_SEARCH_AUTOFOCUS          = 81;                      // Command: Tells the tirecam to start the autofocus and acknowledges by TIRECAM_SEARCH_AUTOFOCUS
        public const DWORD GET_END_POS                       = 82;                      // Query: Returns END_POS[x] the current end position
        public const DWORD GET_MAX_END_POS                   = 83;                      // Query: Returns MAX_END_POS[x] the maximum end position
        public const DWORD GET_HOME_POS                      = 84;                      // Query: Returns HOME_POS[x] the current home position
        public const DWORD GET_MIN_HOME_POS                  = 85;                      // Query: Returns MIN_HOME_POS[x] the minimum home position
        /// <summary>
        /// Binary files travel wrapped in a data format payload; string or JSON content is sent
        /// unwrapped.
        /// </summary>
        public const DWORD SEND_FILE                         = 86;                      // Command: Send a file (through encapsulated DataFormat) - binary attachment is intended | String/JSON too [ASYNC, RPT] isnt encapsulated
        public const DWORD LOAD_CALIBRATION                  = 87;                      // Command: Load the calibration from known path
        public const DWORD IS_AT_HOME_POS                    = 88;                      // Query: Is at home position
        public const DWORD IS_AT_END_POS                     = 89;                      // Query: Is at end position
        public const DWORD INCREASE_MEASURE_COUNTER          = 90;                      // Command: Increases the measure counter for the current day [ACKNOWLEDGE]
        public const DWORD SET_MEASURE_COUNTER               = 91;                      // Command: Sets the measure counter
        public const DWORD GET_HW_VERSION                    = 92;                      // Query: Returns HW_VERSION_[x]
        public const DWORD ACKNOWLEDGE                       = 93;                      // Command: Acknowledges command
        /// <summary>
        /// When set, the motors move even past end stops, so it bypasses motion limits.
        /// </summary>
        public const DWORD GET_IGNORE_LIMITS                 = 94;                      // Query: If true, the motors will move even if they are no backup movement or if end stop was hit and so on. 
        public const DWORD SET_IGNORE_LIMITS                 = 95;                      // Command: Sets IgnoreLimits - only for fast and permanent usage - mainly for services on site
        /// <summary>
        /// Some systems cannot acknowledge every command; check this before waiting for ACKNOWLEDGE
        /// replies.
        /// </summary>
        public const DWORD IS_ACKNOWLEDGEABLE                = 96;                      // Query: Returns ACKNOWLEDGEABLE_[x] - x means if the system can acknowledge a command (=every command) or not (e.g. Graylines)
        /// <summary>
        /// Puts the device into error mode after its next reboot, which forces homing again.
        /// </summary>
        public const DWORD RESET_REFERENCE                   = 97;                      // Command: Forces the next start of reference procedure - forces SMS to go into error mode after next reboot
        public const DWORD TIRECAM_RESTART                   = 98;                      // Command: Restarts the whole tirecam
        /// <summary>
        /// The update files are sent after this command, and the device reboots when done.
        /// </summary>
        public const DWORD UPDATE_FIRMWARE                   = 99;                      // Command: Tells the SMS to write the update and reboot - the files follow
        public const DWORD UPDATE_STATUS_CHANGED             = 100;                     // Event with attachment object
        public const DWORD LIST_BACKUPS                      = 101;                     // Command: Returns {date : [List of date strings] }
        public const DWORD START_BACKUP                      = 102;                     // Command: Starts a backup
        /// <summary>
        /// Code 103 is not assigned here.
        /// </summary>
        public const DWORD TIRECAM_ZOOM_TO_POS               = 104;                      // Command: Zooms the tirecam focus to the given position
        public const DWORD SET_VELOCITY_MEASUREMENT          = 105;                     // Command: 
        public const DWORD GET_VELOCITY_MEASUREMENT          = 106;                     // Query: 
        public const DWORD GET_SYSTEM_DATE                   = 107;                     // Query: Returns SYSTEM_DATE_[dd-MM-yyyy] the current system date
        public const DWORD SET_SYSTEM_DATE                   = 108;                     // Command: Sets the system date
        public const DWORD IS_EMERGENCY_STOP_PUSHED          = 109;                     // Query: Returns [EMERGENCY_STOP_PUSHED_[True|False]] 
        public const DWORD SET_READY_STATE                   = 110;                     // Command: Sets the SMS into a running mode and forbids editing
        public const DWORD GET_READY_STATE                   = 111;                     // Query: Returns [READY_STATE_[True|False}]
        /// <summary>
        /// The error state forces a reboot and a homing run.
        /// </summary>
        public const DWORD SET_ERROR_STATE                   = 112;                     // Command: Puts the SMS into an error state which forces the SMS to reboot and perform an reference procedure
        public const DWORD GET_ERROR_STATE                   = 113;                     // Query: Returns [ERROR_STATE_[True|False}]
        public const DWORD HAS_ENCODER                       = 114;                     // Query: Returns [HAS_ENCODER_[True|False]] - which is, if the current measure system has motors with encoders
        public const DWORD GET_ENCODER_WAY_PER_ROTATION      = 115;                     // Query: Returns [ENCODER_WAY_PER_ROTATION_[x]] - the way the motor moves for a full rotation
        public const DWORD GET_ENCODER_IMPULSES_PER_ROTATION = 116;                     // Query: Returns [ENCODER_IMPULSES_PER_ROTATION_[x]] - the pulses the encoder can read at max for a full rotation
        /// <summary>
        /// Valid divider values are 1 to 6.
        /// </summary>
        public const DWORD GET_ENCODER_DIVIDER               = 117;                     // Query: Returns [ENCODER_DIVIDER_[x]] - where x in [1..6]
        public const DWORD SET_ENCODER_DIVIDER               = 118;                     // Command: Sets the encoder divider - marked with x in GET_ENCODER_DIVIDER
        public const DWORD GET_SENSOR_AOI                    = 119;                     // Query: Returns [SENSOR_AOI_W_[x]_H_[y]]
        public const DWORD SET_SENSOR_AOI                    = 120;                     // Command: Set [SENSOR_AOI_W_[x]_H_[y]]
        public const DWORD GET_SENSOR_MAX_SIZE               = 121;                     // Query: Returns [SENSOR_MAX_W_[x]_H_[y]]
        public const DWORD MOVE_BACKWARD                     = 122;                     // Command: Moves a the fixed axis backwards from the edge by <value>
        public const DWORD MOVE_FORWARD                      = 123;                     // Command: Moves a the fixed axis forwards from the edge by <value> 
        public const DWORD GET_AVAILABLE_INPUTS              = 124;                     // Query: Returns [AVAILABE_INPUTS_[x]]  - digital input to x
        public const DWORD GET_AVAILABLE_OUTPUTS             = 125;                     // Query: Returns [AVAILABLE_OUTPUTS_[x]] - digital output to x
        public const DWORD GET_INPUT_STATE                   = 126;                     // Query: Returns [INPUT_[n]_STATE_[TRUE|FALSE] where n resembles the input
        public const DWORD GET_OUTPUT_STATE                  = 127;                     // Query: Returns [OUTPUT_[n]_STATE_[TRUE|FALSE] where n resembles the input
        /// <summary>
        /// The payload names target, pin and value together, as in the example format.
        /// </summary>
        public const DWORD SET_OUTPUT_STATE                  = 128;                     // Command: Sets the pin <value> of output <target> to [TRUE | FALSE] e.g. SET_OUTPUT_STATE_[TARGET_[Y_OUTPUT_5]_PIN_[0]_VALUE_[TRUE|FALSE]]
        public const DWORD SAVE_SENSOR_SETTINGS              = 129;                     // Command
        public const DWORD LOAD_SENSOR_SETTINGS              = 130;                     // Command
        public const DWORD GET_EXPOSURE_TIME_MIN             = 131;                     // Query
        public const DWORD GET_EXPOSURE_TIME_MAX             = 132;                     // Query
        public const DWORD GET_TRIGGER_SOURCE                = 133;                     // Query: Returns SOFTWARE or HARDWARE
        public const DWORD SET_TRIGGER_SOURCE                = 134;                     // Command: Sets SOFTWARE or HARDWARE
        public const DWORD SEND_CALBRATION_FILE              = 135;                     // Command: Sends a calibration file to the SMS to save it
        public const DWORD GET_SENSOR_SERIAL_NUMBER          = 136;                     // Query: Returns SENSOR_SERIAL_NUMBER      
        public const DWORD GET_MAX_HOME_OFFSET               = 137;                     // Query: Returns MAX_HOME_OFFSET       
        public const DWORD SET_MAX_HOME_OFFSET               = 138;                     // Command: Sets MAX_HOME_OFFSET   
        /// <summary>
        /// Code 139 is not assigned here.
        /// </summary>
        public const DWORD TEST_LIGHTS                       = 140;                     // Command: Tests the lights
        public const DWORD SET_TOGGLE_READY                  = 141;                     // Command: Toggle the state between ready and error
        public const DWORD IS_READY_TOGGLEABLE               = 142;                     // Query: Returns TOGGLE_READY_[TRUE|FALSE]
        public const DWORD GET_SENSOR_MODEL_NAME             = 143;                     // Query: Returns SENSOR_MODEL_NAME_[x]
        public const DWORD IS_MOTOR_CONNECTED                = 144;                     // Query: Returns if one of the motors has not a proper connection
        public const DWORD APP_INCORRECTLY_CLOSED            = 145;                     // Query: Returns ERROR or OK
        public const DWORD TIRECAM_GET_CALIB                 = 146;                     // Query: Returns ERROR or OK
        public const DWORD IS_MOTOR_INSTALLED                = 147;                     // Query: Returns true or false
        public const DWORD GET_SENSOR_IMAGE_MIRRORED         = 148;                     // Query: Returns true or false if the sensor image is mirrored from its hardware
        public const DWORD START_BUTTON_RELEASED             = 149;                     // Event if the start button B2 has been released: [START_BUTTON_RELEASED]
        public const DWORD GET_SENSOR_FIRMWARE_VERSION       = 150;                     // Query: Gets the sensors firmware version string
        public const DWORD GET_SENSOR_HARDWARE_VERSION       = 151;                     // Query: Gets the sensors hardware version string
        public const DWORD SIGNAL_MODE                       = 152;                     // Command: Sets start button light to permanent on or off
        public const DWORD GET_SENSOR_TYPE                   = 153;                     // Query: Returns the sensor type e.g. LE | LE-T
        public const DWORD GET_SENSOR_INSTALLED              = 154;                     // Query: Returns if a light sensor is installed
        public const DWORD TIRECAM_GET_ZOOM                  = 155;                     // Query: Returns the current Tirecam Zoom in percent 0 == 0%, 100 == 100%,
        /// <summary>
        /// Replaces TIRECAM_MOVE_LENSE, whose percentages run the other way round.
        /// </summary>
        public const DWORD TIRECAM_SET_ZOOM                  = 156;                     // Command: Sets the current Tirecam Zoom: 0 == 0% zoom, 100either 0% == 0%, 100 == 100%,

        public const DWORD CONNECT_TIRECAM                    = 157;                     // Command: Sets CONNECT_TIRECAM
        public const DWORD DISCONNECT_TIRECAM                 = 158;                     // Command: Sets DISCONNECT_TIRECAM
        public const DWORD GET_ENCODER_INVERTED               = 159;                     // Command: Query: Returns true or false if the encoder values are inverted
        public const DWORD SET_ENCODER_INVERTED               = 160;                     // Command: Sets the encoder invert
        /// <summary>
        /// Safety mechanisms stay disabled until STOP_IO_TEST is sent.
        /// </summary>
        public const DWORD START_IO_TEST                      = 161;                     // Command: Starts the IO-Test mode (temporarily deactivates several safety mechanisms)
        public const DWORD GET_BSM_TYPE                       = 162;                     // Query: Returns the current BSM Type. This can either be READY2SLIDE, PIN_GUN or EPILOG
        public const DWORD STOP_IO_TEST                       = 163;                     // Command: Stops the IO-Test mode (and resets temporarily deactivated states to their defaults)
        public const DWORD RESTART_APP                        = 164;                     // Command: Tells the SMS to restart its application (not reboot)

        public const DWORD TIRECAM_SEARCH_AUTOFOCUS_PHASE_DETECTION = 165;               // Command: Tells the Tirecam to start the autofocus using phase detection and acknowledges by TIRECAM_SEARCH_AUTOFOCUS_PHASE_DETECTION
        public const DWORD TIRECAM_GET_VIEWFINDER_AREA              = 166;               // Command: Gets the area of interest in relative coordinates in percent ({0.0f - 1.0f})
        public const DWORD TIRECAM_GET_MODEL_NAME                   = 167;               // Query: Gets the current Tirecams used lense model. Returns TIRECAM_MODEL_NAME_[modelName]
        
        // Some internal
        public const DWORD KEEP_ALIVE                        = 252;                       // Query: Returns Alive or Timeout
        /// <summary>
        /// The reply carries the device version after TCP_CONNECTED_.
        /// </summary>
        public const DWORD PING                              = 253;                       // Command or Response. Query: Used for checking and debugging. Returns TCP_CONNECTED_<Version>
        /// <summary>
        /// General error reply type; it can answer any request.
        /// </summary>
        public const DWORD ERROR                             = 254;                       // General error

        // New v2.0 packet types
        public const DWORD IS_USER_INPUT_AVAILABLE = 300;                                 // new for 2.0
        /// <summary>
        /// Codes from 300 need 4 bytes and cannot be sent in a version 1 header, whose type field
        /// has only 2 bytes.
        /// </summary>
        public const DWORD GET_USER_INPUT_STATE = 301;                                    // new for 2.0
        public const DWORD USER_INPUT_TRIGGERED = 302;                                    // new for 2.0
        public const DWORD IS_USER_OUTPUT_AVAILABLE = 303;                                // new for 2.0
        public const DWORD GET_USER_OUTPUT_STATE = 304;                                   // new for 2.0
        public const DWORD SET_USER_OUTPUT = 305;                                         // new for 2.0
        public const DWORD GET_AVAILABLE_USER_INPUTS = 306;                               // new for 2.0
        public const DWORD GET_AVAILABLE_USER_OUTPUTS = 307;                              // new for 2.0

        // Names the devices (LLSensor, BsmTireCamera, EmergencyStopBsmDevice) use for the codes above
        public const DWORD GET_MODEL_NAME                    = GET_SENSOR_MODEL_NAME;
        public const DWORD GET_SERIAL_NUMBER                 = GET_SENSOR_SERIAL_NUMBER;
        public const DWORD GET_HARDWARE_VERSION              = GET_SENSOR_HARDWARE_VERSION;
        public const DWORD GET_AOI                           = GET_SENSOR_AOI;          // Binary: Int32 X, Y, Width, Height
        public const DWORD SET_AOI                           = SET_SENSOR_AOI;
        public const DWORD GET_AOI_MAX                       = GET_SENSOR_MAX_SIZE;     // Binary: Int32 Width, Height
        public const DWORD GET_WIDTH_ROI                     = GET_CAMERA_WIDTH;
        public const DWORD GET_HEIGHT_ROI                    = GET_CAMERA_HEIGHT;
        public const DWORD GET_TRIGGER_DIVIDER               = GET_ENCODER_DIVIDER;
        public const DWORD GET_IMAGE_GRAB_ENABLED            = IS_GRABBING;
        public const DWORD GET_AUTO_STOP_ENABLED             = GET_AUTO_STOP_GUARD;
        public const DWORD SET_AUTO_STOP_ENABLED             = SET_AUTO_STOP_GUARD;
        public const DWORD GET_AUTO_STOP_DISTANCE            = GET_AUTO_STOP_GUARD_DISTANCE;
        public const DWORD SET_AUTO_STOP_DISTANCE            = SET_AUTO_STOP_GUARD_DISTANCE;
        public const DWORD GET_PROFILES                      = GET_MDATA;               // Returns a DataFormatPacket
        public const DWORD START_MEASUREMENT                 = START_GRAB;
        public const DWORD STOP_MEASUREMENT                  = STOP_GRAB;
        public const DWORD EXECUTE_TRIGGER                   = TRIGGER_GRAB;
        public const DWORD GET_IMAGE_UNPROC                  = GET_IMAGE;
        public const DWORD SAVE_SETTINGS                     = SAVE_SENSOR_SETTINGS;
        public const DWORD LOAD_SETTINGS                     = LOAD_SENSOR_SETTINGS;
        public const DWORD GET_LASER_ENABLED                 = GET_LASER;
        public const DWORD SET_LASER_ENABLED                 = SET_LASER;
        public const DWORD UPLOAD_CALIBRATION_DATA           = SEND_CALBRATION_FILE;
        public const DWORD GET_CALIBRATION_DATE              = GET_CALIBRATION_TIMESTAMP;
        public const DWORD EVENT_SET_NEW_IMAGE               = IMAGE_GRABBED;
        public const DWORD EVENT_SET_NEW_LASERLINE           = LASERLINE_GRABBED;
        public const DWORD TIRE_CAMERA_REQUEST_EXISTENCE     = IS_TIRECAM_INSTALLED;
        public const DWORD TIRE_CAMERA_REQUEST_STATUS        = IS_TIRECAM_READY;
        public const DWORD REQ_TIRE_CAMERA_MODEL_NAME        = TIRECAM_GET_MODEL_NAME;
        public const DWORD TIRE_CAMERA_REQUEST_IMG           = TIRECAM_TAKE_PHOTO;
        public const DWORD TIRE_CAMERA_GET_LAST_IMG          = TIRECAM_GET_PHOTO;       // Payload: encoded image file
        public const DWORD SET_TIRE_CAMERA_ZOOM              = TIRECAM_SET_ZOOM;
        public const DWORD TIRE_CAMERA_ZOOM                  = TIRECAM_MOVE_LENSE;
        public const DWORD REQ_TIRE_CAMERA_ZOOM              = TIRECAM_GET_ZOOM;
        public const DWORD TIRE_CAMERA_ZOOM_TO_POSITION      = TIRECAM_ZOOM_TO_POS;
        public const DWORD REQ_TIRE_CAM_ZOOM_CAL             = TIRECAM_GET_CALIB;
        public const DWORD TIRE_CAMERA_ZOOM_CAL              = TIRECAM_SAVE_CALIB;
        public const DWORD TIRE_CAMERA_SEARCH_FOCUS_PHASE    = TIRECAM_SEARCH_AUTOFOCUS_PHASE_DETECTION;
        public const DWORD REQ_LASER_ACTIVE                  = IS_EMERGENCY_STOP_PUSHED;
        public const DWORD ERROR_OCCURED                     = EMERGENCY_STOP_PUSHED;
        public const DWORD ERR_FIXED                         = EMERGENCY_STOP_RELEASED;

        // Codes chosen here for the device requests that have none above
        public const DWORD REQ_LASER                         = 200;                     // Query: emergency stop pushed (firmware up to 1.9.1)
        public const DWORD REQ_UNLOCKABLE_BY_SW              = 201;                     // Query: emergency stop can be acknowledged by software
        public const DWORD RESET_EMERGENCY                   = 202;                     // Command: acknowledge the emergency stop
        public const DWORD GET_OBJECT_END                    = 203;                     // Query: Single end of the last object [mm], -1 if none
        public const DWORD TIRE_CAMERA_GET_FOCUSAREA         = 204;                     // Query: "x,y,width,height" of the focus area in pixels

        /// <summary>
        /// The only state held; the public constants are not instances.
        /// </summary>
        private readonly DWORD value;

        /// <inheritdoc />
        public static implicit operator DWORD(PacketType type) => type.value;
        
        /// <inheritdoc />
        public static implicit operator PacketType(DWORD type) => new PacketType(type);

        public static implicit operator PacketType(BsmEthernetBase.PacketType type) => new PacketType((DWORD)type);

        public static explicit operator BsmEthernetBase.PacketType(PacketType type) => (BsmEthernetBase.PacketType)type.value;

        /// <summary>
        /// Compares by code, so two separate instances with the same value are equal; two nulls are
        /// equal, null and non-null are not.
        /// </summary>
        public static bool operator ==(PacketType obj1, PacketType obj2)
        {
            if (ReferenceEquals(obj1, obj2))
                return true;
            if ((object) obj1 == null)
                return false;
            if ((object) obj2 == null)
                return false;
            return obj1.value == obj2.value;
        }
        
        public static bool operator !=(PacketType obj1, PacketType obj2) => !(obj1 == obj2);

        public PacketType(DWORD value)
        {
            this.value = value;
        }

        public override string ToString()
        {
            // Try to get the string value
            string name = value.ToString();

            // Find the corresponding name via reflection
            foreach (var field in GetType().GetFields())
            {
                // Every public field here is a const DWORD, so GetValue(null) works without an
                // instance; the first field with a matching value gives the name, and unknown
                // codes print as numbers.
                object val = field.GetValue(null);
                if (val.GetType() == typeof(DWORD) && (DWORD) val == value)
                {
                    name = field.Name;
                    break;
                }
            }

            return name;
        }

        /// <summary>
        /// Equals and GetHashCode compare by code, matching ==; dictionary and set lookups by
        /// PacketType use the code as well.
        /// </summary>
        public override bool Equals(object obj) => obj is PacketType other && other.value == value;

        public override int GetHashCode() => value.GetHashCode();
    }
}
