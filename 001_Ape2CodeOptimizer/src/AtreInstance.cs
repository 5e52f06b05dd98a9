/*
 * Builds an XML-like text document in one growing buffer: each call appends a tab-indented element
 * line, and structures wrap other instances' text between a begin and an end tag. Children are
 * copied in as their current text, so later appends to a child do not reach a parent that already
 * took it.
 */
using System.Text;
using System.Collections.Generic;
using System.Linq;

namespace Ape2CodeOptimizer {
    class AtreInstance {

        StringBuilder _Text = new StringBuilder();

        public string GetText() {
            return _Text.ToString();
        }

        public void Append(string s) {
            _Text.Append(s);
        }

        public void Append(AtreInstance inst) {
            _Text.Append(inst.GetText());
        }

        public void Append(List<AtreInstance> list) {
            foreach (var a in list) {
                _Text.Append(a.GetText());
            }
        }

        public void AppendTab(int num) {
            _Text.Append('\t', num);
        }

        public void AppendValue(int tabnum, string element, string val) {
            AppendTab(tabnum);
            _Text.Append("<" + element + ">" + val + "</" + element + ">\n");
        }

        /// <summary>
        /// Writes val repeat times, separated by ", ". For example, val "0" with repeat 3 gives
        /// &lt;e&gt;0, 0, 0&lt;/e&gt;. With repeat 0 or less the loop never runs and the element is
        /// empty.
        /// </summary>
        public void AppendValueArray(int tabnum, string element, string val, int repeat = 1) {
            AppendTab(tabnum);
            _Text.Append("<" + element + ">");

            for (int i = 0;i < repeat;i++) {
                _Text.Append(val);
                if (i != repeat-1) {
                    _Text.Append(", ");
                }
        　　}

            _Text.Append("</" + element + ">\n");
        }

        public void AppendString(int tabnum, string element, string val) {
            AppendTab(tabnum);
            // Unlike AppendValue, wraps val in double quotes.
            _Text.Append("<" + element + ">\"" + val + "\"</" + element + ">\n");
        }

        public void AppendFile(int tabnum, string element, string file) {
            AppendTab(tabnum);
            // Self-closing element that carries only the ATRC_FILE attribute.
            _Text.Append("<" + element + " ATRC_FILE = \"" + file + "\" />\n");
        }

        public void AppendStructBegin(int tabnum, string element, string name = "") {
            AppendTab(tabnum);
            // An empty name falls back to the element, so AppendStructBegin(1, "Pos") writes <Pos
            // ATRC_NAME = "Pos">.
            if (name == "") { name = element; }
            _Text.Append("<" + element + " ATRC_NAME = \"" + name + "\">\n");
        }

        public void AppendStructEnd(int tabnum, string element) {
            AppendTab(tabnum);
            _Text.Append("</" + element + ">\n");
        }

        /// <summary>
        /// The closing tag uses the same tab depth as the opening tag. The inner text keeps
        /// whatever indentation the child wrote.
        /// </summary>
        public void AppendStruct(int tabnum, string element, AtreInstance inst) {
            AppendStructBegin(tabnum, element);
            Append(inst);
            AppendStructEnd(tabnum, element);
        }

        public void AppendStruct(int tabnum, string element, List<AtreInstance> list) {
            AppendStructBegin(tabnum, element);
            Append(list);
            AppendStructEnd(tabnum, element);
        }
    }
}
