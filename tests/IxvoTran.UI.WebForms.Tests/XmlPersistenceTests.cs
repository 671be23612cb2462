using System.Xml;
using IxvoTran.UI.WebForms;
using Xunit;

// SaveToXml writes a control's items under an "Items" element; LoadFromXml reads them back.
public class XmlPersistenceTests
{
    [Fact]
    public void MenuAndRatingLoadTheItemsTheySaved()
    {
        Menu menu = new Menu();
        MenuItem file = new MenuItem();
        file.Title = "File";
        MenuItem open = new MenuItem();
        open.Title = "Open";
        file.Children.Add(open);
        menu.Items.Add(file);
        XmlDocument document = new XmlDocument();
        menu.SaveToXml(document);

        Menu loadedMenu = new Menu();
        loadedMenu.LoadFromXml(document);
        Assert.Equal(1, loadedMenu.Items.Count);
        Assert.Equal("File", loadedMenu.Items[0].Title);
        Assert.Equal("Open", loadedMenu.Items[0].Children[0].Title);

        Rating rating = new Rating();
        rating.Items.Add(new RatingItem());
        rating.Items.Add(new RatingItem());
        document = new XmlDocument();
        rating.SaveToXml(document);

        Rating loadedRating = new Rating();
        loadedRating.LoadFromXml(document);
        Assert.Equal(2, loadedRating.Items.Count);
    }

    [Fact]
    public void SliderLoadsAFractionalValueWithItsDecimalDigits()
    {
        Slider slider = new Slider();
        slider.DecimalDigits = 2;
        slider.Value = 1.25;
        XmlDocument document = new XmlDocument();
        slider.SaveToXml(document);

        Slider loaded = new Slider();
        loaded.LoadFromXml(document);
        Assert.Equal(1.25, loaded.Value);
    }

    [Fact]
    public void MaskTextBoxLoadsAMaskThatItsOldValueDoesNotFit()
    {
        MaskTextBox saved = new MaskTextBox();
        saved.Mask = "00-00";
        saved.Value = "12-34";
        XmlDocument document = new XmlDocument();
        saved.SaveToXml(document);

        MaskTextBox loaded = new MaskTextBox();
        loaded.Mask = "000";
        loaded.Value = "123";
        loaded.LoadFromXml(document);
        Assert.Equal("00-00", loaded.Mask);
        Assert.Equal("12-34", loaded.Value);
    }
}
