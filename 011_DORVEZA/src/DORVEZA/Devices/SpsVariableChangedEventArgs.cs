namespace DORVEZA.Devices
{
    public delegate void SpsVariableChangedEventHandler(object sender, SpsVariableChangedEventArgs e);

    /// <summary>
    /// A subscribed SPS variable changed to <see cref="Value"/>.
    /// </summary>
    public class SpsVariableChangedEventArgs : EventArgs
    {
        public string VariableName { get; }
        public bool Value { get; }

        public SpsVariableChangedEventArgs(string variableName, bool value)
        {
            VariableName = variableName;
            Value = value;
        }
    }
}
