/*
 * Builds, from a parsed .ape XML document, the nested AtreInstance text for one Data structure:
 * the slides with their shapes, plus arrays of print numbers, parameter controls, areas and
 * sounds. MakeInstance walks every SLIDE in document order and turns each SHAPE into a Shape
 * structure, collecting AREA shapes as it goes. It then builds the other arrays from
 * whole-document XPath queries. Shapes refer to parameter controls and numbers by their position
 * in those same document-wide lists, so the lists handed to Shape must be the ones later written
 * as ParamCtrlArray and PrintNumberArray. File paths in the .ape are resolved against the given
 * folder.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security;
using System.Xml;

namespace Ape2CodeOptimizer {
    /// <summary>
    /// Reads an .ape (written by Export.ExecExport) into an AtreInstance of AtreTemplate.TEXT.
    /// The indices agree with what StradaEmb sends: standard slides in order, every PARAMETER_CONTROL
    /// of shapes with effect="param_ctrl" in document order, every NUMBER in document order.
    /// </summary>
    static class ApeMapping {

        /// <summary>
        /// Reads the whole file at once; a missing file or malformed XML throws from
        /// XmlDocument.Load.
        /// </summary>
        public static XmlDocument Load(string apefile) {
            var doc = new XmlDocument();
            doc.Load(apefile);
            return doc;
        }

        public static List<XmlElement> Select(XmlDocument ape, string xpath) {
            // OfType drops matched nodes that are not elements, so an XPath that selects
            // attributes gives an empty list here.
            return ape.SelectNodes(xpath).OfType<XmlElement>().ToList();
        }

        public static List<XmlElement> StandardSlides(XmlDocument ape) {
            // Only slides whose type is exactly "standard"; MakeInstance writes every SLIDE
            // whatever its type, so an index here can differ from the slide's position in
            // SlideArray.
            return Select(ape, "/EXPORTED_SELLAZA/SLIDE[@type='standard']");
        }

        public static List<XmlElement> ParamCtrls(XmlDocument ape) {
            // A PARAMETER_CONTROL under a shape with another effect is left out, so Shape finds no
            // index for it and writes an empty ParamCtrl.
            return Select(ape, "/EXPORTED_SELLAZA/SLIDE/SHAPE[@effect='param_ctrl']/PARAMETER_CONTROL");
        }

        public static List<XmlElement> Numbers(XmlDocument ape) {
            // Document order of this list is both the PrintNumberArray order and the
            // _PrintDataIndex that Shape writes.
            return Select(ape, "/EXPORTED_SELLAZA/SLIDE/SHAPE/NUMBER");
        }

        public static List<XmlElement> Sounds(XmlDocument ape) {
            return Select(ape, "/EXPORTED_SELLAZA/SOUND_LIST/SOUND_DATA");
        }

        /// <summary>
        /// A path of the .ape (relative to its folder, with backslashes) as a full path.
        /// </summary>
        public static string FilePath(string folder, string path) {
            // Backslashes become the platform separator before combining, and GetFullPath resolves
            // "." and ".." parts, e.g. folder "proj" with "img\a.png" gives the full path of
            // proj/img/a.png.
            return Path.GetFullPath(Path.Combine(folder, path.Replace('\\', Path.DirectorySeparatorChar)));
        }

        /// <summary>
        /// The value of an AebFormat enum for a word of the .ape, e.g. "stamp_up" with the prefix
        /// "CRI_AEROL_EFFECT_"; 0 for a word that has none (such as the theme "default").
        /// </summary>
        public static string Word(Type e, string prefix, string word) {
            // The word is upper-cased and prefixed, e.g. "stamp_up" becomes
            // CRI_AEROL_EFFECT_STAMP_UP.
            string name = prefix + word.ToUpperInvariant();
            // IsDefined with a string is case-sensitive, so only an exact member name matches;
            // anything else, including an empty word, gives "0" unless the bare prefix happens to
            // be a member.
            return Enum.IsDefined(e, name) ? ((int)Enum.Parse(e, name)).ToString() : "0";
        }

        static string Attr(XmlNode e, string name) {
            // A null node gives an empty string, which lets callers read optional children such as
            // PATTERN_ANIMATION or OUT_SIGNAL without a check; a missing attribute also gives an
            // empty string.
            return e == null ? "" : ((XmlElement)e).GetAttribute(name);
        }

        static string Esc(string s) {
            // Escapes XML special characters so names and paths can sit inside the instance text,
            // which AtreConverter loads as XML.
            return SecurityElement.Escape(s);
        }

        static void Pointer(AtreInstance inst, int tab, string element, List<AtreInstance> list) {
            // An empty list is written as an empty value, which AtreConverter turns into a 0
            // pointer instead of a pointer to an empty structure.
            if (list.Count == 0) {
                inst.AppendValue(tab, element, "");
            } else {
                inst.AppendStruct(tab, element, list);
            }
        }

        public static AtreInstance MakeInstance(XmlDocument ape, string folder, Action<int> step) {
            var paramCtrls = ParamCtrls(ape);
            var numbers = Numbers(ape);
            var slides = Select(ape, "/EXPORTED_SELLAZA/SLIDE");
            var slideList = new List<AtreInstance>();
            var areaList = new List<AtreInstance>();

            for (int i = 0; i < slides.Count; i++) {
                var sld = slides[i];
                var shapes = sld.SelectNodes("SHAPE").OfType<XmlElement>().ToList();
                // Each shape also gets all shapes of its own slide, so its parent can be found by
                // index on that slide.
                var shapeList = shapes.Select(shp => Shape(shp, shapes, folder, paramCtrls, numbers)).ToList();
                // Areas accumulate across slides in slide order, then shape order; shp["AREA"]
                // sees only the first direct AREA child.
                areaList.AddRange(shapes.Where(shp => shp["AREA"] != null).Select(Area));

                var s = new AtreInstance();
                s.AppendStructBegin(2, "Slide");
                Pointer(s, 3, "ShapeArray", shapeList);
                s.AppendValue(3, "Page", Attr(sld, "page"));
                s.AppendValue(3, "Type", Word(typeof(AebFormat.CRI_AEROL), "CRI_AEROL_", Attr(sld, "type")));
                s.AppendValue(3, "BgPage", Attr(sld, "bgpage"));
                s.AppendValue(3, "FgPage", Attr(sld, "fgpage"));
                s.AppendValue(3, "StPage", Attr(sld, "stpage"));
                s.AppendValue(3, "Theme", Word(typeof(AebFormat.CRI_AEROL_THEME), "CRI_AEROL_THEME_", Attr(sld, "theme")));
                s.AppendValue(3, "BgColorBGR", Attr(sld, "bgcolorbgr"));
                s.AppendValue(3, "Transition", Attr(sld, "transition"));
                // Seconds become frames (60 a second), as the parameter controls' times; -1 stays.
                float time = Attr(sld, "advancetime") == "" ? -1 : float.Parse(Attr(sld, "advancetime"), CultureInfo.InvariantCulture);
                // For example, 1.5 seconds gives 90 frames; the cast truncates, so 0.01 seconds
                // gives 0, and a missing attribute gives -1.
                s.AppendValue(3, "AdvanceTime", time < 0 ? "-1" : ((int)(time * 60f)).ToString());
                s.AppendValue(3, "AdvanceOnClick", Attr(sld, "advanceonclick"));
                // Only the exact text "on" enables the camera; any other value or a missing
                // attribute gives 0.
                s.AppendValue(3, "Camera", Attr(sld, "camera") == "on" ? "1" : "0");
                s.AppendStructEnd(2, "Slide");
                slideList.Add(s);
                // Integer progress: with 3 slides the callback receives 33, 66 and 100; with no
                // slides the loop never runs, so step is not called and nothing divides by zero.
                step((i + 1) * 100 / slides.Count);
            }

            var data = new AtreInstance();
            Pointer(data, 1, "SlideArray", slideList);
            Pointer(data, 1, "PrintNumberArray", numbers.Select(PrintNumber).ToList());
            // The whole list is passed so each control can resolve its p_target by name among all
            // controls.
            Pointer(data, 1, "ParamCtrlArray", paramCtrls.Select((p, i) => ParamCtrl(p, i, paramCtrls)).ToList());
            Pointer(data, 1, "AreaArray", areaList);
            // RegionArray is always written empty, so its pointer is 0.
            data.AppendValue(1, "RegionArray", "");
            Pointer(data, 1, "SoundArray", Sounds(ape).Select(snd => Sound(snd, folder)).ToList());

            var inst = new AtreInstance();
            // Data becomes the single top-level structure of the returned instance.
            inst.AppendStruct(0, "Data", data);
            return inst;
        }

        static AtreInstance Shape(XmlElement shp, List<XmlElement> shapes, string folder, List<XmlElement> paramCtrls, List<XmlElement> numbers) {
            const int t = 5;
            var s = new AtreInstance();
            s.AppendStructBegin(4, "Shape");
            s.AppendValue(t, "BaseX", Attr(shp, "x"));
            s.AppendValue(t, "BaseY", Attr(shp, "y"));
            s.AppendValue(t, "BaseW", Attr(shp, "width"));
            s.AppendValue(t, "BaseH", Attr(shp, "height"));
            s.AppendValue(t, "_Resized", "0");
            // IndexOf on the first PARAMETER_CONTROL child; with none, or one not in paramCtrls,
            // the result is -1 and the value is empty.
            int param = paramCtrls.IndexOf(shp["PARAMETER_CONTROL"]);
            s.AppendValue(t, "ParamCtrl", param < 0 ? "" : "ParamCtrl" + param);
            // The binary holds no shape ids, so the parent is its index on the same slide (-1: none).
            s.AppendValue(t, "_ParentId", shapes.FindIndex(p => Attr(shp, "parent_id") != "" && Attr(p, "id") == Attr(shp, "parent_id")).ToString());
            s.AppendValue(t, "_IsDraw", "1");
            s.AppendStructBegin(t, "_Pos");
            s.AppendValue(t + 1, "x", Attr(shp, "x"));
            s.AppendValue(t + 1, "y", Attr(shp, "y"));
            s.AppendStructEnd(t, "_Pos");
            s.AppendValue(t, "_Rot", "0");
            s.AppendValue(t, "_ScaleW", "1.0");
            s.AppendValue(t, "_ScaleH", "1.0");
            s.AppendValue(t, "_Alpha", "255");

            // The XPath union yields PICTURE and LINKED_PICTURE file attributes in document order,
            // each resolved to a full path.
            var pictures = shp.SelectNodes("PICTURE/@file | LINKED_PICTURE/@file").OfType<XmlAttribute>().Select(a => FilePath(folder, a.Value)).ToList();
            // The first picture becomes the shape's texture; a shape without pictures gets an
            // empty texture.
            if (pictures.Count > 0) {
                s.AppendFile(t, "_pTexture", Esc(pictures[0]));
            } else {
                s.AppendValue(t, "_pTexture", "");
            }
            var pattern = shp["PATTERN_ANIMATION"];
            var patterns = new List<AtreInstance>();
            // Patterns exist only with a PATTERN_ANIMATION child: one per picture, including the
            // one already used as _pTexture.
            if (pattern != null) {
                foreach (var file in pictures) {
                    var p = new AtreInstance();
                    p.AppendStructBegin(t + 1, "Pattern");
                    p.AppendFile(t + 2, "_pTexture", Esc(file));
                    p.AppendValue(t + 2, "_Resized", "0");
                    p.AppendStructEnd(t + 1, "Pattern");
                    patterns.Add(p);
                }
            }
            Pointer(s, t, "PatternArray", patterns);
            s.AppendValue(t, "_PatternNum", patterns.Count.ToString());
            // Without PATTERN_ANIMATION, Attr gives empty init and name values.
            s.AppendValue(t, "_PatternInit", Attr(pattern, "init"));
            s.AppendValue(t, "_PatternNow", Attr(pattern, "init"));
            s.AppendString(t, "_pPatternName", Esc(Attr(pattern, "name")));

            s.AppendValue(t, "_Phase", "0");
            s.AppendValue(t, "_InWait", "0");
            s.AppendValue(t, "_Count", "0");
            s.AppendValue(t, "_Effect", Word(typeof(AebFormat.CRI_AEROL_EFFECT), "CRI_AEROL_EFFECT_", Attr(shp, "effect")));
            s.AppendValue(t, "_ButtonState", ((int)AebFormat.CRI_BSTATE.CRI_BSTATE_NONE).ToString());
            s.AppendValue(t, "_ButtonId", Attr(shp, "id"));
            // -1 means no SOUND child; a SOUND without an id attribute gives an empty value.
            s.AppendValue(t, "_SoundId", shp["SOUND"] == null ? "-1" : Attr(shp["SOUND"], "id"));
            s.AppendValue(t, "_OutSignalId", shp["OUT_SIGNAL"] == null ? "-1" : Attr(shp["OUT_SIGNAL"], "led"));
            // A missing OUT_SIGNAL gives an empty value here through Attr, not -1.
            s.AppendValue(t, "_OutOperationId", Attr(shp["OUT_SIGNAL"], "out"));
            s.AppendValue(t, "_TransPageId", shp["PAGE"] == null ? "-1" : Attr(shp["PAGE"], "dst_id"));
            var number = shp["NUMBER"];
            s.AppendValue(t, "_PrintType", ((int)(number == null ? AebFormat.CRI_AEROL_PRINT.CRI_AEROL_PRINT_NONE : AebFormat.CRI_AEROL_PRINT.CRI_AEROL_PRINT_NUMBER)).ToString());
            // IndexOf(null) gives -1 when the shape has no NUMBER; otherwise this is the position
            // in the document-wide number list.
            s.AppendValue(t, "_PrintDataIndex", numbers.IndexOf(number).ToString());
            s.AppendValue(t, "_rotVec", "0");
            s.AppendValue(t, "_rotCalc", "0");
            s.AppendStructEnd(4, "Shape");
            return s;
        }

        static AtreInstance PrintNumber(XmlElement num) {
            const int t = 3;
            // The size comes from the enclosing SHAPE, since Numbers selects only NUMBER elements
            // that sit directly under shapes.
            var shp = num.ParentNode;
            var s = new AtreInstance();
            s.AppendStructBegin(2, "PrintNumber");
            s.AppendValue(t, "_Width", Attr(shp, "width"));
            s.AppendValue(t, "_Height", Attr(shp, "height"));
            s.AppendValue(t, "_Max", Attr(num, "max"));
            s.AppendValue(t, "_Min", Attr(num, "min"));
            s.AppendValue(t, "_Init", Attr(num, "init"));
            s.AppendValue(t, "_Comma", Attr(num, "comma"));
            s.AppendValue(t, "_Align", Attr(num, "align"));
            s.AppendValue(t, "_Type", Attr(num, "type"));
            s.AppendValue(t, "_Format", Attr(num, "format"));
            s.AppendValue(t, "_Digit", Attr(num, "digit"));
            s.AppendValue(t, "_TextureIndex", "0");
            s.AppendValue(t, "_OffsetWidth", "0");
            s.AppendValue(t, "_Header", "0");
            s.AppendValue(t, "_Footer", "0");
            s.AppendValueArray(t, "_Nums", "0", AebFormat._CRI_AEROL_PRINT_NUMS);
            s.AppendValue(t, "_Updated", "0");
            s.AppendValue(t, "_DrawCount", "0");
            s.AppendStructEnd(2, "PrintNumber");
            return s;
        }

        static AtreInstance ParamCtrl(XmlElement prm, int index, List<XmlElement> paramCtrls) {
            const int t = 3;
            var s = new AtreInstance();
            // The structure is named ParamCtrl plus its index, the name that Shape writes in its
            // ParamCtrl member.
            s.AppendStructBegin(2, "ParamCtrl", "ParamCtrl" + index);
            s.AppendString(t, "_pName", Esc(Attr(prm, "name")));
            s.AppendValue(t, "_UseFlag", Attr(prm, "use_flag"));
            s.AppendValue(t, "_ParamMin", Attr(prm, "p_min"));
            s.AppendValue(t, "_ParamMax", Attr(prm, "p_max"));
            s.AppendValue(t, "_ParamInit", Attr(prm, "init"));
            s.AppendValue(t, "_Time", Attr(prm, "time"));
            s.AppendValue(t, "_SpeedType", Attr(prm, "speed_type"));
            s.AppendValue(t, "_Pivot", Attr(prm, "pivot"));
            s.AppendValue(t, "_AutoStart", Attr(prm, "auto_start"));
            s.AppendValue(t, "_WaitStart", Attr(prm, "wait_start"));
            // The target is the parameter control of that name (-1: none).
            s.AppendValue(t, "_ParamTarget", paramCtrls.FindIndex(p => Attr(prm, "p_target") != "" && Attr(p, "name") == Attr(prm, "p_target")).ToString());
            s.AppendValue(t, "_AddAction", Attr(prm, "add_action"));
            // Writes a min/max pair per letter, e.g. "x" gives _X_Min from x_min and _X_Max from
            // x_max.
            foreach (var v in new[] { "x", "y", "r", "w", "h", "t" }) {
                s.AppendValue(t, "_" + v.ToUpperInvariant() + "_Min", Attr(prm, v + "_min"));
                s.AppendValue(t, "_" + v.ToUpperInvariant() + "_Max", Attr(prm, v + "_max"));
            }
            // These fields have no source in the .ape and are always written as 0.
            foreach (var v in new[] { "_workFlags", "_tarSet", "_tarParam", "_sttParam", "_nowParam", "_waitStartCount" }) {
                s.AppendValue(t, v, "0");
            }
            s.AppendValue(t, "_pVirtualTex", "");
            s.AppendStructEnd(2, "ParamCtrl");
            return s;
        }

        /// <summary>
        /// Only the name comes from the AREA element; position and size come from the enclosing
        /// SHAPE.
        /// </summary>
        static AtreInstance Area(XmlElement shp) {
            const int t = 3;
            var s = new AtreInstance();
            s.AppendStructBegin(2, "Area");
            s.AppendString(t, "_pName", Esc(Attr(shp["AREA"], "name")));
            s.AppendValue(t, "_Moved", "0");
            s.AppendValue(t, "_First", "0");
            s.AppendValue(t, "_X", Attr(shp, "x"));
            s.AppendValue(t, "_Y", Attr(shp, "y"));
            s.AppendValue(t, "_Width", Attr(shp, "width"));
            s.AppendValue(t, "_Height", Attr(shp, "height"));
            foreach (var v in new[] { "_Count", "_A", "_R", "_G", "_B" }) {
                s.AppendValue(t, v, "0");
            }
            // The area's links to parameter controls and shapes are written empty, with a count of
            // 0.
            s.AppendValue(t, "ParamCtrl", "");
            s.AppendValue(t, "ParamCtrlNum", "0");
            s.AppendValue(t, "ShapeArray", "");
            s.AppendStructEnd(2, "Area");
            return s;
        }

        static AtreInstance Sound(XmlElement snd, string folder) {
            const int t = 3;
            var s = new AtreInstance();
            s.AppendStructBegin(2, "Sound");
            // An empty or missing file attribute means the sound has no data; otherwise the path
            // is resolved beside the .ape.
            string file = Attr(snd, "file") == "" ? "" : FilePath(folder, Attr(snd, "file"));
            if (file == "") {
                s.AppendValue(t, "_pSound", "");
                s.AppendValue(t, "_SoundSize", "0");
            } else {
                s.AppendFile(t, "_pSound", Esc(file));
                // The size is read from disk here, so a missing sound file throws
                // FileNotFoundException during MakeInstance.
                s.AppendValue(t, "_SoundSize", new FileInfo(file).Length.ToString());
            }
            s.AppendString(t, "_pComment", Esc(Attr(snd, "comment")));
            s.AppendStructEnd(2, "Sound");
            return s;
        }
    }
}
