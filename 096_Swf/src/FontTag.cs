/*
 * Wraps a GDI+ font and encodes it as a font record carrying its name, style bits and metrics. The
 * metric properties read design units from the font family. The InTwips variants scale those units
 * by the font size converted to twips.
 */
using System;
using System.Drawing;
using IxvoTran.Swf;
using IxvoTran.Swf.Tools;
internal /*not sealed for inheritance*/ class FontTag : SwfObject
{
    readonly Font deviceFont;
    public Font DeviceFont
    {
        get
        {
            return deviceFont;
        }
    }
    public string DeviceFontName
    {
        get
        {
            return DeviceFont.Name;
        }
    }
    public byte[] DeviceFontNameArray
    {
        get
        {
            return System.Text.Encoding.ASCII.GetBytes(DeviceFontName);
        }
    }
    public bool Bold
    {
        get
        {
            return DeviceFont.Bold;
        }
    }
    public bool Italic
    {
        get
        {
            return DeviceFont.Italic;
        }
    }
    public bool Underline
    {
        get
        {
            return DeviceFont.Underline;
        }
    }
    public float Size
    {
        get
        {
            return DeviceFont.SizeInPoints;
        }
    }
    public ushort SizeInTwips
    {
        get
        {
            // The size is converted to pixels at Settings.DpiY, multiplied by 20 and truncated, so
            // 16 pixels give 320 twips.
            return (ushort)(Units.Convert(DeviceFont.Size, DeviceFont.Unit, GraphicsUnit.Pixel, Settings.DpiY) * 20.0);
        }
    }
    public int Ascent
    {
        get
        {
            return DeviceFont.FontFamily.GetCellAscent(DeviceFont.Style);
        }
    }
    public int AscentInTwips
    {
        get
        {
            // It multiplies before dividing to keep precision: 320 twips, an ascent of 1854 and an
            // em height of 2048 give 593280 / 2048 = 289.
            return SizeInTwips * Ascent / EmHeigth;
        }
    }
    public int Descent
    {
        get
        {
            return DeviceFont.FontFamily.GetCellDescent(DeviceFont.Style);
        }
    }
    public int DescentInTwips
    {
        get
        {
            return SizeInTwips * Descent / EmHeigth;
        }
    }
    public int LineSpacing
    {
        get
        {
            return DeviceFont.FontFamily.GetLineSpacing(DeviceFont.Style);
        }
    }
    public int LineSpacingInTwips
    {
        get
        {
            return SizeInTwips * LineSpacing / EmHeigth;
        }
    }
    public int Leading
    {
        get
        {
            return LineSpacing - (Ascent + Descent);
        }
    }
    public int LeadingInTwips
    {
        get
        {
            // This is built from the separately truncated twip values, so it can differ by a unit
            // from scaling Leading directly.
            return LineSpacingInTwips - (AscentInTwips + DescentInTwips);
        }
    }
    public int EmHeigth
    {
        get
        {
            return DeviceFont.FontFamily.GetEmHeight(DeviceFont.Style);
        }
    }
    public FontTag(Font font) : base(SwfObjectTypeEnum.Font)
    {
        // The font is cloned so the tag holds its own instance, apart from the caller's.
        deviceFont = font.Clone() as Font;
        // There are eight flag bits, so italic and bold together give 01000011.
        string bits = "010000" + (Italic ? "1" : "0") + (Bold ? "1" : "0");
        BitValue w = new BitValue(Descent, 16);
        BitValue h = new BitValue(Ascent, 16);
        BitValue l = new BitValue(Leading, 16);
        // Ascent, descent and leading are written in design units, not twips, each as a BitValue
        // with width 16.
        data = Bit.toBytes(ID, Bit.fromBinStr(bits), (byte)0, (byte)DeviceFontNameArray.Length, DeviceFontNameArray, (ushort)0, (uint)2, h, w, l, (ushort)0);
    }
    public override byte[] GetData()
    {
        return this.data;
    }
}
