using Tirescan.Data;

namespace Tirescan.Gui
{
    /// <summary>
    /// Edits the rating limits of a parameter set: the tread and shoulder depths (mm) below which
    /// a tire is marginal or critical. -1 means no limit.
    /// </summary>
    public class RatingParameterCtl : UserControl
    {
        private readonly NumericUpDown numMarginal = CreateNumeric();
        private readonly NumericUpDown numCritical = CreateNumeric();
        private readonly NumericUpDown numMarginalShoulder = CreateNumeric();
        private readonly NumericUpDown numCriticalShoulder = CreateNumeric();
        private bool changesAvailable;
        private bool updating;

        public event EventHandler ChangesAvailableChanged;

        public RatingParameterCtl()
        {
            var table = new TableLayoutPanel { Dock = DockStyle.Top, ColumnCount = 2, RowCount = 4, AutoSize = true };
            AddRow(table, Properties.Strings.TreadDepth + " (marginal)", numMarginal);
            AddRow(table, Properties.Strings.TreadDepth + " (critical)", numCritical);
            AddRow(table, Properties.Strings.ShoulderDepth + " (marginal)", numMarginalShoulder);
            AddRow(table, Properties.Strings.ShoulderDepth + " (critical)", numCriticalShoulder);
            Controls.Add(table);
        }

        public bool ChangesAvailable
        {
            get => changesAvailable;
            set
            {
                if (value == changesAvailable)
                    return;
                changesAvailable = value;
                ChangesAvailableChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public TireRatingParams RatingParams
        {
            get => new TireRatingParams
            {
                MarginalDepth = (float)numMarginal.Value,
                CriticalDepth = (float)numCritical.Value,
                MarginalShoulderDepth = (float)numMarginalShoulder.Value,
                CriticalShoulderDepth = (float)numCriticalShoulder.Value,
            };
            set
            {
                updating = true;
                Set(numMarginal, value.MarginalDepth);
                Set(numCritical, value.CriticalDepth);
                Set(numMarginalShoulder, value.MarginalShoulderDepth);
                Set(numCriticalShoulder, value.CriticalShoulderDepth);
                updating = false;
                ChangesAvailable = false;
            }
        }

        private static NumericUpDown CreateNumeric() => new NumericUpDown { Minimum = -1, Maximum = 30, DecimalPlaces = 1, Increment = 0.1m, Width = 80 };

        private static void Set(NumericUpDown num, float value) => num.Value = Math.Min(num.Maximum, Math.Max(num.Minimum, (decimal)value));

        private void AddRow(TableLayoutPanel table, string text, NumericUpDown num)
        {
            table.Controls.Add(new Label { Text = text, AutoSize = true, Anchor = AnchorStyles.Left });
            table.Controls.Add(num);
            num.ValueChanged += (s, e) =>
            {
                if (!updating)
                    ChangesAvailable = true;
            };
        }
    }
}
