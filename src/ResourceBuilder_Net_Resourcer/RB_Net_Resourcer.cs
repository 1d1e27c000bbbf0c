using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.Runtime.InteropServices;

namespace ResourceBuilder_Net_Resourcer
{
	/// <summary>
	/// RB_Net_Resourcer implements a COM interface to the IRB_Net_Resourcer IDispatch interface
	/// This means that this compiled library can be used as a COM object and that we can have
	/// late bind calls to the interface.
	/// 
	/// -To use the COM object to produce and manipulate .NET Resources files
	/// you need to register it with RegAsm.exe (C# COM-infrastructure)
	/// </summary>
	[GuidAttribute("FB926BE7-973E-4834-961D-84CBD230463D")]
	[ComVisibleAttribute(true)]
	[ClassInterfaceAttribute(ClassInterfaceType.AutoDispatch)]
	[ComSourceInterfacesAttribute(typeof(IRB_Net_Resourcer))]
	public class RB_Net_Resourcer : IRB_Net_Resourcer
	{
		//key string used for creating empty project
		private string sDummy = "Dummy";
		// fResXReader the currently loaded writable resx resource
		private ResXResourceReader fResXReader;
		//fResourceReader the currently loaded writable compiled resource
		private ResourceReader fResourceReader;
		//holds a vaiable telling if the resources is read from exe or dll
        private bool bIsReadOnly = false;
        //get a list of ResourceItem resources loaded
		private List<Object> ResourceItems = new List<object>();

		//internal class / type to hold information about a single resource
		internal class ResourceItem
		{
			/// <summary>
			/// Keys are not unique in general: AddResource and the Add... methods append without
			/// checking, and every by-name method acts only on the first match.
			/// </summary>
			public string Key;
			public Object Value;
			/// <summary>
			/// Only Load sets this. Items added later, or loaded from .resx or .resources, keep
			/// null and ResourceCulture reports "" for them.
			/// </summary>
			public System.Globalization.CultureInfo ResCulture;
		}

		/// <summary>
		/// Destroys icon. Use when the dll function cannot be used directly
		/// </summary>
		/// <param name="handle"></param>
		/// <returns></returns>
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		extern static bool DestroyIcon(IntPtr handle);

		/// <summary>
		/// Copies an icon or cursor, so that the copy is destroyed and not its owner's handle
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		extern static IntPtr CopyIcon(IntPtr handle);

		/// <summary>
		/// Method to add a resource to the resource in memory.
		/// The added resource must be saved using the Save() function to
		/// get permanently
		/// </summary>
		/// <param name="key">the key / name of the added resource</param>
		/// <param name="obj">the resource .NET object to add</param>
		private void AddResource(string key, Object obj )
		{
			// The new item goes at the end, so earlier indexes stay valid. ResCulture stays null.
			ResourceItem ri = new ResourceItem();
			ri.Key = key;
			ri.Value = obj;
			ResourceItems.Add(ri);
		}

		/// <summary>
		/// Replaces the whole list, even when enumerator is null, which leaves it empty. Keys are
		/// cast to string, so a non-string key throws InvalidCastException.
		/// </summary>
		private void ReadResources(IDictionaryEnumerator enumerator)
		{
			//clear resource in memory
			this.Clear();
			if(enumerator == null)
			{
				//no new resources loaded
				return;
			}
			// Only membership matters here. The first value seen for a key wins and later ones are
			// dropped.
			Hashtable usedKeys = new Hashtable();

			while (enumerator.MoveNext())
			{
				string key = (string)enumerator.Key;
				object obj = enumerator.Value;

				//the same resource defined multiple times is only added once
				if (!usedKeys.Contains(key))
				{
					//keep list of added used resources defined
					AddResource(key, obj);
					usedKeys.Add(key, obj);
				}
			}
		}
        
		/// <summary>
		/// Method to find out if an EXE, DLL or other file is a REAL .NET assembly
		/// </summary>
		/// <param name="FileName">EXE, DLL or other file</param>
		/// <param name="IsValid">0 if input is NOT .NET assembly, else 1</param>
		[ComVisibleAttribute(true)]
		public void IsValidAssembly(string FileName, out byte IsValid )
		{
			// Any exception, such as a missing file or a bad image, gives 0, not only a non-.NET
			// file.
			try{
				Assembly.LoadFrom(FileName);
				IsValid = 1;
			}
			catch{
				IsValid = 0;
			}
		}

