// Stand-in for the Office core object model (Microsoft.Office.Core) that the add-in calls:
// the enums it compares with, the custom XML parts of a presentation, the file picker and the
// effect formats of a shape. Only the members the add-in uses.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
    public enum MsoTriState { msoFalse = 0, msoTrue = -1 }
    public enum MsoAutoShapeType { msoShapeRectangle = 1 }
    public enum MsoFileDialogType { msoFileDialogFilePicker = 3 }
    public enum MsoHorizontalAnchor { msoHorizontalAnchorMixed = -2, msoAnchorNone = 1, msoAnchorCenter = 2 }
    public enum MsoVerticalAnchor { msoAnchorTop = 1, msoAnchorTopBaseline, msoAnchorMiddle, msoAnchorBottom, msoAnchorBottomBaseLine }
    public enum MsoReflectionType { msoReflectionTypeNone = 0 }
    public enum MsoShadowStyle { msoShadowStyleOuterShadow = 2 }
    public enum MsoTextOrientation
    {
        msoTextOrientationHorizontal = 1, msoTextOrientationUpward, msoTextOrientationDownward,
        msoTextOrientationVerticalFarEast, msoTextOrientationVertical
    }
    public enum MsoShapeType
    {
        msoAutoShape = 1, msoChart = 3, msoEmbeddedOLEObject = 7, msoFreeform = 5, msoGroup = 6,
        msoLine = 9, msoLinkedOLEObject = 10, msoLinkedPicture = 11, msoMedia = 16, msoPicture = 13,
        msoPlaceholder = 14, msoSmartArt = 24, msoTable = 19, msoTextBox = 17
    }

    /// <summary>One XML document stored in a presentation.</summary>
    public class CustomXMLPart
    {
        internal CustomXMLParts Owner;
        public string XML { get; internal set; }
        public void Delete() { Owner.List.Remove(this); }
    }

    /// <summary>The presentation's XML parts. Enumerates a copy, so Delete works while enumerating.</summary>
    public class CustomXMLParts : IEnumerable
    {
        internal List<CustomXMLPart> List = new List<CustomXMLPart>();
        public int Count { get { return List.Count; } }
        public CustomXMLPart Add(string XML)
        {
            new System.Xml.XmlDocument().LoadXml(XML);
            CustomXMLPart part = new CustomXMLPart { Owner = this, XML = XML };
            List.Add(part);
            return part;
        }
        public IEnumerator GetEnumerator() { return List.ToArray().GetEnumerator(); }
    }

    public class FileDialogFilters
    {
        internal List<string> List = new List<string>();
        public void Clear() { List.Clear(); }
    }

    public class FileDialogSelectedItems : IEnumerable
    {
        internal string[] Items = new string[0];
        public IEnumerator GetEnumerator() { return Items.GetEnumerator(); }
    }

    /// <summary>The host's file picker; Show returns -1 when the user chose a file, 0 on cancel.</summary>
    public class FileDialog
    {
        public string Title { get; set; }
        public string InitialFileName { get; set; }
        public FileDialogFilters Filters { get; } = new FileDialogFilters();
        public FileDialogSelectedItems SelectedItems { get; } = new FileDialogSelectedItems();
        /// <summary>
        /// The filters are stored but never passed to the dialog, so every file is listed, whereas
        /// Office shows the chosen filters in its picker.
        /// </summary>
        public int Show()
        {
            using (var dlg = new System.Windows.Forms.OpenFileDialog())
            {
                dlg.Title = Title;
                if (System.IO.Directory.Exists(InitialFileName)) dlg.InitialDirectory = InitialFileName;
                else dlg.FileName = InitialFileName;
                if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK) return 0;
                SelectedItems.Items = dlg.FileNames;
                return -1;
            }
        }
    }

    public class GlowFormat { public float Radius { get; set; } }
    public class ReflectionFormat
    {
        public MsoReflectionType Type { get; set; }
        public float Blur { get; set; }
    }
    public class ShadowFormat
    {
        public MsoTriState Visible { get; set; }
        public MsoShadowStyle Style { get; set; } = MsoShadowStyle.msoShadowStyleOuterShadow;
        public float Blur { get; set; }
        public float OffsetX { get; set; }
        public float OffsetY { get; set; }
        public float Size { get; set; } = 100;
    }
    public class ThreeDFormat
    {
        public MsoTriState Visible { get; set; }
        public float RotationX { get; set; }
        public float RotationY { get; set; }
        public float RotationZ { get; set; }
    }
}
