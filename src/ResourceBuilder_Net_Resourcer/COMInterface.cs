/*
 * Declares the COM-visible contract for a resource builder. It covers loading and saving a
 * resource set, starting a new ResX or .resources project, querying and updating entries by index
 * or by name, adding typed entries by name, and deleting or renaming them. Several queries hand
 * back results through out parameters instead of return values.
 */
using System;

namespace ResourceBuilder_Net_Resourcer
{
    /// <summary>
    /// The fixed GUID is the identity COM clients bind to, so changing it breaks clients already
    /// registered or compiled against it.
    /// </summary>
    [System.Runtime.InteropServices.Guid("FA2C5D9E-6704-4FA3-A1F1-3882E201F4F9")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    public interface IRB_Net_Resourcer
    {
        bool Load(string FileName);
        int ResourceCount();
        void ResourceName(int index, out string Name);
        void ResourceType(int index, out string TypeName);
        long ResourceSize(int index);
        void ResourceData(int index, out string Data);
        bool Save(string FileName);
        void UpdateResource(int index, byte[] Data);
        void UpdateResourceFromFile(int index, string FileName);
        void NewResXProject();
        void NewResourcesProject();
        void AddImage(string Name, byte[] Data);
        void AddImageFromFile(string Name, string FileName);
        void AddBitmap(string Name, byte[] Data);
        void AddBitmapFromFile(string Name, string FileName);
        void AddIcon(string Name, byte[] Data);
        void AddIconFromFile(string Name, string FileName);
        void AddCursor(string Name, byte[] Data);
        void AddCursorFromFile(string Name, string FileName);
        void AddData(string Name, byte[] Data);
        void AddDataFromFile(string Name, string FileName);
        void AddString(string Name, string Value);
        void AddBoolean(string Name, bool Value);
        void AddByte(string Name, byte Value);
        void AddInt16(string Name, short Value);
        void AddInt32(string Name, int Value);
        void AddInt64(string Name, long Value);
        void Clear();
        void DeleteResource(string Name);
        void RenameResource(string OldName, string NewName);
        bool IsReadOnly();
        string ResourceCulture(int index);
        void UpdateResourceByName(string ResName, byte[] Data);
        void UpdateResourceByNameFromFile(string ResName, string FileName);
        /// <summary>
        /// This is the by-name counterpart of ResourceSize, but it returns the size through an out
        /// parameter.
        /// </summary>
        void ResourceSizeByName(string ResName, out long Size);
        void ResourceDataByName(string ResName, out string Data);
        void IsValidAssembly(string FileName, out byte IsValid);
    }

}
