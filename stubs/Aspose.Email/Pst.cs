// Replacement for the Aspose.Email mail library, written for this project. The PST file format itself
// is not rebuilt: PersonalStorage is a plain stand-in that keeps a folder tree of messages in one
// compound file at the given path (OpenMcdf), each message stored as a .msg file in one stream and
// written as it is added. The mbox writer writes real mboxrd text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Aspose.Email.Outlook;
using Aspose.Email.Outlook.Pst;
using OpenMcdf;

namespace Aspose.Email.Outlook.Pst
{
    public enum FileFormatVersion
    {
        Ansi,
        Unicode
    }

    public enum StandardIpmFolder
    {
        Inbox,
        Calendar,
        Contacts,
        Tasks,
        Notes,
        Journal,
        DeletedItems,
        SentItems,
        Outbox,
        Drafts
    }

    public class StorageProcessedEventArgs : EventArgs
    {
        internal StorageProcessedEventArgs(string fileName)
        {
            FileName = fileName;
        }

        public string FileName { get; }
    }

    public class ItemMovedEventArgs : EventArgs
    {
    }

    public delegate void StorageProcessedEventHandler(object sender, StorageProcessedEventArgs e);

    public delegate void ItemMovedEventHandler(object sender, ItemMovedEventArgs e);

    public class MessageStore
    {
        private readonly PersonalStorage storage;

        internal MessageStore(PersonalStorage storage)
        {
            this.storage = storage;
        }

        public void ChangeDisplayName(string displayName)
        {
            storage.RootFolder.Rename(displayName);
        }
    }

    public class PersonalStorage : IDisposable
    {
        internal const string NameStream = "__display_name";
        private readonly RootStorage root;
        private readonly string fileName;

        private PersonalStorage(RootStorage root, string fileName)
        {
            this.root = root;
            this.fileName = fileName;
        }

        public event StorageProcessedEventHandler StorageProcessed;
        public event ItemMovedEventHandler ItemMoved;

        /// <summary>
        /// The version argument is ignored in this stub, so every store is made the same way;
        /// Aspose.Email writes a PST in the ANSI or the Unicode format that the argument names.
        /// </summary>
        public static PersonalStorage Create(string fileName, FileFormatVersion version)
        {
            PersonalStorage pst = new PersonalStorage(RootStorage.Create(fileName, OpenMcdf.Version.V3, StorageModeFlags.None), fileName);
            pst.RootFolder.Rename("Root");
            return pst;
        }

        public static PersonalStorage FromFile(string fileName)
        {
            return new PersonalStorage(RootStorage.Open(fileName, FileMode.Open, FileAccess.ReadWrite, StorageModeFlags.None), fileName);
        }

        public FolderInfo RootFolder => new FolderInfo(this, new string[0]);

        public MessageStore Store => new MessageStore(this);

        /// <summary>The folder of that name under the root, made when it is not there yet.</summary>
        public FolderInfo CreatePredefinedFolder(string name, StandardIpmFolder type)
        {
            // The type argument is ignored here, so this only finds or makes a plain folder by
            // name; Aspose.Email makes a folder of the standard Outlook kind that the type names.
            return RootFolder.GetSubFolder(name) ?? RootFolder.AddSubFolder(name);
        }

        internal Storage Open(string[] path)
        {
            Storage storage = root;
            foreach (string name in path)
                storage = storage.OpenStorage(name);
            return storage;
        }

        internal void Flush()
        {
            root.Flush(false);
        }

        /// <summary>
        /// Writes the folders and messages into chunk files of at most the given size (a chunk holds at least
        /// one message) in the given folder, raising ItemMoved for each message and StorageProcessed for each file.
        /// </summary>
        public void SplitInto(long chunkSize, string folderPath)
        {
            List<(string[] Folders, MapiMessage Message)> chunk = new List<(string[], MapiMessage)>();
            int part = 0;
            foreach (var item in Walk(RootFolder, new string[0]))
            {
                chunk.Add(item);
                if (chunk.Count > 1 && SizeOf(chunk) > chunkSize)
                {
                    chunk.RemoveAt(chunk.Count - 1);
                    WriteChunk(chunk, folderPath, ++part);
                    chunk = new List<(string[], MapiMessage)> { item };
                }
                ItemMoved?.Invoke(this, new ItemMovedEventArgs());
            }
            if (chunk.Count > 0)
                WriteChunk(chunk, folderPath, ++part);
        }

