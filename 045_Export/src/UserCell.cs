/*
 * Holds one named numeric user cell and turns it into a User XML element through an explicit
 * string conversion.
 */
using System;
using System.Globalization;

class UserCell
{
  public readonly int Id;
  public readonly double Value;
  public readonly string NameU = string.Empty;
  public readonly string Formula = string.Empty;

  public UserCell(int id, string name, double val, string format)
  {
    Id = id;
    NameU = name;
    Formula = format;
    Value = val;
  }

  public static explicit operator string(UserCell ui)
  {
    // A fresh CultureInfo gives a writable format; forcing "." with no grouping writes 1234.5 as
    // 1234.5 in every locale, and Escape keeps names and formulas valid inside XML attributes.
    NumberFormatInfo nf = new CultureInfo(CultureInfo.CurrentCulture.LCID).NumberFormat;
    nf.NumberDecimalSeparator = ".";
    nf.NumberGroupSeparator = "";
    return String.Format(nf,
        "<User NameU=\"{0}\" ID=\"{1}\"><Value Unit=\"IN\" F=\"{2}\">{3}</Value></User>",
        System.Security.SecurityElement.Escape(ui.NameU), ui.Id, System.Security.SecurityElement.Escape(ui.Formula), ui.Value);
  }
}
