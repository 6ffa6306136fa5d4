/*
 * Drives a ribbon tab that acts on the frame object held in SelectedObject, which may be an image,
 * text frame, barcode or drawing. It opens the matching attributes dialog and changes z-order,
 * horizontal alignment, text wrap mode, ID and name. The host sets SelectedObject and then calls
 * Update. Update raises TabVisibilityChangeRequest so the host can show the tab only for objects
 * that are not inline, and it syncs the text wrap gallery to the object's current mode. Each
 * gallery handler acts on the Name of the clicked item, and most of them clear the gallery
 * selection afterwards. The insertion mode is a flags value that mixes vertical position bits with
 * a wrap mode, so the code masks the two parts apart before comparing or writing them.
 */
using System;
using System.Windows;

using System.Windows.Controls;
using System.Windows.Markup;

using TXTextControl;
using TXTextControl.DataVisualization;

using TXTextControl.WPF;

namespace ValneRa
{
    /// <summary>
    /// Interaction logic for RibbonObjectFormatTab.xaml
    /// </summary>
    public partial class RibbonObjectFormatTab : TXWordsRibbonTab
    {

        /// <summary>
        /// Carries Visible or Collapsed in its args; the host decides what to do with the tab.
        /// </summary>
        public event EventHandler<ReadOnlyEventArgs<Visibility>> TabVisibilityChangeRequest;

        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        protected virtual void OnTabVisibilityChangeRequest(Visibility visibility)
        {
            if (TabVisibilityChangeRequest != null)
            {
                TabVisibilityChangeRequest(this, TabVisibilityChangeRequest.CreateArgs(visibility));
            }
        }

        public RibbonObjectFormatTab()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Call this after SelectedObject changes. With a null selection the tab is requested
        /// Collapsed, and the gallery shows Inline because GetSelectedObjInsMode treats null as
        /// Inline.
        /// </summary>
        public void Update()
        {
            var visibility = this.IsAnchoredOrFixedObjectSelected() ? Visibility.Visible : Visibility.Collapsed;

            this.OnTabVisibilityChangeRequest(visibility);

            this.UpdateTextWrapGallery();
        }

        /// <summary>
        /// True only while UpdateTextWrapGallery runs, so that its own selections are not written
        /// back to the object.
        /// </summary>
        private bool _bUpdatingTextWrapGallery = false;

        /// <summary>
        /// Nothing here assigns this; the host must set it before calling Update or running any
        /// handler.
        /// </summary>
        public TXTextControl.FrameBase SelectedObject { get; set; }

