/*
 * Checks each RegistryReader and RegistryWriter method against all five hives. Each theory row
 * pairs a KEY_BASE with the matching RegistryHive. Setup and checks go straight through
 * Microsoft.Win32, so the library is compared with the platform API. xUnit builds a new instance
 * for every test, so each test gets its own key, and Dispose removes that key afterwards.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using Xunit;

namespace RegistryCL.Tests
{
    public class RegistryTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits with no hyphens, so tests running in parallel or from
        /// earlier runs never share a key.
        /// </summary>
        private readonly string key = "Software\\RegistryCL.Tests." + Guid.NewGuid().ToString("N");

        /// <summary>
        /// The items in each row must stay in the same order as each theory's (KEY_BASE,
        /// RegistryHive) parameters.
        /// </summary>
        public static IEnumerable<object[]> Hives = new List<object[]>
        {
            new object[] { KEY_BASE.CLASSES_ROOT, RegistryHive.ClassesRoot },
            new object[] { KEY_BASE.CURRENT_USER, RegistryHive.CurrentUser },
            new object[] { KEY_BASE.LOCAL_MACHINE, RegistryHive.LocalMachine },
            new object[] { KEY_BASE.USERS, RegistryHive.Users },
            new object[] { KEY_BASE.CURRENT_CONFIG, RegistryHive.CurrentConfig },
        };

        /// <summary>
        /// RegistryView.Default opens the base key in the registry view that matches the running
        /// process.
        /// </summary>
        private static RegistryKey Hive(RegistryHive hive)
        {
            return RegistryKey.OpenBaseKey(hive, RegistryView.Default);
        }

        public void Dispose()
        {
            foreach (object[] row in Hives)
            {
                // Passing false stops the call from throwing for hives where this test never
                // created the key. Each theory row touches only one hive, and the Fact tests
                // create no key at all.
                Hive((RegistryHive)row[1]).DeleteSubKeyTree(key, false);
            }
        }

        [Theory]
        [MemberData(nameof(Hives))]
        public void ReadValueName_ReadsTheValue(KEY_BASE keyBase, RegistryHive hive)
        {
            Hive(hive).CreateSubKey(key).SetValue("Name", "Value");

            Assert.Equal("Value", new RegistryReader().ReadValueName(keyBase, key, "Name"));
        }

        [Theory]
        [MemberData(nameof(Hives))]
        public void ReadValueNames_ListsTheValueNames(KEY_BASE keyBase, RegistryHive hive)
        {
            RegistryKey rk = Hive(hive).CreateSubKey(key);
            rk.SetValue("A", "1");
            rk.SetValue("B", 2);

            string[] names = new RegistryReader().ReadValueNames(keyBase, key);
            // GetValueNames gives no order, so the names are sorted before the exact comparison.
            Array.Sort(names);
            Assert.Equal(new[] { "A", "B" }, names);
        }

        [Theory]
        [MemberData(nameof(Hives))]
        public void ReadSubKeyNames_ListsTheSubKeyNames(KEY_BASE keyBase, RegistryHive hive)
        {
            RegistryKey rk = Hive(hive).CreateSubKey(key);
            rk.CreateSubKey("Alpha");
            rk.CreateSubKey("Beta");

            string[] names = new RegistryReader().ReadSubKeyNames(keyBase, key);
            // Case is ignored in both the sort and the check, so names that come back in different
            // casing still match.
            Array.Sort(names, StringComparer.OrdinalIgnoreCase);
            Assert.Equal(new[] { "Alpha", "Beta" }, names, StringComparer.OrdinalIgnoreCase);
        }

        [Theory]
        [MemberData(nameof(Hives))]
        public void WriteValueName_WritesTheValue(KEY_BASE keyBase, RegistryHive hive)
        {
            Hive(hive).CreateSubKey(key);

            new RegistryWriter().WriteValueName(keyBase, key, "Name", 42);

            // An int is stored as a DWORD and read back as a boxed int. If the writer stored "42"
            // as a string instead, this check would fail.
            Assert.Equal(42, Hive(hive).OpenSubKey(key).GetValue("Name"));
        }

        [Theory]
        [MemberData(nameof(Hives))]
        public void DeleteValueName_DeletesOnlyThatValue(KEY_BASE keyBase, RegistryHive hive)
        {
            RegistryKey rk = Hive(hive).CreateSubKey(key);
            rk.SetValue("Name", "Value");
            rk.SetValue("Other", "Value");

            new RegistryWriter().DeleteValueName(keyBase, key, "Name");

            // Comparing the whole list proves two things: Name is gone and Other is still there.
            Assert.Equal(new[] { "Other" }, Hive(hive).OpenSubKey(key).GetValueNames());
        }

        [Theory]
        [MemberData(nameof(Hives))]
        public void WriteSubKey_CreatesTheSubKey(KEY_BASE keyBase, RegistryHive hive)
        {
            Hive(hive).CreateSubKey(key);

            new RegistryWriter().WriteSubKey(keyBase, key, "Child");

            Assert.NotNull(Hive(hive).OpenSubKey(key + "\\Child"));
        }

        [Theory]
        [MemberData(nameof(Hives))]
        public void DeleteSubKey_DeletesTheWholeTree(KEY_BASE keyBase, RegistryHive hive)
        {
            // The nested path creates all three levels, so Child has a subkey of its own. A plain
            // DeleteSubKey would refuse to delete it, so only a tree delete passes.
            Hive(hive).CreateSubKey(key + "\\Child\\Grandchild");

            new RegistryWriter().DeleteSubKey(keyBase, key, "Child");

            // Only Child may go; its parent has to survive.
            Assert.NotNull(Hive(hive).OpenSubKey(key));
            Assert.Null(Hive(hive).OpenSubKey(key + "\\Child"));
        }

        [Fact]
        public void Readers_ThrowForAMissingKey()
        {
            RegistryReader reader = new RegistryReader();

            // The key is never created in this test, so it is missing. Assert.Throws needs the
            // exact Exception type, not a subclass of it.
            Assert.Equal("Could not read registry key.", Assert.Throws<Exception>(() => reader.ReadValueName(KEY_BASE.CURRENT_USER, key, "Name")).Message);
            Assert.Equal("Could not read registry key.", Assert.Throws<Exception>(() => reader.ReadValueNames(KEY_BASE.CURRENT_USER, key)).Message);
            Assert.Equal("Could not read registry key.", Assert.Throws<Exception>(() => reader.ReadSubKeyNames(KEY_BASE.CURRENT_USER, key)).Message);
        }

        [Fact]
        public void Writers_ThrowForAMissingKey()
        {
            RegistryWriter writer = new RegistryWriter();

            // All four write methods expect the parent key to exist already, and none of them
            // creates it.
            Assert.Equal("Could not write registry key.", Assert.Throws<Exception>(() => writer.WriteValueName(KEY_BASE.CURRENT_USER, key, "Name", 1)).Message);
            Assert.Equal("Could not write registry key.", Assert.Throws<Exception>(() => writer.DeleteValueName(KEY_BASE.CURRENT_USER, key, "Name")).Message);
            Assert.Equal("Could not write registry key.", Assert.Throws<Exception>(() => writer.WriteSubKey(KEY_BASE.CURRENT_USER, key, "Child")).Message);
            Assert.Equal("Could not write registry key.", Assert.Throws<Exception>(() => writer.DeleteSubKey(KEY_BASE.CURRENT_USER, key, "Child")).Message);
        }
    }
}
