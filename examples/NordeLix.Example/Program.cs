/*
 * Exports each document of one Notes view to an Outlook .msg file. The database and view named by
 * the arguments are opened through a Notes session. Each entry's document goes to the NSFUtility
 * conversion chosen from the database file name and the view, and the result is saved into the
 * output folder.
 */
using System;
using System.IO;
using Aspose.Email.Mapi;
using Domino;
using NordeLix;

namespace NordeLix.Example
{
    /// <summary>
    /// Usage: NordeLix.Example.exe database.nsf "view name" output-folder
    /// Converts each document of the view with the NSFUtility call that fits its kind and saves it as .msg.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.Error.WriteLine("usage: NordeLix.Example database.nsf \"view name\" output-folder");
                return 2;
            }
            NotesSession session = new NotesSession();
            session.Initialize();
            // An empty server name opens the database locally.
            NotesDatabase database = session.GetDatabase("", args[0], false);
            NotesView view = database.GetView(args[1]);
            Directory.CreateDirectory(args[2]);
            NSFUtility utility = new NSFUtility(session);
            NotesViewEntryCollection entries = view.AllEntries;
            // View entries are numbered from 1, so the loop runs up to and including Count.
            for (int i = 1; i <= entries.Count; i++)
            {
                NotesDocument document = entries.GetNthEntry(i).Document;
                string file = Path.GetFileNameWithoutExtension(args[0]);
                MapiMessage message;
                // The tests run in order and are case-sensitive, so a database whose file name
                // contains names gives contacts even from a calendar view.
                if (file.Contains("names"))
                    message = utility.ToMapiContact(document);
                else if (view.IsCalendar)
                    message = utility.ToMapiCalendar(document);
                else if (file == "notebook")
                    message = utility.ToMapiNote(document);
                else if (view.Name.Contains("To do's"))
                    message = utility.ToMapiTask(document);
                else
                    message = utility.ToMapiMessage(document);
                // The leading index keeps the file names unique, and characters not allowed in
                // file names become dashes: entry 3 with the subject a/b is saved as "3 a-b.msg".
                string name = i + " " + string.Join("-", message.Subject.Split(Path.GetInvalidFileNameChars())) + ".msg";
                message.Save(Path.Combine(args[2], name));
                Console.WriteLine(message.MessageClass + ": " + message.Subject + " -> " + name);
            }
            return 0;
        }
    }
}
