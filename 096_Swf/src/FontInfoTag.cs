/*
 * Builds a font-info record for an existing FontTag from its ASCII name and its style flags.
 */
using IxvoTran.Swf;
using IxvoTran.Swf.Tools;
internal /*not sealed for inheritance*/ class FontInfoTag : SwfObject
{
    readonly FontTag mainFont;
    public FontTag MainFont
    {
        get
        {
            return mainFont;
        }
    }
    public FontInfoTag(FontTag font) : base(SwfObjectTypeEnum.Font)
    {
        mainFont = font;
        var nameArray = MainFont.DeviceFontNameArray;
        // There are seven flag bits, so a bold, upright font gives 1011011. The name length is
        // cast to a byte, so only its low 8 bits are kept.
        string bits = "1011" + (MainFont.Italic ? "1" : "0") + (MainFont.Bold ? "1" : "0") + "1";
        data = Bit.toBytes(ID, (byte)nameArray.Length, nameArray, Bit.fromBinStr(bits), (byte)0);
    }
    public override byte[] GetData()
    {
        return this.data;
    }
}
