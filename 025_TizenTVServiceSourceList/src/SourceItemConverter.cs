/*
 * Converts SourceItem to and from the JSON objects that SourceList gets from its interop layer.
 * Read walks one object token by token and fills twelve locals that start at defaults. When it
 * reaches the closing brace it builds the item with the twelve-argument constructor, so keys may
 * come in any order and missing keys keep their defaults. Write emits all twelve properties, so an
 * item that is written and read back keeps every value.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using Tizen;

namespace Tizen.TV.Service.SourceList
{
    internal class SourceItemConverter : JsonConverter<SourceItem>
    {
        public override SourceItem Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // The reader arrives on the value's first token; anything but an opening brace, such
            // as an array or a number, is rejected here.
            if(reader.TokenType != JsonTokenType.StartObject)
            {
                throw new JsonException("Failed to read. reader.TokenType is not StartObject");
            }

            int sourceType = 0;
            string editName = "";
            string detectedName = "";
            string iconPath = "";
            string uniqueKey = "";
            bool connectionState = false;
            int powerState = 0;
            // A missing mbrActivityIndex key yields -2, the same value SourceList's edit-name and
            // device-type methods use as their default index.
            int mbrActivityIndex = -2;
            string launcherFocusedIconPath = "";
            string launcherUnfocusedIconPath = "";
            int settingMethod = 0;
            int editState = 0;
            while(reader.Read())
            {
                // Stopping on the closing brace leaves the reader on the object's last token,
                // where a JsonConverter's Read must finish.
                if(reader.TokenType == JsonTokenType.EndObject)
                {
                    break;
                }
                if(reader.TokenType == JsonTokenType.PropertyName)
                {
                    string propertyName = reader.GetString();
                    // Moves onto the value token. A value that is itself an object or array, under
                    // an unknown key, is skipped as a whole.
                    reader.Read();
                    switch(propertyName)
                    {
                        case "sourceType":
                            // GetInt32 throws if the value is not a number or does not fit in
                            // Int32, for example 3000000000; a repeated key simply overwrites the
                            // earlier value.
                            sourceType = reader.GetInt32();
                            break;
                        case "editName":
                            // A JSON null here gives a null name rather than the empty default,
                            // and DecodeSourceList later throws ArgumentNullException on it.
                            editName = reader.GetString();
                            break;
                        case "detectedName":
                            detectedName = reader.GetString();
                            break;
                        case "iconPath":
                            iconPath = reader.GetString();
                            break;
                        case "uniqueKey":
                            uniqueKey = reader.GetString();
                            break;
                        case "connectionState":
                            // GetBoolean accepts only true and false tokens; a quoted "true" or a
                            // 1 throws.
                            connectionState = reader.GetBoolean();
                            break;
                        case "powerState":
                            powerState = reader.GetInt32();
                            break;
                        case "mbrActivityIndex":
                            mbrActivityIndex = reader.GetInt32();
                            break;
                        case "launcherFocusedIconPath":
                            launcherFocusedIconPath = reader.GetString();
                            break;
                        case "launcherUnfocusedIconPath":
                            launcherUnfocusedIconPath = reader.GetString();
                            break;
                        case "settingMethod":
                            settingMethod = reader.GetInt32();
                            break;
                        case "editState":
                            editState = reader.GetInt32();
                            break;
                        default:
                            reader.TrySkip();
                            break;
                    }
                }
            }

            // Of the four SourceItem constructors, only the twelve-argument one sets editState, so
            // every deserialized item carries settingMethod, both launcher icon paths and
            // editState.
            return new SourceItem(sourceType, editName, detectedName, iconPath, uniqueKey,
                        connectionState, powerState, mbrActivityIndex, settingMethod, launcherFocusedIconPath, launcherUnfocusedIconPath, editState);
        }

        public override void Write(Utf8JsonWriter writer, SourceItem sourceItem, JsonSerializerOptions options)
        {
            writer.WriteStartObject();

            writer.WriteNumber("sourceType", sourceItem.sourceType);
            writer.WriteString("editName", sourceItem.editName);
            writer.WriteString("detectedName", sourceItem.detectedName);
            writer.WriteString("iconPath", sourceItem.iconPath);
            writer.WriteString("uniqueKey", sourceItem.uniqueKey);
            writer.WriteBoolean("connectionState", sourceItem.connectionState);
            writer.WriteNumber("powerState", sourceItem.powerState);
            writer.WriteNumber("mbrActivityIndex", sourceItem.mbrActivityIndex);
            // settingMethod is written before the launcher icon paths, which differs from the
            // constructor's argument order; Read does not depend on key order.
            writer.WriteNumber("settingMethod", sourceItem.settingMethod);
            writer.WriteString("launcherFocusedIconPath", sourceItem.launcherFocusedIconPath);
            writer.WriteString("launcherUnfocusedIconPath", sourceItem.launcherUnfocusedIconPath);
            writer.WriteNumber("editState", sourceItem.editState);

            writer.WriteEndObject();
        }
    }
}
