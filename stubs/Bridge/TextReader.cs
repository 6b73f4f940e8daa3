// Replacement for the Bridge framework's TextReader and TextEncode (lorrevia.com.Bridge.Common),
// which can't be had here: reads an embedded text resource line by line.
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace lorrevia.com.Bridge.Common
{
    /// <summary>Text encodings.</summary>
    public enum TextEncode
    {
        Shift_JIS = 932,
    }

    /// <summary>Reads an embedded resource of an assembly, one line per Read.</summary>
    public class TextReader : IDisposable
    {
        private readonly StreamReader m_Reader;

        public TextReader(Assembly inAssembly, string inResourceName, TextEncode inEncode)
        {
            Stream l_Stream = inAssembly.GetManifestResourceStream(inResourceName);
            if (l_Stream == null) throw new FileNotFoundException("Resource not found", inResourceName);
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            m_Reader = new StreamReader(l_Stream, Encoding.GetEncoding((int)inEncode));
        }

        /// <summary>The line the last Read gave.</summary>
        public string Line { get; private set; }

        /// <summary>Reads the next line; false at the end.</summary>
        public bool Read()
        {
            Line = m_Reader.ReadLine();
            return Line != null;
        }

        public void Dispose()
        {
            m_Reader.Dispose();
        }
    }
}
