/*
 * Reads the text one character at a time, keeping a flag for being inside quotes, and builds rows
 * of cells. Each row is stored as its own array, so rows can differ in length.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// Reads comma-separated rows with standard quoting: a quoted cell may hold commas, line breaks
/// and doubled quotes ("") standing for one quote.
/// </summary>
public class CsvParser
{
	public string[][] Parse(TextReader reader)
	{
		var rows = new List<string[]>();
		var row = new List<string>();
		var cell = new StringBuilder();
		bool quoted = false;
		bool rowHasContent = false;

		int c;
		while ((c = reader.Read()) != -1)
		{
			char ch = (char)c;
			if (quoted)
			{
				if (ch == '"')
				{
					// A doubled quote inside quotes stands for one literal quote, and both
					// characters are consumed.
					if (reader.Peek() == '"') { cell.Append('"'); reader.Read(); }
					else quoted = false;
				}
				else cell.Append(ch);
				continue;
			}

			if (ch == '"') { quoted = true; rowHasContent = true; }
			else if (ch == ',') { row.Add(cell.ToString()); cell.Length = 0; rowHasContent = true; }
			else if (ch == '\r' || ch == '\n')
			{
				if (ch == '\r' && reader.Peek() == '\n') reader.Read();
				// A blank line adds no row, but a line holding only "" or only a comma does.
				if (rowHasContent || cell.Length > 0) { row.Add(cell.ToString()); rows.Add(row.ToArray()); }
				row.Clear(); cell.Length = 0; rowHasContent = false;
			}
			else { cell.Append(ch); rowHasContent = true; }
		}
		if (rowHasContent || cell.Length > 0) { row.Add(cell.ToString()); rows.Add(row.ToArray()); }

		return rows.ToArray();
	}
}
