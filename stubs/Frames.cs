// Plain stand-in for the document-editor library, which is its maker's and can't be had.
// Frames: images, text frames, drawings and barcodes placed in the document.
namespace TXTextControl
{
    public class FrameBase : IPlaced
    {
        private IItemList _list;
        private int _start;

        /// <summary>The bits that an image's and a text frame's own insertion modes have: no wrap sides or vertical positions.</summary>
        private protected const FrameInsertionMode ObjectModeBits = FrameInsertionMode.InLineWithText
            | FrameInsertionMode.TopAndBottom | FrameInsertionMode.Square | FrameInsertionMode.BehindText
            | FrameInsertionMode.BeforeText | FrameInsertionMode.NonBreakInFirstColumn;

        public FrameInsertionMode InsertionMode { get; set; } = FrameInsertionMode.InLineWithText;

        public HorizontalAlignment Alignment { get; set; }

        public int ID { get; set; }

        public string Name { get; set; } = "";

        /// <summary>
        /// Moves the frame within the z-order of its collection (the list order, back to front);
        /// in front of or behind the text changes the insertion mode's text bits.
        /// </summary>
        public void ChangeZOrder(ZOrder zOrder)
        {
            const FrameInsertionMode textBits = FrameInsertionMode.BehindText | FrameInsertionMode.BeforeText;
            if (zOrder == ZOrder.BringInFrontOfText || zOrder == ZOrder.SendBehindText)
            {
                InsertionMode = (InsertionMode & ~textBits)
                    | (zOrder == ZOrder.SendBehindText ? FrameInsertionMode.BehindText : FrameInsertionMode.BeforeText);
                return;
            }
            if (_list == null)
                return;
            int index = _list.IndexOf(this);
            _list.RemoveAt(index);
            switch (zOrder)
            {
                case ZOrder.BringToFront: index = _list.Count; break;
                case ZOrder.SendToBack: index = 0; break;
                case ZOrder.BringForward: index = System.Math.Min(index + 1, _list.Count); break;
                case ZOrder.SendBackward: index = System.Math.Max(index - 1, 0); break;
            }
            _list.Insert(index, this);
        }

        /// <summary>What the frame collections' Add does: sets the frame's alignment and mode and adds it.</summary>
        internal static void Add<T>(ItemList<T> list, T frame, HorizontalAlignment alignment, int textPosition,
            FrameInsertionMode insertionMode) where T : FrameBase
        {
            frame.Alignment = alignment;
            frame.InsertionMode = insertionMode;
            list.AddAt(frame, textPosition);
        }

        int IPlaced.Start { get { return _start; } }

        int IPlaced.Length { get { return 0; } }

        void IPlaced.Place(IItemList list, int start, int length)
        {
            _list = list;
            _start = start;
        }
    }

    public class Image : FrameBase
    {
        public new ImageInsertionMode InsertionMode
        {
            get { return (ImageInsertionMode)(base.InsertionMode & ObjectModeBits); }
        }
    }

    public class TextFrame : FrameBase
    {
        public TextFrame(System.Drawing.Size size)
        {
            Size = size;
        }

        internal System.Drawing.Size Size { get; }

        public new TextFrameInsertionMode InsertionMode
        {
            get { return (TextFrameInsertionMode)(base.InsertionMode & ObjectModeBits); }
        }
    }
}

namespace TXTextControl.DataVisualization
{
    public class DrawingFrame : FrameBase
    {
        public DrawingFrame(WPF.Drawing.TXDrawingControl drawing)
        {
            Drawing = drawing;
        }

        internal WPF.Drawing.TXDrawingControl Drawing { get; }

        /// <summary>Activating starts drawing in the frame; the stand-in has no drawing surface to show.</summary>
        public void Activate()
        {
        }
    }

    public class BarcodeFrame : FrameBase
    {
    }
}

namespace TXTextControl.WPF.Drawing
{
    public class TXDrawingControl
    {
        /// <summary>The types of the shapes drawn, in order (e.g. "Rectangle", "Star5").</summary>
        internal System.Collections.Generic.List<string> Shapes { get; } = new System.Collections.Generic.List<string>();

        /// <summary>Draws a shape of the type.</summary>
        public void AddShape(string shapeType)
        {
            Shapes.Add(shapeType);
        }
    }
}
