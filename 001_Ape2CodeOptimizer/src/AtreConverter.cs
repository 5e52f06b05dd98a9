using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace Ape2CodeOptimizer {
    /// <summary>
    /// Turns an AtreInstance text into the .aeb bytes, following a template such as AtreTemplate.TEXT.
    /// Layout of the .aeb: every value is 4 bytes, little-endian. The file starts with HEADER_TAG and
    /// the file size in bytes, and the Data structure follows at offset 8. Members follow each other
    /// in template order with no padding: SINT, UINT and ARRAY_SIZE as 32-bit integers, FLOAT as an
    /// IEEE single, a structure type (Point) inline, array = N as N values inline, array = -1 as every
    /// instance element of that name inline, one after the other.
    /// POINTER and STRING members hold a byte offset from the start of the file, 0 for none.
    /// A POINTER with link = "NAME" points at the structure type named like the member: the instance
    /// either nests that structure under the member element, or names another structure by its
    /// ATRC_NAME. Nested structures follow the structure that holds them, in the order met.
    /// ARRAY_SIZE holds the number of elements of the array that its named pointer member points at.
    /// After all structures come the strings (Shift_JIS, ending in a 0 byte) and the files of
    /// link = "FILE" (the pointer points at the file's bytes, and the 4 bytes before them hold its
    /// size), in the order met, each starting on a 4-byte boundary. A file is stored once.
    /// </summary>
    class AtreConverter {

        class Member {
            public string Type, Name, Link, Array;
        }

        Dictionary<string, List<Member>> _Types = new Dictionary<string, List<Member>>();
        Dictionary<XmlElement, int> _Blocks = new Dictionary<XmlElement, int>();
        Dictionary<string, KeyValuePair<XmlElement, string>> _Names = new Dictionary<string, KeyValuePair<XmlElement, string>>();
        Dictionary<string, int> _Files = new Dictionary<string, int>();
        MemoryStream _Tail;
        int _TailStart;

        public AtreConverter(string template) {
            foreach (Match sec in Regex.Matches(template, @"<(\w+)>\s*((?:<Member[^>]*/>\s*)*)</\1>")) {
                var members = new List<Member>();
                foreach (Match m in Regex.Matches(sec.Groups[2].Value, @"<Member([^>]*)/>")) {
                    var attr = Regex.Matches(m.Groups[1].Value, @"(\w+)\s*=\s*(""[^""]*""|-?\d+)")
                        .Cast<Match>().ToDictionary(a => a.Groups[1].Value, a => a.Groups[2].Value.Trim('"'));
                    members.Add(new Member {
                        Type = attr["type"], Name = attr["name"],
                        Link = attr.ContainsKey("link") ? attr["link"] : "",
                        Array = attr.ContainsKey("array") ? attr["array"] : ""
                    });
                }
                _Types[sec.Groups[1].Value] = members;
            }
        }

        public byte[] Convert(string instance) {
            var doc = new XmlDocument();
            doc.LoadXml(instance);
            var root = doc.DocumentElement;

            // Places every structure first, so that pointers can be written to ones placed later.
            var queue = new List<KeyValuePair<XmlElement, string>> { new KeyValuePair<XmlElement, string>(root, root.Name) };
            int pos = 8;
            for (int i = 0; i < queue.Count; i++) {
                _Blocks[queue[i].Key] = pos;
                pos = Place(queue[i].Key, queue[i].Value, pos, queue);
            }

            var body = new byte[pos];
            _TailStart = pos;
            _Tail = new MemoryStream();
            foreach (var b in queue) {
                Write(b.Key, b.Value, _Blocks[b.Key], body);
            }
            var result = body.Concat(_Tail.ToArray()).ToArray();
            BitConverter.GetBytes(AebFormat.HEADER_TAG).CopyTo(result, 0);
            BitConverter.GetBytes(result.Length).CopyTo(result, 4);
            return result;
        }

        IEnumerable<XmlElement> Kids(XmlElement e, string name) {
            return e == null ? Enumerable.Empty<XmlElement>() : e.ChildNodes.OfType<XmlElement>().Where(k => k.Name == name);
        }

        static bool IsStruct(XmlElement e) {
            return e != null && (e.HasAttribute("ATRC_NAME") || e.ChildNodes.OfType<XmlElement>().Any());
        }

        int Values(Member m) {
            int n;
            return int.TryParse(m.Array, out n) && n > 0 ? n : 1;
        }

        /// <summary>
        /// Registers the names of e and of the structures inside it, queues the nested pointer
        /// targets and returns the offset after e.
        /// </summary>
        int Place(XmlElement e, string type, int pos, List<KeyValuePair<XmlElement, string>> queue) {
            if (e != null && e.HasAttribute("ATRC_NAME") && !_Names.ContainsKey(e.GetAttribute("ATRC_NAME"))) {
                _Names[e.GetAttribute("ATRC_NAME")] = new KeyValuePair<XmlElement, string>(e, type);
            }
            foreach (var m in _Types[type]) {
                var kids = Kids(e, m.Name).ToList();
                if (_Types.ContainsKey(m.Type)) {
                    if (m.Array != "-1") { kids = kids.Take(1).DefaultIfEmpty().ToList(); }
                    foreach (var k in kids) {
                        if (k != null) { _Blocks[k] = pos; }
                        pos = Place(k, m.Type, pos, queue);
                    }
                    continue;
                }
                if (m.Type == "POINTER" && m.Link == "NAME" && IsStruct(kids.FirstOrDefault())) {
                    queue.Add(new KeyValuePair<XmlElement, string>(kids[0], m.Name));
                }
                pos += 4 * Values(m);
            }
            return pos;
        }

        int Write(XmlElement e, string type, int pos, byte[] body) {
            foreach (var m in _Types[type]) {
                var kids = Kids(e, m.Name).ToList();
                if (_Types.ContainsKey(m.Type)) {
                    if (m.Array != "-1") { kids = kids.Take(1).DefaultIfEmpty().ToList(); }
                    foreach (var k in kids) { pos = Write(k, m.Type, pos, body); }
                    continue;
                }
                var k0 = kids.FirstOrDefault();
                string text = k0 == null ? "" : k0.InnerText.Trim();
                string[] vals = text.Split(',');
                for (int i = 0; i < Values(m); i++, pos += 4) {
                    int v;
                    switch (m.Type) {
                        case "POINTER":
                            v = m.Link == "FILE" ? File(k0) : Pointer(k0).Key;
                            break;
                        case "STRING":
                            v = k0 == null ? 0 : String(text.Trim('"'));
                            break;
                        case "ARRAY_SIZE":
                            v = Count(Pointer(Kids(e, m.Array).FirstOrDefault()));
                            break;
                        default:
                            v = Number(m.Type, i < vals.Length ? vals[i].Trim() : "");
                            break;
                    }
                    BitConverter.GetBytes(v).CopyTo(body, pos);
                }
            }
            return pos;
        }

        /// <summary>
        /// The offset and element of a pointer's target: a nested structure, or one named by the text.
        /// </summary>
        KeyValuePair<int, XmlElement> Pointer(XmlElement k) {
            if (IsStruct(k)) { return new KeyValuePair<int, XmlElement>(_Blocks[k], k); }
            string name = k == null ? "" : k.InnerText.Trim();
            if (name == "") { return new KeyValuePair<int, XmlElement>(0, null); }
            if (!_Names.ContainsKey(name)) { throw new InvalidDataException("No structure named " + name); }
            var target = _Names[name].Key;
            return new KeyValuePair<int, XmlElement>(_Blocks[target], target);
        }

        /// <summary>
        /// The number of elements of an array structure: the children of its variable-length member.
        /// </summary>
        int Count(KeyValuePair<int, XmlElement> target) {
            if (target.Value == null) { return 0; }
            var member = _Types[target.Value.Name].First(m => m.Array == "-1");
            return Kids(target.Value, member.Name).Count();
        }

        int Number(string type, string s) {
            if (s == "") { return 0; }
            if (type == "FLOAT") { return BitConverter.ToInt32(BitConverter.GetBytes(float.Parse(s, CultureInfo.InvariantCulture)), 0); }
            if (s.StartsWith("0x", StringComparison.OrdinalIgnoreCase)) { return unchecked((int)System.Convert.ToUInt32(s.Substring(2), 16)); }
            return unchecked((int)long.Parse(s, CultureInfo.InvariantCulture));
        }

        int Append(byte[] data, bool sized) {
            while ((_TailStart + _Tail.Length) % 4 != 0) { _Tail.WriteByte(0); }
            if (sized) { _Tail.Write(BitConverter.GetBytes(data.Length), 0, 4); }
            int offset = _TailStart + (int)_Tail.Length;
            _Tail.Write(data, 0, data.Length);
            return offset;
        }

        int String(string s) {
            return Append(Encoding.GetEncoding("shift_jis").GetBytes(s + "\0"), false);
        }

        int File(XmlElement k) {
            string path = k == null ? "" : k.GetAttribute("ATRC_FILE");
            if (path == "") { return 0; }
            if (!_Files.ContainsKey(path)) { _Files[path] = Append(System.IO.File.ReadAllBytes(path), true); }
            return _Files[path];
        }
    }
}
