namespace DORVEZA.Devices
{
    /// <summary>
    /// Describes an SPS (PLC) variable of the TSC station: its name, whether the software may
    /// only read it, and the group it is shown in (e.g. "Process", "Gripper", "Lift left").
    /// </summary>
    public class SpsVariableInfo
    {
        public string VariableName { get; }
        public bool ReadOnly { get; }
        public string Group { get; }

        public SpsVariableInfo(string variableName, bool readOnly, string group)
        {
            VariableName = variableName;
            ReadOnly = readOnly;
            Group = group;
        }

        public override string ToString() => VariableName;
    }
}
