/*
 * Wraps System.Text.Json with fixed option sets, giving three ways to write any object as JSON and
 * one way to read JSON back into a requested type. Each call builds its own JsonSerializerOptions,
 * so no settings are shared between calls.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace GaldeZa.Helpers
{
    // Using System.Text.Json (instead of the deprecated and outdated Newtonsoft)
    //
    // https://learn.microsoft.com/fr-fr/dotnet/standard/serialization/system-text-json/deserialization
    public static class SerializationTextJsonHelper
    {
        public static string Serialize(
            object obj
        )
        {
            JsonSerializerOptions jsonSerializerOptions = new JsonSerializerOptions
            {
                DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingDefault,
            };
            // Serializing as object makes the serializer use the runtime type of obj;
            // WhenWritingDefault leaves out nulls and also zero, false and other default values.
            return JsonSerializer.Serialize<object>(obj, jsonSerializerOptions);
        }

        public static string SerializeWithoutNull(
            object obj
        )
        {
            JsonSerializerOptions jsonSerializerOptions = new JsonSerializerOptions
            {
                DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
            };
            // Only null members are left out here, so zero and false still appear in the output.
            return JsonSerializer.Serialize<object>(obj, jsonSerializerOptions);
        }

        public static string SerializeWithIndentation(
            object obj
        )
        {
            JsonSerializerOptions jsonSerializerOptions = new JsonSerializerOptions
            {
                WriteIndented = true,
            };
            return JsonSerializer.Serialize<object>(obj, jsonSerializerOptions);
        }

        public static T Deserialize<T>(
            string value
        )
        {
            JsonSerializerOptions jsonSerializerOptions = new JsonSerializerOptions
            {
                PropertyNameCaseInsensitive = true,
            };
            // Case-insensitive matching lets "name", "Name" or "NAME" in the JSON bind to the same
            // property.
            return JsonSerializer.Deserialize<T>(value, jsonSerializerOptions);
        }
    }
}
