/*
 * A StringWriter whose Encoding property reports UTF-8 instead of the default.
 */
using System.Text;

namespace Sellaza
{
    public class StringWriterUTF8 : System.IO.StringWriter
    {
        public override Encoding Encoding
        {
            get
            {
                return Encoding.UTF8;
            }
        }
    }
}
