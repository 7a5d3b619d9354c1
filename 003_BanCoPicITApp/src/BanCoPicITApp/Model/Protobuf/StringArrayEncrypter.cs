/*
 * Protobuf contract holding a single string array as field 1.
 */
using ProtoBuf;

namespace BanCoPicITApp.Model.Protobuf
{
    [ProtoContract]
    public class StringArrayEncrypter : BaseContract<StringArrayEncrypter>
    {
        [ProtoMember(1)]
        public string[] MyStringArray { get; set; }
    }
}
