/*
 * Static helpers that walk or create a chain of subkeys below a root key and then read, write or
 * delete a named value there. The value helpers reach their target through CreateSubKey, so
 * missing subkeys along the path are created even when only reading. The key they open is disposed
 * when the call ends. The binary helpers store a serialized object as a byte-array value with
 * BinaryFormatter and read it back the same way.
 */
using Microsoft.Win32;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Permissions;

namespace VelvoMex.Util
{
    public class RegistryManager
    {
        public static RegistryKey OpenSubKey(RegistryKey global_root_key, params string[] subkeys)
        {
            RegistryKey key = global_root_key;
            if (subkeys != null) {
                // The loop stops once a level is missing, so the result is null if any subkey in
                // the chain does not exist. For example, with ("A","B") and no A, B is never
                // tried.
                for (int i = 0; i < subkeys.Length && key != null; i++) {
                    key = key.OpenSubKey(subkeys[i]);
                }
            }
            return key;
        }

        public static RegistryKey OpenSubKey(RegistryKey global_root_key, string subkey)
        {
            RegistryKey key = global_root_key;
            // A null subkey returns the root key unchanged.
            if (subkey != null)
                key = key.OpenSubKey(subkey);
            return key;
        }

        public static RegistryKey CreateSubKey(RegistryKey global_root_key, params string[] subkeys)
        {
            RegistryKey key = global_root_key;
            if (subkeys != null) {
                for (int i = 0; i < subkeys.Length; i++) {
                    RegistryKey parent = key;
                    key = key.CreateSubKey(subkeys[i]);
                    // Each intermediate key is closed once its child is open. The caller's root is
                    // left open because it is not owned here, and only the last key is returned
                    // for the caller to close.
                    if (parent != global_root_key) parent.Close();
                }
            }
            return key;
        }

        public static RegistryKey CreateSubKey(RegistryKey global_root_key, string subkey)
        {
            RegistryKey key = global_root_key;
            if (subkey != null)
                key = key.CreateSubKey(subkey);
            return key;
        }

        public static object GetValue(string name, object default_value, RegistryKey global_root_key, params string[] subkeys)
        {
            using (RegistryKey key = RegistryManager.CreateSubKey(global_root_key, subkeys))
                return key.GetValue(name, default_value);
        }

        public static object GetValue(string name, object default_value, RegistryKey global_root_key, string subkey)
        {
            using (RegistryKey key = RegistryManager.CreateSubKey(global_root_key, subkey))
                return key.GetValue(name, default_value);
        }

        public static void SetValue(string name, object value, RegistryKey global_root_key, params string[] subkeys)
        {
            using (RegistryKey key = RegistryManager.CreateSubKey(global_root_key, subkeys))
                key.SetValue(name, value);
        }

        public static void SetValue(string name, object value, RegistryKey global_root_key, string subkey)
        {
            using (RegistryKey key = RegistryManager.CreateSubKey(global_root_key, subkey))
                key.SetValue(name, value);
        }

        public static void DeleteValue(string name, RegistryKey global_root_key, params string[] subkeys)
        {
            // Passing false means no exception is thrown when the value is absent.
            using (RegistryKey key = RegistryManager.CreateSubKey(global_root_key, subkeys))
                key.DeleteValue(name, false);
        }

        public static void DeleteValue(string name, RegistryKey global_root_key, string subkey)
        {
            using (RegistryKey key = RegistryManager.CreateSubKey(global_root_key, subkey))
                key.DeleteValue(name, false);
        }

        public static object LoadBinaryValue(RegistryKey key, string name, object default_value)
        {
            // The stored value must be a byte array. A missing name yields null and falls through
            // to the default.
            byte[] buffer = (byte[])key.GetValue(name);
            if (buffer != null) {
                MemoryStream ms = new MemoryStream(buffer);
                BinaryFormatter bf = new BinaryFormatter();
                return bf.Deserialize(ms);
            } else {
                return default_value;
            }
        }

        public static void SetBinaryValue(RegistryKey key, string name, object value)
        {
            MemoryStream ms = new MemoryStream();
            BinaryFormatter bf = new BinaryFormatter();
            bf.Serialize(ms, value);
            // SetValue with a byte array writes a binary registry value.
            key.SetValue(name, ms.GetBuffer());
        }

    }
}
