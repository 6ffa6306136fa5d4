/*
 * Extension methods that fill WPF Ribbon controls with icons, tooltip texts, labels or headers,
 * and key tips, all looked up through ResourceProvider by one item key. Each Apply overload asks
 * ResourceProvider for each requested resource in turn and writes it to the control. A missing
 * icon (null) is replaced by the "dummy" icon at the same DPI. An empty text result is skipped, so
 * the control keeps whatever it already had. The two flags enums pick which resources to apply,
 * and the split-button overload always applies all of them.
 */
using System;
using System.Windows.Controls.Ribbon;
using System.Windows.Media.Imaging;
using TXTextControl.WPF;
using System.Diagnostics.CodeAnalysis;

namespace ValneRa
{
    public static class RibbonExtensions
    {
        /// <summary>
        /// Selects which resources the button overloads assign. The values are single bits, so they
        /// combine with the | operator. For example, Label | KeyTip is 0x0030, which applies only
        /// the label and the key tip. A value of 0 applies nothing.
        /// </summary>
        [Flags]
        public enum RibbonButtonResource
        {
            LargeImageSource = 0x0002,
            ToolTipTitle = 0x0004,
            ToolTipDescription = 0x0008,
            Label = 0x0010,
            KeyTip = 0x0020,
            SmallImageSource = 0x0040,
            /// <summary>
            /// All is the union of the six bits (0x007E), so every HasFlag test in the button
            /// overloads succeeds for it.
            /// </summary>
            All = LargeImageSource
            | ToolTipTitle
            | ToolTipDescription
            | Label
            | KeyTip
            | SmallImageSource
        }

        /// <summary>
        /// The menu-item counterpart of RibbonButtonResource. Header takes the place of Label, and
        /// a single ImageSource bit stands for an image whose size is chosen by the size parameter.
        /// </summary>
        [Flags]
        public enum RibbonMenuItemResource
        {
            ImageSource = 0x0002,
            ToolTipTitle = 0x0004,
            ToolTipDescription = 0x0008,
            Header = 0x0010,
            KeyTip = 0x0020,
            /// <summary>
            /// All is the union of the five bits (0x003E).
            /// </summary>
            All = ImageSource
            | ToolTipTitle
            | ToolTipDescription
            | Header
            | KeyTip
        }

        /// <summary>
        /// Applies the respective RESX resources for a certain RibbonToggleButton.
        /// </summary>
        /// <param name="btn">Ribbon's toggle button</param>
        /// <param name="txitem">TXTextControl.WPF.ToolStripItem.* reference</param>
        /// <param name="dpi">current DPI</param>        
        public static void Apply(this RibbonToggleButton btn, string txitem, float dpi, RibbonButtonResource option = RibbonButtonResource.All)
        {           
            // HasFlag is true only when every bit of the argument is set in option, so each
            // resource is tested independently of the others.
            if (option.HasFlag(RibbonButtonResource.SmallImageSource))
            {
                BitmapSource icon_16 = ResourceProvider.GetSmallIcon(txitem, dpi);
                if (icon_16 != null)
                {
                    btn.SmallImageSource = icon_16;
                }
                else
                {
                    // If the item has no small icon, the "dummy" entry is used instead, so the
                    // button still shows an image rather than keeping a null or stale one.
                    btn.SmallImageSource = ResourceProvider.GetSmallIcon("dummy", dpi);
                }
            }
            if (option.HasFlag(RibbonButtonResource.LargeImageSource))
            {
                BitmapSource icon_32 = ResourceProvider.GetLargeIcon(txitem, dpi);
                if (icon_32 != null)
                {
                    btn.LargeImageSource = icon_32;
                }
                else
                {
                    btn.LargeImageSource = ResourceProvider.GetLargeIcon("dummy", dpi);
                }
            }
            if (option.HasFlag(RibbonButtonResource.ToolTipTitle))
            {
                string tooltipTitle = ResourceProvider.GetToolTipTitle(txitem);
                // An empty string means no text was found, and the property is left unchanged, not
                // cleared. The same rule holds for the description, label and key tip below.
                if (tooltipTitle != "")
                {
                    btn.ToolTipTitle = tooltipTitle;
                }
            }
            if (option.HasFlag(RibbonButtonResource.ToolTipDescription))
            {
                string tooltipDescription = ResourceProvider.GetToolTipDescription(txitem);
                if (tooltipDescription != "")
                {
                    btn.ToolTipDescription = tooltipDescription;
                }
            }
            if (option.HasFlag(RibbonButtonResource.Label))
            {
                string label = ResourceProvider.GetText(txitem);
                if (label != "")
                {
                    btn.Label = label;
                }
            }
            if (option.HasFlag(RibbonButtonResource.KeyTip))
            {
                string keyTip = ResourceProvider.GetKeyTip(txitem);
                if (keyTip != "")
                {
                    btn.KeyTip = keyTip;
                }
            }
        }

