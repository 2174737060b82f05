/*
 * Helpers for WinForms controls: checks for design mode, calls the protected SetStyle through
 * reflection, flattens the child control tree, and follows ActiveControl down through nested
 * containers.
 */
using System.ComponentModel;

namespace Tirescan.Forms
{
    public static class ControlExtensions
    {
        public static bool IsDesignMode()
        {
            // Uses LicenseManager alone, so it can be called without a control instance.
            return LicenseManager.UsageMode == LicenseUsageMode.Designtime;
        }

        public static bool IsDesignMode(this Control control, bool checkParents = true)
        {
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
                return true;

            if (checkParents)
            {
                // Any sited ancestor in design mode counts, which catches controls nested inside a
                // designed form.
                for (Control c = control; c != null; c = c.Parent)
                {
                    if (c.Site != null && c.Site.DesignMode)
                        return true;
                }
            }

            return false;
        }

        // alternative to Control.SetStyle using reflection
        public static void SetStyle(this Control control, ControlStyles styles, bool value)
        {
            if (control == null)
                return;

            // Control.SetStyle is protected, so it is looked up as a non-public instance method;
            // if the lookup returns null, nothing is set.
            var setStyleMethod = typeof(Control).GetMethod("SetStyle", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            setStyleMethod?.Invoke(control, new object[] { styles, value });
        }

        // retrieve all child controls, and including child controls within elements of the containing control
        public static Control[] GetAllChildControls(this Control control)
        {
            // Depth-first order: each child is followed by all of its descendants before its next
            // sibling; a null control gives an empty array.
            List<Control> ctrls = new List<Control>();
            if (control != null)
                foreach (Control c in control.Controls)
                {
                    ctrls.Add(c);
                    if (c.HasChildren)
                        ctrls.AddRange(GetAllChildControls(c));
                }

            return ctrls.ToArray();
        }

        //Find actual focused control, even if its in sub group
        public static Control FindFocusedControl(this Control control)
        {
            if (control == null)
                return null;

            var container = control as ContainerControl;
            // Descends through nested containers via ActiveControl; the result is null when a
            // container has no active control.
            while (container != null)
            {
                control = container.ActiveControl;
                container = control as ContainerControl;
            }
            return control;
        }
    }
}
