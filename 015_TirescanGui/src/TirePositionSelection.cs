/*
 * A user control for choosing a tire position: an axle number from radio buttons 1 to 3 or typed
 * into the combo box, a left or right side, an inner or outer twin tire, or a spare tire. Each
 * control handler rebuilds a TirePosition from the current control states through
 * UpdateTirePosition and assigns it to the property. The setter stores it, raises
 * TirePositionChanged, refreshes the label and writes the value back into the controls. Those
 * writes raise the same handlers again, so the chain ends only when an assignment compares equal
 * to the stored position.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LANNELIO;

namespace Tirescan.Gui
{
    public partial class TirePositionSelection : UserControl
    {
        private TirePosition _tirePosition;

        public TirePosition TirePosition
        {
            get { return _tirePosition; }
            set
            {
                // This guard is what stops the loop in which UpdateTirePosControls sets control
                // states, their handlers assign TirePosition again, and the setter would rewrite
                // the controls.
                if (value != this.TirePosition)
                {
                    this._tirePosition = value;

                    // The event fires before the label and controls are refreshed, so subscribers
                    // see the new position while the controls may still show the old one.
                    TirePositionChanged?.Invoke(this, EventArgs.Empty);

                    // A position without a vehicle position leaves the label blank.
                    lblPosStr.Text = value.HasVehiclePos ? LANNELIO.Translator.TranslateTirePosStandardized(value) : string.Empty;
                    UpdateTirePosControls();
                }
            }
        }

        public event EventHandler TirePositionChanged;

        /// <summary>
        /// Calls from another thread are re-run on the UI thread. A spare position clears every
        /// other field, and an axle of zero or less shows as empty combo box text.
        /// </summary>
        protected virtual void UpdateTirePosControls()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(this.UpdateTirePosControls));
                return;
            }

            var pos = TirePosition;

            var isSpare = pos.IsSpareTire;

            var axle = string.Empty;
            bool leftSide = false;
            bool rightSide = false;
            bool innerTire = false;
            bool outerTire = false;

            if (isSpare == false)
            {
                if (pos.Axle > 0)
                    axle = pos.Axle.ToString();

                if (pos.AxlePos == ESide.Left)
                    leftSide = true;
                else if (pos.AxlePos == ESide.Right)
                    rightSide = true;

                if (pos.TwinTirePos == ETwinType.InnerTwin)
                    innerTire = true;
                else if (pos.TwinTirePos == ETwinType.OuterTwin)
                    outerTire = true;
            }

            // Each assignment below can raise that control's change handler, which rebuilds the
            // position from the controls; the setter's equality guard keeps this from looping.
            cboAxle.Text = axle;
            checkInnerTire.Checked = innerTire;
            checkOuterTire.Checked = outerTire;
            checkAxlePosLeft.Checked = leftSide;
            checkAxlePosRight.Checked = rightSide;
            checkSpareTire.Checked = isSpare;
        }

        /// <summary>
        /// Spare overrides all other inputs. Otherwise, combo box text that does not parse gives
        /// axle 0, and with no side or twin box checked those fields keep the value a new
        /// TirePosition starts with. Example: text "2", Right and Outer checked give Axle 2,
        /// ESide.Right, ETwinType.OuterTwin.
        /// </summary>
        protected void UpdateTirePosition(bool isSpareTire)
        {
            if (isSpareTire)
            {
                TirePosition = new TirePosition(true);
            }
            else
            {
                TirePosition pos = new();

                if (!int.TryParse(cboAxle.Text, out var axle))
                    axle = 0;

                pos.Axle = axle;

                if (checkAxlePosLeft.Checked)
                    pos.AxlePos = ESide.Left;
                else if (checkAxlePosRight.Checked)
                    pos.AxlePos = ESide.Right;

                if (checkInnerTire.Checked)
                    pos.TwinTirePos = ETwinType.InnerTwin;
                else if (checkOuterTire.Checked)
                    pos.TwinTirePos = ETwinType.OuterTwin;

                this.TirePosition = pos;
            }
        }

        /// <summary>
        /// A checked and enabled button is highlighted; anything else takes its parent's colors, so
        /// disabling a checked button removes its highlight.
        /// </summary>
        private void UpdateButtonCheckedColor(CheckBox box)
        {
            if (box == null)
                return;

            if (box.Checked && box.Enabled)
            {
                box.BackColor = Colors.InfoBlue;
                box.ForeColor = Color.White;
            }
            else
            {
                box.BackColor = box.Parent.BackColor;
                box.ForeColor = box.Parent.ForeColor;
            }
        }

        private void UpdateButtonCheckedColor(RadioButton box)
        {
            if (box == null)
                return;

            if (box.Checked && box.Enabled)
            {
                box.BackColor = Colors.InfoBlue;
                box.ForeColor = Color.White;
            }
            else
            {
                box.BackColor = box.Parent.BackColor;
                box.ForeColor = box.Parent.ForeColor;
            }
        }

        /// <summary>
        /// Each axle radio's Tag holds its number as a string. Checking radio "3" sets the combo
        /// box text to "3", keeping the text and the radios in step. An unchecked radio is only
        /// recolored.
        /// </summary>
        private void checkAxleNum_CheckedChanged(object sender, EventArgs e)
        {
            var box = sender as RadioButton;
            if (box != null)
            {
                if (box.Checked)
                {
                    if (int.TryParse(box.Tag as string, out var axle))
                    {
                        cboAxle.Text = axle.ToString();
                    }

                    this.UpdateTirePosition(false);
                }


                UpdateButtonCheckedColor(box);
            }
        }

        /// <summary>
        /// Non-digit characters are stripped, so "1a2" becomes "12", and the caret is put at the
        /// end. Setting the text raises this handler again, which then handles the cleaned text, so
        /// this pass returns early.
        /// </summary>
        private void cboAxle_TextChanged(object sender, EventArgs e)
        {
            if (cboAxle.Text.Any(x => !char.IsDigit(x)))
            {
                cboAxle.Text = new string(cboAxle.Text.Where(char.IsDigit).ToArray());
                cboAxle.Select(cboAxle.Text.Length, 0);
                return;
            }

            if (int.TryParse(cboAxle.Text, out var axle))
            {
                this.UpdateTirePosition(false);
            }
            else if (cboAxle.Text.Length == 0)
            {
                this.UpdateTirePosition(checkSpareTire.Checked);
            }


            // Only the radio whose Tag equals the text stays checked; text such as "4" unchecks
            // all three. If a focused radio was just unchecked, focus moves to the combo box.
            foreach (var rad in flowPanelAxleNum.Controls.OfType<RadioButton>())
            {
                rad.Checked = cboAxle.Text == rad.Tag as string;

                if (rad.Focused && rad.Checked == false)
                {
                    cboAxle.Focus();
                }
            }
        }

        /// <summary>
        /// Radios in the same panel uncheck each other, so only the newly checked one rebuilds the
        /// position; the one losing its check is only recolored.
        /// </summary>
        private void checkAxlePosBtn_CheckedChanged(object sender, EventArgs e)
        {
            var box = sender as RadioButton;

            if (box != null)
            {
                if (box.Checked)
                {
                    this.UpdateTirePosition(false);
                }


                UpdateButtonCheckedColor(box);
            }
        }

        private void checkInnerTire_CheckedChanged(object sender, EventArgs e)
        {
            if (checkInnerTire.Checked)
            {
                // Inner and outer are check boxes, so they are made mutually exclusive here.
                // Clearing the other box raises its handler, which recolors it and rebuilds the
                // position.
                checkOuterTire.Checked = false;

                this.UpdateTirePosition(false);
            }
            else
            {
                // Unchecking falls back to the spare box: spare checked gives a spare position,
                // otherwise the position is rebuilt from the other controls.
                this.UpdateTirePosition(checkSpareTire.Checked);
            }

            UpdateButtonCheckedColor(checkInnerTire);
        }

        private void checkOuterTire_CheckedChanged(object sender, EventArgs e)
        {
            if (checkOuterTire.Checked)
            {
                // The same exclusion as for the inner tire, with the roles swapped.
                checkInnerTire.Checked = false;

                this.UpdateTirePosition(false);
            }
            else
            {
                this.UpdateTirePosition(checkSpareTire.Checked);
            }

            UpdateButtonCheckedColor(checkOuterTire);
        }

        /// <summary>
        /// Toggling spare switches between a spare position and one rebuilt from the axle, side and
        /// twin controls.
        /// </summary>
        private void checkSpareTire_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateTirePosition(checkSpareTire.Checked);

            UpdateButtonCheckedColor(checkSpareTire);
        }

        public TirePositionSelection()
        {
            InitializeComponent();

            // No position is set yet, so the label starts blank.
            this.lblPosStr.Text = string.Empty;

            Focus();
        }

        /// <summary>
        /// Enabled changes only recolor. A sender is tried as a CheckBox first and then as a
        /// RadioButton, and the matching overload is called.
        /// </summary>
        private void tirePositionControls_EnabledChanged(object sender, EventArgs e)
        {
            CheckBox box = sender as CheckBox;

            if (box != null)
            {
                this.UpdateButtonCheckedColor(box);
            }
            else
            {
                var radio = sender as RadioButton;

                if (radio != null)
                    this.UpdateButtonCheckedColor(radio);
            }
        }
    }
}
