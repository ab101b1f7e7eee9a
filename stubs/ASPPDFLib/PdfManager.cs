// Stand-in for the PdfManager COM class of the ASPPDF renderer, a component no package registry
// serves. It implements the interop interfaces of 003_zenraLixinnUtilsV2/src/ASPPDFLib/ASPPDFLib.cs
// (compiled into this project beside it) with only the members EmailContent calls. It renders no
// layout: the text of the imported HTML is written, line by line, into a plain PDF at Save.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace ASPPDFLib
{
    public class PdfManager : IPdfManager
    {
        public IPdfDocument CreateDocument(object ID)
        {
            return new PdfDocument();
        }
    }

    internal class PdfDocument : IPdfDocument
    {
        private const int LinesPerPage = 60;
        private const int CharsPerLine = 95;
        private readonly List<string> lines = new List<string>();

        /// <summary>
        /// Takes the HTML itself (the caller passes the document content, not an address) and keeps its text.
        /// </summary>
        public string ImportFromUrl(string Url, object Param, object Username, object Password)
        {
            string html = Regex.Replace(Url ?? string.Empty, @"<(head|style|script)\b.*?</\1>", string.Empty, RegexOptions.IgnoreCase | RegexOptions.Singleline);
            html = Regex.Replace(html, @"<br\s*/?>|</(p|div|tr|li|h\d|table)>", "\n", RegexOptions.IgnoreCase);
            string text = WebUtility.HtmlDecode(Regex.Replace(html, "<[^>]*>", string.Empty));
            foreach (string raw in text.Replace("\r", string.Empty).Split('\n'))
            {
                string line = Regex.Replace(raw, @"\s+", " ").Trim();
                if (line.Length == 0)
                    continue;
                for (int i = 0; i < line.Length; i += CharsPerLine)
                    lines.Add(line.Substring(i, Math.Min(CharsPerLine, line.Length - i)));
            }
            return string.Empty;
        }

        /// <summary>
        /// Writes the PDF and returns the file name used; without Overwrite an existing file is kept and a
        /// numbered name is taken instead.
        /// </summary>
        public string Save(string Path, object Overwrite)
        {
            string path = Path;
            bool overwrite = Overwrite != null && Overwrite != Type.Missing && Convert.ToBoolean(Overwrite);
            for (int n = 1; !overwrite && File.Exists(path); n++)
                path = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Path), System.IO.Path.GetFileNameWithoutExtension(Path) + "(" + n + ")" + System.IO.Path.GetExtension(Path));
            File.WriteAllBytes(path, Render());
            return System.IO.Path.GetFileName(path);
        }

        private byte[] Render()
        {
            int pages = Math.Max(1, (lines.Count + LinesPerPage - 1) / LinesPerPage);
            var objects = new List<string>();
            objects.Add("<< /Type /Catalog /Pages 2 0 R >>");
            var kids = new StringBuilder();
            for (int p = 0; p < pages; p++)
                kids.Append(4 + 2 * p).Append(" 0 R ");
            objects.Add("<< /Type /Pages /Kids [" + kids + "] /Count " + pages + " >>");
            objects.Add("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>");
            for (int p = 0; p < pages; p++)
            {
                var content = new StringBuilder("BT /F1 10 Tf 12 TL 40 800 Td\n");
                for (int i = p * LinesPerPage; i < Math.Min(lines.Count, (p + 1) * LinesPerPage); i++)
                    content.Append('(').Append(lines[i].Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")).Append(") Tj T*\n");
                content.Append("ET");
                objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (5 + 2 * p) + " 0 R >>");
                objects.Add("<< /Length " + Latin1(content.ToString()).Length + " >>\nstream\n" + content + "\nendstream");
            }

            var pdf = new MemoryStream();
            var offsets = new List<long>();
            Write(pdf, "%PDF-1.4\n");
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(pdf.Position);
                Write(pdf, (i + 1) + " 0 obj\n" + objects[i] + "\nendobj\n");
            }
            long xref = pdf.Position;
            var tail = new StringBuilder("xref\n0 " + (objects.Count + 1) + "\n0000000000 65535 f \n");
            foreach (long offset in offsets)
                tail.Append(offset.ToString("D10")).Append(" 00000 n \n");
            tail.Append("trailer\n<< /Size " + (objects.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
            Write(pdf, tail.ToString());
            return pdf.ToArray();
        }

        private static byte[] Latin1(string text)
        {
            return Encoding.GetEncoding(28591, EncoderFallback.ReplacementFallback, DecoderFallback.ReplacementFallback).GetBytes(text);
        }

        private static void Write(Stream stream, string text)
        {
            byte[] bytes = Latin1(text);
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}
