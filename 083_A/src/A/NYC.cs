/*
 * Declares a sealed partial class derived from PYC that holds six static instances of itself and,
 * for each instance, 59 WPF Style slots. Its only constructor is private, so every instance must
 * be created by code inside the class. Its static constructor runs six static methods in a fixed
 * sequence the first time the type is used.
 */
namespace A {
    using System.Windows.Controls;
    using System.Windows;
    using System.Windows.Media.Effects;
    using System.Windows.Media.Animation;
    using System.Windows.Markup;
    #pragma warning disable 1591
    
    internal sealed partial class NYC : PYC {
        
        /// <summary>
        /// The six static slots share one type with the class itself, and the private constructor
        /// keeps their creation inside NYC; each stays null until assigned.
        /// </summary>
        private static NYC styleSet1;

        private static NYC styleSet2;

        private static NYC styleSet3;

        private static NYC styleSet4;

        private static NYC styleSet5;

        private static NYC styleSet6;

        /// <summary>
        /// Each instance carries its own 59 Style references, all null as reference-field defaults
        /// until something inside the class sets them.
        /// </summary>
        private System.Windows.Style style1;

        private System.Windows.Style style2;

        private System.Windows.Style style3;

        private System.Windows.Style style4;

        private System.Windows.Style style5;

        private System.Windows.Style style6;

        private System.Windows.Style style7;

        private System.Windows.Style style8;

        private System.Windows.Style style9;

        private System.Windows.Style style10;

        private System.Windows.Style style11;

        private System.Windows.Style style12;

        private System.Windows.Style style13;

        private System.Windows.Style style14;

        private System.Windows.Style style15;

        private System.Windows.Style style16;

        private System.Windows.Style style17;

        private System.Windows.Style style18;

        private System.Windows.Style style19;

        private System.Windows.Style style20;

        private System.Windows.Style style21;

        private System.Windows.Style style22;

        private System.Windows.Style style23;

        private System.Windows.Style style24;

        private System.Windows.Style style25;

        private System.Windows.Style style26;

        private System.Windows.Style style27;

        private System.Windows.Style style28;

        private System.Windows.Style style29;

        private System.Windows.Style style30;

        private System.Windows.Style style31;

        private System.Windows.Style style32;

        private System.Windows.Style style33;

        private System.Windows.Style style34;

        private System.Windows.Style style35;

        private System.Windows.Style style36;

        private System.Windows.Style style37;

        private System.Windows.Style style38;

        private System.Windows.Style style39;

        private System.Windows.Style style40;

        private System.Windows.Style style41;

        private System.Windows.Style style42;

        private System.Windows.Style style43;

        private System.Windows.Style style44;

        private System.Windows.Style style45;

        private System.Windows.Style style46;

        private System.Windows.Style style47;

        private System.Windows.Style style48;

        private System.Windows.Style style49;

        private System.Windows.Style style50;

        private System.Windows.Style style51;

        private System.Windows.Style style52;

        private System.Windows.Style style53;

        private System.Windows.Style style54;

        private System.Windows.Style style55;

        private System.Windows.Style style56;

        private System.Windows.Style style57;

        private System.Windows.Style style58;

        private System.Windows.Style style59;
        
        /// <summary>
        /// Being private and empty, this constructor blocks construction from outside while letting
        /// any partial part of NYC create instances.
        /// </summary>
        private NYC() {
        }

        /// <summary>
        /// The runtime runs this once, before the first static member access or instance creation;
        /// if any call throws, later uses of the type raise TypeInitializationException.
        /// </summary>
        static NYC() {
            // The calls run strictly in the listed order, so keep it if a later call reads state
            // left by an earlier one.
            TH();
            LH();
            YH();
            WH();
            XH();
            // The last step of type initialization; nothing in the static constructor runs after
            // it.
            AH();
        }
    }
}
#pragma warning restore 1591
