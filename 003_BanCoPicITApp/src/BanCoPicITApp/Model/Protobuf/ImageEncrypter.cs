/*
 * Protobuf contract wrapping one image byte array as field 1.
 */
using ProtoBuf;

namespace BanCoPicITApp.Model.Protobuf
{
    [ProtoContract]
    public class ImageEncrypter : BaseContract<ImageEncrypter>
    {
        [ProtoMember(1)]
        public byte[] image { get; set; }
    }
}
