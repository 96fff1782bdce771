/*
 * Stores typed values in Unity PlayerPrefs as checksummed, XOR-encrypted Base64 strings under
 * masked keys. Each setter turns its value into bytes, and SetBytes appends the device hash when
 * DeviceLock is on, then a type byte, format version 2, the lock level and an xxHash of the plain
 * bytes. Each getter reads through ReadEncryptedString and the private GetBytes, which reverses
 * that layout and returns null when a check rejects the data, so the getter returns its default.
 * Text containing ':' is an older format parsed by GetSplittedValue and rewritten in the new one.
 * Rejected data raises the CheatDetected or TimeCheatDetected callbacks.
 */
namespace CodeStage.AntiCheat.ObscuredTypes
{
    using CodeStage.AntiCheat.Utils;
    using System;
    using System.Text;
    using UnityEngine;

    public static class ObscuredPrefs
    {
        /// <summary>
        /// Salt appended to every XOR key and mixed into key masks and both hashes. Changing it
        /// through SetEncryptionSalt changes every masked key, so values saved under the old salt
        /// are no longer found and reads return defaults.
        /// </summary>
        private static string passwordString = "ENCRYPTION_SALT_PLACEHOLDER";

        /// <summary>
        /// Cached device identifier, read through DeviceId; null or empty means it has not been
        /// computed yet.
        /// </summary>
        private static string deviceId;
        /// <summary>
        /// Cache for DeviceIdHash, the legacy text hash of DeviceId used by the ':' format.
        /// </summary>
        private static string backupDeviceId;

        /// <summary>
        /// Set on the first device-lock mismatch so TimeCheatDetected is invoked only once; no
        /// shown code resets it.
        /// </summary>
        private static bool asyncPrefsLoadRequested;

        /// <summary>
        /// When not None, SetBytes appends the device hash to each new record; Strict also makes
        /// reads reject records that carry no device hash.
        /// </summary>
        public static DeviceLockLevel DeviceLock;
        /// <summary>
        /// When true, values whose device hash does not match, or that lack one under Strict, are
        /// still returned instead of the default; checksum and format failures still yield the
        /// default.
        /// </summary>
        public static bool KeepCorruptedValues;
        /// <summary>
        /// When true, reads skip every device-hash comparison, so values saved with another device
        /// hash load normally.
        /// </summary>
        public static bool IgnoreDeviceLock;
        /// <summary>
        /// When true, plain PlayerPrefs keys found by GetInt, GetString and GetFloat are returned
        /// but left in place instead of being rewritten encrypted and deleted.
        /// </summary>
        public static bool KeepLegacyKeys;
        /// <summary>
        /// Cached hash of DeviceId plus the salt, read through passwordHash. 0 means not yet
        /// computed, so a hash that happens to be 0 is recomputed on each read.
        /// </summary>
        private static uint BackupId;
        /// <summary>
        /// Called on Base64, version, checksum and legacy-hash failures; OnAlterationDetected
        /// clears it after the call, so it fires once per assignment.
        /// </summary>
        public static Action CheatDetected;

        /// <summary>
        /// Called through OnDeviceLockCheatDetected when a value's device hash differs from this
        /// device's; fires only on the first such mismatch.
        /// </summary>
        public static Action TimeCheatDetected;

        /// <summary>
        /// The getter computes the id lazily on first read; the setter also refreshes BackupId so
        /// later writes and device checks use the new id.
        /// </summary>
        public static string DeviceId
        {
            get
            {
                if (string.IsNullOrEmpty(deviceId))
                {
                    deviceId = CalculateSoftDeviceId();
                }
                return deviceId;
            }
            set
            {
                deviceId = value;
                BackupId = CalculatePasswordHash(deviceId);
            }
        }

        /// <summary>
        /// Hash written into and compared against the device slot of each binary record; computed
        /// from DeviceId on demand while BackupId is still 0.
        /// </summary>
        private static uint passwordHash
        {
            get
            {
                if (BackupId == 0U)
                {
                    BackupId = CalculatePasswordHash(DeviceId);
                }
                return BackupId;
            }
        }

        /// <summary>
        /// Computes the device id and its hash eagerly, but only when no id has been set yet;
        /// otherwise it logs a warning and leaves both untouched.
        /// </summary>
        public static void InitializeKey()
        {
            if (string.IsNullOrEmpty(deviceId))
            {
                deviceId = CalculateSoftDeviceId();
                BackupId = CalculatePasswordHash(deviceId);
            }
            else
            {
                Debug.LogWarning("ObscuredPrefs: device id is already set, initialization skipped.");
            }
        }

        /// <summary>
        /// Replaces the salt and recomputes the device hash with it. Keys masked and values
        /// encrypted under the previous salt can't be read after this, so it belongs before any
        /// reads or writes.
        /// </summary>
        public static void SetEncryptionSalt(string newKey)
        {
            passwordString = newKey;
            BackupId = CalculatePasswordHash(deviceId);
        }

