/*
 * Resolves string keys to error-message strings and image objects held as static properties on
 * IxvoTran.Scheduling.Cache.Resources. String lookups enter through ta or tc, which pass a null
 * culture to td. td asks tb for the raw text and runs String.Format over it only when arguments
 * are supplied. Object lookups enter through te, which hands off to tf. Both tb and tf first fetch
 * the shared instance from ResourceManager, return null if it is absent, and then compare the key
 * against a fixed set.
 */
using System;
using System.Globalization;

namespace IxvoTran.Scheduling {
    /// <summary>
    ///     A resource class, for looking up localized strings and images by key.
    /// </summary>
    internal sealed class Resources {
        
        /// <summary>
        /// Keys handed to ta by the message properties below; tb returns an empty string for any
        /// key it does not recognise, so a property whose key is not matched yields "" rather than
        /// null.
        /// </summary>
        public const string ss = "ExBelowLowBound";
        
        public const string st = "ExAboveHighBound";
        
        public const string su = "ExOutOfRange";
        
        public const string sv = "ExNullArgument";
        
        public const string sw = "ExArrayLength";
        
        public const string sx = "ExBadType";

        // The error messages under the names the settings and the Calendar read them by.
        internal static string ExBelowLowBound => ta(ss);

        internal static string ExAboveHighBound => ta(st);

        internal static string ExOutOfRange => ta(su);

        internal static string ExNullArgument => ta(sv);

        internal static string ExBadType => ta(sx);

        // Parameter and property names the messages and change notifications name.
        internal const string ParamValue = "value";

        /// <summary>
        /// Plain compile-time literals, not looked up through tb, so their text is fixed regardless
        /// of the culture argument passed elsewhere.
        /// </summary>
        internal const string PropButtonOffset = "ButtonOffset";

        internal const string PropButtonSize = "ButtonSize";

        internal const string PropMenuSize = "MenuSize";

        internal const string PropCulture = "Culture";

        internal const string PropSchedule = "Schedule";

        internal const string PropContactNameFormat = "ContactNameFormat";

        internal const string PropInteractiveType = "InteractiveItemType";

        internal const string stParamStyle = "Style";

        internal const string stParamNumCells = "NumberOfCells";

        internal const string stParamSize = "Size";

        internal const string stParamMainHeaderSize = "MainHeaderSize";

        internal const string stParamSubHeaderSize = "SubHeaderSize";

        internal const string stParamMargin = "Margin";

        internal const string stParamSpacing = "Spacing";

        internal const string stParamStep = "Step";

        internal const string stParamDivisions = "Divisions";

        /// <summary>
        /// Used as a fixed literal rather than through tb, so unlike the Ex properties above it can
        /// never come back empty.
        /// </summary>
        internal const string ExCustomTheme = "ThemeType.Custom cannot be set; a custom theme is applied through ApplyTheme.";


        
        /// <summary>
        /// Holds the single instance, created lazily by the ResourceManager getter and never
        /// replaced afterwards.
        /// </summary>
        private static Resources resourceMan;
        
        /// <summary>
        /// Private so that the ResourceManager getter is the only place an instance can be created.
        /// </summary>
        private Resources() {
        }
        
