// Replaces the author's LR library for this program: texts looked up in the program's resources.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace LR.Strings
    {
    public static class Localizer
        {
        #region public

        static readonly List<ResourceManager> managers = new List<ResourceManager> ();

        // Registers the resources of that base name in the calling assembly.
        [MethodImpl (MethodImplOptions.NoInlining)]
        public static void AddCompiledResourceManager (string baseName)
            {
            managers.Add (new ResourceManager (baseName, Assembly.GetCallingAssembly ()));
            }

        // A key that no registered resources hold stands for itself.
        public static string GetString (string key)
            {
            foreach (ResourceManager rm in managers)
                {
                string text = rm.GetString (key);

                if (text != null)
                    return text;
                }

            return key;
            }

        #endregion
        }
}

namespace LR.Windows.Forms
    {
    public static class MsgBox
        {
        #region public

        // The text is looked up through the Localizer, formatted with args and followed by the
        // exception's message.
        public static void Error (Exception ex, string text, params object[] args)
            {
            string message = String.Format (LR.Strings.Localizer.GetString (text), args);

            MessageBox.Show (message + "\n\n" + ex.Message, Application.ProductName,
                             MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        #endregion
        }
}
