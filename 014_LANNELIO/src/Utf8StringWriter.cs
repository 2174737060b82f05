/*
 * A StringWriter whose Encoding property reports UTF-8 instead of the base UTF-16, for consumers
 * that read TextWriter.Encoding, such as an XmlWriter writing its declaration.
 */
using System;
using System.Text;

namespace LANNELIO
{
    public class Utf8StringWriter : System.IO.StringWriter
    {
        public override Encoding Encoding
        {
            get { return Encoding.UTF8; }
        }

        public Utf8StringWriter() : base()
        { }

        public Utf8StringWriter(IFormatProvider formatProvider) : base(formatProvider)
        { }

        public Utf8StringWriter(StringBuilder sb) : base(sb)
        { }

        public Utf8StringWriter(StringBuilder sb, IFormatProvider formatProvider) : base(sb, formatProvider)
        { }
    }
}
