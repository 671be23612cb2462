using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Build.Framework;
using Microsoft.Build.Utilities;

/// <summary>
/// Build task of IxvoTran.Spreadsheet.Wpf (not part of the assembly): writes the WPF twin of each
/// 037 file into OutputDir, with the namespace IxvoTran.Spreadsheet read as IxvoTran.Spreadsheet.Wpf
/// and the item's Edits file applied (see the project file).
/// </summary>
public class WriteWpfTwins : Task
{
	[Required]
	public ITaskItem[] Sources { get; set; }

	[Required]
	public string OutputDir { get; set; }

	[Output]
	public ITaskItem[] Written { get; set; }

	public override bool Execute()
	{
		Directory.CreateDirectory(OutputDir);
		var written = new List<ITaskItem>();
		foreach (ITaskItem source in Sources)
		{
			string path = source.ItemSpec.Replace('\\', '/');
			string target = Path.Combine(OutputDir, path.Substring(path.IndexOf("/src/") + 5).Replace('/', '_'));
			string text = Regex.Replace(File.ReadAllText(source.ItemSpec),
				@"\bIxvoTran\.Spreadsheet\b(?!\.Wpf\b)", "IxvoTran.Spreadsheet.Wpf");
			string edits = source.GetMetadata("Edits");
			if (!string.IsNullOrEmpty(edits))
			{
				text = ApplyEdits(text, edits);
				if (text == null)
					return false;
			}
			if (!File.Exists(target) || File.ReadAllText(target) != text)
				File.WriteAllText(target, text);
			written.Add(new TaskItem(target));
		}
		Written = written.ToArray();
		return true;
	}

	private string ApplyEdits(string text, string editsFile)
	{
		var lines = text.Replace("\r\n", "\n").Split('\n').ToList();
		var hunk = new List<string>();
		foreach (string raw in File.ReadAllLines(editsFile).Concat(new[] { "@@" }))
		{
			if (raw.StartsWith("@@"))
			{
				if (hunk.Count > 0 && !ApplyHunk(lines, hunk, editsFile))
					return null;
				hunk.Clear();
			}
			else if (raw.StartsWith("~ "))
			{
				int arrow = raw.IndexOf(" => ");
				var regex = new Regex(raw.Substring(2, arrow - 2).Trim());
				string joined = string.Join("\n", lines);
				if (!regex.IsMatch(joined))
				{
					Log.LogError("{0}: nothing matches \"{1}\"", editsFile, raw);
					return null;
				}
				lines = regex.Replace(joined, raw.Substring(arrow + 4)).Split('\n').ToList();
			}
			else if (raw.StartsWith("! "))
			{
				if (!ApplyHunk(lines, new List<string> { raw }, editsFile))
					return null;
			}
			else if (raw.StartsWith("- ") || raw.StartsWith("+ ") || raw == "-" || raw == "+")
				hunk.Add(raw);
		}
		return string.Join("\n", lines);
	}

	private bool ApplyHunk(List<string> lines, List<string> hunk, string editsFile)
	{
		if (hunk[0].StartsWith("! "))
		{
			string[] words = hunk[0].Substring(2).Split(' ');
			string pattern = words[0] == "type"
				? @"^\s*(\[.*\]\s*)?((public|internal|private|protected|static|sealed|abstract|partial|readonly)\s+)*(class|struct|interface|enum)\s+" + words[1] + @"\b"
				: @"^\s*(public|internal|private|protected)\s+((static|virtual|override|abstract|sealed|new)\s+)*[\w<>\[\],.? ]+\s+" + words[1] + @"\s*\(";
			int removed = 0;
			for (int i = 0; i < lines.Count; i++)
			{
				if (!Regex.IsMatch(lines[i], pattern))
					continue;
				int first = i;
				while (first > 0 && Regex.IsMatch(lines[first - 1], @"^\s*(///|\[)"))
					first--;
				int depth = 0, last = i;
				bool opened = false;
				for (; last < lines.Count; last++)
				{
					foreach (char c in lines[last])
					{
						if (c == '{') { depth++; opened = true; }
						else if (c == '}') depth--;
					}
					if (opened && depth == 0)
						break;
				}
				lines.RemoveRange(first, last - first + 1);
				i = first - 1;
				removed++;
			}
			if (removed == 0)
				Log.LogError("{0}: nothing matches \"{1}\"", editsFile, hunk[0]);
			return removed > 0;
		}

		var old = hunk.Where(l => l.StartsWith("-")).Select(l => l.Substring(1).Trim()).ToList();
		var replacement = hunk.Where(l => l.StartsWith("+")).Select(l => l.Length > 2 ? l.Substring(2) : "").ToList();
		int count = 0;
		for (int i = 0; i + old.Count <= lines.Count; i++)
		{
			bool match = true;
			for (int j = 0; j < old.Count && match; j++)
				match = lines[i + j].Trim() == old[j];
			if (!match)
				continue;
			lines.RemoveRange(i, old.Count);
			lines.InsertRange(i, replacement);
			i += replacement.Count - 1;
			count++;
		}
		if (count == 0)
			Log.LogError("{0}: the lines \"{1}\" stand nowhere", editsFile, string.Join(" / ", old));
		return count > 0;
	}
}
