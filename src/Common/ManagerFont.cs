using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace ClonerMetro.Common
{
    public static class ManagerFont
    {
        private const string DefaultFontName = "Museo Sans For Torritix";
        /// <summary>
        /// Caches per font name, ignoring case, whether the font is installed, so the installed
        /// fonts are enumerated once per name.
        /// </summary>
        private static readonly Dictionary<string, bool> installedFonts = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Apply the application font to the controls and to all the controls they contain
        /// </summary>
        public static void ApplyToControls(Control.ControlCollection controls)
        {
            if (controls == null)
            {
                return;
            }

            // Recurses into each control's children, so the whole control tree is covered.
            foreach (Control control in controls)
            {
                ApplyFont(DefaultFontName, control);
                ApplyToControls(control.Controls);
            }
        }

        /// <summary>
        /// Set the font family of the control, keeping its size and style; the control keeps its own family when the font is not installed
        /// </summary>
        public static void ApplyFont(string fontName, Control control)
        {
            if (control == null || string.IsNullOrEmpty(fontName) || !IsInstalled(fontName))
            {
                return;
            }

            Font current = control.Font;
            // Skips controls that already use this family, so no new Font is created for them.
            if (string.Equals(current.FontFamily.Name, fontName, StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            // Size, style and unit are carried over, so only the family changes.
            control.Font = new Font(fontName, current.Size, current.Style, current.Unit);
        }

        private static bool IsInstalled(string fontName)
        {
            // Locked because Dictionary does not support concurrent writes.
            lock (installedFonts)
            {
                bool installed;
                if (!installedFonts.TryGetValue(fontName, out installed))
                {
                    using (InstalledFontCollection fonts = new InstalledFontCollection())
                    {
                        foreach (FontFamily family in fonts.Families)
                        {
                            if (string.Equals(family.Name, fontName, StringComparison.OrdinalIgnoreCase))
                            {
                                installed = true;
                                break;
                            }
                        }
                    }
                    installedFonts[fontName] = installed;
                }
                return installed;
            }
        }
    }
}
