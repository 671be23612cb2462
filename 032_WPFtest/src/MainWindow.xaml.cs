/*
 * Main window code-behind that only loads the window's XAML-defined content.
 */
using System.Windows;

namespace WPFtest;

public partial class MainWindow : Window
{
    public MainWindow()
    {
        InitializeComponent();
    }
}