        /// <summary>
        ///     Returns the cached instance used by this class.
        /// </summary>
        private static Resources ResourceManager {
            get {
                // The first read skips the lock entirely once the instance exists, so only the
                // earliest calls pay for locking.
                Resources temp = resourceMan;
                if ((temp == null)) {
                    lock (typeof(Resources)) {
                        // Checked again inside the lock because two threads can both see null
                        // above; only the first to enter creates the instance.
                        if ((resourceMan == null)) {
                            resourceMan = new Resources();
                        }
                    }
                }
                // Reads the field rather than temp, so a caller whose temp was null still gets the
                // instance assigned inside the lock.
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Returns the string resource with the specified key.
        /// </summary>
        public static string ta(string name) {
            // The empty params array has length zero, so td returns tb's text without formatting
            // it.
            return td(null, name);
        }
        
        /// <summary>
        /// Returns the culture-specific string resource with the specified key.
        /// </summary>
        public static string tb(CultureInfo culture, string name) {
            Resources resourceMan = Resources.ResourceManager;
            // If no instance is available the result is null, not an empty string, and ta and td
            // pass that null on.
            if ((resourceMan == null)) {
                return null;
            }
            // Each key is compared by string equality against a value from es.cyi; the first match
            // returns the corresponding message from the Cache resources.
            if ((name == global::es.cyi(11606))) {
                return IxvoTran.Scheduling.Cache.Resources.ExAboveHighBound;
            }
            else {
                if ((name == global::es.cyi(11576))) {
                    return IxvoTran.Scheduling.Cache.Resources.ExArrayLength;
                }
                else {
                    if ((name == global::es.cyi(11558))) {
                        return IxvoTran.Scheduling.Cache.Resources.ExBadType;
                    }
                    else {
                        if ((name == global::es.cyi(11536))) {
                            return IxvoTran.Scheduling.Cache.Resources.ExBelowLowBound;
                        }
                        else {
                            if ((name == global::es.cyi(11520))) {
                                return IxvoTran.Scheduling.Cache.Resources.ExNullArgument;
                            }
                            else {
                                if ((name == global::es.cyi(11535))) {
                                    return IxvoTran.Scheduling.Cache.Resources.ExOutOfRange;
                                }
                                else {
                                    // Any unmatched key, including null, ends here and yields an
                                    // empty string rather than null.
                                    return "";
                                }
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        ///   Returns the string resource with the specified key, formatted with the specified arguments.
        /// </summary>
        public static string tc(string name, params object[] args) {
            // Forwards the caller's arguments with a null culture; if none are given the text
            // comes back unformatted.
            return td(null, name, args);
        }
        
        /// <summary>
        /// Returns the culture-specific string resource, formatted with the specified arguments.
        /// </summary>
        public static string td(CultureInfo culture, string name, params object[] args) {
            string temp = tb(culture, name);
            // Skipping String.Format when args is null or empty keeps literal braces in the text
            // from being read as placeholders, which would throw FormatException. With args of
            // (5), a message holding {0} comes back with 5 in its place; a placeholder index at or
            // beyond args.Length throws FormatException.
            if (((args != null) 
                        && (args.Length != 0))) {
                return String.Format(temp, args);
            }
            else {
                return temp;
            }
        }
        
        /// <summary>
        ///     Returns the object resource with the specified key.
        /// </summary>
        public static object te(string name) {
            // Forwards to tf with a null culture.
            return tf(null, name);
        }
        
        /// <summary>
        /// Returns the culture-specific image resource with the specified key.
        /// </summary>
        public static object tf(CultureInfo culture, string name) {
            Resources resourceMan = Resources.ResourceManager;
            if ((resourceMan == null)) {
                return null;
            }
            // Switches on a hash of the key from en.cyh, so at most one string comparison runs per
            // lookup; the equality check inside each case is still needed because different keys
            // can share a hash value.
            switch (global::en.cyh(name)) {
                case 15636189u:
                    if ((name == global::es.cyi(11942))) {
                        return IxvoTran.Scheduling.Cache.Resources.DarkClock;
                    }
                    break;
                case 19845538u:
                    if ((name == global::es.cyi(11912))) {
                        return IxvoTran.Scheduling.Cache.Resources.MoreRight;
                    }
                    break;
                case 154847355u:
                    if ((name == global::es.cyi(11960))) {
                        return IxvoTran.Scheduling.Cache.Resources.ArrowUp;
                    }
                    break;
                case 730684821u:
                    if ((name == global::es.cyi(11897))) {
                        return IxvoTran.Scheduling.Cache.Resources.Plus;
                    }
                    break;
                case 1371226220u:
                    if ((name == global::es.cyi(11998))) {
                        return IxvoTran.Scheduling.Cache.Resources.ArrowRight;
                    }
                    break;
                case 1940252620u:
                    if ((name == global::es.cyi(11926))) {
                        return IxvoTran.Scheduling.Cache.Resources.MoreDown;
                    }
                    break;
                // This case and the later RecurrenceEx case both return RecurrenceEx, so two
                // different keys resolve to the same image.
                case 1978223490u:
                    if ((name == global::es.cyi(11881))) {
                        return IxvoTran.Scheduling.Cache.Resources.RecurrenceEx;
                    }
                    break;
                case 2494835758u:
                    if ((name == global::es.cyi(12028))) {
                        return IxvoTran.Scheduling.Cache.Resources.ArrowDown;
                    }
                    break;
                // This case and the later Reminder case both return Reminder, so two different
                // keys resolve to the same image.
                case 3009918127u:
                    if ((name == global::es.cyi(11850))) {
                        return IxvoTran.Scheduling.Cache.Resources.Reminder;
                    }
                    break;
                case 3034813697u:
                    if ((name == global::es.cyi(11935))) {
                        return IxvoTran.Scheduling.Cache.Resources.MoreLeft;
                    }
                    break;
                case 3111895693u:
                    if ((name == global::es.cyi(11984))) {
                        return IxvoTran.Scheduling.Cache.Resources.ArrowLeftFast;
                    }
                    break;
                case 3143598333u:
                    if ((name == global::es.cyi(11936))) {
                        return IxvoTran.Scheduling.Cache.Resources.Clock;
                    }
                    break;
                case 3199684067u:
                    if ((name == global::es.cyi(12006))) {
                        return IxvoTran.Scheduling.Cache.Resources.ArrowLeft;
                    }
                    break;
                case 3356039912u:
                    if ((name == global::es.cyi(11862))) {
                        return IxvoTran.Scheduling.Cache.Resources.RecurrenceEx;
                    }
                    break;
                case 3388260431u:
                    if ((name == global::es.cyi(11920))) {
                        return IxvoTran.Scheduling.Cache.Resources.Minus;
                    }
                    break;
                case 3625443658u:
                    if ((name == global::es.cyi(11977))) {
                        return IxvoTran.Scheduling.Cache.Resources.ArrowRightFast;
                    }
                    break;
                case 3914181976u:
                    if ((name == global::es.cyi(11827))) {
                        return IxvoTran.Scheduling.Cache.Resources.Reminder;
                    }
                    break;
                case 3974728877u:
                    if ((name == global::es.cyi(11890))) {
                        return IxvoTran.Scheduling.Cache.Resources.MoreUp;
                    }
                    break;
                case 4183710207u:
                    if ((name == global::es.cyi(11902))) {
                        return IxvoTran.Scheduling.Cache.Resources.Recurrence;
                    }
                    break;
            }
            // Reached when no case matches the hash, or the hash matches but the text differs;
            // unlike tb, which returns an empty string, a miss here yields null.
            return null;
        }
    }
}
