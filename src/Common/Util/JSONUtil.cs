using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Common.Util
{
	/// <summary>
	/// The serializers the game reads and writes its JSON with.
	/// </summary>
	public static class JSONUtil
	{
		/// <summary>The default: fields by name, enums from their names or numbers.</summary>
		public static readonly JsonSerializer Settings = JsonSerializer.Create(new JsonSerializerSettings());

		/// <summary>Skips a value that does not fit its field instead of failing the whole read.</summary>
		public static readonly JsonSerializer IGNORE_ERRORS = JsonSerializer.Create(new JsonSerializerSettings
		{
			Error = (sender, args) => args.ErrorContext.Handled = true
		});

		/// <summary>Writes enums by name; reads them from names or numbers.</summary>
		public static readonly JsonSerializer AllowIntegerEnumSerializer = JsonSerializer.Create(new JsonSerializerSettings
		{
			Converters = { new StringEnumConverter { AllowIntegerValues = true } }
		});

		/// <summary>The resource path of a data table: its name with forward slashes.</summary>
		public static string CanonicalFileName(string name)
		{
			return name.Replace('\\', '/');
		}
	}
}
