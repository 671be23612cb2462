namespace IxvoTran.Svg
{
}
