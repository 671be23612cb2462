/*
 * Holds a pair of integers, Start and End, as a plain mutable value type with no logic of its own.
 */
using Windows.Foundation;
using Windows.Security.Cryptography;
using Windows.Security.Cryptography.Core;
using Windows.Storage.Streams;
using Windows.UI;
using Windows.UI.Core;
using Windows.UI.Input;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Automation.Provider;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Shapes;
using System;

/// <summary>
/// A struct is copied on assignment, and default(Range) has both fields zero; nothing enforces
/// Start &lt;= End or says whether End is inclusive.
/// </summary>
internal struct Range
{
    public int Start;
    public int End;
}