        /// <summary>
        /// Applies the respective RESX resources for a certain RibbonMenuItem.
        /// </summary>
        /// <param name="btn">Ribbon's menu</param>
        /// <param name="txitem">TXTextControl.WPF.ToolStripItem.* reference</param>
        /// <param name="dpi">current DPI</param>
        public static void Apply(this RibbonMenuItem btn, string txitem, float dpi, RibbonMenuItemResource option = RibbonMenuItemResource.All, RibbonImageSize size = RibbonImageSize.Large)
        {     
            // Only one image is assigned, because RibbonMenuItem has a single ImageSource. The
            // size parameter decides whether the large or the small icon set is queried.
            if (option.HasFlag(RibbonMenuItemResource.ImageSource))
            {
                if (size == RibbonImageSize.Large)
                {
                    BitmapSource icon_32 = ResourceProvider.GetLargeIcon(txitem, dpi);
                    if (icon_32 != null)
                    {
                        btn.ImageSource = icon_32;
                    }
                    else
                    {
                        btn.ImageSource = ResourceProvider.GetLargeIcon("dummy", dpi);
                    }
                }
                else if (size == RibbonImageSize.Small)
                {
                    BitmapSource icon_16 = ResourceProvider.GetSmallIcon(txitem, dpi);
                    if (icon_16 != null)
                    {
                        btn.ImageSource = icon_16;
                    }
                    else
                    {
                        // Falls back to the small "dummy" icon, which keeps the fallback the same
                        // size as the requested image.
                        btn.ImageSource = ResourceProvider.GetSmallIcon("dummy", dpi);
                    }
                }
            }
            if (option.HasFlag(RibbonMenuItemResource.ToolTipTitle))
            {
                string tooltipTitle = ResourceProvider.GetToolTipTitle(txitem);
                if (tooltipTitle != "")
                {
                    btn.ToolTipTitle = tooltipTitle;
                }
            }
            if (option.HasFlag(RibbonMenuItemResource.ToolTipDescription))
            {
                string tooltipDescription = ResourceProvider.GetToolTipDescription(txitem);
                if (tooltipDescription != "")
                {
                    btn.ToolTipDescription = tooltipDescription;
                }
            }
            // The item's main text goes to Header here, whereas the button overloads write the
            // same lookup to Label.
            if (option.HasFlag(RibbonMenuItemResource.Header))
            {
                string header = ResourceProvider.GetText(txitem);
                if (header != "")
                {
                    btn.Header = header;
                }
            }
            if (option.HasFlag(RibbonMenuItemResource.KeyTip))
            {
                string keyTip = ResourceProvider.GetKeyTip(txitem);
                if (keyTip != "")
                {
                    btn.KeyTip = keyTip;
                }
            }
        }

