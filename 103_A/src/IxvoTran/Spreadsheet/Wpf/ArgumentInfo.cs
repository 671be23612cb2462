/*
 * Holds one argument's name, fixed at construction, plus a settable summary text and flags for
 * being optional and for starting a sequence.
 */
using System;
namespace IxvoTran.Spreadsheet.Wpf {
    internal class ArgumentInfo {
        public ArgumentInfo(String name) {
            Name = name;
        }

        /// <summary>
        /// Only the constructor assigns this, so other code can read the name but never change it.
        /// </summary>
        public String Name {
            get;
            private set;
        }

        public String Summary {
            get;
            set;
        }

        public Boolean IsOptional {
            get;
            set;
        }

        public Boolean IsSequenceStart {
            get;
            set;
        }
    }
}
