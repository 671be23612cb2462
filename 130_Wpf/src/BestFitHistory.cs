/*
 * Holds four separate lists of doubles. The constructor creates each list empty, and each one is
 * exposed through a property that can be read, added to or replaced as a whole.
 */
using System.Collections.Generic;

internal class BestFitHistory
{
    List<double> startNumbers;
    List<double> endNumbers;
    List<double> startNumbers2;
    List<double> endNumbers2;
    public BestFitHistory()
    {
        startNumbers = new List<double>();
        endNumbers = new List<double>();
        startNumbers2 = new List<double>();
        endNumbers2 = new List<double>();
    }

    /// <summary>
    /// The setters store the given list reference directly, so later changes to that list show up
    /// through these properties.
    /// </summary>
    public List<double> StartNum { get => startNumbers; set => startNumbers = value; }
    public List<double> StartNum2 { get => startNumbers2; set => startNumbers2 = value; }
    public List<double> EndNum { get => endNumbers; set => endNumbers = value; }
    public List<double> EndNum2 { get => endNumbers2; set => endNumbers2 = value; }
}
