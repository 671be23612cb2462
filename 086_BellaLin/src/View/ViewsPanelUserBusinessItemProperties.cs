/*
 * Names the property views of a panel user business item editor.
 */
namespace BellaLin.View;

public enum ViewsPanelUserBusinessItemProperties
{
	General,
	Format
}