        /// <summary>
        /// Stores the encrypted Base64 record under the masked key; any plain key of the same name
        /// is left untouched.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            PlayerPrefs.SetString(ConstructKeyMask(key), GetStringDataEncrypted(key, value));
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        /// <summary>
        /// Lookup order: masked key first. If it is missing but a plain PlayerPrefs int exists
        /// under the raw key, that value is returned and, unless KeepLegacyKeys, re-saved encrypted
        /// with the plain key deleted. Otherwise the "e" marker from ReadEncryptedString means
        /// nothing is stored and defaultValue is returned.
        /// </summary>
        public static int GetInt(string key, int defaultValue)
        {
            string maskedKey = ConstructKeyMask(key);
            if (!PlayerPrefs.HasKey(maskedKey))
            {
                if (PlayerPrefs.HasKey(key))
                {
                    int value = PlayerPrefs.GetInt(key, defaultValue);
                    if (!KeepLegacyKeys)
                    {
                        // Writing the encrypted copy before deleting the plain key means the next
                        // call finds the masked key and skips this branch.
                        SetInt(key, value);
                        PlayerPrefs.DeleteKey(key);
                    }
                    return value;
                }
            }

            string readData = ReadEncryptedString(key, maskedKey);
            // "e" marks a missing value; a stored record is Base64, whose length is a multiple of
            // 4, or legacy text with ':', so it can never equal "e".
            if (readData == "e") return defaultValue;

            return GetIntValueFromReadData(key, readData, defaultValue);
        }

        /// <summary>
        /// An int becomes its 4 BitConverter bytes, e.g. 1 gives 01 00 00 00 on a little-endian
        /// platform, and SetBytes wraps them with type Int.
        /// </summary>
        private static string GetStringDataEncrypted(string key, int value)
        {
            byte[] bytes = BitConverter.GetBytes((int)value);

            return SetBytes(key, bytes, DataType.Int);
        }

        /// <summary>
        /// A ':' marks the legacy text format, since Base64 output never contains one; that branch
        /// parses the decoded text, re-saves it in the binary format and returns it. Otherwise the
        /// bytes come from GetBytes, where null means a check rejected the record.
        /// </summary>
        private static int GetIntValueFromReadData(string key, string readData, int defaultValue)
        {
            if (readData.IndexOf(':') > -1)
            {

                string ret = GetSplittedValue(readData);

                if (ret == string.Empty)
                {
                    return defaultValue;
                }

                int value;
                // TryParse sets value to 0 when the text is not an int, so unparsable legacy text
                // is migrated as 0.
                int.TryParse(ret, out value);
                SetInt(key, value);

                return value;
            }

            byte[] data = GetBytes(key, readData);
            if (data == null)
            {
                return defaultValue;
            }

            // Reads the first 4 decrypted bytes, the payload length that SetInt writes.
            int result = BitConverter.ToInt32(data, 0);

            return result;
        }

        public static void SetUInt(string key, uint value)
        {
            PlayerPrefs.SetString(ConstructKeyMask(key), GetStringDataEncrypted(key, value));
        }

        public static uint GetUInt(string key)
        {
            return GetUInt(key, (uint)0);
        }

        /// <summary>
        /// Unlike GetInt, no plain PlayerPrefs key is consulted; PlayerPrefs has no uint type to
        /// migrate from.
        /// </summary>
        public static uint GetUInt(string key, uint defaultValue)
        {
            string readData = ReadEncryptedString(key, ConstructKeyMask(key));
            
            if (readData == "e") return defaultValue;

            return GetUIntValueFromReadData(key, readData, defaultValue);
        }

        private static string GetStringDataEncrypted(string key, uint value)
        {
            byte[] bytes = BitConverter.GetBytes(value);

            return SetBytes(key, bytes, DataType.UInt);
        }

        /// <summary>
        /// Same two-format handling as GetIntValueFromReadData; GetColor also reads its packed
        /// colour through here, so a legacy colour is re-saved as a uint.
        /// </summary>
        private static uint GetUIntValueFromReadData(string key, string readData, uint defaultValue)
        {
            if (readData.IndexOf(':') > -1)
            {

                string ret = GetSplittedValue(readData);

                if (ret == string.Empty)
                {
                    return defaultValue;
                }

                uint value;
                uint.TryParse(ret, out value);
                SetUInt(key, value);

                return value;
            }

            byte[] data = GetBytes(key, readData);
            if (data == null)
            {
                return defaultValue;
            }

            uint result = BitConverter.ToUInt32(data, 0);

            return result;
        }

        public static void SetString(string key, string value)
        {
            PlayerPrefs.SetString(ConstructKeyMask(key), GetStringDataEncrypted(key, value));
        }

        public static string GetString(string key)
        {
            return GetString(key, string.Empty);
        }

        /// <summary>
        /// Same lookup and migration order as GetInt(string, int), using plain PlayerPrefs strings.
        /// </summary>
        public static string GetString(string key, string defaultValue)
        {
            string maskedKey = ConstructKeyMask(key);
            if (!PlayerPrefs.HasKey(maskedKey))
            {
                if (PlayerPrefs.HasKey(key))
                {
                    string value = PlayerPrefs.GetString(key, defaultValue);
                    if (!KeepLegacyKeys)
                    {
                        SetString(key, value);
                        PlayerPrefs.DeleteKey(key);
                    }
                    return value;
                }
            }

            string readData = ReadEncryptedString(key, maskedKey);
            if (readData == "e") return defaultValue;

            return GetStringValueFromReadData(key, readData, defaultValue);
        }

        /// <summary>
        /// Stored as UTF-8, so the payload length is the byte count, not the character count; e.g.
        /// "é" takes 2 bytes.
        /// </summary>
        private static string GetStringDataEncrypted(string key, string value)
        {
            byte[] bytes = Encoding.UTF8.GetBytes((string)value);

            return SetBytes(key, bytes, DataType.String);
        }

