// Replacement for the Aspose.Email mail library, written for this project: the MAPI property store
// behind every item and its Outlook .msg form (an MS-OXMSG compound file written and read with OpenMcdf).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using OpenMcdf;

namespace Aspose.Email.Outlook
{
    /// <summary>The MAPI properties of a message, recipient or attachment, by property tag.</summary>
    internal class MapiPropertyBag
    {
        internal readonly Dictionary<uint, object> Values = new Dictionary<uint, object>();

        internal T Get<T>(uint tag)
        {
            return Values.TryGetValue(tag, out object value) && value is T typed ? typed : default(T);
        }

        internal void Set(uint tag, object value)
        {
            if (value == null || (value is DateTime date && date == default(DateTime)))
                Values.Remove(tag);
            else
                Values[tag] = value;
        }
    }

    internal static class Tag
    {
        public const uint MessageClass = 0x001A001F, Subject = 0x0037001F, Sensitivity = 0x00360003, ClientSubmitTime = 0x00390040,
            SentRepresentingName = 0x0042001F, SentRepresentingEmail = 0x0065001F, RecipientType = 0x0C150003,
            SenderName = 0x0C1A001F, SenderAddrType = 0x0C1E001F, SenderEmail = 0x0C1F001F,
            DisplayBcc = 0x0E02001F, DisplayCc = 0x0E03001F, DisplayTo = 0x0E04001F, DeliveryTime = 0x0E060040, MessageFlags = 0x0E070003,
            Body = 0x1000001F, Html = 0x10130102, DisplayName = 0x3001001F, AddrType = 0x3002001F, EmailAddress = 0x3003001F,
            CreationTime = 0x30070040, AttachData = 0x37010102, AttachFilename = 0x3704001F, AttachMethod = 0x37050003,
            AttachLongFilename = 0x3707001F, AttachMimeTag = 0x370E001F, AttachContentId = 0x3712001F, SmtpAddress = 0x39FE001F,
            Generation = 0x3A05001F, GivenName = 0x3A06001F, BusinessPhone = 0x3A08001F, HomePhone = 0x3A09001F, Initials = 0x3A0A001F, Location = 0x3A0D001F,
            Surname = 0x3A11001F, CompanyName = 0x3A16001F, Title = 0x3A17001F, DepartmentName = 0x3A18001F, PrimaryPhone = 0x3A1A001F,
            MobilePhone = 0x3A1C001F, OtherPhone = 0x3A1F001F, Pager = 0x3A21001F, BusinessFax = 0x3A24001F, HomeFax = 0x3A25001F,
            WorkCountry = 0x3A26001F, WorkCity = 0x3A27001F, WorkState = 0x3A28001F, WorkStreet = 0x3A29001F, WorkPostalCode = 0x3A2A001F,
            AssistantPhone = 0x3A2E001F, Home2Phone = 0x3A2F001F, Assistant = 0x3A30001F, WeddingAnniversary = 0x3A410040,
            Birthday = 0x3A420040, MiddleName = 0x3A44001F, DisplayNamePrefix = 0x3A45001F, SpouseName = 0x3A48001F,
            ManagerName = 0x3A4E001F, Nickname = 0x3A4F001F, PersonalHomePage = 0x3A50001F, HomeCity = 0x3A59001F,
            HomeCountry = 0x3A5A001F, HomePostalCode = 0x3A5B001F, HomeState = 0x3A5C001F, HomeStreet = 0x3A5D001F,
            OtherCity = 0x3A5F001F, OtherCountry = 0x3A60001F, OtherPostalCode = 0x3A61001F, OtherState = 0x3A62001F, OtherStreet = 0x3A63001F;

        private static readonly Guid Appointment = new Guid("00062002-0000-0000-C000-000000000046");
        private static readonly Guid Task = new Guid("00062003-0000-0000-C000-000000000046");
        private static readonly Guid Address = new Guid("00062004-0000-0000-C000-000000000046");
        private static readonly Guid Common = new Guid("00062008-0000-0000-C000-000000000046");
        private static readonly Guid Log = new Guid("0006200A-0000-0000-C000-000000000046");

        /// <summary>Named properties (property set, id, type); the n-th is written under tag id 0x8000 + n.</summary>
        internal static readonly (Guid Set, int Id, ushort Type)[] Named =
        {
            (Appointment, 0x820D, 0x40), (Appointment, 0x820E, 0x40), (Appointment, 0x8208, 0x1F), (Appointment, 0x8215, 0x0B),
            (Common, 0x8503, 0x0B), (Common, 0x8501, 0x03), (Common, 0x851F, 0x1F), (Appointment, 0x8201, 0x03),
            (Task, 0x8101, 0x03), (Task, 0x8102, 0x05), (Task, 0x8104, 0x40), (Task, 0x8105, 0x40), (Task, 0x810F, 0x40),
            (Address, 0x8083, 0x1F), (Address, 0x8093, 0x1F), (Address, 0x80A3, 0x1F),
            (Address, 0x801A, 0x1F), (Address, 0x801B, 0x1F), (Address, 0x801C, 0x1F),
            (Log, 0x8706, 0x40), (Log, 0x8708, 0x40), (Log, 0x8707, 0x03), (Log, 0x8700, 0x1F)
        };