        /// <summary>
        /// Load new resources
        /// </summary>
        /// <param name="FileName">Name of .resx, .resources, .exe or .dll file to load</param>
        /// <returns>if true if load was succesful else false</returns>
		[ComVisibleAttribute(true)]
		public bool Load(string FileName)
		{
            //default to Resource is NOT ReadOnly
            this.bIsReadOnly = false;
			//Clear old resources
			Clear();
			// The only false return is for a .exe/.dll that is not an assembly. Every other
			// failure reaches the caller after the old list was already cleared.
			try
			{
				IDictionaryEnumerator enumerator = null;
				//culture of a loaded assembly: a satellite's own, the invariant "" for others
				System.Globalization.CultureInfo culture = null;
				// The match ignores case. Any extension other than .resources, .exe or .dll goes
				// down the .resx path.
				if (Path.GetExtension(FileName).ToLower() == ".resources")
				{
					//compiled binary resource file
					fResXReader = null;
					// Save picks its format from whichever reader is non-null, so after this load
					// only a .resources save succeeds.
					fResourceReader = new ResourceReader(FileName);
					enumerator = fResourceReader.GetEnumerator();

				}
				else if(Path.GetExtension(FileName).ToLower() == ".exe" || Path.GetExtension(FileName).ToLower() == ".dll")
				{
					Assembly OpenFileAssembly;
					try
					{
						OpenFileAssembly = Assembly.LoadFrom(FileName);
					}
					catch (BadImageFormatException)
					{
						//not a .NET assembly
						return false;
					}
	
					string[] ResourceNames = OpenFileAssembly.GetManifestResourceNames();
					//fill internal class holding the embedded resources
					InternalExeResource IER = new InternalExeResource(0);

					// Only the listed extensions and embedded .resources produce items. Other
					// manifest resources are skipped, as is any one whose decoding throws one of
					// the caught exceptions.
					foreach (string s in ResourceNames)
					{
						try
						{
							Stream Str = OpenFileAssembly.GetManifestResourceStream(s);
							Object obj = null;
                            string Ext = Path.GetExtension(s).ToLower();
							if (Ext == ".bmp" || Ext == ".png" || Ext == ".jpg" || Ext == ".jpeg")
							{
								obj = new Bitmap(Str);
							}
                            else if (Ext == ".ico")
                                obj = new Icon(Str);
                            else if (Ext == ".cur")
                                obj = new Cursor(Str);
							else if(Ext == ".resources")
							{
								//embedded binary .resources file: add each of its entries
								ResourceReader SubResReader;
								// Entries go in under their own keys, not the manifest name. A key
								// found in two embedded files is later kept only once by
								// ReadResources.
								SubResReader = new System.Resources.ResourceReader(Str);
								IDictionaryEnumerator id = SubResReader.GetEnumerator();
								while(id.MoveNext())
								{
									IER.Add(id.Key,id.Value);
								}
							}

							// obj stays null for .resources and unlisted extensions, so the
							// container stream itself is never added as an item.
							if (obj != null)
							{
								//write resource to output list
								IER.Add(s, obj);
							}
						}
						catch(System.ArgumentNullException)
						{
						}
						catch(System.ArgumentException)
						{
						}
						catch(System.IO.IOException)
						{
						}
					}
					enumerator = IER.GetEnumerator();
					// Embedded resources cannot be written back, so Save returns false from now
					// on.
					bIsReadOnly = true;
					// A satellite gives e.g. "de-DE". Others give the invariant culture, whose
					// name is "".
					culture = OpenFileAssembly.GetName().CultureInfo;
				}
				else
				{
					fResourceReader = null;
					FileName = Path.GetFullPath(FileName);
					//remember current folder
					string path = System.IO.Directory.GetCurrentDirectory();
					//relative links in the .resx file are resolved from its folder
					System.IO.Directory.SetCurrentDirectory(Path.GetDirectoryName(FileName));
					//the rest of the text .RESX files
					fResXReader = new ResXResourceReader(FileName);
					// GetEnumerator parses the file, so it must run while the current folder is
					// still the file's folder; relative file links are resolved during this parse.
					enumerator = fResXReader.GetEnumerator();

					//restore folder to old state
					System.IO.Directory.SetCurrentDirectory(path);
				}
				//the new resource list can be kept in "ResourceItems" and used now
				ReadResources(enumerator);
				//the compiled file is read: let it go, so it can be saved over or loaded again
				if (fResourceReader != null)
					fResourceReader.Close();
				// This has to run after ReadResources, which builds fresh items with a null
				// culture.
				foreach (ResourceItem ri in ResourceItems)
					ri.ResCulture = culture;
				return true;
			}
			catch
			{
				throw;
			}
		}

