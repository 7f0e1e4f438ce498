using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Norrorel.AX.ProdPlanner.Service.Code.CustomJsonConverters
{
    /// <summary>
    /// Reads an int given as a JSON number or as a numeric string; writes a number.
    /// </summary>
    public class StringToIntConverter : JsonConverter<int>
    {
        public override int Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            if (reader.TokenType == JsonTokenType.String)
            {
                return int.Parse(reader.GetString(), NumberStyles.Integer, CultureInfo.InvariantCulture);
            }
            return reader.GetInt32();
        }

        public override void Write(Utf8JsonWriter writer, int value, JsonSerializerOptions options)
        {
            writer.WriteNumberValue(value);
        }
    }
}