        public static readonly uint AppointmentStart = NamedTag(0), AppointmentEnd = NamedTag(1), AppointmentLocation = NamedTag(2),
            AllDay = NamedTag(3), ReminderSet = NamedTag(4), ReminderDelta = NamedTag(5), ReminderFile = NamedTag(6),
            Sequence = NamedTag(7), TaskStatus = NamedTag(8), PercentComplete = NamedTag(9), TaskStart = NamedTag(10),
            TaskDue = NamedTag(11), TaskCompleted = NamedTag(12), Email1 = NamedTag(13), Email2 = NamedTag(14), Email3 = NamedTag(15),
            HomeAddress = NamedTag(16), WorkAddress = NamedTag(17), OtherAddress = NamedTag(18),
            LogStart = NamedTag(19), LogEnd = NamedTag(20), LogDuration = NamedTag(21), LogType = NamedTag(22);

        private static uint NamedTag(int index)
        {
            return (uint)(0x8000 + index) << 16 | Named[index].Type;
        }
    }

    /// <summary>Writes and reads the Outlook .msg layout: property streams, recipients, attachments, named-property map.</summary>
    internal static class MsgFile
    {
        private const string Properties = "__properties_version1.0";
        private const string NameId = "__nameid_version1.0";

        internal static void Save(MapiMessageItemBase item, Stream stream)
        {
            using (RootStorage root = RootStorage.Create(stream, OpenMcdf.Version.V3, StorageModeFlags.LeaveOpen))
                Write(item, root);
            stream.Flush();
        }

        internal static T Load<T>(Stream stream) where T : MapiMessageItemBase, new()
        {
            stream.Position = 0;
            using (RootStorage root = RootStorage.Open(stream, StorageModeFlags.LeaveOpen))
                return Read<T>(root);
        }

        internal static void Write(MapiMessageItemBase item, Storage storage)
        {
            WriteProperties(storage, item.Properties, new byte[32], item.Recipients.Count, item.Attachments.Count);
            for (int i = 0; i < item.Recipients.Count; i++)
                WriteProperties(storage.CreateStorage("__recip_version1.0_#" + i.ToString("X8")), item.Recipients[i].Properties, new byte[8], 0, 0);
            for (int i = 0; i < item.Attachments.Count; i++)
                WriteProperties(storage.CreateStorage("__attach_version1.0_#" + i.ToString("X8")), item.Attachments[i].Properties, new byte[8], 0, 0);
            Storage names = storage.CreateStorage(NameId);
            List<Guid> sets = Tag.Named.Select(n => n.Set).Distinct().ToList();
            WriteStream(names, "__substg1.0_00020102", sets.SelectMany(g => g.ToByteArray()).ToArray());
            using (MemoryStream entries = new MemoryStream())
            using (BinaryWriter writer = new BinaryWriter(entries))
            {
                for (int i = 0; i < Tag.Named.Length; i++)
                {
                    writer.Write(Tag.Named[i].Id);
                    writer.Write((ushort)((sets.IndexOf(Tag.Named[i].Set) + 3) << 1));
                    writer.Write((ushort)i);
                }
                writer.Flush();
                WriteStream(names, "__substg1.0_00030102", entries.ToArray());
            }
            WriteStream(names, "__substg1.0_00040102", new byte[0]);
        }

        private static void WriteProperties(Storage storage, MapiPropertyBag bag, byte[] header, int recipients, int attachments)
        {
            using (MemoryStream stream = new MemoryStream())
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                if (header.Length == 32)
                {
                    BitConverter.GetBytes(recipients).CopyTo(header, 8);
                    BitConverter.GetBytes(attachments).CopyTo(header, 12);
                    BitConverter.GetBytes(recipients).CopyTo(header, 16);
                    BitConverter.GetBytes(attachments).CopyTo(header, 20);
                }
                writer.Write(header);
                foreach (KeyValuePair<uint, object> property in bag.Values)
                {
                    writer.Write(property.Key);
                    writer.Write(6);
                    switch (property.Key & 0xFFFF)
                    {
                        case 0x0003: writer.Write((int)property.Value); writer.Write(0); break;
                        case 0x000B: writer.Write((bool)property.Value ? 1 : 0); writer.Write(0); break;
                        case 0x0005: writer.Write((double)property.Value); break;
                        case 0x0040: writer.Write(((DateTime)property.Value).ToFileTimeUtc()); break;
                        default:
                            byte[] data = property.Value as byte[] ?? Encoding.Unicode.GetBytes((string)property.Value);
                            WriteStream(storage, "__substg1.0_" + property.Key.ToString("X8"), data);
                            writer.Write(data.Length + ((property.Key & 0xFFFF) == 0x001F ? 2 : 0));
                            writer.Write(0);
                            break;
                    }
                }
                writer.Flush();
                WriteStream(storage, Properties, stream.ToArray());
            }
        }