        private static IEnumerable<(string[] Folders, MapiMessage Message)> Walk(FolderInfo folder, string[] names)
        {
            foreach (MapiMessage message in folder.EnumerateMapiMessages())
                yield return (names, message);
            foreach (FolderInfo subFolder in folder.EnumerateFolders())
                foreach (var item in Walk(subFolder, names.Concat(new[] { subFolder.DisplayName }).ToArray()))
                    yield return item;
        }

        private static long SizeOf(List<(string[] Folders, MapiMessage Message)> chunk)
        {
            string trial = Path.GetTempFileName();
            try
            {
                Fill(trial, chunk);
                return new FileInfo(trial).Length;
            }
            finally
            {
                File.Delete(trial);
            }
        }

        private void WriteChunk(List<(string[] Folders, MapiMessage Message)> chunk, string folderPath, int part)
        {
            string chunkName = Path.Combine(folderPath, Path.GetFileNameWithoutExtension(fileName) + "_" + part + ".pst");
            Fill(chunkName, chunk);
            StorageProcessed?.Invoke(this, new StorageProcessedEventArgs(chunkName));
        }

        private static void Fill(string chunkName, List<(string[] Folders, MapiMessage Message)> chunk)
        {
            using (PersonalStorage pst = Create(chunkName, FileFormatVersion.Unicode))
            {
                foreach (var item in chunk)
                {
                    FolderInfo folder = pst.RootFolder;
                    foreach (string name in item.Folders)
                        folder = folder.GetSubFolder(name) ?? folder.AddSubFolder(name);
                    folder.AddMessage(item.Message);
                }
            }
        }

        public void Dispose()
        {
            root.Dispose();
        }
    }

    public class FolderInfo
    {
        private readonly PersonalStorage pst;
        private readonly string[] path;

        public FolderInfo()
        {
        }

        internal FolderInfo(PersonalStorage pst, string[] path)
        {
            this.pst = pst;
            this.path = path;
        }

        private Storage Storage => pst.Open(path);

        private IEnumerable<string> Entries(char kind)
        {
            return Storage.EnumerateEntries().Where(e => e.Name[0] == kind).Select(e => e.Name).OrderBy(n => n, StringComparer.Ordinal);
        }

        public string DisplayName
        {
            get
            {
                using (CfbStream stream = Storage.OpenStream(PersonalStorage.NameStream))
                using (StreamReader reader = new StreamReader(stream, Encoding.Unicode))
                    return reader.ReadToEnd();
            }
        }

        internal void Rename(string name)
        {
            Storage storage = Storage;
            if (storage.ContainsEntry(PersonalStorage.NameStream))
                storage.Delete(PersonalStorage.NameStream);
            byte[] data = Encoding.Unicode.GetBytes(name);
            using (CfbStream stream = storage.CreateStream(PersonalStorage.NameStream))
                stream.Write(data, 0, data.Length);
            pst.Flush();
        }

        /// <summary>Unique in its store: the path of storage names from the root.</summary>
        public string EntryIdString => "/" + string.Join("/", path);

        public bool HasSubFolders => Entries('F').Any();

        public int ContentCount => Entries('M').Count();

        public int ContentUnreadCount => EnumerateMapiMessages().Count(m => !m.Flags.HasFlag(MapiMessageFlags.MSGFLAG_READ));

        public IEnumerable<FolderInfo> EnumerateFolders()
        {
            return Entries('F').Select(n => new FolderInfo(pst, path.Concat(new[] { n }).ToArray())).ToList();
        }

        public List<FolderInfo> GetSubFolders()
        {
            return EnumerateFolders().ToList();
        }