        /// <summary>
        /// Applies the respective RESX resources for a certain RibbonButton.
        /// </summary>
        /// <param name="btn">Ribbon's button</param>
        /// <param name="txitem">TXTextControl.WPF.ToolStripItem.* reference</param>
        /// <param name="dpi">current DPI</param>
        public static void Apply(this RibbonButton btn, string txitem, float dpi, RibbonButtonResource option = RibbonButtonResource.All)
        {         
            // Works the same as the RibbonToggleButton overload: both icon sizes get the "dummy"
            // fallback, and texts are written only when they are not empty.
            if (option.HasFlag(RibbonButtonResource.SmallImageSource))
            {
                BitmapSource icon_16 = ResourceProvider.GetSmallIcon(txitem, dpi);
                if (icon_16 != null)
                {
                    btn.SmallImageSource = icon_16;
                }
                else
                {
                    btn.SmallImageSource = ResourceProvider.GetSmallIcon("dummy", dpi);
                }
            }
            if (option.HasFlag(RibbonButtonResource.LargeImageSource))
            {
                BitmapSource icon_32 = ResourceProvider.GetLargeIcon(txitem, dpi);
                if (icon_32 != null)
                {
                    btn.LargeImageSource = icon_32;
                }
                else
                {
                    btn.LargeImageSource = ResourceProvider.GetLargeIcon("dummy", dpi);
                }
            }
            if (option.HasFlag(RibbonButtonResource.ToolTipTitle))
            {
                string tooltipTitle = ResourceProvider.GetToolTipTitle(txitem);
                if (tooltipTitle != "")
                {
                    btn.ToolTipTitle = tooltipTitle;
                }
            }
            if (option.HasFlag(RibbonButtonResource.ToolTipDescription))
            {
                string tooltipDescription = ResourceProvider.GetToolTipDescription(txitem);
                if (tooltipDescription != "")
                {
                    btn.ToolTipDescription = tooltipDescription;
                }
            }
            if (option.HasFlag(RibbonButtonResource.Label))
            {
                string label = ResourceProvider.GetText(txitem);
                if (label != "")
                {
                    btn.Label = label;
                }
            }
            if (option.HasFlag(RibbonButtonResource.KeyTip))
            {
                string keyTip = ResourceProvider.GetKeyTip(txitem);
                if (keyTip != "")
                {
                    btn.KeyTip = keyTip;
                }
            }
        }

        /// <summary>
        /// Applies the respective RESX resources for a certain RibbonSplitButton.
        /// </summary>
        /// <param name="btn">Ribbon's split button</param>
        /// <param name="txitem">TXTextControl.WPF.ToolStripItem.* reference</param>
        /// <param name="dpi">current DPI</param>
        public static void Apply(this RibbonSplitButton btn, string txitem, float dpi)
        {
            // This overload has no option parameter, so all six resources are always looked up and
            // applied, in the same order as the other button overloads.
            BitmapSource icon_16 = ResourceProvider.GetSmallIcon(txitem, dpi);
            if (icon_16 != null)
            {
                btn.SmallImageSource = icon_16;
            }
            else
            {
                btn.SmallImageSource = ResourceProvider.GetSmallIcon("dummy", dpi);
            }
            // The large icon is looked up separately from the small one, so one size can fall back
            // to "dummy" while the other uses the item's own icon.
            BitmapSource icon_32 = ResourceProvider.GetLargeIcon(txitem, dpi);
            if (icon_32 != null)
            {
                btn.LargeImageSource = icon_32;
            }
            else
            {
                btn.LargeImageSource = ResourceProvider.GetLargeIcon("dummy", dpi);
            }
            string tooltipTitle = ResourceProvider.GetToolTipTitle(txitem);
            if (tooltipTitle != "")
            {
                btn.ToolTipTitle = tooltipTitle;
            }
            string tooltipDescription = ResourceProvider.GetToolTipDescription(txitem);
            if (tooltipDescription != "")
            {
                btn.ToolTipDescription = tooltipDescription;
            }
            string label = ResourceProvider.GetText(txitem);
            if (label != "")
            {
                btn.Label = label;
            }
            // The key tip is applied last, but each assignment is independent of the others, so
            // the order only affects the order of the lookups.
            string keyTip = ResourceProvider.GetKeyTip(txitem);
            if (keyTip != "")
            {
                btn.KeyTip = keyTip;
            }
        }
    }
}