        private static void WriteStream(Storage storage, string name, byte[] data)
        {
            using (CfbStream stream = storage.CreateStream(name))
                stream.Write(data, 0, data.Length);
        }

        internal static T Read<T>(Storage storage) where T : MapiMessageItemBase, new()
        {
            Dictionary<int, uint> named = ReadNamedMap(storage);
            T item = new T();
            ReadProperties(storage, item.Properties, 32, named);
            foreach (EntryInfo entry in storage.EnumerateEntries().Where(e => e.Type == EntryType.Storage).OrderBy(e => e.Name))
            {
                if (entry.Name.StartsWith("__recip_version1.0_", StringComparison.Ordinal))
                {
                    MapiRecipient recipient = new MapiRecipient();
                    ReadProperties(storage.OpenStorage(entry.Name), recipient.Properties, 8, named);
                    item.Recipients.Add(recipient);
                }
                else if (entry.Name.StartsWith("__attach_version1.0_", StringComparison.Ordinal))
                {
                    MapiAttachment attachment = new Aspose.Email.Mapi.MapiAttachment();
                    ReadProperties(storage.OpenStorage(entry.Name), attachment.Properties, 8, named);
                    item.Attachments.Add(attachment);
                }
            }
            return item;
        }

        /// <summary>Maps each named tag id of the file to the tag this library keeps that property under.</summary>
        private static Dictionary<int, uint> ReadNamedMap(Storage storage)
        {
            Dictionary<int, uint> map = new Dictionary<int, uint>();
            if (!storage.TryOpenStorage(NameId, out Storage names))
                return map;
            byte[] guids = ReadStream(names, "__substg1.0_00020102") ?? new byte[0];
            byte[] entries = ReadStream(names, "__substg1.0_00030102") ?? new byte[0];
            for (int offset = 0; offset + 8 <= entries.Length; offset += 8)
            {
                int id = BitConverter.ToInt32(entries, offset);
                int kind = BitConverter.ToUInt16(entries, offset + 4);
                int index = BitConverter.ToUInt16(entries, offset + 6);
                int guidIndex = (kind >> 1) - 3;
                if ((kind & 1) != 0 || guidIndex < 0 || (guidIndex + 1) * 16 > guids.Length)
                    continue;
                byte[] guid = new byte[16];
                Array.Copy(guids, guidIndex * 16, guid, 0, 16);
                int known = Array.FindIndex(Tag.Named, n => n.Id == id && n.Set == new Guid(guid));
                if (known >= 0)
                    map[0x8000 + index] = (uint)(0x8000 + known) << 16;
            }
            return map;
        }

        private static void ReadProperties(Storage storage, MapiPropertyBag bag, int headerSize, Dictionary<int, uint> named)
        {
            byte[] data = ReadStream(storage, Properties);
            for (int offset = headerSize; data != null && offset + 16 <= data.Length; offset += 16)
            {
                uint tag = BitConverter.ToUInt32(data, offset);
                uint type = tag & 0xFFFF;
                int id = (int)(tag >> 16);
                uint key = tag;
                if (id >= 0x8000)
                {
                    // A named property whose set and id are not in Tag.Named, or one named by a
                    // string, is dropped on reading in this stub. Aspose.Email, by contrast, keeps
                    // the named properties of a file it loads.
                    if (!named.TryGetValue(id, out key))
                        continue;
                    key |= type;
                }
                // This stub reads only integer, boolean, double, time, string and binary
                // properties. A property of any other type is dropped, unlike in Aspose.Email,
                // which keeps every property of the file it loads. Dropped types include a 16-bit
                // or 64-bit integer, a multi-valued property and an embedded message.
                switch (type)
                {
                    case 0x0003: bag.Values[key] = BitConverter.ToInt32(data, offset + 8); break;
                    case 0x000B: bag.Values[key] = data[offset + 8] != 0; break;
                    case 0x0005: bag.Values[key] = BitConverter.ToDouble(data, offset + 8); break;
                    case 0x0040: bag.Values[key] = DateTime.FromFileTimeUtc(BitConverter.ToInt64(data, offset + 8)).ToLocalTime(); break;
                    case 0x001E:
                    case 0x001F:
                    case 0x0102:
                        byte[] value = ReadStream(storage, "__substg1.0_" + tag.ToString("X8"));
                        if (value == null)
                            break;
                        if (type == 0x0102)
                            bag.Values[key] = value;
                        else
                            bag.Values[(key & 0xFFFF0000) | 0x001F] = (type == 0x001F ? Encoding.Unicode : Encoding.UTF8).GetString(value).TrimEnd('\0');
                        break;
                }
            }
        }

        private static byte[] ReadStream(Storage storage, string name)
        {
            if (!storage.TryOpenStream(name, out CfbStream stream))
                return null;
            using (stream)
            using (MemoryStream copy = new MemoryStream())
            {
                stream.CopyTo(copy);
                return copy.ToArray();
            }
        }
    }
}
