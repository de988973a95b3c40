/*
 * Declares the wizard's event signatures, in which the button and page-changing handlers return a
 * bool, and the choice between wizard and property-sheet styles.
 */
using System;
using System.Windows.Forms;

namespace ELM.Wizards
{
#region Delegates

    public delegate bool WizardButtonEventHandler(Object sender, EventArgs e); 
    public delegate bool WizardPageChanging(Object sender, TabControlCancelEventArgs e);
    public delegate void WizardPageChanged(Object sender, TabControlEventArgs e);
#endregion

#region Enums

    public enum WizardStyleType
    {
        Wizard = 0,
        Properties = 1
    }

#endregion
}
