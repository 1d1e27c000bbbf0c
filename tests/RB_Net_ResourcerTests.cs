/*
 * Tests for RB_Net_Resourcer that load, build, change and save resource files and assemblies, then
 * check what it lists through its index and out-parameter calls. xUnit makes a new instance for
 * each test, so every test starts with a fresh resourcer and its own temporary folder, which
 * Dispose deletes with everything saved in it. Names, TypeOf and DataOf turn the index-based API
 * into lookups by name. Data comes back as text: strings carry the RB_STRRAW_ prefix, and every
 * other type is base64 of its bytes.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace ResourceBuilder_Net_Resourcer.Tests
{
	/// <summary>
	/// One test for each job of RB_Net_Resourcer, called as the COM host calls it,
	/// then the rules and error paths those jobs rest on.
	/// No test asks ResourceSize or ResourceData of a cursor: that needs Windows' user32, which Mono lacks.
	/// </summary>
	public class RB_Net_ResourcerTests : IDisposable
	{
		/// <summary>
		/// The test output folder. The Data files and the "de" satellite assembly are looked up
		/// beneath it.
		/// </summary>
		static readonly string BaseDir = AppDomain.CurrentDomain.BaseDirectory;
		/// <summary>
		/// This test assembly is also used as input: the tests expect it to embed the tiny.* files
		/// and a Greeting resource.
		/// </summary>
		static readonly string TestAssembly = Path.Combine(BaseDir, "ResourceBuilder_Net_Resourcer.Tests.dll");
		/// <summary>
		/// A GUID in "N" format gives each instance its own folder name, so tests don't share saved
		/// files.
		/// </summary>
		readonly string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
		readonly RB_Net_Resourcer res = new RB_Net_Resourcer();

		public RB_Net_ResourcerTests()
		{
			Directory.CreateDirectory(dir);
		}

		public void Dispose()
		{
			// Recursive, so the folder is removed even when a test has saved files or made
			// subfolders into it.
			Directory.Delete(dir, true);
		}

		static string Data(string name)
		{
			return Path.Combine(BaseDir, "Data", name);
		}

		string[] Names()
		{
			// Asks for each index from 0 to ResourceCount() - 1, so names keep the resourcer's own
			// order, duplicates included.
			return Enumerable.Range(0, res.ResourceCount()).Select(i => { string s; res.ResourceName(i, out s); return s; }).ToArray();
		}

		string TypeOf(string name)
		{
			string s;
			// Looks up the index of the first resource with this name.
			res.ResourceType(Array.IndexOf(Names(), name), out s);
			return s;
		}

		string DataOf(string name)
		{
			string s;
			// Gives null for a name that isn't there; the size and data test relies on this.
			res.ResourceDataByName(name, out s);
			return s;
		}

		[Fact]
		public void Load_ResXByRelativePath_ListsItAndResolvesLinksFromItsFolder()
		{
			Directory.CreateDirectory(Path.Combine(dir, "sub"));
			File.Copy(Data("tiny.png"), Path.Combine(dir, "sub", "tiny.png"));
			File.WriteAllText(Path.Combine(dir, "sub", "x.resx"), "<root><resheader name=\"resmimetype\"><value>text/microsoft-resx</value></resheader>"
				+ "<resheader name=\"reader\"><value>System.Resources.ResXResourceReader</value></resheader>"
				+ "<resheader name=\"writer\"><value>System.Resources.ResXResourceWriter</value></resheader>"
				+ "<data name=\"Text\"><value>abc</value></data><data name=\"Pic\" type=\"System.Resources.ResXFileRef, System.Windows.Forms\">"
				+ "<value>tiny.png;System.Drawing.Bitmap, System.Drawing</value></data></root>");
			// Load gets a relative path, so the current folder is switched to the temp folder; the
			// finally block restores it even if Load throws.
			string cwd = Directory.GetCurrentDirectory();
			Directory.SetCurrentDirectory(dir);
			try
			{
				Assert.True(res.Load(Path.Combine("sub", "x.resx")));
			}
			finally
			{
				Directory.SetCurrentDirectory(cwd);
			}
			string name, type, data;
			res.ResourceName(0, out name);
			res.ResourceType(0, out type);
			res.ResourceData(0, out data);
			// String size counts characters: "abc" gives 3. A resource with no culture reports "".
			Assert.Equal(new[] { "Text", "System.String", "3", "RB_STRRAW_abc", "" }, new[] { name, type, res.ResourceSize(0).ToString(), data, res.ResourceCulture(0) });
			Assert.Equal(2, res.ResourceCount());
			// The ResXFileRef holds only "tiny.png", so Load must resolve it from the resx's own
			// "sub" folder, not from the current folder.
			Assert.Equal("System.Drawing.Bitmap", TypeOf("Pic"));
			Assert.False(res.IsReadOnly());
		}

		[Fact]
		public void Load_Assembly_ListsEmbeddedImagesIconsCursorsAndResourcesReadOnly()
		{
			const string prefix = "ResourceBuilder_Net_Resourcer.Tests.Data.tiny.";
			Assert.True(res.Load(TestAssembly));
			// Sorted ordinally because the test doesn't rely on the order the assembly lists them.
			// Embedded file names carry the namespace and folder prefix.
			Assert.Equal(new[] { "Greeting", prefix + "bmp", prefix + "cur", prefix + "ico", prefix + "png" }, Names().OrderBy(n => n, StringComparer.Ordinal));
			Assert.Equal("System.Drawing.Bitmap", TypeOf(prefix + "png"));
			Assert.Equal("System.Drawing.Bitmap", TypeOf(prefix + "bmp"));
			Assert.Equal("System.Drawing.Icon", TypeOf(prefix + "ico"));
			Assert.Equal("System.Windows.Forms.Cursor", TypeOf(prefix + "cur"));
			Assert.Equal("RB_STRRAW_Hello", DataOf("Greeting"));
			Assert.Equal("", res.ResourceCulture(0));
			Assert.True(res.IsReadOnly());
			// A loaded assembly is read-only, so Save refuses it.
			Assert.False(res.Save(Path.Combine(dir, "x.resx")));

			File.WriteAllText(Path.Combine(dir, "not.dll"), "not an assembly");
			// A file that is not an assembly makes Load return false instead of throwing.
			Assert.False(res.Load(Path.Combine(dir, "not.dll")));
		}

		[Fact]
		public void ResourceCulture_OfSatelliteAssembly_IsItsCulture()
		{
			Assert.True(res.Load(Path.Combine(BaseDir, "de", "ResourceBuilder_Net_Resourcer.Tests.resources.dll")));
			Assert.Equal("RB_STRRAW_Hallo", DataOf("Greeting"));
			// The satellite's culture comes from the assembly itself, so its resources report
			// "de".
			Assert.Equal("de", res.ResourceCulture(0));
		}

		[Fact]
		public void IsValidAssembly_TellsAssemblyFromOtherFile()
		{
			byte valid;
			// The answer comes back as a byte: 1 for an assembly, 0 otherwise.
			res.IsValidAssembly(TestAssembly, out valid);
			Assert.Equal(1, valid);
			res.IsValidAssembly(Data("tiny.png"), out valid);
			Assert.Equal(0, valid);
		}

		[Theory]
		[InlineData(".resx")]
		[InlineData(".resources")]
		public void NewProject_SavesEveryAddedTypeAndLoadsItBack(string extension)
		{
			// Runs once for each format, so both project kinds are saved with every Add method.
			if (extension == ".resx")
				res.NewResXProject();
			else
				res.NewResourcesProject();
			Assert.Equal(0, res.ResourceCount());
			byte[] png = File.ReadAllBytes(Data("tiny.png"));
			res.AddString("String", "text");
			res.AddBoolean("Boolean", true);
			res.AddByte("Byte", 7);
			res.AddInt16("Int16", -2);
			res.AddInt32("Int32", 100000);
			res.AddInt64("Int64", 1L << 40);
			res.AddData("Data", new byte[] { 1, 2, 3 });
			res.AddDataFromFile("DataFromFile", Data("tiny.bmp"));
			res.AddImage("Image", png);
			res.AddImageFromFile("ImageFromFile", Data("tiny.bmp"));
			res.AddBitmap("Bitmap", png);
			res.AddBitmapFromFile("BitmapFromFile", Data("tiny.png"));
			res.AddIcon("Icon", File.ReadAllBytes(Data("tiny.ico")));
			res.AddIconFromFile("IconFromFile", Data("tiny.ico"));
			res.AddCursor("Cursor", File.ReadAllBytes(Data("tiny.cur")));
			res.AddCursorFromFile("CursorFromFile", Data("tiny.cur"));
			string file = Path.Combine(dir, "new" + extension);
			Assert.True(res.Save(file));

			Assert.True(res.Load(file));
			// One resource for each of the 16 Add calls above.
			Assert.Equal(16, res.ResourceCount());
			foreach (string name in new[] { "String", "Boolean", "Byte", "Int16", "Int32", "Int64" })
				Assert.Equal("System." + name, TypeOf(name));
			foreach (string name in new[] { "Data", "DataFromFile" })
				Assert.Equal("System.Byte[]", TypeOf(name));
			foreach (string name in new[] { "Image", "ImageFromFile", "Bitmap", "BitmapFromFile" })
				Assert.Equal("System.Drawing.Bitmap", TypeOf(name));
			foreach (string name in new[] { "Icon", "IconFromFile" })
				Assert.Equal("System.Drawing.Icon", TypeOf(name));
			foreach (string name in new[] { "Cursor", "CursorFromFile" })
				Assert.Equal("System.Windows.Forms.Cursor", TypeOf(name));
			Assert.Equal("RB_STRRAW_text", DataOf("String"));
			// A number's data is the base64 of its BitConverter bytes.
			Assert.Equal(Convert.ToBase64String(BitConverter.GetBytes(1L << 40)), DataOf("Int64"));
			Assert.Equal(Convert.ToBase64String(File.ReadAllBytes(Data("tiny.bmp"))), DataOf("DataFromFile"));
			//the loaded file is let go: it can be saved over (Mono can't write back a cursor read from a .resources)
			res.DeleteResource("Cursor");
			res.DeleteResource("CursorFromFile");
			Assert.True(res.Save(file));
		}

		[Fact]
		public void UpdateResource_ByIndexAndName_ReadsBytesAsTheResourceType()
		{
			res.NewResXProject();
			res.AddString("String", "old");
			res.AddInt32("Int32", 1);
			res.AddData("Data", new byte[] { 1 });
			res.AddImage("Image", File.ReadAllBytes(Data("tiny.png")));
			res.AddCursor("Cursor", File.ReadAllBytes(Data("tiny.cur")));
			// The same bytes are read as the resource's type: index 0 is a String, so UTF-16 bytes
			// of "new" become the text "new".
			res.UpdateResource(0, Encoding.Unicode.GetBytes("new"));
			res.UpdateResourceByName("Int32", BitConverter.GetBytes(42));
			res.UpdateResourceByName("Data", new byte[] { 9, 8 });
			res.UpdateResourceByName("Image", File.ReadAllBytes(Data("tiny.bmp")));
			res.UpdateResourceByName("Cursor", File.ReadAllBytes(Data("tiny.cur")));
			Assert.Equal("RB_STRRAW_new", DataOf("String"));
			Assert.Equal(Convert.ToBase64String(BitConverter.GetBytes(42)), DataOf("Int32"));
			// The base64 of the bytes 9 and 8: data resources take the new bytes unchanged.
			Assert.Equal("CQg=", DataOf("Data"));
			// Base64 of a BMP file starts with "Qk" because the file begins with "BM", so the
			// image now holds the BMP bytes.
			Assert.StartsWith("Qk", DataOf("Image"));
			Assert.Equal("System.Windows.Forms.Cursor", TypeOf("Cursor"));
		}

		[Fact]
		public void UpdateResourceFromFile_ReplacesImagesIconsCursorsAndData_AndRefusesOtherTypes()
		{
			res.NewResourcesProject();
			res.AddImage("Image", File.ReadAllBytes(Data("tiny.png")));
			res.AddIcon("Icon", File.ReadAllBytes(Data("tiny.ico")));
			res.AddCursor("Cursor", File.ReadAllBytes(Data("tiny.cur")));
			res.AddData("Data", new byte[] { 1 });
			res.AddString("String", "text");
			res.UpdateResourceFromFile(0, Data("tiny.bmp"));
			res.UpdateResourceByNameFromFile("Icon", Data("tiny.ico"));
			res.UpdateResourceByNameFromFile("Cursor", Data("tiny.cur"));
			res.UpdateResourceByNameFromFile("Data", Data("tiny.png"));
			Assert.StartsWith("Qk", DataOf("Image"));
			Assert.Equal(Convert.ToBase64String(File.ReadAllBytes(Data("tiny.png"))), DataOf("Data"));
			// Only images, icons, cursors and data can be replaced from a file. Other types throw.
			Assert.Throws<NotImplementedException>(() => res.UpdateResourceByNameFromFile("String", Data("tiny.png")));
		}

		[Fact]
		public void RenameDeleteAndClear_ChangeTheListedResources()
		{
			res.NewResXProject();
			res.AddString("A", "1");
			// A second Add with the same name doesn't replace the first; both are listed.
			res.AddString("A", "2");
			res.AddString("B", "3");
			res.RenameResource("B", "C");
			// Deletes the first "A" only, which is why "A" still reads "2". The renamed "C" keeps
			// B's place.
			res.DeleteResource("A");
			Assert.Equal(new[] { "A", "C" }, Names());
			Assert.Equal("RB_STRRAW_2", DataOf("A"));
			res.Clear();
			Assert.Equal(0, res.ResourceCount());
			string name;
			// An index past the end gives an empty name, not an exception.
			res.ResourceName(0, out name);
			Assert.Equal("", name);
		}

		[Fact]
		public void ResourceSizeAndData_ByIndexAndName_FollowTheTypeRules()
		{
			res.NewResXProject();
			res.AddString("String", "four");
			res.AddByte("Byte", 255);
			res.AddInt16("Int16", -2);
			res.AddData("Data", new byte[] { 1, 2, 3 });
			res.AddBitmap("Bitmap", File.ReadAllBytes(Data("tiny.png")));
			res.AddIcon("Icon", File.ReadAllBytes(Data("tiny.ico")));
			long size;
			// The Select runs only when the assertion enumerates it, writing each size into the
			// captured variable first. Sizes are 4 characters, 1, 2 and 3 bytes.
			var sizes = Names().Select(n => { res.ResourceSizeByName(n, out size); return size; });
			Assert.Equal(new long[] { 4, 1, 2, 3 }, sizes.Take(4));
			Assert.Equal(new[] { "RB_STRRAW_four", "/wA=", "/v8=", "AQID" }, Names().Take(4).Select(DataOf));
			byte[] image = Convert.FromBase64String(DataOf("Bitmap"));
			// The first four bytes of the PNG signature: a bitmap added from PNG bytes comes back
			// as PNG, and its size is that byte count.
			Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, image.Take(4));
			Assert.Equal(image.Length, res.ResourceSize(4));
			string data;
			res.ResourceData(5, out data);
			byte[] icon = Convert.FromBase64String(data);
			// The first four bytes of an icon file are 0, 0, 1, 0, so the icon comes back in
			// icon-file form.
			Assert.Equal(new byte[] { 0, 0, 1, 0 }, icon.Take(4));
			Assert.Equal(icon.Length, res.ResourceSize(5));
			res.ResourceSizeByName("Missing", out size);
			// A missing name gives size 0, where data gives null.
			Assert.Equal(0, size);
			Assert.Null(DataOf("Missing"));
		}

		[Fact]
		public void Save_RefusesWithoutAProjectOfTheFilesFormat()
		{
			// With no project, Save refuses. Each project saves only to a file whose extension
			// matches its own format.
			Assert.False(res.Save(Path.Combine(dir, "x.resx")));
			Assert.False(res.Save(Path.Combine(dir, "x.resources")));
			res.NewResXProject();
			Assert.False(res.Save(Path.Combine(dir, "x.resources")));
			res.NewResourcesProject();
			Assert.False(res.Save(Path.Combine(dir, "x.resx")));
		}
	}
}