        /// <summary>
        /// Save the resources to the compiled or source version
        /// </summary>
        /// <param name="FileName">Name of .resx, .resources .exe or .dll file to save as/to</param>
        /// <returns>if true if save was succesful else false</returns>
        [ComVisibleAttribute(true)]
		public bool Save(string FileName)
		{
            // default to "not saved" state
			bool res = false;

			// Nothing loaded from an assembly is ever saved.
			if (bIsReadOnly) return res;

			// The target extension picks the writer, but it must match the loaded kind: a loaded
			// .resx saved as .resources, or the reverse, returns false.
			if (Path.GetExtension(FileName).ToLower() == ".resources")
			{
				//no main resource file loaded
				if(fResourceReader == null)return res;
				// ResourceWriter rejects a name added twice with ArgumentException, so keys must
				// be unique by now.
				ResourceWriter ResWriter = new ResourceWriter(FileName);

				foreach (ResourceItem o in ResourceItems)
				{
					ResWriter.AddResource(o.Key, o.Value);
				}
				ResWriter.Generate();
				ResWriter.Close();
				res = true;
			} 
			else
			{
				//text/define resource file project
				// assume .resx
				//no main resource file loaded
				if (fResXReader == null)return res;

				ResXResourceWriter ResWriter = new ResXResourceWriter(FileName);
			
				foreach (ResourceItem o in ResourceItems)
				{
					ResWriter.AddResource(o.Key, o.Value);
				}
			
				ResWriter.Generate();
				ResWriter.Close();
                res = true;
			}
            return res;
		}

		/// <summary>
		/// Method to replace a current loaded resource using a new file.
		/// file must already contain same resource type as already loaded
		/// </summary>
		/// <param name="index"></param>
		/// <param name="FileName"></param>
		[ComVisibleAttribute(true)]
		public void UpdateResourceFromFile(int index, string FileName)
		{
			// The index is not range-checked, so a bad one throws ArgumentOutOfRangeException. A
			// null value is left unchanged.
			Object o = ((ResourceItem)ResourceItems[index]).Value;
			if (o == null)
				return;
			// The match is on the exact runtime type name, so a derived type falls to default.
			switch (o.GetType().FullName)
			{
				// Image.FromFile may return a Bitmap or a Metafile, so the stored type can change.
				// The file stays locked while the image lives.
				case "System.Drawing.Image":
					((ResourceItem)ResourceItems[index]).Value = Image.FromFile(FileName);
					break;
				case "System.Drawing.Bitmap":
					((ResourceItem)ResourceItems[index]).Value = Image.FromFile(FileName);
					break;
				case "System.Drawing.Icon":
					((ResourceItem)ResourceItems[index]).Value = new Icon(FileName);
					break;
				case "System.Windows.Forms.Cursor":
					((ResourceItem)ResourceItems[index]).Value = new Cursor(FileName);
					break;
				// The whole file is read into memory as the new value.
				case "System.Byte[]":
					FileStream fs = new FileStream(FileName, FileMode.Open);
					byte[] b = new byte[fs.Length];
					fs.Read(b, 0, (int)fs.Length);
					fs.Close();
					((ResourceItem)ResourceItems[index]).Value = b;
					break;
				default:
					// Strings and numbers are not handled here; UpdateResource takes those from
					// bytes.
					throw new NotImplementedException();
			}
		}

		/// <summary>
		/// The stream is never disposed because Image, Icon and Cursor read from it;
		/// Image.FromStream needs it open for the image's lifetime. A null Data throws.
		/// </summary>
		private MemoryStream StreamFromData(byte[] Data)
		{
			MemoryStream ms = new MemoryStream();
			ms.Write(Data, 0, Data.Length);
			// Rewind after writing, or the decoders would start at the end and see no data.
			ms.Position = 0;
			return ms;
		}

