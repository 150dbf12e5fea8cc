/*
 * Wraps the selection box instrument's icon from the project resources and releases it on
 * disposal, destroying the native icon handle before disposing the managed Icon object.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using torneTec.Common.Interop.Win32Native;

namespace torneTec.Visualization.Instruments
{
    public class SelectionBoxIcon : IInstrumentIcon, IDisposable
    {
        #region fields
        private Icon icon;
        #endregion

        #region Constructor
        public SelectionBoxIcon()
        {
            icon = Properties.Resources.SelectionBoxInstrumentIcon_16;
        }
        #endregion

        #region Properties
        [Browsable(false)]
        public Icon Icon
        {
            get { return this.icon; }
        }

        #endregion

        #region IDisposable
        public void Dispose()
        {
            // Dispose may run more than once: after the first call the field is null, so later
            // calls return early and the Icon property then returns null.
            if (this.icon == null)
                return;

            //destroy the icon - otherwise some os ressources will never be released
            User32.DestroyIcon(this.icon.Handle);
            this.icon.Dispose();
            this.icon = null;
        }
        #endregion
    }
}
