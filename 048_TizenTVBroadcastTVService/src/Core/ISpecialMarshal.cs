using Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.TV.Broadcast.TVService.Core
{
    /// <summary>
    /// A type that writes and reads its own nodes instead of the field-by-field layout of <see cref="Serializer"/>.
    /// </summary>
    internal interface ISpecialMarshal
    {
        void Serialize(Serializer serializer, TagAttribute attr);

        void Deserialize(Deserializer deserializer);
    }
}
