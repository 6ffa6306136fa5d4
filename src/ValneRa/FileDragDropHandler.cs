using System.IO;
using System.Windows;

namespace ValneRa
{
    /// <summary>
    /// Decides whether a drag onto the TextControl carries one file to open in its place.
    /// </summary>
    public class FileDragDropHandler
    {
        public bool CanDrop { get; private set; }

        public string FileName { get; private set; } = "";

        public void Reset()
        {
            CanDrop = false;
            FileName = "";
        }

        /// <summary>
        /// files is null when the drag is no file drop. Only a single existing file can be dropped.
        /// </summary>
        public void CheckDraggedFiles(string[] files)
        {
            if (files == null || files.Length != 1 || !File.Exists(files[0]))
                return;
            FileName = files[0];
            CanDrop = true;
        }

        /// <summary>
        /// A dropped file is opened, not moved: Copy when the source allows it, otherwise None.
        /// </summary>
        public DragDropEffects GetDragDropEffect(DragDropEffects allowedEffects)
        {
            return allowedEffects & DragDropEffects.Copy;
        }
    }
}
