/*
 * Reads and writes comma-separated text one line at a time. CsvRow is a reusable list of field
 * strings that also keeps the raw text of the line last read or written. CsvFileWriter joins a
 * row's fields with commas, quoting any field that contains a quote or a comma. CsvFileReader
 * splits a line back into fields and undoes that quoting. It overwrites and trims the row passed
 * in, so one CsvRow can be reused for every line of a file.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
namespace ReadWriteCsv
{
    /// <summary>
    /// CsvRow
    /// </summary>
    public class CsvRow : List<string>
    {
        /// <summary>
        /// Set by both WriteRow and ReadRow to the exact line text; after reading past the end of
        /// the stream it is null.
        /// </summary>
        public string LineText { get; set; }
    }
    /// <summary>
    /// CsvFileWriter
    /// </summary>
    public class CsvFileWriter : StreamWriter
    {
        /// <summary>
        /// CsvFileWriter
        /// </summary>
        /// <param name="stream"></param>
        public CsvFileWriter(Stream stream) : base(stream)
        {
        }
        /// <summary>
        /// CsvFileWriter
        /// </summary>
        /// <param name="filename"></param>
        public CsvFileWriter(string filename) : base(filename)
        {
        }
        /// <summary>
        /// WriteRow
        /// </summary>
        /// <param name="row"></param>
        public void WriteRow(CsvRow row)
        {
            StringBuilder builder = new StringBuilder();
            bool firstColumn = true;
            foreach (string value in row)
            {
                // Add separator if this isn't the first value
                if (!firstColumn)
                {
                    builder.Append(',');
                }

                // Only values holding a quote or a comma need quoting; all other values are
                // written as they are.
                if (value.IndexOfAny(new char[] { '"', ',' }) != -1)
                {
                    // Inner quotes are doubled, so a"b,c is written as "a""b,c".
                    builder.AppendFormat("\"{0}\"", value.Replace("\"", "\"\""));
                }
                else
                {
                    builder.Append(value);
                }
                firstColumn = false;
            }
            row.LineText = builder.ToString();
            WriteLine(row.LineText);
        } 
    }
    /// <summary>
    /// CsvFileReader
    /// </summary>
    public class CsvFileReader : StreamReader
    {
        /// <summary>
        /// CsvFileReader
        /// </summary>
        /// <param name="stream"></param>
        public CsvFileReader(Stream stream) : base(stream)
        {
        }
        /// <summary>
        /// CsvFileReader
        /// </summary>
        /// <param name="filename"></param>
        public CsvFileReader(string filename) : base(filename) 
        {
        }
        /// <summary>
        /// ReadRow
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        public bool ReadRow(CsvRow row)
        {
            // ReadLine gives null at the end of the stream. An empty line reads as a single empty
            // field.
            row.LineText = ReadLine();
            if (row.LineText == null)
                return false;

            int pos = 0;
            // Number of fields filled so far on this line.
            int rows = 0;
            // True while another field is still to be read from this line.
            bool more = true;

            while (more)
            {
                string value;

                // 于字段用引号。
                if (pos < row.LineText.Length && row.LineText[pos] == '"')
                {
                    pos++;

                    int start = pos;
                    // Scans to the closing quote; a doubled quote is stepped over as an escaped
                    // quote rather than treated as the end of the field.
                    while (pos < row.LineText.Length)
                    {
                        // 寻找下一个引号
                        if (row.LineText[pos] == '"')
                        {
                            pos++;

                            if (pos >= row.LineText.Length || row.LineText[pos] != '"')
                            {
                                // Steps back so that pos rests on the closing quote, which keeps
                                // it out of the substring. A field with no closing quote runs to
                                // the end of the line.
                                pos--;
                                break;
                            }
                        }
                        pos++;
                    }
                    value = row.LineText.Substring(start, pos - start);
                    // Trace: "b""c" gives the raw text b""c, which becomes b"c.
                    value = value.Replace("\"\"", "\"");
                }
                else
                {
                    // 非引用的字段。 寻找下一个逗号
                    int start = pos;
                    while (pos < row.LineText.Length && row.LineText[pos] != ',') 
                    {
                        pos++;   
                    }
                    value = row.LineText.Substring(start, pos - start);
                }

                // Existing entries are overwritten in place so the same row object can be passed
                // in for every line.
                if (rows < row.Count)
                {
                    row[rows] = value;
                }
                else
                {
                    row.Add(value);
                }

                rows++;

                // 寻找下一个逗号
                while (pos < row.LineText.Length && row.LineText[pos] != ',')
                {
                    // Discards any characters between a closing quote and the next comma, so
                    // "ab"x,c reads as ab and c.
                    pos++;
                }
                // 跳过逗号
                more = false;
                if (pos < row.LineText.Length)
                {
                    pos++;
                    more = true;
                }
            }

            // Drops fields left over from a longer earlier line. A trailing comma adds an empty
            // last field, so a, reads as a and an empty value.
            while (row.Count > rows)
            {
                row.RemoveAt(rows);
            }

            // 我们返回真值，如果有在线的值
            return row.Count > 0;
        }
    }
}
