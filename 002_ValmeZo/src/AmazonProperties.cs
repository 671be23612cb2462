/*
 * Declares Amazon credential and S3 bucket interfaces, tagged by SDL for simple-value
 * serialization, plus two enums whose members carry fixed, untranslated description text.
 */
using Sydadex.Sql;

namespace ValmeZo
{
    [SDL("AMAZON KEY", SerializationModes.SimpleValue)]
    public interface IAmazonKey : IDriveCredentials
    {
        /// <summary>
        /// The declared default for anonymous access is false.
        /// </summary>
        [DontSerializeDefaultValue]
        [DefaultValue(false)]
        bool UseAnonymousAccess { get; set; }
        string Name { get; set; }
        string AccessKey { get; set; }
        string SecretKey { get; set; }
    }

    public enum AmazonRegions
    {
        /// <summary>
        /// The description holds the region code, such as eu-west-1, rather than the member name.
        /// </summary>
        [NonTranslatableDescription("eu-west-1")]
        EUWest1,
        [NonTranslatableDescription("eu-west-2")]
        EUWest2,

        [NonTranslatableDescription("eu-west-3")]
        EUWest3
    }

    public enum Architectures
    {
        [NonTranslatableDescription("x32")]
        x32,
        [NonTranslatableDescription("x64")]
        x64
    }

    /// <summary>
    /// Adds a bucket name and region to the drive contract.
    /// </summary>
    [SDL("AMAZON BUCKET", SerializationModes.SimpleValue)]
    public interface IAmazonS3Bucket : IDrive
    {
        string BucketName { get; set; }
        string Region { get; set; }
    }
}
