/*
 * Creates a GUID-named folder under the system temp path at construction. File joins names onto
 * that folder, and Dispose deletes it recursively, ignoring IOException. xUnit builds a new
 * instance for each test and disposes it afterwards.
 */
using System;
using System.IO;

namespace FieldManager.Tests
{
    /// <summary>
    /// A folder of its own for each test, removed afterwards.
    /// </summary>
    public class TempFolder : IDisposable
    {
        public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "fm-test-" + Guid.NewGuid().ToString("N"));

        public TempFolder()
        {
            Directory.CreateDirectory(Path);
        }

        public string File(string name)
        {
            return System.IO.Path.Combine(Path, name);
        }

        public void Dispose()
        {
            try { Directory.Delete(Path, true); } catch (IOException) { }
        }
    }
}
