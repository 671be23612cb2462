namespace DorsaVel.Language
{
    /// <summary>
    /// The texts DorsaVel's files read as Language.Literals: the suite's texts (ValmeZo.Language.Literals).
    /// </summary>
    public static class Literals
    {
        public static string AboutSydadex => ValmeZo.Language.Literals.AboutSydadex;
        public static string Acknowledgment => ValmeZo.Language.Literals.Acknowledgment;
        public static string AnErrorOccurredInTheApplicationAndWillNowClose => ValmeZo.Language.Literals.AnErrorOccurredInTheApplicationAndWillNowClose;
        public static string AskWantDeleteConnectionParameterBetweenQuotes => ValmeZo.Language.Literals.AskWantDeleteConnectionParameterBetweenQuotes;
        public static string AskWantDeleteTheLicenseCurrentlyUsing => ValmeZo.Language.Literals.AskWantDeleteTheLicenseCurrentlyUsing;
        public static string Authorization => ValmeZo.Language.Literals.Authorization;
        public static string BusinessItem => ValmeZo.Language.Literals.BusinessItem;
        public static string ComputerConnectionColonParameter => ValmeZo.Language.Literals.ComputerConnectionColonParameter;
        public static string ContactColonParameter => ValmeZo.Language.Literals.ContactColonParameter;
        public static string CurrentlyRunningAParameterBitArchitecture => ValmeZo.Language.Literals.CurrentlyRunningAParameterBitArchitecture;
        public static string DeviceIdentifierColonParameter => ValmeZo.Language.Literals.DeviceIdentifierColonParameter;
        public static string EmailColonParameter => ValmeZo.Language.Literals.EmailColonParameter;
        public static string EmergencyStart => ValmeZo.Language.Literals.EmergencyStart;
        public static string Eula => ValmeZo.Language.Literals.Eula;
        public static string ExpiredLicense => ValmeZo.Language.Literals.ExpiredLicense;
        public static string FileRemovedFromRecentList => ValmeZo.Language.Literals.FileRemovedFromRecentList;
        public static string FrameworkDotNetColonParameter => ValmeZo.Language.Literals.FrameworkDotNetColonParameter;
        public static string GenericColonParameter => ValmeZo.Language.Literals.GenericColonParameter;
        public static string InstallationTypeColonParameter => ValmeZo.Language.Literals.InstallationTypeColonParameter;
        public static string IntentionallyCausedError => ValmeZo.Language.Literals.IntentionallyCausedError;
        public static string Language => ValmeZo.Language.Literals.Language;
        public static string LicenceDeleted => ValmeZo.Language.Literals.LicenceDeleted;
        public static string LicenseNumberColonParameter => ValmeZo.Language.Literals.LicenseNumberColonParameter;
        public static string Location => ValmeZo.Language.Literals.Location;
        public static string Log => ValmeZo.Language.Literals.Log;
        public static string Name => ValmeZo.Language.Literals.Name;
        public static string OperatingSystemColonParameter => ValmeZo.Language.Literals.OperatingSystemColonParameter;
        public static string OrganizationColonParameter => ValmeZo.Language.Literals.OrganizationColonParameter;
        public static string ProductActivated => ValmeZo.Language.Literals.ProductActivated;
        public static string SelectADirectory => ValmeZo.Language.Literals.SelectADirectory;
        public static string SqlServerColonParameterParameterBetweenParentheses => ValmeZo.Language.Literals.SqlServerColonParameterParameterBetweenParentheses;
        public static string UnregisteredProduct => ValmeZo.Language.Literals.UnregisteredProduct;
        public static string UserSelection => ValmeZo.Language.Literals.UserSelection;
        public static string Version => ValmeZo.Language.Literals.Version;
        public static string VersionColonParameter => ValmeZo.Language.Literals.VersionColonParameter;
        public static string YouMustSelectAUser => ValmeZo.Language.Literals.YouMustSelectAUser;
        public static string YouMustSelectAnAuthorizationType => ValmeZo.Language.Literals.YouMustSelectAnAuthorizationType;
        public static string YouMustSelectaBusinessItem => ValmeZo.Language.Literals.YouMustSelectaBusinessItem;
        public static string YouMustSpecifyUserOrGroup => ValmeZo.Language.Literals.YouMustSpecifyUserOrGroup;
    }
}
