/*
 * Converts USBData to and from JSON for SourceList.GetUsbData. Read scans one object's properties
 * and keeps each of the six strings at an empty default until its key appears. When it reaches the
 * closing brace it builds the object with the six-argument constructor. Write emits the same six
 * keys, so its output reads back intact.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using Tizen;

namespace Tizen.TV.Service.SourceList
{
    internal class USBDataConverter : JsonConverter<USBData>
    {
        public override USBData Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            if (reader.TokenType != JsonTokenType.StartObject)
            {
                throw new JsonException("Failed to read. reader.TokenType is not StartObject");
            }

            string calledApp = "";
            string deviceType = "";
            string deviceName = "";
            string vendorName = "";
            string volumeName = "";
            string devicePath = "";

            // Keys may come in any order; a repeated key overwrites the earlier value.
            while (reader.Read())
            {
                if (reader.TokenType == JsonTokenType.EndObject)
                {
                    break;
                }
                if (reader.TokenType == JsonTokenType.PropertyName)
                {
                    string propertyName = reader.GetString();
                    // Moves onto the value. GetString then throws InvalidOperationException for a
                    // number or boolean, and gives null for a JSON null.
                    reader.Read();
                    // A key that matches no case and has a single-token value, such as a number,
                    // is passed over by the next Read.
                    switch (propertyName)
                    {
                        case "calledApp":
                            calledApp = reader.GetString();
                            break;
                        case "deviceType":
                            deviceType = reader.GetString();
                            break;
                        case "deviceName":
                            deviceName = reader.GetString();
                            break;
                        case "vendorName":
                            vendorName = reader.GetString();
                            break;
                        case "volumeName":
                            volumeName = reader.GetString();
                            break;
                        case "devicePath":
                            devicePath = reader.GetString();
                            break;
                    }
                }
            }

            return new USBData(calledApp, deviceType, deviceName, vendorName, volumeName, devicePath);
        }

        public override void Write(Utf8JsonWriter writer, USBData usbData, JsonSerializerOptions options)
        {
            writer.WriteStartObject();

            writer.WriteString("calledApp", usbData.calledApp);
            writer.WriteString("deviceType", usbData.deviceType);
            writer.WriteString("deviceName", usbData.deviceName);
            writer.WriteString("vendorName", usbData.vendorName);
            // WriteString writes a JSON null for a null property, such as volumeName from the
            // obsolete constructor, and Read then restores it as null.
            writer.WriteString("volumeName", usbData.volumeName);
            writer.WriteString("devicePath", usbData.devicePath);

            writer.WriteEndObject();
        }
    }
}