        public FolderInfo GetSubFolder(string name)
        {
            return EnumerateFolders().FirstOrDefault(f => f.DisplayName == name);
        }

        /// <summary>Adds a folder; a name that the folder already holds is refused.</summary>
        public FolderInfo AddSubFolder(string name)
        {
            if (GetSubFolder(name) != null)
                throw new InvalidOperationException("A folder named '" + name + "' already exists.");
            string id = "F" + (Entries('F').Count() + 1).ToString("D7");
            Storage.CreateStorage(id);
            FolderInfo folder = new FolderInfo(pst, path.Concat(new[] { id }).ToArray());
            folder.Rename(name);
            return folder;
        }

        /// <summary>Stores the message as a .msg file in one stream and writes it to the file at once.</summary>
        public string AddMessage(MapiMessage message)
        {
            string id = "M" + (Entries('M').Count() + 1).ToString("D7");
            using (MemoryStream msg = new MemoryStream())
            using (CfbStream stream = Storage.CreateStream(id))
            {
                MsgFile.Save(message, msg);
                msg.WriteTo(stream);
            }
            pst.Flush();
            return EntryIdString + "/" + id;
        }

        public IEnumerable<MapiMessage> EnumerateMapiMessages()
        {
            return Entries('M').Select(n =>
            {
                using (CfbStream stream = Storage.OpenStream(n))
                {
                    MemoryStream msg = new MemoryStream();
                    stream.CopyTo(msg);
                    return MsgFile.Load<MapiMessage>(msg);
                }
            }).ToList();
        }
    }
}

namespace Aspose.Email.Formats.Mbox
{
    public abstract class MboxStorageWriter : IDisposable
    {
        public abstract void WriteMessage(Aspose.Email.Mail.MailMessage message);

        public virtual void Dispose()
        {
        }
    }

    /// <summary>Writes messages to an mbox file in the mboxrd form: "From " lines, and quoted "From " lines in the text.</summary>
    public class MboxrdStorageWriter : MboxStorageWriter
    {
        private readonly string fileName;

        public MboxrdStorageWriter(string fileName, bool append)
        {
            this.fileName = fileName;
            if (!append)
                File.WriteAllText(fileName, "");
        }

        public override void WriteMessage(Aspose.Email.Mail.MailMessage message)
        {
            StringBuilder entry = new StringBuilder();
            string sender = message.From == null || message.From.Address.Length == 0 ? "MAILER-DAEMON" : message.From.Address;
            DateTime date = message.Date == default(DateTime) ? DateTime.Now : message.Date;
            entry.Append("From ").Append(sender).Append(' ')
                .Append(date.ToUniversalTime().ToString("ddd MMM d HH:mm:ss yyyy", System.Globalization.CultureInfo.InvariantCulture)).Append('\n');
            using (MemoryStream mime = new MemoryStream())
            {
                message.ToMime(false).WriteTo(MimeKit.FormatOptions.Default, mime);
                string[] lines = Encoding.UTF8.GetString(mime.ToArray()).Replace("\r\n", "\n").Split('\n');
                foreach (string line in lines)
                    entry.Append(System.Text.RegularExpressions.Regex.IsMatch(line, "^>*From ") ? ">" + line : line).Append('\n');
            }
            entry.Append('\n');
            File.AppendAllText(fileName, entry.ToString());
        }
    }
}

namespace Aspose.Email.Mail
{
    public static class MailboxConverter
    {
        /// <summary>Writes every message of every folder of the store to the mbox writer.</summary>
        public static void ConvertPersonalStorageToMbox(PersonalStorage storage, Aspose.Email.Formats.Mbox.MboxStorageWriter writer, object options)
        {
            Write(storage.RootFolder, writer);
        }

        private static void Write(FolderInfo folder, Aspose.Email.Formats.Mbox.MboxStorageWriter writer)
        {
            foreach (MapiMessage message in folder.EnumerateMapiMessages())
                writer.WriteMessage(message.ToMailMessage(new MailConversionOptions()));
            foreach (FolderInfo subFolder in folder.EnumerateFolders())
                Write(subFolder, writer);
        }
    }
}
