using System;
using System.Drawing;

namespace LANNELIO.Devices;

/// <summary>
/// Common contract for line profile sensors; AOI, trigger and exposure values may be read from the
/// device on first access, so getters can block.
/// </summary>
public interface ILineSensor {

    #region General

    /// Gets the model name of that device.
    string Model { get; }
    string ModelIntern { get; }
    string Serialnumber { get; }

    bool HasUnsavedChanges { get; }

    #endregion

    #region Sensor Control
    /// Gets if the sensor supports setting the AOI in Pixels.
    bool CanSetAoiPixel { get; }
    bool CanSetAoiMm { get; }
    /// Gets the biggest AOI in millimeters.
    RectangleF AoiMaxMm { get; }
    /// Gets the biggest AOI in Pixels.
    Rectangle AoiMaxPixel { get; }
    /// Gets or sets the AOI space in Pixel.
    Rectangle AoiPixel { get; set; }
    /// Gets or sets the AOI space in Millimeters.
    RectangleF AoiMm { get; set; }


    /// Gets the minimum number of pixels the AOI can be incremented. 
    /// I.e: (AoiMaxPixel - AoiMinPixel) % XIncrement == 0
    int XIncrement { get; }
    /// Gets the minimum number of pixels the AOI can be incremented. 
    /// I.e: (AoiMaxPixel - AoiMinPixel) % YIncrement == 0
    int YIncrement { get; }
    /// Gets the minimum number of pixels the AOI can be resized. 
    /// I.e: AoiPixel.Width % XSizeIncrement == 0
    int WidthIncrement { get; }
    /// Gets the minimum number of pixels the AOI can be resized. 
    /// I.e: AoiPixel.Height % YSizeIncrement == 0
    int HeightIncrement { get; }
    

    /// Gets a value indicating whether the sensor supports grabing a raw image.
    bool SupportsGrabRawImage { get; }
    /// Gets a value indicating whether the sensor supports grabing a laserline (only x and y).
    bool SupportsGrabLaserline { get; }
    /// Gets a value indicating whether sensor supports preview of measure data during grab or pausing Grab
    bool SupportsPreviewMeasureData { get; }

    #endregion

    #region Calibration
    /// Gets a value indicating whether the device supports its own calibration (no computational calibration).
    /// If yes, the sensor's internal calibration will be used for measurements.
    bool IsCalibratable { get; }
    bool IsCalibFileSaveable { get; }
    #endregion

    #region Grab Settings
    /// Gets or sets the trigger source to use.
    ETriggerSource TriggerSource { get; set; }
    /// Gets or sets the width in millimeters how far the sensor should travel while grabbing.
    float TriggerWidth { get; }
    /// Gets or sets the divider of the axis encoder.
    /// One trigger is sent everytime the encoder reaches this divider.
    /// TriggerWidth = EncoderTravelWidth * TriggerDivider.
    int TriggerDivider { get; }
    /// Gets or sets the direction in which the encoder runs.
    EEncoderDir EncoderDirection { get; set; }
    /// Gets or sets the travel width in millimeters for each encoder tick.
    float EncoderStepWidth { get; }

    /// Gets or sets the exposuretime in microseconds.
    int ExposureTime { get; set; }
    /// Gets the minimum possible exposure time in nanoseconds.
    int ExposureTimeMin { get; }
    /// Gets the maximum possible exposure time in nanoseconds.
    int ExposureTimeMax { get; }

    #endregion

    #region Measuring
    /// Gets a value indicating whether this device is connected to a sensor.
    bool IsConnected { get; }
    /// Gets a value indicating whether the sensor is grabing at the moment.
    bool IsGrabbing { get; }
    /// Gets or sets a value indicating whether the grab will stop after a specified distance.
    bool AutoStopEnabled { get; set; }
    /// Gets whether this device can stop a profile-grab at a moment, if comber runs too fast etc.
    bool CanAutoStop { get; }
    /// Gets or sets the distance in millimeters how long the sensor should grab until it stops automatically. Does nothing if AutoStopEnabled is false.
    float AutoStopDistance { get; set; }
    /// Gets or sets the invalid value used in measure data to indicate invalid points.
    float InvalidValue { get; }
    /// How to flip the measure data after measure()
    MeasureDataFlipRotation MeasureDataFlipType { get; set; }
    #endregion

    #region Methods

    /// Connect to device
    void Connect();
    /// Disconnect fromd device
    void Disconnect();
    /// Start grabbing (measuring)
    void StartGrab();
    /// Stop grabbing
    void StopGrab();
    /// <summary>
    /// Writes the current parameters to the sensor so they survive a restart, and clears
    /// HasUnsavedChanges.
    /// </summary>
    void SaveSettings();
    /// <summary>
    /// Reloads the stored parameters onto the sensor and discards any unsaved changes.
    /// </summary>
    void LoadSettings();

    /// Execute trigger command (only if mode = ETriggerSource.Software)
    void ExecuteTrigger();
    /// <summary>
    /// Returns null when the laser state cannot be read.
    /// </summary>
    bool? GetLaser();
    void SetLaser(bool state);

    DateTime GetCalibrationDate();

    
    #region Measure

    /// Execute the measure command.
    bool Measure(int reserveCaptures = 0);

    /// Gets a value indicating whether the measure-data is converted and ready
    GridData? GetMeasureData();
    /// Gets and cleans the measure-data
    GridData? PopMeasureData();

    /// Returns the actual measure data, that is currently going thorugh. 
    /// <remarks>This data will be unflipped and not inverted, so if using this during measure, data may be inverted and flipped</remarks>
    RawMeasureData? GetPreviewData();
    /// Gets the number of valid measure data
    int GetMeasureDataCount();
    /// <summary>
    /// Number of rows filled with InvalidValue because captures were detected as lost during the
    /// last Measure.
    /// </summary>
    int GetLostCaptures();

    /// Clears (deletes) the measure-data.
    void ClearMeasureData();


    

    #endregion

    #region Images

    Image? WaitForRawImage(int timeout = 10000);
    /// <summary>
    /// Waits for the next live laser line from a running grab; returns null on timeout.
    /// </summary>
    PointF[]? WaitForLaserline(int timeout = 10000);

    #endregion

    string GetWebinterfaceAddress();


    #endregion

    #region Events
    /// <summary>
    /// Occurs everytime the sensor's state changed in any way (Connect, Disconnect etc).<br/>
    /// </summary>
    event EventHandler ConnectionChanged;

    #endregion
}
