using System.IO;
using System.IO.MemoryMappedFiles;
using System.Runtime.InteropServices;

namespace MemoryMap
{
    /// <summary>
    /// Maps a map's Data struct onto a file-backed memory-mapped file named after the map in the
    /// temp folder, so that every process that opens the same name shares it. Each map derives
    /// from it with its own Data.
    /// </summary>
    public abstract class SharedMap<T> where T : struct
    {
        public static T data;
        private static readonly string path = Path.Combine(Path.GetTempPath(), typeof(T).DeclaringType.Name);
        private static readonly int size = Marshal.SizeOf(typeof(T));
        private static MemoryMappedFile file;
        private static MemoryMappedViewAccessor view;

        public static void openOrCreate()
        {
            if (file == null)
            {
                FileStream stream = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
                if (stream.Length < size)
                {
                    // Mono maps no more than the file holds.
                    stream.SetLength(size);
                }
                file = MemoryMappedFile.CreateFromFile(stream, null, size, MemoryMappedFileAccess.ReadWrite, null, HandleInheritability.None, false);
            }
        }

        /// <summary>
        /// Makes the view; what another process wrote stays.
        /// </summary>
        public static void initialize()
        {
            if (view == null)
            {
                view = file.CreateViewAccessor(0, size);
            }
        }

        public static void read()
        {
            byte[] bytes = new byte[size];
            view.ReadArray(0, bytes, 0, size);
            GCHandle handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            try
            {
                data = (T)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(T));
            }
            finally
            {
                handle.Free();
            }
        }

        public static void write()
        {
            byte[] bytes = new byte[size];
            GCHandle handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            try
            {
                Marshal.StructureToPtr(data, handle.AddrOfPinnedObject(), false);
            }
            finally
            {
                handle.Free();
            }
            view.WriteArray(0, bytes, 0, size);
        }
    }
}