        /// <summary>
        /// Picks the dialog by the object's runtime type. Only an OK result marks the document
        /// dirty, and a frame of any other type does nothing.
        /// </summary>
        private void ObjectPropertiesHandler(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            if (SelectedObject == null) return;


            try
            {
                if (SelectedObject is TXTextControl.Image)
                {
                    if (TextControlInstance.ImageAttributesDialog() == TXTextControl.WPF.DialogResult.OK)
                    {
                        this.OnDocumentDirtyChanged(true);
                    }
                }
                else if (SelectedObject is TXTextControl.TextFrame)
                {
                    if (TextControlInstance.TextFrameAttributesDialog() == TXTextControl.WPF.DialogResult.OK)
                    {
                        this.OnDocumentDirtyChanged(true);
                    }
                }
                else if (SelectedObject is TXTextControl.DataVisualization.BarcodeFrame)
                {
                    if (TextControlInstance.BarcodeLayoutDialog() == TXTextControl.WPF.DialogResult.OK)
                    {
                        this.OnDocumentDirtyChanged(true);
                    }
                }
                else if (SelectedObject is TXTextControl.DataVisualization.DrawingFrame)
                {
                    if (TextControlInstance.DrawingLayoutDialog() == TXTextControl.WPF.DialogResult.OK)
                    {
                        this.OnDocumentDirtyChanged(true);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Command equivalents of the first items in the two z-order galleries.
        /// </summary>
        private void SendToBackHandler(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            this.SetSelectedObjZOrder(ZOrder.SendToBack);
        }

        private void BringToFrontHandler(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            this.SetSelectedObjZOrder(ZOrder.BringToFront);
        }

        private void rgObjectProperties_SelectionChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<object> e)
        {
            var galleryItem = e.NewValue as System.Windows.FrameworkElement;
            if (galleryItem == null) return;

            // The cases must match the item names declared in the XAML. A name that matches no
            // case does nothing, but the selection is still cleared.
            switch (galleryItem.Name)
            {
                case "rgiObjectName":
                    this.SetSelectedObjectName();
                    break;
                case "rgiObjectID":
                    this.SetSelectedObjectID();
                    break;
            }

            // Clearing lets the same item be picked again. The change this causes arrives with a
            // null NewValue, which the check above ignores.
            this.rgObjectProperties.SelectedItem = null;
        }

        private void rgObjectPosition_SelectionChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<object> e)
        {
            var galleryItem = e.NewValue as System.Windows.FrameworkElement;
            if (galleryItem == null) return;

            switch (galleryItem.Name)
            {
                case "rgiObjLeftAlign":
                    this.SetSelectedObjHorAlign(TXTextControl.HorizontalAlignment.Left);
                    break;
                case "rgiObjCenterAlign":
                    this.SetSelectedObjHorAlign(TXTextControl.HorizontalAlignment.Center);
                    break;
                case "rgiObjRightAlign":
                    this.SetSelectedObjHorAlign(TXTextControl.HorizontalAlignment.Right);
                    break;
            }
            // Cleared for the same reason as the properties gallery, so a repeated alignment
            // choice fires again.
            this.rgObjectPosition.SelectedItem = null;
        }

        private void rgObjSendToBack_SelectionChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<object> e)
        {
            var galleryItem = e.NewValue as System.Windows.FrameworkElement;
            if (galleryItem == null) return;

            switch (galleryItem.Name)
            {
                case "rgiObjSendToBack":
                    this.SetSelectedObjZOrder(ZOrder.SendToBack);
                    break;
                case "rgiObjSendBackwards":
                    this.SetSelectedObjZOrder(ZOrder.SendBackwards);
                    break;
                case "rgiObjSendBehindText":
                    this.SetSelectedObjZOrder(ZOrder.BehindText);
                    break;
            }
            this.rgObjSendToBack.SelectedItem = null;

        }

        private void rgObjBringToFront_SelectionChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<object> e)
        {
            var galleryItem = e.NewValue as System.Windows.FrameworkElement;
            if (galleryItem == null) return;

            switch (galleryItem.Name)
            {
                case "rgiObjBringToFront":
                    this.SetSelectedObjZOrder(ZOrder.BringToFront);
                    break;
                case "rgiObjBringForward":
                    this.SetSelectedObjZOrder(ZOrder.BringForwards);
                    break;
                case "rgiObjBringInFrontOfText":
                    this.SetSelectedObjZOrder(ZOrder.InFrontOfText);
                    break;
            }
            this.rgObjBringToFront.SelectedItem = null;

        }

        // TEXT WRAP

        private void rgObjectTextWrap_SelectionChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<object> e)
        {
            // UpdateTextWrapGallery selects gallery items itself. This flag stops those
            // programmatic selections from being treated as user choices and written back to the
            // object.
            if (_bUpdatingTextWrapGallery) return;

            // Unlike the other galleries, this one keeps its selection so it can show the object's
            // current wrap mode.
            var galleryItem = e.NewValue as System.Windows.FrameworkElement;
            if (galleryItem == null) return;

            switch (galleryItem.Name)
            {
                case "rgiTextWrapInLine":
                    this.SetObjectInsertionMode(this.SelectedObject, FrameInsertionMode.Inline);
                    break;
                case "rgiTextWrapTopBot":
                    this.SetObjectInsertionMode(this.SelectedObject, FrameInsertionMode.TopBottomWrapping);
                    break;
                case "rgiTextWrapSquare":
                    this.SetObjectInsertionMode(this.SelectedObject, FrameInsertionMode.SquareWrapping);
                    break;
                case "rgiTextWrapBehind":
                    this.SetObjectInsertionMode(this.SelectedObject, FrameInsertionMode.BehindText);
                    break;
                case "rgiTextWrapInFrontOf":
                    this.SetObjectInsertionMode(this.SelectedObject, FrameInsertionMode.InFrontOfText);
                    break;
            }
        }

        /// <summary>
        /// Inline is assigned as is and drops any vertical position bits. Any other mode keeps the
        /// object's current position bits, or falls back to AutoVerPosition when none are set. For
        /// example, an object whose position bits are Default that is switched to SquareWrapping
        /// becomes AutoVerPosition | SquareWrapping.
        /// </summary>
        private void SetObjectInsertionMode(FrameBase obj, FrameInsertionMode insMode)
        {
            if (obj == null) return;

            if (insMode == FrameInsertionMode.Inline)
            {
                obj.InsertionMode = insMode;
                // Visibility is requested again because moving to or from Inline decides whether
                // this tab applies at all.
                OnTabVisibilityChangeRequest(this.IsAnchoredOrFixedObjectSelected() ? Visibility.Visible : Visibility.Collapsed);
                return;
            }

            var posFlags = obj.InsertionMode & FrameInsertionMode.VerticalPosModes;

            if (posFlags == FrameInsertionMode.Default)
            {
                posFlags = FrameInsertionMode.AutoVerPosition;
            }

            obj.InsertionMode = posFlags | insMode;
            OnTabVisibilityChangeRequest(this.IsAnchoredOrFixedObjectSelected() ? Visibility.Visible : Visibility.Collapsed);
        }