		[ComVisibleAttribute(true)]
        /// <summary>
        /// Method to replace a current loaded resource using data from
        /// a byte array. The type is described by the loaded resource.
        /// </summary>
        /// <param name="index">index no of current loaded resource</param>
        /// <param name="Data">byte array of binary data</param>
        public void UpdateResource(int index, byte[] Data)
		{
			Object o = ((ResourceItem)ResourceItems[index]).Value;
			if (o == null)
				return;
			switch (o.GetType().FullName)
			{
				// Data must be UTF-16LE, e.g. "AB" is 41 00 42 00. ResourceData does not produce
				// this form for strings; it sends "RB_STRRAW_" plus the text.
				case "System.String":
					((ResourceItem)ResourceItems[index]).Value = System.Text.Encoding.Unicode.GetString(Data);
					break;
				case "System.Drawing.Image":
					((ResourceItem)ResourceItems[index]).Value = Image.FromStream(StreamFromData(Data));
					break;
				case "System.Drawing.Bitmap":
					((ResourceItem)ResourceItems[index]).Value = Image.FromStream(StreamFromData(Data));
					break;
				case "System.Drawing.Icon":
					((ResourceItem)ResourceItems[index]).Value = new Icon(StreamFromData(Data));
					break;
				case "System.Windows.Forms.Cursor":
					((ResourceItem)ResourceItems[index]).Value = new Cursor(StreamFromData(Data));
					break;
				case "System.Byte[]":
					((ResourceItem)ResourceItems[index]).Value = Data;
					break;
				// True when the first byte is nonzero; later bytes are ignored.
				case "System.Boolean":
					((ResourceItem)ResourceItems[index]).Value = BitConverter.ToBoolean(Data, 0);
					break;
				// Only the first byte is used. This reads back ResourceData's two-byte form: sbyte
				// -1 is sent as FF FF, and Data[0] 0xFF cast to sbyte is -1.
				case "System.SByte":
					((ResourceItem)ResourceItems[index]).Value = (sbyte)Data[0];
					break;
				case "System.Byte":
					((ResourceItem)ResourceItems[index]).Value = Data[0];
					break;
				// BitConverter uses machine byte order. Data needs at least 4 bytes from offset 0
				// or it throws, and extra bytes are ignored.
				case "System.Int32":
					((ResourceItem)ResourceItems[index]).Value = BitConverter.ToInt32(Data, 0);
					break;
				case "System.UInt32":
					((ResourceItem)ResourceItems[index]).Value = BitConverter.ToUInt32(Data, 0);
					break;
				case "System.Int16":
					((ResourceItem)ResourceItems[index]).Value = BitConverter.ToInt16(Data, 0);
					break;
				case "System.UInt16":
					((ResourceItem)ResourceItems[index]).Value = BitConverter.ToUInt16(Data, 0);
					break;
				case "System.Int64":
					((ResourceItem)ResourceItems[index]).Value = BitConverter.ToInt64(Data, 0);
					break;
				case "System.UInt64":
					((ResourceItem)ResourceItems[index]).Value = BitConverter.ToUInt64(Data, 0);
					break;
				// Unlisted types are left unchanged without error, unlike UpdateResourceFromFile,
				// which throws.
				default:
					break;
			}
		}

		/// <summary>
		/// Method to get the number of loaded resources.
		/// The index to these resource may be used in any of the
		/// retrieve data functions returning name, size, encoded data
		/// and type name for the transfer to .NET or XML
		/// </summary>
		/// <returns>Number of loaded resources</returns>
		[ComVisibleAttribute(true)]
        public int ResourceCount()
		{
			return ResourceItems.Count;
		}

        /// <summary>
        /// Method to get the named of the resource with the given index.
        /// index is zero-indexed
        /// </summary>
        /// <param name="index">zero-based index in resources list</param>
        /// <returns>name of indexed resources list</returns>
		[ComVisibleAttribute(true)]
		public void ResourceName(int index, out string Name)
		{
			//handle invalid index input
			Name = "";
			// Unlike the other index methods, an out-of-range index gives "" instead of throwing.
			if (index < 0 || index >= ResourceCount()) 
				return;

			Object o = ((ResourceItem)ResourceItems[index]).Value;
			object key = ((ResourceItem)ResourceItems[index]).Key;
			// A null value also gives "", even though the key exists.
			if(o == null) 
				return;

            Name = key.ToString();
        }

