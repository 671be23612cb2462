using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using IxvoTran.Zip;
using Xunit;

public class ArchiveTests
{
	static string Text(Stream s)
	{
		using (StreamReader r = new StreamReader(s))
			return r.ReadToEnd();
	}

	static string NewFolder()
	{
		string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	[Fact]
	public void TwoEntriesWrittenAreReadBack()
	{
		string sheet = string.Concat(Enumerable.Repeat("<row r=\"1\"><c>42</c></row>", 200));
		MemoryStream zip = new MemoryStream();
		Archive archive = Archive.Create(zip);
		using (StreamWriter w = new StreamWriter(archive.GetZipStream("[Content_Types].xml")))
			w.Write("<Types/>");
		using (Stream s = archive.GetZipStream("xl/worksheets/sheet1.xml"))
		{
			// written from an offset inside the buffer, as a copy loop may do
			byte[] data = Encoding.UTF8.GetBytes("xx" + sheet);
			s.Write(data, 2, data.Length - 2);
		}
		archive.Close();
		byte[] bytes = zip.ToArray();

		Archive read = Archive.Open(new MemoryStream(bytes));
		Assert.True(read.ContainsFile("xl/worksheets/sheet1.xml"));
		Assert.False(read.ContainsFile("xl/worksheets/sheet2.xml"));
		Assert.Equal("<Types/>", Text(read.GetUnzipStream("[Content_Types].xml")));
		Assert.Equal(sheet, Text(read.GetUnzipStream("xl/worksheets/sheet1.xml")));
		read.Close();

		using (ZipArchive framework = new ZipArchive(new MemoryStream(bytes), ZipArchiveMode.Read))
		{
			Assert.Equal(new[] { "[Content_Types].xml", "xl/worksheets/sheet1.xml" }, framework.Entries.Select(e => e.FullName));
			Assert.Equal(sheet, Text(framework.GetEntry("xl/worksheets/sheet1.xml").Open()));
		}
	}

	[Fact]
	public void ExtractsArchiveMadeByAnotherWriter()
	{
		// Written by Python's zipfile to a stream that can't seek: a stored mimetype entry as in
		// ODF files, a directory entry, and a deflated entry; each with zero checksum and sizes in
		// its local header and a data descriptor after the data.
		byte[] bytes = Convert.FromBase64String(
			"UEsDBBQACAAAAAAAIVAAAAAAAAAAAAAAAAAIAAAAbWltZXR5cGVvZHNQSwcIKttXdAMAAAADAAAAUEsDBBQACAAAAAAAIVAAAAAAAAAAAAAAAAAJAAAAUGljdHVyZXMvUEsHCAAAAAAAAAAAAAAAAFBLAwQUAAgACAAAACFQAAAAAAAAAAAAAAAACwAAAGNvbnRlbnQueG1ss0nOzytJzSvRt7PBwgIAUEsHCLipy9wPAAAAHgAAAFBLAQIUAxQACAAAAAAAIVAq21d0AwAAAAMAAAAIAAAAAAAAAAAAAACAAQAAAABtaW1ldHlwZVBLAQIUAxQACAAAAAAAIVAAAAAAAAAAAAAAAAAJAAAAAAAAAAAAAACAATkAAABQaWN0dXJlcy9QSwECFAMUAAgACAAAACFQuKnL3A8AAAAeAAAACwAAAAAAAAAAAAAAgAFwAAAAY29udGVudC54bWxQSwUGAAAAAAMAAwCmAAAAuAAAAAAA");

		string dir = NewFolder();
		Archive archive = Archive.Open(new MemoryStream(bytes));
		archive.ExtractAll(dir);
		archive.Close();

		Assert.Equal("ods", File.ReadAllText(Path.Combine(dir, "mimetype")));
		Assert.Equal("<content/><content/><content/>", File.ReadAllText(Path.Combine(dir, "content.xml")));
		Assert.True(Directory.Exists(Path.Combine(dir, "Pictures")));
		Directory.Delete(dir, true);
	}

	[Fact]
	public void FolderAddedKeepsItsTreeAsEntryNames()
	{
		// The exporters extract a template, change files and zip the folder back to a file.
		string dir = NewFolder();
		Directory.CreateDirectory(Path.Combine(dir, "xl", "_rels"));
		File.WriteAllText(Path.Combine(dir, "[Content_Types].xml"), "<Types/>");
		File.WriteAllText(Path.Combine(dir, "xl", "_rels", "workbook.xml.rels"), "<Relationships/>");
		File.WriteAllBytes(Path.Combine(dir, "xl", "empty.bin"), new byte[0]);
		string file = dir + ".xlsx";

		Archive archive = Archive.Create(file);
		archive.AddFolder("", dir);
		archive.Close();

		using (ZipArchive framework = ZipFile.OpenRead(file))
			Assert.Equal(new[] { "[Content_Types].xml", "xl/_rels/workbook.xml.rels", "xl/empty.bin" },
				framework.Entries.Select(e => e.FullName).OrderBy(n => n, StringComparer.Ordinal));

		string copy = NewFolder();
		archive = Archive.Open(file);
		archive.ExtractAll(copy);
		archive.Close();
		Assert.Equal("<Relationships/>", File.ReadAllText(Path.Combine(copy, "xl", "_rels", "workbook.xml.rels")));
		Assert.Empty(File.ReadAllBytes(Path.Combine(copy, "xl", "empty.bin")));

		File.Delete(file);
		Directory.Delete(dir, true);
		Directory.Delete(copy, true);
	}
}
