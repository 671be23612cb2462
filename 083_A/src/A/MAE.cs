/*
 * Declares part of a sealed WPF class, MAE, derived from XAE, holding eight static MAE fields and
 * a block of Style instance fields; instances can be created only from within the class, and a
 * static constructor runs eight setup calls once, before the type is first used.
 */
using IxvoTran.Scheduling.Wpf;
using System.Collections.Concurrent;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Animation;


namespace A
{
    sealed partial class MAE :
        XAE
    {
        /// <summary>
        /// All eight are shared by every instance and start as null.
        /// </summary>
        static MAE U,
            J,
            NE,
            EE,
            KE,
            PE,
            BE,
            OE;

        /// <summary>
        /// Private, so no code outside MAE's own partial parts can construct it.
        /// </summary>
        MAE()
        {
        }

        /// <summary>
        /// The runtime runs this once, before the first static access or instance creation; the
        /// calls run in listed order, and if any throws, later uses of MAE raise
        /// TypeInitializationException.
        /// </summary>
        static MAE()
        {
            LP();
            HP();
            SP();
            GP();
            RP();
            WP();
            UP();
            JP();
        }

        /// <summary>
        /// Fifty-nine Style fields, held separately by each instance and null until assigned.
        /// </summary>
        System.Windows.Style

            XE,
            ME,
            VE,
            DE,
            IE,
            FE,
            CE,
            TE,
            LE,
            HE,

            SE,
            GE,
            RE,
            WE,
            UE,
            JE,
            AE,
            ZE,
            QE,
            YE,

            NK,
            EK,
            KK,
            PK,
            BK,
            OK,
            XK,
            MK,
            VK,
            DK,

            IK,
            FK,
            CK,
            TK,
            LK,
            HK,
            SK,
            GK,
            RK,
            WK,


            UK,
            JK,
            AK,
            ZK,
            QK,
            YK,



            NP,
            EP,
            KP,
            PP,
            BP,
            OP,
            XP,
            MP,
            VP,
            DP,

            IP,
            CP,
            TP;
    }
}
