namespace IxvoTran.UI.Wpf
{
    /// <summary>
    /// Direction of the repeated value change while a slider button or track is held down.
    /// </summary>
    internal enum AutoValueChange
    {
        None,
        Up,
        Down
    }
}
