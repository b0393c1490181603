/*
 * Supplies System.Text.Json converters that let loosely typed JSON fill string, bool and int
 * properties, plus Serialize and Deserialize wrappers that tolerate null input. The converters
 * take effect only when a caller registers them in JsonSerializerOptions or through an attribute,
 * and the wrappers pass such options through. The two string converters log a failure through
 * FSLogger before raising JsonException, while the int converter yields 0 instead of failing.
 */
using System;
using System.Buffers;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Tizen.TV.Service.CoBA.Common
{
    internal class FSJson
    {
        ~FSJson()
        {
        }

        public class IntToStringConverter : JsonConverter<string>
        {
            /// <summary>
            /// A numeric token is returned as its exact source text, so 42 becomes "42" and 1.50
            /// stays "1.50" rather than being reformatted. String tokens pass through GetString, a
            /// null token gives null, and any other token makes GetString throw.
            /// </summary>
            public override string Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                try
                {
                    // A token read from a multi-segment ReadOnlySequence arrives in ValueSequence
                    // rather than ValueSpan, so it is copied into an array before decoding.
                    return reader.TokenType switch
                    {
                        JsonTokenType.Number => Encoding.UTF8.GetString(reader.HasValueSequence ? reader.ValueSequence.ToArray() : reader.ValueSpan),
                        _ => reader.GetString()
                    };
                }
                catch (Exception)
                {
                    FSLogger.Error("Failed to Convert IntToString");
                    // Any failure, such as an object, array or boolean token, is logged and
                    // rethrown as a bare JsonException without the original message.
                    throw new JsonException();
                }
            }
            public override void Write(Utf8JsonWriter writer, string value, JsonSerializerOptions options)
            {
                writer.WriteStringValue(value);
            }
        }

        public class BoolToStringConverter : JsonConverter<string>
        {
            /// <summary>
            /// JSON true and false tokens become the strings "true" and "false", and string tokens
            /// are returned unchanged. Other tokens fail in GetString and surface as a
            /// JsonException that keeps the original message.
            /// </summary>
            public override string Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                string convertValue = default;
                try
                {
                    if (reader.TokenType == JsonTokenType.True
                        || reader.TokenType == JsonTokenType.False)
                    {
                        return reader.TokenType switch
                        {
                            JsonTokenType.True => convertValue = "true",
                            JsonTokenType.False => convertValue = "false"
                        };
                    }
                    return reader.GetString();
                }
                catch (Exception ex)
                {
                    FSLogger.Error("Failed to Convert BoolToString");
                    throw new JsonException(ex.Message);
                }
            }
            public override void Write(Utf8JsonWriter writer, string value, JsonSerializerOptions options)
            {
                writer.WriteStringValue(value);
            }
        }

        public class StringToBooleanConverter : JsonConverter<bool>
        {
            public override bool Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                // Accepts a JSON boolean or a string that is exactly "true" or "false". The match
                // is case-sensitive, so "True", "1" or a number throws JsonException.
                return reader.TokenType switch
                {
                    JsonTokenType.True => true,
                    JsonTokenType.False => false,
                    JsonTokenType.String => reader.GetString() switch
                    {
                        "true" => true,
                        "false" => false,
                        _ => throw new JsonException()
                    },
                    _ => throw new JsonException()
                };
            }

            public override void Write(Utf8JsonWriter writer, bool value, JsonSerializerOptions options)
            {
                writer.WriteBooleanValue(value);
            }
        }

        public class StringToIntConverter : JsonConverter<int>
        {
            public override bool CanConvert(Type typeToConvert)
            {
                return typeToConvert == typeof(int);
            }

            /// <summary>
            /// Only numeric tokens that fit an Int32 are read. A string such as "5", a fraction
            /// such as 1.5, or 3000000000 makes GetInt32 throw, and the catch turns each of these
            /// into 0 rather than failing deserialization.
            /// </summary>
            public override int Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                try
                {
                    return reader.GetInt32();
#pragma warning disable CS0168
                }
                catch
                {
                    return 0;
                }
#pragma warning restore CS0168
            }
            public override void Write(Utf8JsonWriter writer, int value, JsonSerializerOptions options)
            {
                writer.WriteNumberValue(value);
            }
        }

        /// <summary>
        /// A null instance returns null. An options object that is not a JsonSerializerOptions
        /// becomes null through the as cast, so default serializer settings apply.
        /// </summary>
        public static string Serialize(object instance, object options = null)
        {
            return instance == null ? null : JsonSerializer.Serialize(instance, options as JsonSerializerOptions);
        }

        /// <summary>
        /// Null, empty or whitespace-only input yields default(T) without calling the serializer;
        /// malformed JSON still throws JsonException.
        /// </summary>
        public static T Deserialize<T>(string json, object options = null)
        {
            return string.IsNullOrWhiteSpace(json) ? default(T) : JsonSerializer.Deserialize<T>(json, options as JsonSerializerOptions);
        }
    }
}
