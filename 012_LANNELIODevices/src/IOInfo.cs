namespace LANNELIO.Devices
{
    /// <summary>
    /// Informationen about an output/input.
    /// </summary>
    public struct IOInfo
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get; set; }
        /// <summary>
        /// Gets or sets type of the pin.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public int PinType { get; set; }
        /// <summary>
        /// Gets or sets the direction.
        /// </summary>
        /// <value>
        /// The direction.
        /// </value>
        public EIoDirection Direction { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this IOInfo is an public selectable output.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this IOInfo is an public selectable output; otherwise, <c>false</c>.
        /// </value>
        public bool IsUserIO { get; set; }
        /// <summary>
        /// Gets or sets the public IO number.
        /// </summary>
        /// <value>
        /// The public IO number.
        /// </value>
        public uint UserIONumber { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="IOInfo"/> struct.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="pin">The pin.</param>
        /// <param name="direction">The direction.</param>
        public IOInfo(string name, int pin, EIoDirection direction) : this(name, pin, direction, false, 0) { }
        /// <summary>
        /// Initializes a new instance of the <see cref="IOInfo"/> struct.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="pin">The pin.</param>
        /// <param name="direction">The direction.</param>
        /// <param name="isUserOutput">if set to <c>true</c> [is user output].</param>
        /// <param name="userIONumber">The user io number.</param>
        public IOInfo(string name, int pin, EIoDirection direction, bool isUserOutput, uint userIONumber)
        {
            // PinType takes the pin argument directly.
            Name = name;
            PinType = pin;
            Direction = direction;
            // The shorter constructor passes false and 0, so those IOs are not user IOs and have
            // number 0.
            IsUserIO = isUserOutput;
            // UserIONumber is only meaningful when IsUserIO is true; the struct does not enforce
            // this.
            UserIONumber = userIONumber;
        }
    }
}
