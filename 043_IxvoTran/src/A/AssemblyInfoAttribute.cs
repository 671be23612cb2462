/*
 * Declares an internal attribute whose constructor takes a string and discards it without storing
 * anything.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace A
{
    internal class AssemblyInfoAttribute : Attribute
    {
        public AssemblyInfoAttribute(string str)
        {
            ;
        }
    }
}