        /// <summary>
        /// The legacy branch returns the decoded text as is; an empty decoded string is treated as
        /// missing and yields defaultValue.
        /// </summary>
        private static string GetStringValueFromReadData(string key, string readData, string defaultValue)
        {
            if (readData.IndexOf(':') > -1)
            {

                var value = GetSplittedValue(readData);

                if (value == string.Empty)
                {
                    return defaultValue;
                }

                SetString(key, value);

                return value;
            }

            byte[] data = GetBytes(key, readData);
            if (data == null)
            {
                return defaultValue;
            }

            // Decodes all decrypted bytes, since the payload is exactly the UTF-8 written by
            // SetString.
            string result = Encoding.UTF8.GetString(data, 0, data.Length);

            return result;
        }

        public static void SetFloat(string key, float value)
        {
            PlayerPrefs.SetString(ConstructKeyMask(key), GetStringDataEncrypted(key, value));
        }

        public static float GetFloat(string key)
        {
            return GetFloat(key, 0f);
        }

        /// <summary>
        /// Same migration as GetInt, using plain PlayerPrefs floats.
        /// </summary>
        public static float GetFloat(string key, float defaultValue)
        {
            string maskedKey = ConstructKeyMask(key);
            if (!PlayerPrefs.HasKey(maskedKey))
            {
                if (PlayerPrefs.HasKey(key))
                {
                    float value = PlayerPrefs.GetFloat(key, defaultValue);
                    if (!KeepLegacyKeys)
                    {
                        SetFloat(key, value);
                        PlayerPrefs.DeleteKey(key);
                    }
                    return value;
                }
            }

            string readData = ReadEncryptedString(key, maskedKey);
            if (readData == "e") return defaultValue;

            return GetFloatValueFromReadData(key, readData, defaultValue);
        }

        /// <summary>
        /// 4 bytes, tagged as DataType.Float.
        /// </summary>
        private static string GetStringDataEncrypted(string key, float value)
        {
            byte[] bytes = BitConverter.GetBytes((float)value);

            return SetBytes(key, bytes, DataType.Float);
        }

        private static float GetFloatValueFromReadData(string key, string readData, float defaultValue)
        {
            if (readData.IndexOf(':') > -1)
            {
                var ret = GetSplittedValue(readData);
                if (ret == string.Empty)
                {
                    return defaultValue;
                }

                float value;
                float.TryParse(ret, out value);
                SetFloat(key, value);

                return value;
            }

            byte[] data = GetBytes(key, readData);
            if (data == null)
            {
                return defaultValue;
            }

            float result = BitConverter.ToSingle(data, 0);

            return result;
        }

        public static void SetDouble(string key, double value)
        {
            PlayerPrefs.SetString(ConstructKeyMask(key), GetStringDataEncrypted(key, value));
        }

        public static double GetDouble(string key)
        {
            return GetDouble(key, 0);
        }

        /// <summary>
        /// No plain-key migration here; only the masked key is read.
        /// </summary>
        public static double GetDouble(string key, double defaultValue)
        {
            string readData = ReadEncryptedString(key, ConstructKeyMask(key));
            if (readData == "e") return defaultValue;

            return GetDoubleValueFromReadData(key, readData, defaultValue);
        }

        /// <summary>
        /// The 8 bytes of the double's IEEE 754 form.
        /// </summary>
        private static string GetStringDataEncrypted(string key, double value)
        {
            byte[] bytes = BitConverter.GetBytes((double)value);

            return SetBytes(key, bytes, DataType.Double);
        }

        private static double GetDoubleValueFromReadData(string key, string readData, double defaultValue)
        {
            if (readData.IndexOf(':') > -1)
            {

                string ret = GetSplittedValue(readData);

                if (ret == string.Empty)
                {
                    return defaultValue;
                }

                double value;
                double.TryParse(ret, out value);
                SetDouble(key, value);

                return value;
            }

            byte[] data = GetBytes(key, readData);
            if (data == null)
            {
                return defaultValue;
            }

            double result = BitConverter.ToDouble(data, 0);

            return result;
        }

        public static void SetLong(string key, long value)
        {
            PlayerPrefs.SetString(ConstructKeyMask(key), GetStringDataEncrypted(key, value));
        }

        public static long GetLong(string key)
        {
            return GetLong(key, 0);
        }

        public static long GetLong(string key, long defaultValue)
        {
            string readData = ReadEncryptedString(key, ConstructKeyMask(key));
            if (readData == "e") return defaultValue;

            return GetLongValueFromReadData(key, readData, defaultValue);
        }

        /// <summary>
        /// 8 bytes in the platform's byte order.
        /// </summary>
        private static string GetStringDataEncrypted(string key, long value)
        {
            byte[] bytes = BitConverter.GetBytes((long)value);

            return SetBytes(key, bytes, DataType.Long);
        }

        private static long GetLongValueFromReadData(string key, string readData, long defaultValue)
        {
            if (readData.IndexOf(':') > -1)
            {

                string ret = GetSplittedValue(readData);

                if (ret == string.Empty)
                {
                    return defaultValue;
                }

                long value;
                long.TryParse(ret, out value);
                SetLong(key, value);

                return value;
            }

            byte[] data = GetBytes(key, readData);
            if (data == null)
            {
                return defaultValue;
            }

            long result = BitConverter.ToInt64(data, 0);
            return result;
        }

        public static void SetBool(string key, bool value)
        {
            PlayerPrefs.SetString(ConstructKeyMask(key), GetStringDataEncrypted(key, value));
        }

        public static bool GetBool(string key)
        {
            return GetBool(key, false);
        }

