// Stand-in for the Anti-Cheat Toolkit's obscured types (CodeStage.AntiCheat.ObscuredTypes): values
// that convert to and from their plain type where the game converts them (ObscuredDecimal is only
// named, ObscuredString holds only the XOR masking that ObscuredPrefs uses). The value is kept as
// it is, so an unset one (default) reads its plain type's default; Json.NET reads and writes the
// plain value.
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
			serializer.Serialize(writer, type.GetMethod("op_Implicit", new[] { type }).Invoke(null, new[] { value }));
		}
	}

	[JsonConverter(typeof(ObscuredJsonConverter))]
	public struct ObscuredInt
	{
		int value;

		public static implicit operator ObscuredInt(int value)
		{
			return new ObscuredInt { value = value };
		}

		public static implicit operator int(ObscuredInt value)
		{
			return value.value;
		}

		/// <summary>The value as kept in memory: here, the value itself.</summary>
		public int GetEncrypted()
		{
			return value;
		}

		/// <summary>The value of a kept one (GetEncrypted).</summary>
		public static int Decrypt(int value)
		{
			return value;
		}

		public override string ToString()
		{
			return value.ToString();
		}
	}

	public struct ObscuredShort
	{
		short value;

		public static implicit operator ObscuredShort(short value)
		{
			return new ObscuredShort { value = value };
		}

		public override string ToString()
		{
			return value.ToString();
		}
	}

	[JsonConverter(typeof(ObscuredJsonConverter))]
	public struct ObscuredFloat
	{
		float value;

		public static implicit operator ObscuredFloat(float value)
		{
			return new ObscuredFloat { value = value };
		}

		public static implicit operator float(ObscuredFloat value)
		{
			return value.value;
		}

		public override string ToString()
		{
			return value.ToString();
		}
	}

	public struct ObscuredDecimal
	{
	}

	[JsonConverter(typeof(ObscuredJsonConverter))]
	public struct ObscuredBool
	{
		bool value;

		public static implicit operator ObscuredBool(bool value)
		{
			return new ObscuredBool { value = value };
		}

		public static implicit operator bool(ObscuredBool value)
		{
			return value.value;
		}

		public override string ToString()
		{
			return value.ToString();
		}
	}

	public sealed class ObscuredString
	{
		/// <summary>Each character XOR-ed with the key's characters in turn (ObscuredPrefs masks its
		/// keys with it); done twice with the same key, it gives the text back.</summary>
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
	}
}
