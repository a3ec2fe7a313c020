/*
 * Runs one round trip through RegistryWriter and RegistryReader under the current user's hive. It
 * creates a key with a child, writes a string and an integer value, prints them and the name
 * lists, deletes one value, then deletes the key.
 */
using System;

namespace RegistryCL.Example
{
    public class Program
    {
        public static void Main(string[] args)
        {
            RegistryReader reader = new RegistryReader();
            RegistryWriter writer = new RegistryWriter();
            string key = "Software\\RegistryCL.Example";

            // "" opens the hive itself, so Software is created too where Mono's registry has none yet.
            writer.WriteSubKey(KEY_BASE.CURRENT_USER, "", key);
            // The key from the call above must exist first, because WriteSubKey expects its parent
            // key to be there and throws when it is missing.
            writer.WriteSubKey(KEY_BASE.CURRENT_USER, key, "Child");
            writer.WriteValueName(KEY_BASE.CURRENT_USER, key, "Text", "Hello, registry");
            writer.WriteValueName(KEY_BASE.CURRENT_USER, key, "Number", 42);
            Console.WriteLine("Text = " + reader.ReadValueName(KEY_BASE.CURRENT_USER, key, "Text"));
            Console.WriteLine("Number = " + reader.ReadValueName(KEY_BASE.CURRENT_USER, key, "Number"));
            // The order of the names is not fixed, which is why the tests sort them before
            // comparing.
            Console.WriteLine("Value names: " + string.Join(", ", reader.ReadValueNames(KEY_BASE.CURRENT_USER, key)));
            Console.WriteLine("Subkey names: " + string.Join(", ", reader.ReadSubKeyNames(KEY_BASE.CURRENT_USER, key)));

            writer.DeleteValueName(KEY_BASE.CURRENT_USER, key, "Text");
            Console.WriteLine("Value names after deleting Text: " + string.Join(", ", reader.ReadValueNames(KEY_BASE.CURRENT_USER, key)));

            // The key is deleted through its parent and its own name, and the Child key goes with
            // it as part of the tree.
            writer.DeleteSubKey(KEY_BASE.CURRENT_USER, "Software", "RegistryCL.Example");
            Console.WriteLine("Deleted " + key);
        }
    }
}