        /// <summary>
        /// Method to get the size in bytes of the resource with the given index.
        /// index is zero-indexed
        /// </summary>
        /// <param name="index">zero-based index in resources list</param>
        /// <returns>size in bytes of indexed resources list</returns>
		[ComVisibleAttribute(true)]
		public long ResourceSize(int index)
		{
			// The index is not range-checked.
			Object o = ((ResourceItem)ResourceItems[index]).Value;
			if(o == null) 
				return 0;
			
			string type = o.GetType().FullName;
			switch(type)
			{
				// Counts chars, not bytes: "héllo" gives 5.
				case "System.String":
					return o.ToString().Length;
				// Re-encodes in the image's own format on every call. This is the length of
				// ResourceData's decoded bytes, which may differ from the file first loaded.
				case "System.Drawing.Image":
					Image img = o as Image;
					MemoryStream ms = new MemoryStream();
					img.Save(ms, img.RawFormat);
					return ms.Length;
				case "System.Drawing.Bitmap":
					Bitmap b = o as Bitmap;
					MemoryStream ms2 = new MemoryStream();
					b.Save(ms2, b.RawFormat);
					return ms2.Length;
				case "System.Drawing.Icon":
					Icon i = o as Icon;
					MemoryStream ms3 = new MemoryStream();
					i.Save(ms3);
					return ms3.Length;
				case "System.Windows.Forms.Cursor":
					// The icon is made from a copy of the handle, so DestroyIcon frees the copy
					// and not the cursor's own handle. Icon.FromHandle does not take ownership, so
					// the explicit DestroyIcon is needed.
					Icon i2 = Icon.FromHandle(CopyIcon(((Cursor) o).Handle));
                    Stream ms4 = new MemoryStream();
					i2.Save(ms4);
                    long len = ms4.Length;
                    DestroyIcon(i2.Handle);
					return len;
				case "System.Drawing.Font":
					return o.ToString().Length;
				case "System.Byte[]":
					return ((byte[])o).GetLength(0);
				case "System.Boolean":
				case "System.SByte":
				case "System.Byte":
				case "System.Int32":
				case "System.UInt32":
				case "System.Int16":
				case "System.UInt16":
				case "System.Int64":
				case "System.UInt64":
					// This is the marshaled size, not the length of ResourceData's bytes: Boolean
					// gives 4 against 1, and Byte and SByte give 1 against 2.
					return Marshal.SizeOf(o.GetType());
				default:
					return o.ToString().Length;
			}
		}

		#region "Internal stuff"
		private static string BytesToString(byte[] bytes)
		{
			using (MemoryStream ms = new MemoryStream(bytes))
			using (StreamReader sr = new StreamReader(ms))
				return sr.ReadToEnd();
		}
		#endregion