        public static bool GetBool(string key, bool defaultValue)
        {
            string readData = ReadEncryptedString(key, ConstructKeyMask(key));
            if (readData == "e") return defaultValue;

            return GetBoolValueFromReadData(key, readData, defaultValue);
        }

        /// <summary>
        /// BitConverter writes a bool as one byte, 1 for true and 0 for false, so the full record
        /// is 8 bytes, or 12 with a device hash.
        /// </summary>
        private static string GetStringDataEncrypted(string key, bool value)
        {
            byte[] bytes = BitConverter.GetBytes((bool)value);

            return SetBytes(key, bytes, DataType.Bool);
        }

        private static bool GetBoolValueFromReadData(string key, string readData, bool defaultValue)
        {
            if (readData.IndexOf(':') > -1)
            {

                string ret = GetSplittedValue(readData);

                if (ret == string.Empty)
                {
                    return defaultValue;
                }

                int tmp;
                int.TryParse(ret, out tmp);
                // Legacy bools were stored as numbers in text; only 1 gives true, and anything
                // else, including unparsable text, gives false.
                bool value = tmp == 1;
                SetBool(key, value);

                return value;
            }

            byte[] data = GetBytes(key, readData);
            if (data == null)
            {
                return defaultValue;
            }

            // Any nonzero first byte reads as true.
            bool result = BitConverter.ToBoolean(data, 0);

            return result;
        }

        public static void SetBytes(string key, byte[] value)
        {
            PlayerPrefs.SetString(ConstructKeyMask(key), GetStringDataEncrypted(key, value));
        }

        public static byte[] GetBytes(string key)
        {
            return GetBytes(key, 0, 0);
        }

        /// <summary>
        /// Missing or rejected data yields a new array of defaultArraySize bytes, each set to
        /// defaultValue; GetBytes(key) therefore returns an empty array, not null.
        /// </summary>
        public static byte[] GetBytes(string key, byte defaultValue, int defaultArraySize)
        {
            string readData = ReadEncryptedString(key, ConstructKeyMask(key));
            if (readData == "e") return GetDefaultByteArrayValue(defaultValue, defaultArraySize);

            return GetByteArrayValueFromReadData(key, readData, defaultValue, defaultArraySize);
        }

        /// <summary>
        /// The array is stored as given with no length prefix; the length is recovered from the
        /// record size on read.
        /// </summary>
        private static string GetStringDataEncrypted(string key, byte[] value)
        {
            return SetBytes(key, value, DataType.ByteArray);
        }

        private static byte[] GetByteArrayValueFromReadData(string key, string readData, byte defaultValue, int defaultArraySize)
        {
            if (readData.IndexOf(':') > -1)
            {

                string ret = GetSplittedValue(readData);

                if (ret == string.Empty)
                {
                    return GetDefaultByteArrayValue(defaultValue, defaultArraySize);
                }

                // Legacy byte arrays were stored as text, so the decoded string's UTF-8 bytes
                // become the array.
                byte[] data = Encoding.UTF8.GetBytes(ret);
                SetBytes(key, data);

                return data;
            }

            byte[] result = GetBytes(key, readData);
            if (result == null)
            {
                return GetDefaultByteArrayValue(defaultValue, defaultArraySize);
            }

            return result;
        }

        /// <summary>
        /// E.g. defaultValue 7 with defaultArraySize 3 gives {7, 7, 7}; a size of 0 gives an empty
        /// array.
        /// </summary>
        private static byte[] GetDefaultByteArrayValue(byte defaultValue, int defaultArraySize)
        {
            byte[] value = new byte[defaultArraySize];
            for (int i = 0; i < defaultArraySize; i++)
            {
                value[i] = defaultValue;
            }
            return value;
        }

        public static void SetVector2(string key, Vector2 value)
        {
            PlayerPrefs.SetString(ConstructKeyMask(key), GetStringDataEncrypted(key, value));
        }

        public static Vector2 GetVector2(string key)
        {
            return GetVector2(key, Vector2.zero);
        }

        public static Vector2 GetVector2(string key, Vector2 defaultValue)
        {
            string readData = ReadEncryptedString(key, ConstructKeyMask(key));
            if (readData == "e") return defaultValue;

            return GetVector2ValueFromReadData(key, readData, defaultValue);
        }

        /// <summary>
        /// Packs x then y as two 4-byte floats into 8 bytes.
        /// </summary>
        private static string GetStringDataEncrypted(string key, Vector2 value)
        {
            byte[] data = new byte[8];
            Buffer.BlockCopy(BitConverter.GetBytes(value.x), 0, data, 0, 4);
            Buffer.BlockCopy(BitConverter.GetBytes(value.y), 0, data, 4, 4);

            return SetBytes(key, data, DataType.Vector2);
        }

        private static Vector2 GetVector2ValueFromReadData(string key, string readData, Vector2 defaultValue)
        {
            if (readData.IndexOf(':') > -1)
            {

                string ret = GetSplittedValue(readData);

                if (ret == string.Empty)
                {
                    return defaultValue;
                }

                var strings = ret.Split(":0123456789"[0]);

                float x;
                float.TryParse(strings[0], out x);

                float y;
                float.TryParse(strings[1], out y);

                var value = new Vector2(x, y);

                SetVector2(key, value);

                return value;
            }

            byte[] data = GetBytes(key, readData);
            if (data == null)
            {
                return defaultValue;
            }

            // x is read from offset 0 and y from offset 4, matching the setter's layout.
            Vector2 result;
            result.x = BitConverter.ToSingle(data, 0);
            result.y = BitConverter.ToSingle(data, 4);

            return result;
        }