        private bool IsAnchoredOrFixedObjectSelected()
        {
            if (SelectedObject == null) return false;

            // Masks off the position bits. Any remaining value other than Inline, whether a wrap
            // mode or a combination of flags, counts as anchored or fixed.
            var inMode = SelectedObject.InsertionMode & ~TXTextControl.FrameInsertionMode.VerticalPosModes;
            return (inMode != TXTextControl.FrameInsertionMode.Inline);
        }

        /// <summary>
        /// Returns only the wrap-mode part of the insertion mode. UpdateTextWrapGallery matches
        /// this value against single modes.
        /// </summary>
        private FrameInsertionMode GetSelectedObjInsMode()
        {
            if (SelectedObject == null) return TXTextControl.FrameInsertionMode.Inline;

            return (SelectedObject.InsertionMode & ~TXTextControl.FrameInsertionMode.VerticalPosModes);
        }

        private void UpdateTextWrapGallery()
        {
            _bUpdatingTextWrapGallery = true;

            // Cleared first so that a mode matching no case leaves nothing selected, instead of
            // the previous object's mode.
            this.rgObjectTextWrap.SelectedItem = null;

            switch (this.GetSelectedObjInsMode())
            {
                case FrameInsertionMode.Inline:
                    this.rgObjectTextWrap.SelectedItem = this.rgiTextWrapInLine;
                    break;
                case FrameInsertionMode.InFrontOfText:
                    this.rgObjectTextWrap.SelectedItem = this.rgiTextWrapInFrontOf;
                    break;
                case FrameInsertionMode.TopBottomWrapping:
                    this.rgObjectTextWrap.SelectedItem = this.rgiTextWrapTopBot;
                    break;
                case FrameInsertionMode.SquareWrapping:
                    this.rgObjectTextWrap.SelectedItem = this.rgiTextWrapSquare;
                    break;
                case FrameInsertionMode.BehindText:
                    this.rgObjectTextWrap.SelectedItem = this.rgiTextWrapBehind;
                    break;
            }

            _bUpdatingTextWrapGallery = false;
        }

        /// <summary>
        /// ChangeZOrder is applied directly to the frame, with no dialog and no dirty notification
        /// here.
        /// </summary>
        private void SetSelectedObjZOrder(ZOrder zOrder)
        {
            if (this.SelectedObject == null) return;

            var obj = this.SelectedObject;
            if (obj != null)
                obj.ChangeZOrder(zOrder);
        }

        /// <summary>
        /// Sets the frame's horizontal alignment. Left, Center and Right are the only values the
        /// position gallery passes.
        /// </summary>
        private void SetSelectedObjHorAlign(TXTextControl.HorizontalAlignment align)
        {
            if (this.SelectedObject == null) return;

            var obj = this.SelectedObject;
            if (obj != null)
                obj.Alignment = align;
        }

        private void SetSelectedObjectID()
        {
            if (this.SelectedObject == null) return;

            var obj = this.SelectedObject;
            if (obj != null)
                this.SetObjectID(obj);
        }

        private void SetObjectID(FrameBase obj)
        {
            if (obj == null) return;

            // An ID of zero or less starts the box empty, so it never shows 0 or a negative value.
            var val = "";
            if (obj.ID > 0) val = obj.ID.ToString();

            // The edited text comes back through val. Parsing happens only when the input box
            // returns true.
            if (InputBoxDialog.ShowInputBox("Object ID", ref val, Window.GetWindow(this)))
            {
                int id;
                // Empty or non-numeric text fails to parse, so the ID stays unchanged and only the
                // information message is shown.
                if (int.TryParse(val, out id))
                {
                    try
                    {
                        // The setter may reject the value. Its exception message is shown, and the
                        // previous ID is kept unless the setter changed it before throwing.
                        obj.ID = id;
                    }
                    catch (Exception exc)
                    {
                        MessageBox.Show(exc.Message, MainWindow.ProductName,
                            MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
                else
                {
                    MessageBox.Show("Please enter a valid integer.", MainWindow.ProductName,
                        MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
        }

        /// <summary>
        /// Renaming is handed to MainWindow.SetObjectName, with this tab's window as the owner of
        /// any prompt.
        /// </summary>
        private void SetSelectedObjectName()
        {
            if (this.SelectedObject == null) return;

            var obj = this.SelectedObject;
            if (obj != null)
                MainWindow.SetObjectName(obj, Window.GetWindow(this));
        }
    }
}