        /// <summary>
        /// Method to get the .NET raw data of the resource with the given index.
        /// index is zero-indexed
        /// </summary>
        /// <param name="index">zero-based index in resources list</param>
        /// <returns>ByteArray of the .NET resource encoded in BASE64</returns>
		[ComVisibleAttribute(true)]
		public void ResourceData(int index, out string Data)
		{
			// A null value gives "". An unknown name in ResourceDataByName gives null instead.
			Data = "";
			byte[] by = null;

			Object o = ((ResourceItem)ResourceItems[index]).Value;
			if(o == null) 
				return;
          
			string type = o.GetType().FullName;
			switch(type)
			{
				case "System.String":
					// Text is sent raw behind this prefix instead of base64. The prefix contains
					// '_', which is outside the base64 alphabet, so callers can tell the two forms
					// apart.
					Data = "RB_STRRAW_" + o.ToString();
					return;
				case "System.Drawing.Image":
					Image img = o as Image;
					MemoryStream ms = new MemoryStream();
					img.Save(ms, img.RawFormat);
					// Rewind before reading back what Save just wrote.
					ms.Position = 0;
					by = new byte[ms.Length];
					ms.Read(by, 0, (int)ms.Length);
					break;
				case "System.Drawing.Bitmap":
					Bitmap b = o as Bitmap;
					MemoryStream ms2 = new MemoryStream();
					b.Save(ms2, b.RawFormat);
					ms2.Position = 0;
					by = new byte[ms2.Length];
					ms2.Read(by, 0, (int)ms2.Length);
					break;
				case "System.Drawing.Icon":
					Icon i = o as Icon;
					MemoryStream ms3 = new MemoryStream();
					i.Save(ms3);
					ms3.Position = 0;
					by = new byte[ms3.Length];
					ms3.Read(by, 0, (int)ms3.Length);
					break;
				case "System.Windows.Forms.Cursor":
					Icon i2 = Icon.FromHandle(CopyIcon(((Cursor) o).Handle));
					Stream ms4 = new MemoryStream();
					i2.Save(ms4);
					ms4.Position = 0;
					by = new byte[ms4.Length];
					ms4.Read(by, 0, (int)ms4.Length);
                    DestroyIcon(i2.Handle);
					break;
				case "System.Byte[]":
					by = new byte[((byte[])o).Length];
					((byte[])o).CopyTo(by, 0);
					break;
				case "System.Boolean":
					by = BitConverter.GetBytes((bool)o);
					break;
				// Widened to two bytes: byte 200 gives C8 00 on little-endian. UpdateResource
				// reads back Data[0] only.
				case "System.SByte":
					by = BitConverter.GetBytes((short)(sbyte)o);
					break;
				case "System.Byte":
					by = BitConverter.GetBytes((short)(byte)o);
					break;
				case "System.Int32":
					by = BitConverter.GetBytes((Int32)o);
					break;
				case "System.UInt32":
					by = BitConverter.GetBytes((UInt32)o);
					break;
				case "System.Int16":
					by = BitConverter.GetBytes((Int16)o);
					break;
				case "System.UInt16":
					by = BitConverter.GetBytes((UInt16)o);
					break;
				case "System.Int64":
					by = BitConverter.GetBytes((Int64)o);
					break;
				case "System.UInt64":
					by = BitConverter.GetBytes((UInt64)o);
					break;
				default:
					Data = "RB_STRRAW_" + o.ToString();
					return;
			}
			// An empty byte array also encodes to "".
			if(by != null) 
				Data = Convert.ToBase64String(by);
		}
		
		/// <summary>
		/// Method to retrieve the .NET C# variable type of the .NET resources
		/// indexes with the given index.
		/// </summary>
		/// <param name="index">Index of resource to retrieve tyon.</param>
		/// <returns>String with the .NET C# variable type name</returns>
		[ComVisibleAttribute(true)]
		public void ResourceType(int index, out string TypeName)
		{
			// The index is not range-checked. The full runtime type name matches the case labels
			// used by the other methods.
			TypeName = "";
			Object obj = ((ResourceItem)ResourceItems[index]).Value;
			if (obj == null) 
				return;
			TypeName = obj.GetType().FullName;
		}

		/// <summary>
		/// Method to create a new empty text-based resource file in
		/// memory. Such a file must be saved to file before being a real
		/// resource file. Only one of the <i>New...Project</i>
		/// functions may be called before a save of the result
		/// </summary>
		[ComVisibleAttribute(true)]
		public void NewResXProject()
		{
			//new empty resx text-based VC# .NET resource file
			Clear();
			// Both readers are reset before one is set, since Save decides the format by which
			// reader is non-null.
			fResourceReader = null;
			fResXReader = null;

			//only empty Hashtable so we must add a dummy after being
			//compiled
			MemoryStream ms = new MemoryStream();
			ResXResourceWriter rw = new ResXResourceWriter(ms);
			// The writer and reader round trip exists only so that a ResXResourceReader is set for
			// Save; the dummy entry is removed right after.
			rw.AddResource(sDummy, sDummy);
			rw.Generate();
			rw.Close();
			// Close also closes ms, so a fresh stream over its bytes is needed before the reader
			// can read it.
			ms = new MemoryStream(ms.ToArray());
			fResXReader = new ResXResourceReader(ms);
			ReadResources(fResXReader.GetEnumerator());
			//delete the added dummy
			DeleteResource(sDummy);
			// Clears the read-only state left by an earlier assembly load.
			this.bIsReadOnly = false;
		}

