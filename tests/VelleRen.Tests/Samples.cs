/*
 * Locates the sample databases, opens a document by view and position, and makes throwaway folders
 * for files the tests write.
 */
using System;
using System.IO;
using Domino;

namespace VelleRen.Tests
{
    /// <summary>Opens the sample databases of the Notes stand-in.</summary>
    internal static class Samples
    {
        /// <summary>
        /// The sample folder is found by climbing five directories from the test binaries' base
        /// directory, so the build output must stay at that depth.
        /// </summary>
        internal static readonly string Folder = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs/Domino/samples"));

        internal static string PathOf(string file) => Path.Combine(Folder, file);

        internal static NotesDocument Document(NotesSession session, string file, string view, int n)
        {
            // An empty server name opens the database as a local file; n counts from 1, as the
            // tests call it.
            return session.GetDatabase("", PathOf(file)).GetView(view).AllEntries.GetNthEntry(n).Document;
        }

        internal static string NewFolder()
        {
            // A new GUID per call gives each caller its own folder, so fixed file names never
            // collide.
            string folder = Path.Combine(Path.GetTempPath(), "velleren-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
