/*
 * Wraps the Microsoft.Win32 registry API in two stateless classes: RegistryReader reads a value,
 * the value names or the subkey names of a key, and RegistryWriter sets or deletes a value and
 * creates or deletes a subkey. Every public method takes the same path: the KEY_BASE argument
 * picks one of five root hives, the key path is opened below that hive, one operation runs on the
 * opened key, and the key is closed before returning. Readers open with ReadSubTree and writers
 * with ReadWriteSubTree plus FullControl rights. No fields are shared, so the methods can be
 * called in any order on any instance.
 */
using System;

namespace RegistryCL
{
    /// <summary>
    /// Read-only access: each method opens its key, takes one result from it, closes it and returns
    /// the result, so nothing stays open between calls.
    /// </summary>
    public class RegistryReader
    {
        /// <summary>
        /// Nothing to set up, since the class holds no fields.
        /// </summary>
        public RegistryReader()
        {

        }
        /// <summary>
        /// Returns the stored data boxed as object, its runtime type set by the value's registry
        /// kind, such as string for a string value, int for a DWORD, byte[] for binary and string[]
        /// for a multi-string, so callers must cast to match what was written. If the key exists
        /// but has no value called name, the result is null rather than an exception.
        /// </summary>
        public object ReadValueName(KEY_BASE keyBase, string key, string name)
        {
            // Starts as null, so a keyBase that matches no case, for example (KEY_BASE)7 cast from
            // an int, leaves it null and falls through to the throw below.
            Microsoft.Win32.RegistryKey rk_Base = default(Microsoft.Win32.RegistryKey);
            switch (keyBase)
            {
                case KEY_BASE.CLASSES_ROOT:
                    // ReadSubTree asks for read access only, so a reader never needs write rights
                    // on the hive.
                    rk_Base = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(key, Microsoft.Win32.RegistryKeyPermissionCheck.ReadSubTree);
                    break;
                case KEY_BASE.CURRENT_CONFIG:
                    rk_Base = Microsoft.Win32.Registry.CurrentConfig.OpenSubKey(key, Microsoft.Win32.RegistryKeyPermissionCheck.ReadSubTree);
                    break;
                case KEY_BASE.CURRENT_USER:
                    rk_Base = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(key, Microsoft.Win32.RegistryKeyPermissionCheck.ReadSubTree);
                    break;
                case KEY_BASE.LOCAL_MACHINE:
                    rk_Base = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(key, Microsoft.Win32.RegistryKeyPermissionCheck.ReadSubTree);
                    break;
                case KEY_BASE.USERS:
                    rk_Base = Microsoft.Win32.Registry.Users.OpenSubKey(key, Microsoft.Win32.RegistryKeyPermissionCheck.ReadSubTree);
                    break;
            }
            // OpenSubKey returns null when the path does not exist, so a missing key and an
            // unmatched keyBase both end here with the same message and a caller cannot tell them
            // apart.
            if (rk_Base == null)
            {
                throw new Exception("Could not read registry key.");
            }
            // The value is read before Close because the handle is no longer usable afterwards.
            object oValue = rk_Base.GetValue(name);
            rk_Base.Close();
            return oValue;
        }
        /// <summary>
        /// Lists only the names of values stored directly in the key, not the names of its subkeys;
        /// ReadSubKeyNames covers those.
        /// </summary>
        public string[] ReadValueNames(KEY_BASE keyBase, string key)
        {
            Microsoft.Win32.RegistryKey rk_Base = default(Microsoft.Win32.RegistryKey);
            switch (keyBase)
            {
                case KEY_BASE.CLASSES_ROOT:
                    rk_Base = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(key, Microsoft.Win32.RegistryKeyPermissionCheck.ReadSubTree);
                    break;
                case KEY_BASE.CURRENT_CONFIG:
                    rk_Base = Microsoft.Win32.Registry.CurrentConfig.OpenSubKey(key, Microsoft.Win32.RegistryKeyPermissionCheck.ReadSubTree);
                    break;
                case KEY_BASE.CURRENT_USER:
                    rk_Base = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(key, Microsoft.Win32.RegistryKeyPermissionCheck.ReadSubTree);
                    break;
                case KEY_BASE.LOCAL_MACHINE:
                    rk_Base = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(key, Microsoft.Win32.RegistryKeyPermissionCheck.ReadSubTree);
                    break;
                case KEY_BASE.USERS:
                    rk_Base = Microsoft.Win32.Registry.Users.OpenSubKey(key, Microsoft.Win32.RegistryKeyPermissionCheck.ReadSubTree);
                    break;
            }
            if (rk_Base == null)
            {
                throw new Exception("Could not read registry key.");
            }
            // A key with no values gives an empty array, not null, so callers can loop over the
            // result without a null check.
            string[] sValue = rk_Base.GetValueNames();
            rk_Base.Close();
            return sValue;
        }
        /// <summary>
        /// Lists only the immediate children of key; for a key holding A, where A in turn holds B,
        /// the result is just "A", and deeper levels need another call per child.
        /// </summary>
        public string[] ReadSubKeyNames(KEY_BASE keyBase, string key)
        {
            Microsoft.Win32.RegistryKey rk_Base = default(Microsoft.Win32.RegistryKey);
            switch (keyBase)
            {
                case KEY_BASE.CLASSES_ROOT:
                    rk_Base = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(key, Microsoft.Win32.RegistryKeyPermissionCheck.ReadSubTree);
                    break;
                case KEY_BASE.CURRENT_CONFIG:
                    rk_Base = Microsoft.Win32.Registry.CurrentConfig.OpenSubKey(key, Microsoft.Win32.RegistryKeyPermissionCheck.ReadSubTree);
                    break;
                case KEY_BASE.CURRENT_USER:
                    rk_Base = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(key, Microsoft.Win32.RegistryKeyPermissionCheck.ReadSubTree);
                    break;
                case KEY_BASE.LOCAL_MACHINE:
                    rk_Base = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(key, Microsoft.Win32.RegistryKeyPermissionCheck.ReadSubTree);
                    break;
                case KEY_BASE.USERS:
                    rk_Base = Microsoft.Win32.Registry.Users.OpenSubKey(key, Microsoft.Win32.RegistryKeyPermissionCheck.ReadSubTree);
                    break;
            }
            if (rk_Base == null)
            {
                throw new Exception("Could not read registry key.");
            }
            // The names are copied into a plain string array, so it stays valid after the key is
            // closed on the next line.
            string[] sValue = rk_Base.GetSubKeyNames();
            rk_Base.Close();
            return sValue;
        }
    }
    /// <summary>
    /// Mutating counterpart of RegistryReader with the same open, act, close pattern; none of its
    /// methods create the parent key, so the key path must already exist in the chosen hive.
    /// </summary>
    public class RegistryWriter
    {
        /// <summary>
        /// Nothing to set up, since the class holds no fields.
        /// </summary>
        public RegistryWriter()
        {

        }
        /// <summary>
        /// Creates or overwrites the value called name inside an existing key. SetValue picks the
        /// registry kind from the runtime type of value: an int becomes a DWORD, a string a string
        /// value, a string[] a multi-string and a byte[] binary, and other types are stored as
        /// their string form.
        /// </summary>
        public void WriteValueName(KEY_BASE keyBase, string key, string name, object value)
        {
            Microsoft.Win32.RegistryKey rk_Base = default(Microsoft.Win32.RegistryKey);
            switch (keyBase)
            {
                case KEY_BASE.CLASSES_ROOT:
                    // Asking for FullControl means the caller needs full rights on the key;
                    // without them OpenSubKey throws a security exception instead of returning
                    // null, so that case never reaches the null check.
                    rk_Base = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(key, Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree, System.Security.AccessControl.RegistryRights.FullControl);
                    break;
                case KEY_BASE.CURRENT_CONFIG:
                    rk_Base = Microsoft.Win32.Registry.CurrentConfig.OpenSubKey(key, Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree, System.Security.AccessControl.RegistryRights.FullControl);
                    break;
                case KEY_BASE.CURRENT_USER:
                    rk_Base = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(key, Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree, System.Security.AccessControl.RegistryRights.FullControl);
                    break;
                case KEY_BASE.LOCAL_MACHINE:
                    rk_Base = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(key, Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree, System.Security.AccessControl.RegistryRights.FullControl);
                    break;
                case KEY_BASE.USERS:
                    rk_Base = Microsoft.Win32.Registry.Users.OpenSubKey(key, Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree, System.Security.AccessControl.RegistryRights.FullControl);
                    break;
            }
            // Null here means the path is missing or keyBase matched no case; the method does not
            // create the key.
            if (rk_Base == null)
            {
                throw new Exception("Could not write registry key.");
            }
            rk_Base.SetValue(name, value);
            rk_Base.Close();
        }
        /// <summary>
        /// Removes one value from an existing key; the single-argument DeleteValue throws when no
        /// value of that name exists, so callers that might delete twice must check first or catch.
        /// </summary>
        public void DeleteValueName(KEY_BASE keyBase, string key, string name)
        {
            Microsoft.Win32.RegistryKey rk_Base = default(Microsoft.Win32.RegistryKey);
            switch (keyBase)
            {
                case KEY_BASE.CLASSES_ROOT:
                    rk_Base = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(key, Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree, System.Security.AccessControl.RegistryRights.FullControl);
                    break;
                case KEY_BASE.CURRENT_CONFIG:
                    rk_Base = Microsoft.Win32.Registry.CurrentConfig.OpenSubKey(key, Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree, System.Security.AccessControl.RegistryRights.FullControl);
                    break;
                case KEY_BASE.CURRENT_USER:
                    rk_Base = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(key, Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree, System.Security.AccessControl.RegistryRights.FullControl);
                    break;
                case KEY_BASE.LOCAL_MACHINE:
                    rk_Base = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(key, Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree, System.Security.AccessControl.RegistryRights.FullControl);
                    break;
                case KEY_BASE.USERS:
                    rk_Base = Microsoft.Win32.Registry.Users.OpenSubKey(key, Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree, System.Security.AccessControl.RegistryRights.FullControl);
                    break;
            }
            if (rk_Base == null)
            {
                throw new Exception("Could not write registry key.");
            }
            // Only the named value is removed; the key itself and its other values and subkeys
            // stay.
            rk_Base.DeleteValue(name);
            rk_Base.Close();
        }
        /// <summary>
        /// Adds name as a child of key. CreateSubKey opens the child if it already exists, so
        /// calling this twice is harmless, and a name such as A\B creates every missing level on
        /// the way.
        /// </summary>
        public void WriteSubKey(KEY_BASE keyBase, string key, string name)
        {
            Microsoft.Win32.RegistryKey rk_Base = default(Microsoft.Win32.RegistryKey);
            switch (keyBase)
            {
                case KEY_BASE.CLASSES_ROOT:
                    rk_Base = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(key, Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree, System.Security.AccessControl.RegistryRights.FullControl);
                    break;
                case KEY_BASE.CURRENT_CONFIG:
                    rk_Base = Microsoft.Win32.Registry.CurrentConfig.OpenSubKey(key, Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree, System.Security.AccessControl.RegistryRights.FullControl);
                    break;
                case KEY_BASE.CURRENT_USER:
                    rk_Base = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(key, Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree, System.Security.AccessControl.RegistryRights.FullControl);
                    break;
                case KEY_BASE.LOCAL_MACHINE:
                    rk_Base = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(key, Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree, System.Security.AccessControl.RegistryRights.FullControl);
                    break;
                case KEY_BASE.USERS:
                    rk_Base = Microsoft.Win32.Registry.Users.OpenSubKey(key, Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree, System.Security.AccessControl.RegistryRights.FullControl);
                    break;
            }
            if (rk_Base == null)
            {
                throw new Exception("Could not write registry key.");
            }
            // The child is created under the handle opened with write rights above, so the parent
            // must be writable, not just readable.
            rk_Base.CreateSubKey(name);
            rk_Base.Close();
        }
        /// <summary>
        /// Removes name together with every subkey and value beneath it, with no prompt or undo;
        /// DeleteSubKeyTree throws if the named subkey does not exist.
        /// </summary>
        public void DeleteSubKey(KEY_BASE keyBase, string key, string name)
        {
            Microsoft.Win32.RegistryKey rk_Base = default(Microsoft.Win32.RegistryKey);
            switch (keyBase)
            {
                case KEY_BASE.CLASSES_ROOT:
                    rk_Base = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(key, Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree, System.Security.AccessControl.RegistryRights.FullControl);
                    break;
                case KEY_BASE.CURRENT_CONFIG:
                    rk_Base = Microsoft.Win32.Registry.CurrentConfig.OpenSubKey(key, Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree, System.Security.AccessControl.RegistryRights.FullControl);
                    break;
                case KEY_BASE.CURRENT_USER:
                    rk_Base = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(key, Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree, System.Security.AccessControl.RegistryRights.FullControl);
                    break;
                case KEY_BASE.LOCAL_MACHINE:
                    rk_Base = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(key, Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree, System.Security.AccessControl.RegistryRights.FullControl);
                    break;
                case KEY_BASE.USERS:
                    rk_Base = Microsoft.Win32.Registry.Users.OpenSubKey(key, Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree, System.Security.AccessControl.RegistryRights.FullControl);
                    break;
            }
            if (rk_Base == null)
            {
                throw new Exception("Could not write registry key.");
            }
            // Deletion runs relative to the opened parent key, so name is a child path and not a
            // full path from the hive.
            rk_Base.DeleteSubKeyTree(name);
            rk_Base.Close();
        }
    }

    /// <summary>
    /// Selects which root hive the reader and writer methods open. The numbers are fixed explicitly
    /// so that a stored or cast int keeps mapping to the same hive; the switch statements match by
    /// name, so the order of their cases does not matter.
    /// </summary>
    public enum KEY_BASE
    {
        CLASSES_ROOT = 0,
        CURRENT_USER = 1,
        LOCAL_MACHINE = 2,
        USERS = 3,
        CURRENT_CONFIG = 4,
    }

}