        public static void SetVector3(string key, Vector3 value)
        {
            PlayerPrefs.SetString(ConstructKeyMask(key), GetStringDataEncrypted(key, value));
        }

        public static Vector3 GetVector3(string key)
        {
            return GetVector3(key, Vector3.zero);
        }

        public static Vector3 GetVector3(string key, Vector3 defaultValue)
        {
            string readData = ReadEncryptedString(key, ConstructKeyMask(key));
            if (readData == "e") return defaultValue;

            return GetVector3ValueFromReadData(key, readData, defaultValue);
        }

        /// <summary>
        /// x, y and z at offsets 0, 4 and 8, 12 bytes in all.
        /// </summary>
        private static string GetStringDataEncrypted(string key, Vector3 value)
        {
            byte[] data = new byte[12];
            Buffer.BlockCopy(BitConverter.GetBytes(value.x), 0, data, 0, 4);
            Buffer.BlockCopy(BitConverter.GetBytes(value.y), 0, data, 4, 4);
            Buffer.BlockCopy(BitConverter.GetBytes(value.z), 0, data, 8, 4);

            return SetBytes(key, data, DataType.Vector3);
        }

        private static Vector3 GetVector3ValueFromReadData(string key, string readData, Vector3 defaultValue)
        {
            if (readData.IndexOf(':') > -1)
            {

                string ret = GetSplittedValue(readData);

                if (ret == string.Empty)
                {
                    return defaultValue;
                }

                var strings = ret.Split(":0123456789"[0]);

                float x;
                float.TryParse(strings[0], out x);

                float y;
                float.TryParse(strings[1], out y);

                float z;
                float.TryParse(strings[2], out z);

                var value = new Vector3(x, y, z);

                SetVector3(key, value);

                return value;
            }

            byte[] data = GetBytes(key, readData);
            if (data == null)
            {
                return defaultValue;
            }

            Vector3 result;
            result.x = BitConverter.ToSingle(data, 0);
            result.y = BitConverter.ToSingle(data, 4);
            result.z = BitConverter.ToSingle(data, 8);

            return result;
        }

        public static void SetQuaternion(string key, Quaternion value)
        {
            PlayerPrefs.SetString(ConstructKeyMask(key), GetStringDataEncrypted(key, value));
        }

        public static Quaternion GetQuaternion(string key)
        {
            // Missing data yields the identity rotation rather than all zeros.
            return GetQuaternion(key, Quaternion.identity);
        }

        public static Quaternion GetQuaternion(string key, Quaternion defaultValue)
        {
            string readData = ReadEncryptedString(key, ConstructKeyMask(key));
            if (readData == "e") return defaultValue;

            return GetQuaternionValueFromReadData(key, readData, defaultValue);
        }

        /// <summary>
        /// x, y, z and w at offsets 0, 4, 8 and 12; the components are stored as given, not
        /// normalized.
        /// </summary>
        private static string GetStringDataEncrypted(string key, Quaternion value)
        {
            byte[] data = new byte[16];
            Buffer.BlockCopy(BitConverter.GetBytes(value.x), 0, data, 0, 4);
            Buffer.BlockCopy(BitConverter.GetBytes(value.y), 0, data, 4, 4);
            Buffer.BlockCopy(BitConverter.GetBytes(value.z), 0, data, 8, 4);
            Buffer.BlockCopy(BitConverter.GetBytes(value.w), 0, data, 12, 4);

            return SetBytes(key, data, DataType.Quaternion);
        }

        private static Quaternion GetQuaternionValueFromReadData(string key, string readData, Quaternion defaultValue)
        {
            if (readData.IndexOf(':') > -1)
            {

                string ret = GetSplittedValue(readData);

                if (ret == string.Empty)
                {
                    return defaultValue;
                }

                string[] strings = ret.Split(":0123456789"[0]);

                float x;
                float.TryParse(strings[0], out x);

                float y;
                float.TryParse(strings[1], out y);

                float z;
                float.TryParse(strings[2], out z);

                float w;
                float.TryParse(strings[3], out w);

                var value = new Quaternion(x, y, z, w);

                SetQuaternion(key, value);

                return value;
            }

            byte[] data = GetBytes(key, readData);
            if (data == null)
            {
                return defaultValue;
            }

            Quaternion result;
            result.x = BitConverter.ToSingle(data, 0);
            result.y = BitConverter.ToSingle(data, 4);
            result.z = BitConverter.ToSingle(data, 8);
            result.w = BitConverter.ToSingle(data, 12);

            return result;
        }
        /// <summary>
        /// Packs the colour into one uint with alpha in the top byte, then red, green and blue;
        /// e.g. r 10, g 20, b 30, a 255 gives 0xFF0A141E.
        /// </summary>
        public static void SetColor(string key, Color32 value)
        {
            uint data = ((uint)value.a) << 24 | ((uint)value.r) << 16 | ((uint)value.g) << 8 | ((uint)value.b);
            PlayerPrefs.SetString(ConstructKeyMask(key), GetColorDataEncrypted(key, data));
        }

        public static Color32 GetColor(string key)
        {
            Color32 defaultValue = new Color32(0, 0, 0, 1);
            return GetColor(key, defaultValue);
        }

        public static Color32 GetColor(string key, Color32 defaultValue)
        {
            string readData = ReadEncryptedString(key, ConstructKeyMask(key));


            if (readData == "e") return defaultValue;

            var result = GetUIntValueFromReadData(key, readData, 16777216U);
            // Unpacks in the reverse order of SetColor; each cast to byte keeps only the low 8
            // bits, so 0xFF0A141E gives a 255, r 10, g 20, b 30.
            byte a = (byte)(result >> 24);
            byte r = (byte)(result >> 16);
            byte g = (byte)(result >> 8);
            byte b = (byte)(result & Byte.MaxValue);

            return new Color32(r, g, b, a);
        }