		/// <summary>
		/// Method to create a new empty compiled resource file in
		/// memory. Such a file must be saved to file before being a real
		/// .resources file. Only one of the <i>New...Project</i>
		/// functions may be called before a save of the result
		/// </summary>
		[ComVisibleAttribute(true)]
		public void NewResourcesProject()
		{
			//new empty compiled resource file
			Clear();
			fResourceReader = null;
			fResXReader = null;
			//only empty Hashtable so we must add a dummy after being
			//compiled
			MemoryStream ms = new MemoryStream();
			// Same round trip as NewResXProject, here so that fResourceReader is set and Save
			// writes .resources.
			ResourceWriter rw = new ResourceWriter(ms);
			rw.AddResource(sDummy, sDummy);
			rw.Generate();
			rw.Close();
			// Close also closes ms, so the reader gets a fresh stream over the written bytes.
			ms = new MemoryStream(ms.ToArray());
			fResourceReader = new ResourceReader(ms);
			ReadResources(fResourceReader.GetEnumerator());
			//delete the added dummy
			DeleteResource(sDummy);
			this.bIsReadOnly = false;
		}

		/// <summary>
		/// Method to add an image resource to the current open .NET resource
		/// </summary>
		/// <param name="Name">Name of new image resource</param>
		/// <param name="Data">Byte array of image binary data</param>
		[ComVisibleAttribute(true)]
		public void AddImage(string Name, byte[] Data)
		{
			// The image keeps reading from this stream, which is why StreamFromData leaves it
			// open.
			AddResource(Name, Image.FromStream(StreamFromData(Data)));
		}

		[ComVisibleAttribute(true)]
		public void AddImageFromFile(string Name, string FileName)
		{
			AddResource(Name, Image.FromFile(FileName));
		}

		[ComVisibleAttribute(true)]
		public void AddBitmap(string Name, byte[] Data)
		{
			AddResource(Name, Image.FromStream(StreamFromData(Data)));
		}
		[ComVisibleAttribute(true)]
		public void AddBitmapFromFile(string Name, string FileName)
		{
			AddResource(Name, Image.FromFile(FileName));
		}
		[ComVisibleAttribute(true)]
		public void AddIcon(string Name, byte[] Data)
		{
			AddResource(Name, new Icon(StreamFromData(Data)));
		}
		[ComVisibleAttribute(true)]
		public void AddIconFromFile(string Name, string FileName)
		{
			AddResource(Name, new Icon(FileName));
		}
		[ComVisibleAttribute(true)]
		public void AddCursor(string Name, byte[] Data)
		{
			AddResource(Name, new Cursor(StreamFromData(Data)));
		}
		[ComVisibleAttribute(true)]
		public void AddCursorFromFile(string Name, string FileName)
		{
			AddResource(Name, new Cursor(FileName));
		}
		[ComVisibleAttribute(true)]
		public void AddData(string Name, byte[] Data)
		{
			AddResource(Name, Data);
		}

		[ComVisibleAttribute(true)]
		public void AddDataFromFile(string Name, string FileName)
		{
			// Reads the whole file into memory as one byte array.
			FileStream fs = new FileStream(FileName, FileMode.Open);
			byte[] b = new byte[fs.Length];
			fs.Read(b, 0, (int)fs.Length);
			fs.Close();
			AddResource(Name, b);
		}
		[ComVisibleAttribute(true)]
		public void AddString(string Name, string Value)
		{
			AddResource(Name, Value);
		}
		[ComVisibleAttribute(true)]
		public void AddBoolean(string Name, bool Value)
		{
			AddResource(Name, Value);
		}
		[ComVisibleAttribute(true)]
		public void AddByte(string Name, byte Value)
		{
			AddResource(Name, Value);
		}
		[ComVisibleAttribute(true)]
		public void AddInt16(string Name, Int16 Value)
		{
			AddResource(Name, Value);
		}
		[ComVisibleAttribute(true)]
		public void AddInt32(string Name, Int32 Value)
		{
			AddResource(Name, Value);
		}
		[ComVisibleAttribute(true)]
		public void AddInt64(string Name, Int64 Value)
		{
			AddResource(Name, Value);
		}
		/// <summary>
		/// Method to clear/remove all loaded resources in memory
		/// </summary>
		[ComVisibleAttribute(true)] 
		public void Clear()
		{
			// Only the item list is emptied. The readers and the read-only flag stay, so a Save
			// afterwards writes an empty file in the loaded format.
			ResourceItems.Clear();
		}

