using System;
using Microsoft.Win32;

namespace PritaTix.Tests
{
    /// <summary>
    /// Leaves HKCU as the test found it: the highest key of the path that was missing is deleted
    /// with everything under it; otherwise value Name gets its old value back, or is deleted.
    /// </summary>
    internal sealed class RegistryRestore : IDisposable
    {
        private readonly string Key, Name, Missing;
        private readonly object Value;

        public RegistryRestore(string Key, string Name)
        {
            this.Key = Key;
            this.Name = Name;
            for (string Path = Key; Path.Contains("\\"); Path = Path.Remove(Path.LastIndexOf('\\')))
            {
                using (RegistryKey Found = Registry.CurrentUser.OpenSubKey(Path))
                {
                    if (Found != null)
                    {
                        Value = Path == Key ? Found.GetValue(Name) : null;
                        return;
                    }
                }
                Missing = Path;
            }
        }

        public void Dispose()
        {
            if (Missing != null)
            {
                Registry.CurrentUser.DeleteSubKeyTree(Missing, false);
                return;
            }
            using (RegistryKey Found = Registry.CurrentUser.CreateSubKey(Key))
            {
                if (Value == null)
                    Found.DeleteValue(Name, false);
                else
                    Found.SetValue(Name, Value);
            }
        }
    }
}