        /// <summary>
        /// Tagged as Color, but the payload is the same 4 bytes a uint would use, which is why
        /// GetColor can read it through the uint path.
        /// </summary>
        private static string GetColorDataEncrypted(string key, uint value)
        {
            byte[] bytes = BitConverter.GetBytes((uint)value);

            return SetBytes(key, bytes, DataType.Color);
        }

        public static void SetRect(string key, Rect value)
        {
            PlayerPrefs.SetString(ConstructKeyMask(key), GetStringDataEncrypted(key, value));
        }

        public static Rect GetRect(string key)
        {
            return GetRect(key, new Rect(0, 0, 0, 0));
        }

        public static Rect GetRect(string key, Rect defaultValue)
        {
            string readData = ReadEncryptedString(key, ConstructKeyMask(key));
            if (readData == "e") return defaultValue;

            return GetRectValueFromReadData(key, readData, defaultValue);
        }

        /// <summary>
        /// x, y, width and height at offsets 0, 4, 8 and 12.
        /// </summary>
        private static string GetStringDataEncrypted(string key, Rect value)
        {
            byte[] data = new byte[16];
            Buffer.BlockCopy(BitConverter.GetBytes(value.x), 0, data, 0, 4);
            Buffer.BlockCopy(BitConverter.GetBytes(value.y), 0, data, 4, 4);
            Buffer.BlockCopy(BitConverter.GetBytes(value.width), 0, data, 8, 4);
            Buffer.BlockCopy(BitConverter.GetBytes(value.height), 0, data, 12, 4);

            return SetBytes(key, data, DataType.Rect);
        }

        private static Rect GetRectValueFromReadData(string key, string readData, Rect defaultValue)
        {
            var result = new Rect();
            if (readData.IndexOf(':') > -1)
            {

                string ret = GetSplittedValue(readData);

                if (ret == string.Empty)
                {
                    return defaultValue;
                }

                string[] strings = ret.Split(":0123456789"[0]);

                float x;
                float.TryParse(strings[0], out x);

                float y;
                float.TryParse(strings[1], out y);

                float width;
                float.TryParse(strings[2], out width);

                float height;
                float.TryParse(strings[3], out height);

                var value = new Rect(x, y, width, height);

                SetRect(key, value);

                return value;
            }

            byte[] data = GetBytes(key, readData);
            if (data == null)
            {
                return defaultValue;
            }

            result.x = BitConverter.ToSingle(data, 0);
            result.y = BitConverter.ToSingle(data, 4);
            result.width = BitConverter.ToSingle(data, 8);
            result.height = BitConverter.ToSingle(data, 12);

            return result;
        }

        /// <summary>
        /// True when either the raw PlayerPrefs key or its masked form exists, so unmigrated plain
        /// values count as present.
        /// </summary>
        public static bool HasKey(string key)
        {
            bool result = PlayerPrefs.HasKey(key) || PlayerPrefs.HasKey(ConstructKeyMask(key));

            return result;
        }

        /// <summary>
        /// Removes both forms so neither an encrypted nor a plain copy is left behind.
        /// </summary>
        public static void DeleteKey(string key)
        {
            PlayerPrefs.DeleteKey(ConstructKeyMask(key));
            PlayerPrefs.DeleteKey(key);
        }

        /// <summary>
        /// Clears all of PlayerPrefs, including keys this class never wrote.
        /// </summary>
        public static void DeleteAll()
        {
            PlayerPrefs.DeleteAll();
        }