		/// <summary>
		/// Method to delete the first .NET resource in memory with the given name
		/// </summary>
		/// <param name="Name">Name of resource to delete</param>
		[ComVisibleAttribute(true)]
		public void DeleteResource(string Name)
		{
			// String == compares ordinally and with case. An unknown name does nothing.
			for(int i=0; i<ResourceItems.Count; i++)
			{
				if(((ResourceItem)ResourceItems[i]).Key == Name)
				{
					ResourceItems.RemoveAt(i);
					return;
				}
			}
		}

		/// <summary>
		/// Method to rename a resource in memory.
		/// </summary>
		/// <param name="OldName">Original name of .NET resource</param>
		/// <param name="NewName">new name of the .NET .resource</param>
		[ComVisibleAttribute(true)]
		public void RenameResource(string OldName, string NewName)
		{
			for(int i=0; i<ResourceItems.Count; i++)
			{
                // NewName is not checked against existing keys, so a rename can create a
                // duplicate.
                if (((ResourceItem)ResourceItems[i]).Key == OldName)
                {
                    ((ResourceItem)ResourceItems[i]).Key = NewName;
					return;
				}
			}
		}
		/// <summary>
		/// Method to get the culture name which corresponding to a resource
		/// loaded from a satellite assembly. For the resources loaded from
		/// a normal assembly, it returns a "".
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		[ComVisibleAttribute(true)]
		public string ResourceCulture(int index)
		{
			string s = "";
			ResourceItem ri = ((ResourceItem)ResourceItems[index]);
			if(ri == null || ri.ResCulture == null)
				return s;
			
			// The invariant culture prints as "".
			return ri.ResCulture.ToString();
		}
		
		
		/// <summary>
		/// Method to update loaded .NET resource by name
		/// </summary>
		/// <param name="ResName">Name of .NET resource in text</param>
		/// <param name="FileName">name of file to replace .NET resource with</param>
		[ComVisibleAttribute(true)]
		public void UpdateResourceByNameFromFile(string ResName, string FileName)
		{
			// Only the first item with this name is updated. An unknown name does nothing.
			for(int i=0; i<ResourceItems.Count; i++)
			{
				if(((ResourceItem)ResourceItems[i]).Key == ResName)
				{
					UpdateResourceFromFile(i, FileName);
					return;
				}
			}
		}

		/// <summary>
		/// Method to update loaded .NET resource by name
		/// </summary>
		/// <param name="ResName">Name of .NET resource in text</param>
		/// <param name="Data">Byte array containing .NET encoded resource</param>
		[ComVisibleAttribute(true)]
		public void UpdateResourceByName(string ResName, byte[] Data)
		{
			for(int i=0; i<ResourceItems.Count; i++)
			{
				if(((ResourceItem)ResourceItems[i]).Key == ResName)
				{
					UpdateResource(i, Data);
					return;
				}
			}
		}
		/// <summary>
		/// Method to get Size of resource in byte with the given Name.
		/// </summary>
		/// <param name="ResName">Name of resource size to retrieve in text.</param>
		/// <returns>Integer with the size in byte of the .NET resource loaded</returns>
		[ComVisibleAttribute(true)]
		public void ResourceSizeByName(string ResName, out long Size)
		{
			// An unknown name leaves Size at 0, the same as a null value.
			Size = 0;
			for(int i=0; i<ResourceItems.Count; i++)
			{
				if (((ResourceItem)ResourceItems[i]).Key == ResName)
				{
					Size = ResourceSize(i);
					return;
				}
			}
		}

		/// <summary>
		/// Method to get encoded text data of resource with the given Name.
		/// </summary>
		/// <param name="ResName">Name of resource to retrieve.</param>
		/// <returns>Encoded byte array containing data from of .NET resource</returns>
		[ComVisibleAttribute(true)]
		public void ResourceDataByName(string ResName, out string Data)
		{
				Data = null;
			for(int i=0; i<ResourceItems.Count; i++)
			{
				if (((ResourceItem)ResourceItems[i]).Key == ResName)
				{
					ResourceData(i, out Data);
					return;
				}
			}
		}
		/// <summary>
		/// Method to check if current resource is read-only.
		/// Currently this is used for checking if the resource is embedded in
		/// either a .exe or .dll assembly.
		/// Writing out the .resources file again is impossible for this assembly format
		/// </summary>
		/// <returns>true if resource is read-only else false</returns>
		[ComVisibleAttribute(true)]
		public bool IsReadOnly()
		{
			return bIsReadOnly;
		}
    }
}
