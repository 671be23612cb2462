using System;
using IxvoTran.Scheduling.Wpf;

namespace A
{
	sealed class IdGenerator
	{ 
        private IdGenerator()
        { // we don't want to instantiate the class
        }

		public static string NewId() 
		{
            return NewId("");
		}

        /// <summary>
        /// Appends a new GUID in its hyphenated 36-character form, so ids stay distinct even with
        /// the same base name.
        /// </summary>
        public static string NewId(string baseName)
        {
            return baseName + Guid.NewGuid().ToString();
        }
	}
}