        /// <summary>
        /// Flushes PlayerPrefs to storage; otherwise writes from the setters are persisted on
        /// Unity's own schedule.
        /// </summary>
        public static void Save()
        {
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Returns the stored string, or "e" when the masked key is absent. If the raw key exists
        /// at that point, a warning is logged, but the caller still gets "e" and falls back to its
        /// default.
        /// </summary>
        private static string ReadEncryptedString(string origKey, string maskedKey)
        {
            string readData = PlayerPrefs.GetString(maskedKey, "e");
            if (readData == "e" && PlayerPrefs.HasKey(origKey))
            {
                Debug.LogWarning(string.Concat("Looks like saved value for \"", origKey, "\" wasn't encrypted! Please, use ObscuredPrefs.SetNewCryptoKey() before any ObscuredPrefs calls! Proceeding with regular PlayerPrefs getter..."));

            }

            return readData;
        }

        /// <summary>
        /// Passes the key through ObscuredString.EncryptDecrypt with the salt, then UTF-8 and
        /// Base64. A value is found only if this yields the same mask as when it was written, so
        /// the salt must stay the same between write and read.
        /// </summary>
        private static string ConstructKeyMask(string origKey)
        {

            origKey = ObscuredString.EncryptDecrypt(origKey, passwordString);
            byte[] bytes = Encoding.UTF8.GetBytes(origKey);
            string maskedKey = Convert.ToBase64String(bytes);

            return maskedKey;
        }

        /// <summary>
        /// Builds the record: payload XORed with key plus salt, then the optional 4-byte device
        /// hash, then type, version 2 and lock-level bytes, then the xxHash of the plain payload.
        /// E.g. a 4-byte int gives 11 bytes without a device lock and 15 with one, encoded as
        /// Base64 strings of 16 and 20 characters.
        /// </summary>
        private static string SetBytes(string key, byte[] data, DataType dataType)
        {
            int origSize = data.Length;
            byte[] readyData = Encrypt(data, origSize, key + passwordString);
            // The checksum covers the unencrypted bytes, so the reader must decrypt before
            // comparing.
            uint checksum = xxHash.CalculateHash(data, origSize, 0U);
            byte[] cs = BitConverter.GetBytes(checksum);

            byte[] userId = null;
            int size;
            uint id;

            // 11 is 4 device-hash bytes plus the 7-byte trailer; without a lock only the trailer
            // is added.
            if (DeviceLock != DeviceLockLevel.None)
            {
                size = origSize + 11;
                id = passwordHash;
                userId = BitConverter.GetBytes(id);
            }
            else
            {
                size = origSize + 7;
            }

            byte[] final = new byte[size];
            Buffer.BlockCopy(readyData, 0, final, 0, origSize);
            if (userId != null)
                Buffer.BlockCopy(userId, 0, final, origSize, 4);
            final[size - 7] = (byte)dataType;
            // Format version; GetBytes rejects any record whose byte here is not 2.
            final[size - 6] = 2;
            final[size - 5] = (byte)DeviceLock;
            Buffer.BlockCopy(cs, 0, final, size - 4, 4);

            string result = Convert.ToBase64String(final);
            return result;
        }

        /// <summary>
        /// Reverses SetBytes: it Base64-decodes, checks the version byte, splits off the trailer
        /// and any device hash, XORs the payload back, and compares the xxHash. It returns null
        /// when a check rejects the record, and callers turn that into their default value.
        /// </summary>
        private static byte[] GetBytes(string key, string readData)
        {
            byte[] bytes;
            try
            {
                bytes = Convert.FromBase64String(readData);
            }
            catch (Exception)
            {
                OnAlterationDetected();
                return null;
            }

            // An empty decode is reported as alteration.
            if (bytes.Length <= 0)
            {
                OnAlterationDetected();
                return null;
            }

            var msgSize = bytes.Length;

            byte version = bytes[msgSize - 6];

            if (version != 2)
            {
                OnAlterationDetected();
                return null;
            }

            var lockLevel = (DeviceLockLevel)bytes[msgSize - 5];

            byte[] cs = new byte[4];
            Buffer.BlockCopy(bytes, msgSize - 4, cs, 0, 4);
            // Reads the checksum in little-endian order, which matches BitConverter.GetBytes on
            // little-endian platforms.
            var readcs = (uint)cs[0] | (uint)cs[1] << 8 | (uint)cs[2] << 16 | (uint)cs[3] << 24;

            uint realId = 0U;
            var dataSizeWithId = 0;
            // The lock level saved in the record, not the current DeviceLock, decides the payload
            // size, so records written with and without a device hash both parse.
            if (lockLevel != DeviceLockLevel.None)
            {
                dataSizeWithId = msgSize - 11;

                // The stored device hash is read only when a device lock is on now; otherwise
                // realId stays 0 and the device checks below are skipped.
                if (DeviceLock != DeviceLockLevel.None)
                {
                    byte[] id = new byte[4];
                    Buffer.BlockCopy(bytes, dataSizeWithId, id, 0, 4);
                    realId = (uint)id[0] | (uint)id[1] << 8 | (uint)id[2] << 16 | (uint)id[3] << 24;
                }
            }
            else
            {
                dataSizeWithId = msgSize - 7;
            }

            byte[] data = new byte[dataSizeWithId];
            Buffer.BlockCopy(bytes, 0, data, 0, dataSizeWithId);

            var dataSize = dataSizeWithId;
            // Encrypt is a plain XOR, so applying it again with the same key restores the original
            // bytes.
            byte[] decrypted = Encrypt(data, dataSize, key + passwordString);

            var calcCs = xxHash.CalculateHash(decrypted, dataSizeWithId, 0U);

            if (calcCs != readcs)
            {
                OnAlterationDetected();
                return null;
            }

            // Under Strict, a record without a device hash is rejected with no callback, unless
            // IgnoreDeviceLock or KeepCorruptedValues is set.
            if (DeviceLock == DeviceLockLevel.Strict
                && realId == 0U
                && !IgnoreDeviceLock &&
                !KeepCorruptedValues)
            {
                return null;
            }

            // A device hash from another device id, or computed under another salt, raises
            // TimeCheatDetected through OnDeviceLockCheatDetected; the data is still returned if
            // KeepCorruptedValues is set.
            if (realId != 0U && !IgnoreDeviceLock && realId != passwordHash)
            {
                OnDeviceLockCheatDetected();
                if (!KeepCorruptedValues)
                {
                    return null;
                }
            }
            return decrypted;
        }

        /// <summary>
        /// xxHash with seed 0 over the UTF-8 of value followed by the salt, so the same id under a
        /// different salt hashes differently.
        /// </summary>
        private static uint CalculatePasswordHash(string value)
        {
            var bytes = Encoding.UTF8.GetBytes(value + passwordString);
            var hash = xxHash.CalculateHash(bytes, bytes.Length, 0U);

            return hash;
        }

        /// <summary>
        /// One-shot: the callback is cleared after it runs, so later detections are silent until a
        /// handler is assigned again.
        /// </summary>
        private static void OnAlterationDetected()
        {
            if (CheatDetected != null)
            {
                CheatDetected();
                CheatDetected = null;
            }
        }

        /// <summary>
        /// Invokes TimeCheatDetected on the first mismatch only. If no handler is assigned, the
        /// flag is not set, so a handler assigned later can still be called.
        /// </summary>
        private static void OnDeviceLockCheatDetected()
        {
            if (TimeCheatDetected != null)
            {
                if (!asyncPrefsLoadRequested)
                {
                    asyncPrefsLoadRequested = true;
                    TimeCheatDetected();
                }
            }
        }

        private static string CalculateSoftDeviceId()
        {
            string id = string.Empty;
            Debug.LogError("ObscuredPrefs.DeviceLockLevel.Strict could be used only in these possible ways:\niPhone with Advertisement Id collection allowed (typically via Unity Ads usage);\nWindows phone/app;\nTextTransmit toolset;");

            return id;
        }

        /// <summary>
        /// XORs each byte with the low 8 bits of key[i % keySize], repeating the key; e.g. with key
        /// "ab", bytes 0, 1 and 2 use 'a', 'b' and 'a'. The same call both encrypts and decrypts.
        /// </summary>
        private static byte[] Encrypt(byte[] data, int dataSize, string key)
        {
            int keySize = key.Length;
            byte[] result = new byte[dataSize];

            for (int i = 0; i < dataSize; i++)
            {
                result[i] = (byte)(data[i] ^ key[i % keySize]);
            }

            return result;
        }

        /// <summary>
        /// Parses legacy "data:hash" or "data:hash:deviceHash" text, where data is Base64 of UTF-8
        /// text decoded through ObscuredString.EncryptDecrypt with the salt. A hash mismatch raises
        /// CheatDetected, but the decoded text is still returned. Only device-lock failures, a
        /// Base64 failure or fewer than two parts give an empty result, which callers treat as
        /// missing.
        /// </summary>
        private static string GetSplittedValue(string readString)
        {
            var splitted = readString.Split(':');

            if (splitted.Length < 2)
            {
                OnAlterationDetected();
                return string.Empty;
            }

            string d = splitted[0];
            string hash = splitted[1];
            byte[] bytes;
            string key;


            try
            {
                bytes = Convert.FromBase64String(d);
            }
            catch
            {
                OnAlterationDetected();
                return string.Empty;
            }

            key = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
            var DecodedD = ObscuredString.EncryptDecrypt(key, passwordString);

            // Three-part values hash the data together with DeviceIdHash, and two-part values hash
            // the data alone; any other part count is reported.
            if (splitted.Length == 3)
            {
                if (hash != GetLegacyHash(d + DeviceIdHash))
                {
                    OnAlterationDetected();
                }
            }
            else
            {
                if (splitted.Length == 2)
                {
                    if (hash != GetLegacyHash(d))
                    {
                        OnAlterationDetected();
                    }
                }
                else
                {
                    OnAlterationDetected();
                }
            }

            // Device checks: a third part must equal this device's DeviceIdHash, Strict rejects
            // values without one, and Soft with two parts repeats the plain hash check. Any
            // failure raises TimeCheatDetected and, unless KeepCorruptedValues is set, empties the
            // result.
            if (DeviceLock != DeviceLockLevel.None && !IgnoreDeviceLock)
            {
                if (splitted.Length >= 3)
                {
                    string id = splitted[2];
                    if (id != DeviceIdHash)
                    {
                        if (!KeepCorruptedValues)
                            DecodedD = string.Empty;
                        OnDeviceLockCheatDetected();
                    }
                }
                else if (DeviceLock == DeviceLockLevel.Strict)
                {
                    if (!KeepCorruptedValues)
                        DecodedD = string.Empty;
                    OnDeviceLockCheatDetected();
                }
                else
                if (hash != GetLegacyHash(d))
                {
                    if (!KeepCorruptedValues)
                        DecodedD = string.Empty;
                    OnDeviceLockCheatDetected();
                }
            }

            return DecodedD;
        }

        private static string GetLegacyHash(string input)
        {
            byte[] inputBytes = Encoding.UTF8.GetBytes(input + passwordString);
            var inputLength = inputBytes.Length;
            var keySize = passwordString.Length;
            int checksum = 0;
            // Derived from the salt's length, so a salt of a different length changes every legacy
            // hash.
            int obfuscation = keySize ^ 64;

            for (var i = 0; i < inputLength; i++)
            {
                var ord = inputBytes[i];
                checksum += ord + ord * (i + obfuscation) % 3;
            }
            return checksum.ToString("x");
        }

        /// <summary>
        /// Legacy text hash of DeviceId, computed on first use and then cached in backupDeviceId.
        /// </summary>
        private static string DeviceIdHash
        {
            get
            {
                if (string.IsNullOrEmpty(backupDeviceId))
                {
                    backupDeviceId = GetLegacyHash(DeviceId);
                }
                return backupDeviceId;
            }
        }
        /// <summary>
        /// Type tag written at size - 7 in each record; changing a value changes what new records
        /// store.
        /// </summary>
        private enum DataType : byte
        {
            Int = 5,
            UInt = 10,
            String = 15,
            Float = 20,
            Double = 25,
            Long = 30,
            Bool = 35,
            ByteArray = 40,
            Vector2 = 45,
            Vector3 = 50,
            Quaternion = 55,
            Color = 60,
            Rect = 65
        }

        /// <summary>
        /// Written as its byte value into each record, with None 0, Soft 1 and Strict 2; GetBytes
        /// reads it back to decide whether a device hash is present.
        /// </summary>
        public enum DeviceLockLevel : byte
        {
            None,
            Soft,
            Strict
        }
    }
}
