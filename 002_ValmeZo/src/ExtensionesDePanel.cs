namespace ValmeZo
{
    public static class ExtensionesDePanel
    {
        public static IDashboard Dashboard(this ISheet sheet) => sheet?.Report?.Dashboard;

        public static IDashboard Dashboard(this IPanel panel) => panel?.Sheet.Dashboard();
    }
}
