namespace ValmeZo
{
    /// <summary>
    /// What the running process knows of its machine.
    /// </summary>
    public static class Statics
    {
        public static OperatingSystemInfo OperatingSystem { get; set; } = new OperatingSystemInfo();
    }
}
