// Stand-in for the Anti-Cheat Toolkit's obscured types (CodeStage.AntiCheat.ObscuredTypes): values
// that convert to and from their plain type. The value is kept XOR-ed with a key in memory, and
// Json.NET reads and writes the plain value. An unset value (default) has no key and reads its
// plain type's default.
using System;
using Newtonsoft.Json;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	class ObscuredJsonConverter : JsonConverter
	{
		public override bool CanConvert(Type objectType)
		{
			return true;
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			Type plain = objectType.GetMethod("op_Implicit", new[] { objectType }).ReturnType;
			object value = serializer.Deserialize(reader, plain);
			return objectType.GetMethod("op_Implicit", new[] { plain }).Invoke(null, new[] { value });
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			Type type = value.GetType();
			MethodInfoFor(type, writer, value, serializer);
		}

		static void MethodInfoFor(Type type, JsonWriter writer, object value, JsonSerializer serializer)
		{
			foreach (System.Reflection.MethodInfo m in type.GetMethods())
			{
				if (m.Name == "op_Implicit" && m.GetParameters()[0].ParameterType == type)
				{
					serializer.Serialize(writer, m.Invoke(null, new[] { value }));
					return;
				}
			}
		}
	}

	[JsonConverter(typeof(ObscuredJsonConverter))]
	public struct ObscuredInt : IEquatable<ObscuredInt>, IComparable<ObscuredInt>
	{
		const int Key = 444444;

		int key;

		int hidden;

		ObscuredInt(int value)
		{
			key = Key;
			hidden = value ^ Key;
		}

		public static implicit operator ObscuredInt(int value)
		{
			return new ObscuredInt(value);
		}

		public static implicit operator int(ObscuredInt value)
		{
			return value.hidden ^ value.key;
		}

		public static ObscuredInt operator ++(ObscuredInt value)
		{
			return (int)value + 1;
		}

		public static ObscuredInt operator --(ObscuredInt value)
		{
			return (int)value - 1;
		}

		/// <summary>The value as kept in memory.</summary>
		public int GetEncrypted()
		{
			return Encrypt(this);
		}

		public static int Encrypt(int value)
		{
			return value ^ Key;
		}

		public static int Decrypt(int value)
		{
			return value ^ Key;
		}

		public bool Equals(ObscuredInt other)
		{
			return (int)this == (int)other;
		}

		public override bool Equals(object obj)
		{
			return obj is ObscuredInt o && Equals(o);
		}

		public override int GetHashCode()
		{
			return ((int)this).GetHashCode();
		}

		public int CompareTo(ObscuredInt other)
		{
			return ((int)this).CompareTo((int)other);
		}

		public override string ToString()
		{
			return ((int)this).ToString();
		}

		public string ToString(string format)
		{
			return ((int)this).ToString(format);
		}
	}

	[JsonConverter(typeof(ObscuredJsonConverter))]
	public struct ObscuredShort : IEquatable<ObscuredShort>
	{
		const short Key = 214;

		short key;

		short hidden;

		ObscuredShort(short value)
		{
			key = Key;
			hidden = (short)(value ^ Key);
		}

		public static implicit operator ObscuredShort(short value)
		{
			return new ObscuredShort(value);
		}

		public static implicit operator short(ObscuredShort value)
		{
			return (short)(value.hidden ^ value.key);
		}

		public bool Equals(ObscuredShort other)
		{
			return (short)this == (short)other;
		}

		public override bool Equals(object obj)
		{
			return obj is ObscuredShort o && Equals(o);
		}

		public override int GetHashCode()
		{
			return ((short)this).GetHashCode();
		}

		public override string ToString()
		{
			return ((short)this).ToString();
		}
	}

	[JsonConverter(typeof(ObscuredJsonConverter))]
	public struct ObscuredFloat : IEquatable<ObscuredFloat>, IComparable<ObscuredFloat>
	{
		const int Key = 230887;

		int key;

		int hidden;

		ObscuredFloat(float value)
		{
			key = Key;
			hidden = BitConverter.SingleToInt32Bits(value) ^ Key;
		}

		public static implicit operator ObscuredFloat(float value)
		{
			return new ObscuredFloat(value);
		}

		public static implicit operator float(ObscuredFloat value)
		{
			return BitConverter.Int32BitsToSingle(value.hidden ^ value.key);
		}

		public bool Equals(ObscuredFloat other)
		{
			return ((float)this).Equals((float)other);
		}

		public override bool Equals(object obj)
		{
			return obj is ObscuredFloat o && Equals(o);
		}

		public override int GetHashCode()
		{
			return ((float)this).GetHashCode();
		}

		public int CompareTo(ObscuredFloat other)
		{
			return ((float)this).CompareTo((float)other);
		}

		public override string ToString()
		{
			return ((float)this).ToString();
		}

		public string ToString(string format)
		{
			return ((float)this).ToString(format);
		}
	}

	[JsonConverter(typeof(ObscuredJsonConverter))]
	public struct ObscuredDecimal : IEquatable<ObscuredDecimal>
	{
		decimal hidden;

		bool odd;

		ObscuredDecimal(decimal value)
		{
			hidden = -value;
			odd = true;
		}

		public static implicit operator ObscuredDecimal(decimal value)
		{
			return new ObscuredDecimal(value);
		}

		public static implicit operator decimal(ObscuredDecimal value)
		{
			return value.odd ? -value.hidden : 0m;
		}

		public bool Equals(ObscuredDecimal other)
		{
			return (decimal)this == (decimal)other;
		}

		public override bool Equals(object obj)
		{
			return obj is ObscuredDecimal o && Equals(o);
		}

		public override int GetHashCode()
		{
			return ((decimal)this).GetHashCode();
		}

		public override string ToString()
		{
			return ((decimal)this).ToString();
		}
	}

	[JsonConverter(typeof(ObscuredJsonConverter))]
	public struct ObscuredBool : IEquatable<ObscuredBool>
	{
		const byte Key = 215;

		byte hidden;

		bool set;

		ObscuredBool(bool value)
		{
			hidden = (byte)((value ? 1 : 0) ^ Key);
			set = true;
		}

		public static implicit operator ObscuredBool(bool value)
		{
			return new ObscuredBool(value);
		}

		public static implicit operator bool(ObscuredBool value)
		{
			return value.set && (value.hidden ^ Key) == 1;
		}

		public bool Equals(ObscuredBool other)
		{
			return (bool)this == (bool)other;
		}

		public override bool Equals(object obj)
		{
			return obj is ObscuredBool o && Equals(o);
		}

		public override int GetHashCode()
		{
			return ((bool)this).GetHashCode();
		}

		public override string ToString()
		{
			return ((bool)this).ToString();
		}
	}

	[JsonConverter(typeof(ObscuredJsonConverter))]
	public sealed class ObscuredString : IEquatable<ObscuredString>
	{
		const string Key = "4441";

		readonly string hidden;

		ObscuredString(string value)
		{
			hidden = EncryptDecrypt(value, Key);
		}

		public static implicit operator ObscuredString(string value)
		{
			return value == null ? null : new ObscuredString(value);
		}

		public static implicit operator string(ObscuredString value)
		{
			return value == null ? null : EncryptDecrypt(value.hidden, Key);
		}

		/// <summary>XORs each character with the key's characters in turn; applying it twice gives
		/// the text back.</summary>
		public static string EncryptDecrypt(string value, string key)
		{
			if (string.IsNullOrEmpty(value) || string.IsNullOrEmpty(key))
			{
				return value ?? "";
			}
			char[] result = new char[value.Length];
			for (int i = 0; i < value.Length; i++)
			{
				result[i] = (char)(value[i] ^ key[i % key.Length]);
			}
			return new string(result);
		}

		public bool Equals(ObscuredString other)
		{
			return other != null && hidden == other.hidden;
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as ObscuredString);
		}

		public override int GetHashCode()
		{
			return ((string)this).GetHashCode();
		}

		public override string ToString()
		{
			return this;
		}
	}
}
