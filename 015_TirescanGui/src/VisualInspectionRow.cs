/*
 * A table row holding one inspection's level buttons. Its properties find those buttons among its
 * child controls in the order they were added and report which one is checked.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace Tirescan.Gui
{
    class VisualInspectionRow : TableLayoutPanel
    {
        public int CheckButtonsCount => InspectionCheckButtons.Length;
        public VisualInspectionRadioBtn[] InspectionCheckButtons => Controls.OfType<VisualInspectionRadioBtn>().ToArray() ?? new VisualInspectionRadioBtn[0];
        public bool IsVisualInspectionChecked => CheckedInspectionButton != null;
        public VisualInspectionRadioBtn CheckedInspectionButton => InspectionCheckButtons?.FirstOrDefault(btn => btn.Checked);
        /// <summary>
        /// Steps the checked state along the row. With none checked, the first is checked;
        /// otherwise the next is checked, and from the last button the last is unchecked. For
        /// example, with three buttons and index 1 checked, index 2 gets checked, and index 1 is
        /// not unchecked here.
        /// </summary>
        public void CheckNextButton()
        {
            VisualInspectionRadioBtn[] btns = InspectionCheckButtons;
            int currentButtonIndex = Array.IndexOf(btns, CheckedInspectionButton);
            if (btns.Length > 0)
            {
                if (currentButtonIndex == -1)
                {
                    btns[0].Checked = true;
                }
                else if (currentButtonIndex + 1 < btns.Length)
                {
                    btns[currentButtonIndex + 1].Checked = true;
                }
                else if (currentButtonIndex > -1)
                {
                    btns[currentButtonIndex].Checked = false;
                }
            }
        }
    }
}
