/*
 * Supplies the iOS versions of the platform services: reflection lookups, image sizing, text
 * wrapping measured with UIKit fonts, keyboard observers and a fixed-DPI display service. For
 * non-embedded names, GetImageSize loads a manifest resource from the assembly of a method two
 * stack frames up, and caches the ImageSource in a static dictionary shared by all instances. For
 * embedded names, the size comes from the digits in the name. GetRenderedText trims the text and
 * splits it on newlines. When wrapping is on, it reflows each line that GetLineWidth finds wider
 * than the rectangle, then joins the lines again.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using IxvoTran.Drawing;
using Xamarin.Forms;
using IxvoTran.Common;

using IxvoTran.Drawing.XamarinForms;

using UIKit;


namespace IxvoTran.Common.iOS
{
    public class IOSPlatformProvider : IPlatformProvider
    {
        /// <summary>
        /// Keyed by file name and never cleared, so a name keeps the source created on its first
        /// lookup for the life of the process.
        /// </summary>
        private static Dictionary<string, ImageSource> cachedImages = new Dictionary<string, ImageSource>();
        public ConstructorInfo GetConstructor(Type type, Type[] parameters)
        {
            return type.GetConstructor(parameters);
        }

        public PlatformType PlatformType
        {
            get
            {
                return PlatformType.IOS;
            }
        }

        public Size GetImageSize(ImageSource source)
        {
            return GraphicsFactory.CreateGraphics().GetImageSize(source);
        }

        public Size GetImageSize(string fileName, bool isEmbedded)
        {
            if (!isEmbedded)
            {
                IGraphics graphic = GraphicsFactory.CreateGraphics();
                ImageSource source;

                if(cachedImages.ContainsKey(fileName))
                {
                    source = cachedImages[fileName];
                }
                else
                {

                    // StackFrame(2) is the caller of this method's caller, so the resource is
                    // looked up in that assembly. This happens only on a cache miss, so later
                    // callers from other assemblies get the cached source.
                    Assembly assembly = new System.Diagnostics.StackFrame(2).GetMethod().DeclaringType.GetTypeInfo().Assembly;

                    source = ImageSource.FromResource(fileName, assembly);

                    cachedImages.Add(fileName, source);
                }


                return graphic.GetImageSize(source);
            }

            // Gathers every digit in the name, in order, and uses the number for both width and
            // height. For example, "icon_24.png" gives 24x24 and "a1b2" gives 12x12. If the name
            // has no digits, or the digits overflow Int32, the size is 0x0.
            string val = "";

            var temp = fileName;

            var size = temp.Length;

            for (int i = 0; i < size; i++)
            {
                if (char.IsDigit(fileName[i])) val += fileName[i];

            }

            if (!String.IsNullOrEmpty(val))
            {
                int intVal;
                if (Int32.TryParse(val, out intVal))
                    return new Size(intVal, intVal);
            }
            return new Size(0, 0);
        }

        public string GetRenderedText(string text, Font font, Brush brush, Rectangle rect, StringFormat format)
        {
            // Only tabs, spaces and newlines at the two ends are trimmed. Inner blank lines
            // survive the split.
            text = text.Trim('\t', ' ', '\n');
            string[] lines = text.Split('\n');

            UIFont fnt = ((Font)font).ToUIFont();

            List<string> refined = new List<string>(lines);

            if (format.WrapText)
            {
                for (int j = 0; j < lines.Length; j++)
                {
                    if (GetLineWidth(lines[j], fnt) > rect.Width)
                    {
                        if (lines[j].Split(' ').Length > 1)
                        {
                            // For example, if "one two three" is too wide, "one two" stays and
                            // "three" is joined with a space to the front of the next line, or
                            // becomes a new last line. The j-- makes the loop measure the
                            // shortened line again.
                            int ind = lines[j].LastIndexOf(' ');
                            string last = lines[j].Substring(ind + 1, lines[j].Length - ind - 1);

                            string left = lines[j].Substring(0, ind);
                            refined.RemoveAt(j);
                            refined.Insert(j, left);

                            if (last.EndsWith("\n") || j + 1 >= refined.Count)
                            {
                                refined.Insert(j + 1, last);
                            }
                            else
                            {
                                string next = refined[j + 1];
                                last = last + " " + next;
                                refined.RemoveAt(j + 1);
                                refined.Insert(j + 1, last);
                            }

                            lines = refined.ToArray();
                            j--;
                        }
                        else if (lines[j].Split(' ').Length == 1)
                        {
                            // A single word is cut at the longest prefix, from Length-1 down, that
                            // is narrower than the rectangle. The remainder becomes the next line
                            // and is checked on the next pass. If no prefix of one or more
                            // characters fits, the word is left unchanged.
                            for (int k = (lines[j].Length - 1); k > 0; k--)
                            {
                                if (GetLineWidth(lines[j].Substring(0, k), fnt) < rect.Width)
                                {
                                    refined.RemoveAt(j);
                                    refined.Insert(j, lines[j].Substring(0, k));
                                    refined.Insert(j + 1, lines[j].Substring(k, lines[j].Length - k));
                                    lines = refined.ToArray();
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            // Lines are joined with "\n" and no trailing newline.
            var retval = new StringBuilder();
        
            for (int i = 0; i < lines.Length; i++)
            {
                var l = lines[i];
                retval.Append(l);
                if (i < lines.Length - 1)
                {
                    retval.Append("\n");
                }
            }
            
            return retval.ToString();
        }

        private double GetLineWidth(string line, UIFont fnt)
        {
            // Measures against an unbounded size, so the result is the line's natural width
            // without wrapping.
            return new Foundation.NSString(line).GetBoundingRect(new Size(double.MaxValue, double.MaxValue).ToCGSize(), Foundation.NSStringDrawingOptions.UsesLineFragmentOrigin | Foundation.NSStringDrawingOptions.DisableScreenFontSubstitution, new UIStringAttributes() { Font = fnt }, new Foundation.NSStringDrawingContext()).Width;
        }

        public void AddKeyboardNotifications(Xamarin.Forms.Element e)
        {
            Foundation.NSNotificationCenter.DefaultCenter.AddObserver(UIKeyboard.DidShowNotification, KeyBoardUpNotification);
            Foundation.NSNotificationCenter.DefaultCenter.AddObserver(UIKeyboard.WillHideNotification, KeyBoardDownNotification);
        }

        private void KeyBoardUpNotification(Foundation.NSNotification n)
        {
        }

        private void KeyBoardDownNotification(Foundation.NSNotification n)
        {
        }

        public PropertyInfo GetProperty(Type type, string name)
        {
            return type.GetProperty(name);
        }


        public IDisplayService GetDisplayService()
        {
            return new IOSDisplayService();
        }
    }

    public class IOSDisplayService : IDisplayService
    {
        /// <summary>
        /// Both axes always report 160, whatever the device.
        /// </summary>
        public double DpiX
        {
            get { return 160; }
        }

        public double DpiY
        {
            get { return 160; }
        }

    }
}
