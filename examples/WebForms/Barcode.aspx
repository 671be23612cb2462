<%@ Page Language="C#" %>
<%@ Register TagPrefix="ixb" Namespace="IxvoTran.Barcodes.WebForms" Assembly="IxvoTran.Barcodes.WebForms" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>BarcodeLabel</title>
</head>
<body>
    <form id="form1" runat="server">
        <ixb:BarcodeLabel ID="qr" runat="server" Format="QR" Content="https://example.com/order/1042" />
        <ixb:BarcodeLabel ID="code128" runat="server" Format="Code128" Content="ORDER-1042" />
        <ixb:BarcodeLabel ID="ean13" runat="server" Format="EAN13" Content="400638133393" AutoSize="false" Width="200" Height="100" />
    </form>
</body>
</html>
