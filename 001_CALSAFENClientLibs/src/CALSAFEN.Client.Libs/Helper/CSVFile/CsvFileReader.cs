/*
 * Reads a CSV file one record at a time into a list the caller supplies. ReadRow first handles
 * empty lines as the EmptyLineBehavior given at construction says, then splits the line on commas.
 * A field that opens with a double quote keeps its commas, turns a doubled quote into one, and
 * pulls in following lines, joined with '\n', until its closing quote. The reader owns the
 * StreamReader and must be disposed to close the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace CALSAFEN.Client.Libs.Helper.CSVFile
{
    /// <summary>
    /// 빈 줄을 읽었을 때의 처리
    /// </summary>
    public enum EmptyLineBehavior
    {
        NoColumns,      // 열이 없는 행
        EmptyColumn,    // 빈 열 하나인 행
        Ignore,         // 건너뛴다
        EndOfFile       // 파일 끝으로 본다
    }

    /// <summary>
    /// CSV 파일 읽기 (따옴표 안의 쉼표, 줄바꿈, "" 를 처리한다)
    /// </summary>
    public class CsvFileReader : IDisposable
    {
        private readonly StreamReader _reader;

        private readonly EmptyLineBehavior _emptyLineBehavior;

        public CsvFileReader(string path, EmptyLineBehavior emptyLineBehavior = EmptyLineBehavior.NoColumns)
        {
            // UTF-8 is only the fallback: with byte order mark detection on, a file starting with
            // a BOM is read in the encoding the mark names.
            _reader = new StreamReader(path, Encoding.UTF8, true);
            _emptyLineBehavior = emptyLineBehavior;
        }

        /// <summary>
        /// 한 행을 읽어 columns 를 채운다. 파일 끝이면 false.
        /// </summary>
        public bool ReadRow(List<string> columns)
        {
            columns.Clear();
            string line;
            while (true)
            {
                line = _reader.ReadLine();
                if (line == null) return false;
                if (line.Length > 0) break;

                // Ignore has no case here, so the loop just reads the next line; a file that ends
                // in empty lines then returns false.
                switch (_emptyLineBehavior)
                {
                    case EmptyLineBehavior.NoColumns:
                        return true;
                    case EmptyLineBehavior.EmptyColumn:
                        columns.Add(string.Empty);
                        return true;
                    case EmptyLineBehavior.EndOfFile:
                        return false;
                }
            }

            var value = new StringBuilder();
            int pos = 0;
            while (true)
            {
                if (pos < line.Length && line[pos] == '"')
                {
                    pos++;
                    while (true)
                    {
                        int quote = line.IndexOf('"', pos);
                        if (quote < 0)
                        {
                            // No closing quote on this line: the rest is kept with a newline and
                            // scanning goes on in the next line, e.g. the lines "ab and cd",e give
                            // the fields ab\ncd and e.
                            value.Append(line, pos, line.Length - pos).Append('\n');
                            line = _reader.ReadLine();
                            pos = 0;
                            if (line == null) break;
                            continue;
                        }
                        value.Append(line, pos, quote - pos);
                        pos = quote + 1;
                        // Two quotes in a row inside a quoted field stand for one literal quote,
                        // e.g. the line "x,""y""",z yields the fields x,"y" and z.
                        if (pos < line.Length && line[pos] == '"')
                        {
                            value.Append('"');
                            pos++;
                            continue;
                        }
                        break;
                    }
                    // End of file inside an open quote: the collected text, trailing newline
                    // included, becomes the last field and the row still counts as read.
                    if (line == null)
                    {
                        columns.Add(value.ToString());
                        return true;
                    }
                }

                // After a closing quote the search resumes at pos, so characters between that
                // quote and the next comma join the same field. A line ending in a comma gives a
                // final empty field, e.g. a, yields a and an empty string.
                int comma = line.IndexOf(',', pos);
                int end = comma < 0 ? line.Length : comma;
                value.Append(line, pos, end - pos);
                columns.Add(value.ToString());
                value.Clear();
                if (comma < 0) return true;
                pos = comma + 1;
            }
        }

        public void Dispose()
        {
            _reader.Dispose();
        }
    }
}
