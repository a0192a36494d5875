/*
 * Parses CSV text into records and passes each record, with its record index, to a callback;
 * Test.Main is a console sample that prints every cell of a file. Quoted cells may contain commas,
 * newlines and doubled quotes, and carriage returns are dropped everywhere. The same List instance
 * is cleared and reused for every record.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

class Test
{
    static void Main(string[] args)
    {
        fgCSVReader.LoadFromFile("sample.csv", new fgCSVReader.ReadLineDelegate(ReadLineTest));
    }

    static void ReadLineTest(int line_index, List<string> line)
    {
        Console.Out.WriteLine("\n==> Line {0}, {1} column(s)", line_index, line.Count);
        for (int i = 0; i < line.Count; i++)
        {
            Console.Out.WriteLine("Cell {0}: *{1}*", i, line[i]);
        }
    }
}

public class fgCSVReader
{
    public delegate void ReadLineDelegate(int line_index, List<string> line);

    public static void LoadFromFile(string file_name, ReadLineDelegate line_reader)
    {
        LoadFromString(File.ReadAllText(file_name), line_reader);
    }

    public static void LoadFromString(string file_contents, ReadLineDelegate line_reader)
    {
        int length = file_contents.Length;
        int index = 0;
        List<string> line = new List<string>();
        int lineIndex = 0;
        StringBuilder cell = new StringBuilder("");
        bool inQuotes = false;

        while (index < length)
        {
            // Reads one character at a time; index already points past current, so
            // file_contents[index] looks at the next character.
            char current = file_contents[index++];
            bool endOfCell = false;

            switch (current)
            {
                case '"':
                    // A quote opens quoting even in the middle of a cell, and a single quote
                    // character is not stored.
                    if (!inQuotes)
                    {
                        inQuotes = true;
                    }
                    else if (index == length)
                    {
                        inQuotes = false;
                        endOfCell = true;
                    }
                    else if (file_contents[index] == '"')
                    {
                        // Inside quotes, a doubled quote adds one literal quote, so the quoted
                        // text "b,""c""" yields b,"c".
                        cell.Append("\"");
                        index++;
                    }
                    else
                    {
                        inQuotes = false;
                    }
                    break;
                case '\n':
                case ',':
                    if (inQuotes)
                    {
                        cell.Append(current);
                    }
                    else
                    {
                        endOfCell = true;
                    }
                    break;
                case '\r':
                    // Carriage returns are discarded, even inside quotes, so CRLF files parse the
                    // same as LF files.
                    break;
                default:
                    cell.Append(current);
                    break;
            }

            if (endOfCell)
            {
                line.Add(cell.ToString());
                cell.Length = 0;
                // A record ends on an unquoted newline or at end of input; after a final comma the
                // flush below adds the empty last cell.
                if (current == '\n' || (index == length && current != ','))
                {
                    // The callback gets the shared list, which is cleared right after, so it must
                    // copy the list to keep it. Record indexes count records, not text lines,
                    // because quoted newlines do not advance them.
                    line_reader(lineIndex++, line);
                    line.Clear();
                }
            }
        }

        // Flushes a last record that has no trailing newline. Empty input produces no callback,
        // and an empty line yields a record with one empty cell.
        if (cell.Length > 0 || line.Count > 0)
        {
            line.Add(cell.ToString());
            line_reader(lineIndex++, line);
            line.Clear();
        }
    }
}
