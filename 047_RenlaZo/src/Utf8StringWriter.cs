/*
 * StringWriter whose Encoding reports UTF-8 without a byte-order mark instead of UTF-16.
 */
using System.Text;
using System.IO;

namespace RenlaZo
{
    public class Utf8StringWriter : StringWriter
    {
        public override Encoding Encoding => new UTF8Encoding(false);
    }
}
